using UnityEngine;

/// <summary>
/// Loading scene that shows a progress bar while the next scene loads asynchronously.
/// </summary>
public class Loading : MonoBehaviour {

	private AsyncOperation m_AsyncOperation;

	/// <summary>
	/// Loading Bar.
	/// </summary>
	public UISprite m_ProgressBar;

	/// <summary>
	/// Logo Object. It contains Jaltavan branding and logo of the game.
	/// </summary>
	public GameObject m_Logo;

	/// <summary>
	/// The jaltavan logo.
	/// </summary>
	public GameObject m_JaltavanLogo;

	/// <summary>
	/// The presents object.
	/// </summary>
	public GameObject m_Presents;
	
	/// <summary>
	/// More this is the size more loading progress produced
	/// which eventually slows down the loding speed.
	/// </summary>
	int PROGRESS_WIDTH = 490;

	
	/// <summary>
	/// Hides the intro branding and moves the logo to a corner at 80% scale for the loading view.
	/// </summary>
	void Start ()
	{
		m_JaltavanLogo.SetActive(false);
		m_Presents.SetActive(false);

		Vector3 pos = m_Logo.transform.localPosition;
		pos.x = 260;
		pos.y = -210;
		m_Logo.transform.localPosition = pos;
		m_Logo.transform.localScale = new Vector3(0.8f, 0.8f, 1);

		// Clears the old scene's singletons so nothing holds on to destroyed objects from the
		// previous scene.
		HUDManager.Instance = null;
		CameraControl.instance = null;
		Minimap.instance = null;


		// The bar starts at 50 px so it is never drawn empty.
		m_ProgressBar.SetDimensions(50, m_ProgressBar.height);


		System.GC.Collect(); //GC after all levels


		// If we are going to a GamePlay scene, load the map
		// else what ever is the Current opened scene.

		if( GameState.GamePlay == GameManager.Instance.m_GameState )
		{
			// Frees unused assets before loading a gameplay map, which is the heavy case.
			Resources.UnloadUnusedAssets();
			string sMapName = LevelManager.GetLevelInfoByLevelNumber(GameManager.Instance.m_CurrentGamePlayLevelNumber).MapName;
			
			// Start time kept so the map's load time can be measured later.
			GameManager.m_LevelLoadStartTime = Time.time;
			m_AsyncOperation = Application.LoadLevelAsync(sMapName);
		}
		else
		{
			// Outside gameplay this loads the scene that ChangeScene saved as CurrentScene.
			m_AsyncOperation = Application.LoadLevelAsync(SceneManager.CurrentScene);
		}
	}

    void Update()
    {
        if (m_AsyncOperation != null)
        {
            // Progress 0..1 becomes a width clamped to 50..490 px; for example, progress 0.5 gives
            // 245.
            m_ProgressBar.SetDimensions((int)Mathf.Clamp(this.PROGRESS_WIDTH * m_AsyncOperation.progress, 50, this.PROGRESS_WIDTH), m_ProgressBar.height);
        }
    }

}
