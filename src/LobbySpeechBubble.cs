using UnityEngine;

/// <summary>
/// A taunt said by a player on the podium. While the bubble shows, the taunt button that sent it
/// is hidden, so the same player cannot stack taunts.
/// </summary>
public class LobbySpeechBubble : MonoBehaviour
{
	public const float DISPLAY_DURATION = 2.5f;

	public UILabel m_Message;

	private GameObject m_TauntButton;

	public void ShowSpeechBubble(string message, GameObject tauntButton)
	{
		CancelInvoke("HideSpeechBubble");
		m_Message.text = message;
		gameObject.SetActive(true);
		m_TauntButton = tauntButton;
		if (m_TauntButton != null)
		{
			m_TauntButton.SetActive(false);
		}
		Invoke("HideSpeechBubble", DISPLAY_DURATION);
	}

	private void HideSpeechBubble()
	{
		gameObject.SetActive(false);
		if (m_TauntButton != null)
		{
			m_TauntButton.SetActive(true);
			m_TauntButton = null;
		}
	}
}
