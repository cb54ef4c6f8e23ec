/*
 * Shows a tutorial message in a popup. When the message was shown as dismissable, a tap on the
 * overlay hides the popup and sends HideTutorial to the target.
 */
using UnityEngine;

public class MaharajaTutorialPopupScript : MonoBehaviour {
	public UIPanel m_Panel;
	public UILabel m_Message;
	public GameObject m_MessageContainer;
	public GameObject m_Overlay;
	public GameObject m_Target;
	
	private bool m_HideOnTap;
	
	// Use this for initialization
	void Start () {
		UIEventListener.Get(m_Overlay).onClick += HandleOnTapEvent;
	}
	
	public void ShowMessage(string message, bool hideOnTap = false)
	{
		m_Message.text = message;
		m_HideOnTap = hideOnTap;
	}
	
	private void HandleOnTapEvent(GameObject go) 
	{
		// Taps are ignored unless the last ShowMessage call passed hideOnTap as true.
		if (m_HideOnTap) {
			gameObject.SetActive(false);
			m_Target.SendMessage("HideTutorial");
		}
	}
}
