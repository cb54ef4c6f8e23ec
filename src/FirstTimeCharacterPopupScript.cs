/*
 * Shows an intro popup for the starting character. A tap on the background overlay is accepted
 * only after a one-second delay, while BackButtonPressed closes the popup at once; either way,
 * FirstTimeCharacterOnTap is sent to m_Target if it is set.
 */
using UnityEngine;

public class FirstTimeCharacterPopupScript : MonoBehaviour 
{
    public UITexture m_BGTexture;
	public GameObject m_BackgroundOverlay;
	public GameObject m_Character;
	public UILabel m_Message;
	public GameObject m_TapToContinue;

	public GameObject m_Target = null;

    // Use this for initialization
    void Start () 
	{
		m_Message.text = ScriptLocalization.Get("Lets begin the game with Raju.\nAs you progress you have a chance to\nunlock many new weapons and characters");
		m_Character.GetComponent<Renderer>().sortingOrder = 10;
        Invoke("EnableTap", 1);

        // Shifts the character 100 units left when at least 200 units of room remain within half
        // the background width; for example, x=50 with width 600 gives 250 < 300, so x becomes
        // -50.
        if(Mathf.Abs(m_Character.transform.localPosition.x) + 200 < m_BGTexture.width * 0.5f)
        {
            var localPosition = m_Character.transform.localPosition;
            localPosition.x -= 100;
            m_Character.transform.localPosition = localPosition;
        }
	}

    public void BackButtonPressed()
    {
        PopupOnTap(null);
    }
	
	private void EnableTap()
	{
        CancelInvoke("EnableTap");
        // The overlay listener is added only here, after the delay, so earlier overlay taps are
        // ignored.
        UIEventListener.Get(m_BackgroundOverlay).onClick += PopupOnTap;
		m_TapToContinue.SetActive(true);
	}

	private void PopupOnTap(GameObject go)
	{
        if (null != m_Target)
        {
            m_Target.SendMessage("FirstTimeCharacterOnTap", SendMessageOptions.DontRequireReceiver);
        }
		gameObject.SetActive(false);
	}
}
