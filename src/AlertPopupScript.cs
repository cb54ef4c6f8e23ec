using System;
using UnityEngine;

/// <summary>
/// The in-game alert: a title, an icon, a message and up to two buttons. The callback hears true
/// for the positive button and false for the negative one, after the popup has closed.
/// </summary>
public class AlertPopupScript : MonoBehaviour
{
	public UILabel m_Title;
	public UISprite m_Icon;
	public UILabel m_Message;
	public GameObject m_PositiveButton;
	public UILabel m_PositiveButtonLabel;
	public GameObject m_NegativeButton;
	public UILabel m_NegativeButtonLabel;

	private Action<bool> m_Callback;

	void Start()
	{
		UIEventListener.Get(m_PositiveButton).onClick += PositiveButtonOnTap;
		UIEventListener.Get(m_NegativeButton).onClick += NegativeButtonOnTap;
	}

	/// <summary>
	/// An empty button text hides that button. With neither text, the popup shows a single OK.
	/// </summary>
	public void Show(string title, string icon, string message, string positiveText, string negativeText, Action<bool> callback)
	{
		m_Callback = callback;
		m_Title.text = title;
		m_Icon.spriteName = icon;
		m_Message.text = message;
		if (string.IsNullOrEmpty(positiveText) && string.IsNullOrEmpty(negativeText))
		{
			positiveText = Messeges.OK;
		}
		m_PositiveButton.SetActive(!string.IsNullOrEmpty(positiveText));
		m_PositiveButtonLabel.text = positiveText;
		m_NegativeButton.SetActive(!string.IsNullOrEmpty(negativeText));
		m_NegativeButtonLabel.text = negativeText;
		gameObject.SetActive(true);
	}

	private void PositiveButtonOnTap(GameObject go)
	{
		Close(true);
	}

	private void NegativeButtonOnTap(GameObject go)
	{
		Close(false);
	}

	private void Close(bool response)
	{
		gameObject.SetActive(false);
		Action<bool> callback = m_Callback;
		m_Callback = null;
		if (callback != null)
		{
			callback(response);
		}
	}
}
