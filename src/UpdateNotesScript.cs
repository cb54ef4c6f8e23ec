/*
 * Update notes popup: Start wires the OK button to hide it and sizes the notes texture from the
 * main menu background width.
 */
using UnityEngine;

public class UpdateNotesScript : MonoBehaviour {
	public GameObject m_UpdateNotesOkButton;
	public MainMenu m_Target;
	public UITexture m_Notes;

	// Use this for initialization
	void Start () {
		UIEventListener.Get(m_UpdateNotesOkButton).onClick += new UIEventListener.VoidDelegate(UpdateNotesOkButtonOnTap);
		if (null != m_Target) {
			int width = m_Target.m_BackgroundTexture.width;
			// Keeps a 1136:640 shape with integer math, e.g. width 2048 gives 2048*640/1136 =
			// 1153.
			int height = System.Convert.ToInt32(width * 640/1136);
			m_Notes.width = width;
			m_Notes.height = height;
		}
	}
	
	void UpdateNotesOkButtonOnTap(GameObject go) {
		gameObject.SetActive(false);
	}

	public void Close () {
		UpdateNotesOkButtonOnTap (null);
	}
}
