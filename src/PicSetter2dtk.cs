using UnityEngine;

/// <summary>
/// A runner's profile picture on a 2D Toolkit quad beside the runner, with the runner's speech
/// bubble kept above it. Addresses with "http" are downloaded; others are local picture keys. The
/// placeholder shows until the picture arrives, and stays if it fails.
/// </summary>
public class PicSetter2dtk : MonoBehaviour
{
	public Renderer m_PictureRenderer;
	public Texture2D m_NoPic;
	public float m_SpeechBubbleGap = 50f;

	GameObject m_SpeechBubble;
	string m_AvatarURL;

	public void SetSpeechBubble(GameObject speechBubble)
	{
		m_SpeechBubble = speechBubble;
	}

	public void DisplayImage(string avatarURL)
	{
		if (!string.IsNullOrEmpty(m_AvatarURL))
			FacebookPictureDownloader.RemoveCallbackForKey(m_AvatarURL);

		m_AvatarURL = avatarURL;
		SetPicture(m_NoPic);

		if (string.IsNullOrEmpty(avatarURL))
			return;

		if (!avatarURL.Contains("http"))
			FacebookPictureDownloader.GetLocalPicture(avatarURL, OnImageLoaded);
		else
			FacebookPictureDownloader.DownloadPictureFromURL(avatarURL, OnImageLoaded);
	}

	/// <summary>
	/// At the finish the picture stays on screen with the bubble m_SpeechBubbleGap above it.
	/// </summary>
	public void ShowProfilePicsOnRaceFinish(GameObject speechBubble)
	{
		m_SpeechBubble = speechBubble;
		gameObject.SetActive(true);

		if (null != m_SpeechBubble)
		{
			Vector3 position = m_SpeechBubble.transform.position;
			position.x = transform.position.x;
			position.y = transform.position.y + m_SpeechBubbleGap;
			m_SpeechBubble.transform.position = position;
		}
	}

	void OnDestroy()
	{
		if (!string.IsNullOrEmpty(m_AvatarURL))
			FacebookPictureDownloader.RemoveCallbackForKey(m_AvatarURL);
	}

	void OnImageLoaded(Texture2D texture)
	{
		SetPicture(null != texture ? texture : m_NoPic);
	}

	void SetPicture(Texture2D texture)
	{
		if (null != m_PictureRenderer && null != texture)
			m_PictureRenderer.material.mainTexture = texture;
	}
}
