/*
 * Waiting overlay that shows a localized message and can hide itself after a timeout.
 */
using UnityEngine;

public class WaitingPopoverScript : MonoBehaviour {
	public UILabel m_WaitingMessage;

	// Use this for initialization
	void Start () {
	
	}

	public void Show(string message) {
		Show (message, 0.0f);
	}

	public void Show(string message, float timeout) {
		gameObject.SetActive(true);
		m_WaitingMessage.text = ScriptLocalization.Get (message);
		// A timeout of zero or less leaves the popover open until Hide is called.
		if (timeout > 0.0f) {
			Invoke ("Hide", timeout);
		}
	}

	public void Hide() {
		CancelInvoke ("Hide");
		gameObject.SetActive (false);
	}
}
