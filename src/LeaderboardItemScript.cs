using UnityEngine;
using June.Api;

/// <summary>
/// One leaderboard row. Its picture is downloaded once and kept on the row's LeaderboardItem, so
/// the details panel can show it without another download.
/// </summary>
public class LeaderboardItemScript : MonoBehaviour
{
	public UILabel m_Rank;
	public UILabel m_PlayerName;
	public UILabel m_Trophies;
	public UISprite m_BG;
	public UISprite m_BGMask;
	public GameObject m_YouIcon;
	public UITexture m_Picture;

	[HideInInspector]
	public string m_AvatarURL;
	[HideInInspector]
	public LeaderboardItem m_LeadboardObject;

	/// <summary>
	/// An empty URL (no Facebook id) keeps the default picture.
	/// </summary>
	public void ShowFacebookPicture(string avatarURL)
	{
		if (!string.IsNullOrEmpty(m_AvatarURL))
		{
			FacebookPictureDownloader.RemoveCallbackForKey(m_AvatarURL);
		}
		m_AvatarURL = avatarURL;
		if (!string.IsNullOrEmpty(avatarURL))
		{
			FacebookPictureDownloader.DownloadPictureFromURL(avatarURL, this.VerifyCallback<Texture2D>(OnImageLoaded));
		}
	}

	private void OnImageLoaded(Texture2D texture)
	{
		if (null != texture)
		{
			m_Picture.mainTexture = texture;
			if (m_LeadboardObject != null)
			{
				m_LeadboardObject.DownloaedTexture = texture;
			}
		}
	}

	void OnDestroy()
	{
		FacebookPictureDownloader.RemoveCallbackForKey(m_AvatarURL);
	}
}
