using UnityEngine;

/// <summary>
/// The floating ad bubble on the home screen. Each tap moves it to the next image, so the bubble
/// advertises something new after every ad.
/// </summary>
public class AdBubbleButtonManager : MonoBehaviour
{
	public UISprite m_BubbleSprite;
	public string[] m_BubbleImages;

	/// <summary>
	/// Set while a free-coin video started from the bubble is playing.
	/// </summary>
	public bool isWatchVootAdByFreeCoin;

	private int m_ImageIndex;

	public void ChangeBubbleImage()
	{
		if (m_BubbleImages == null || m_BubbleImages.Length == 0)
		{
			return;
		}
		m_ImageIndex = (m_ImageIndex + 1) % m_BubbleImages.Length;
		m_BubbleSprite.spriteName = m_BubbleImages[m_ImageIndex];
	}
}
