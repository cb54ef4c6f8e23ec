/*
 * Scrolls one parallax background layer by the player's normalized velocity, scaled by per-axis
 * factors and by the player's speed, once the PlayerSpawnComplete message supplies the controller.
 * Every m_fCheckInterval seconds it tests whether the end marker has left the camera view on the
 * left, and if so passes the transform to BackgroundManager.UpdateQueue. GotTheEndPoint and
 * Rearrenge then pause those checks for m_fReArrengeTime. In edit mode it instead sizes the object
 * from the texture width and height fields and keeps the end marker 20 units inside the renderer's
 * right bound.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MovingBackground : MonoBehaviour 
{
	public float m_fHorizontalSpeedFactor;
	public float m_fVerticalSpeedFactor;

	public Transform m_EndOfBG;
	public float m_fCheckInterval;
	GameObject m_NextBackgroundGameObject;
	bool m_bIsPrefab;

	bool m_bGetFromPool;
	bool m_bSpawnNextBackground;
	float m_fSavedCheckTime = 0.0f;
	public int m_iParallaXLevel;
	bool m_bInitialsed =false ;
	bool m_Done = false;

	GameObject m_Player;
PlatformControllerBase m_PlayerController;

	float m_fCachedGameSpeed;
	public bool m_bReAarrengeComplete = false;
	public float m_fReArrengeTime;
	float m_fHalfOfScreen;
	bool m_StopScrolling  = false;


	public float m_fTextureWidth;
	public float m_fTextureHeight;
	void Awake()
	{
		Messenger.AddListener<GameObject> ("PlayerSpawnComplete", PlayerSpawnComplete);


	}

	void OnEnable () {
		m_fSavedCheckTime = Time.time;
		m_bInitialsed = true;
		m_bReAarrengeComplete = true;



		m_fHalfOfScreen = Screen.width * .5f;
	}

	void Update () 
	{
		if (Application.isPlaying) {
			
			if (m_StopScrolling) {
				return;
			}
		
		if(m_bInitialsed==false)
		{
			OnEnable ();
			m_bInitialsed = true;
		}
		if(m_PlayerController!=null)

		{	

			// A player moving at speed 1 or less gives zero speed, so the layer stops instead of
			// drifting.
			if(m_PlayerController.GetVelocity().magnitude>1)
			{
				m_fCachedGameSpeed = m_PlayerController.GetSpeed();	
			}
			else
			{
				m_fCachedGameSpeed = 0;	
			}
				
			Vector3 inputMovement = m_PlayerController.movement.velocity.normalized;
			Vector3 speed = new Vector3 (inputMovement.x * m_fHorizontalSpeedFactor, inputMovement.y * m_fVerticalSpeedFactor, 0f);
			speed *= m_fCachedGameSpeed;
			transform.Translate (speed * Time.deltaTime, Space.World);
		}


		// Both the rearrange wait and the check interval measure from m_fSavedCheckTime, which
		// Rearrenge resets.
		if(m_bReAarrengeComplete ==false)
		{
			if(Time.time - m_fSavedCheckTime >  m_fReArrengeTime)
			{
				m_bReAarrengeComplete = true;
			}
		}

		if((Time.time - m_fSavedCheckTime > m_fCheckInterval)&& m_bReAarrengeComplete)
		{
			ScreenPointCheck ();
		}
		}
		else
		{
			if(GetComponent<Renderer>()!=null)
			{

				Texture tex = GetComponent<Renderer>().sharedMaterial.mainTexture;

				transform.localScale = new Vector3(m_fTextureWidth,m_fTextureHeight,0);
			
				Vector3 pos = this.transform.position;
				m_EndOfBG.position = new Vector3(GetComponent<Renderer>().bounds.max.x -20,pos.y,pos.z);

			}
		}
		
	}
	void ScreenPointCheck()
	{
		// A viewport x below -0.2 means the end marker is a fifth of the view width past the left
		// edge.
		if(Camera.main.WorldToViewportPoint(m_EndOfBG.transform.position).x < -.2f)

		{
			BackgroundManager.instance.UpdateQueue(transform);
		}

		m_fSavedCheckTime = Time.time;

		
	}

	public void GotTheEndPoint(Vector3 theEnd)
	{
		transform.position = theEnd;
		Rearrenge();
	}

	public void Rearrenge()
	{
		m_bReAarrengeComplete = false;
		m_fSavedCheckTime = Time.time;
	}


	void PlayerSpawnComplete(GameObject go)
	{
		m_Player = go;
		m_PlayerController = go.GetComponent<PlatformControllerBase>();
		m_fCachedGameSpeed = m_PlayerController.GetSpeed();
	}


	void StopScrolling()
	{
		m_StopScrolling = true;
	}
}
