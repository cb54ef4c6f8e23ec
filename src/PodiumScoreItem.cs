/*
 * Shows one row of race results from m_Data: an avatar picture or a character sprite, the name,
 * the finish time and, for the human player, a highlight. Pictures load asynchronously into
 * OnImageLoaded, and the callback registered under the avatar URL is removed when the row is
 * destroyed.
 */
using UnityEngine;

public class PodiumScoreItem : MonoBehaviour {

	public UILabel m_PlayerName;
	public UILabel m_Time;
	public GameObject m_YouIcon;
	public UISprite m_BaseBG;
	public PodiumData m_Data;
	public UITexture m_FacebookPicture;
	public UISprite m_PlayerIcon;
	
	[HideInInspector]
	public string m_AvatarURL;
	
	private void Awake()
	{
		this.m_PlayerIcon.spriteName = string.Empty;
		this.m_PlayerName.text = string.Empty;
		this.m_Time.text = string.Empty;
	}
	
	public void PopulateScore()
	{
		if (m_Data == null) { return; }
		
		// Avatar pictures are shown only when opponents are allowed; otherwise the player's
		// character atlas sprite is used.
		if(OpponentsManager.OpponentsAllowed){
			m_FacebookPicture.gameObject.SetActive(true);
			m_PlayerIcon.gameObject.SetActive(false);
			ShowFacebookPicture(m_Data.m_PlayerInfo.m_AvatarURL);
		}else{
			m_FacebookPicture.gameObject.SetActive(false);
			m_PlayerIcon.gameObject.SetActive(true);
			Util.SetSpriteWithScale(m_PlayerIcon, m_Data.m_PlayerInfo.m_sCharacterAtlas, 1.0f);
		}
		
		m_PlayerName.text = m_Data.m_PlayerInfo.m_sPlayerName; 
		// The finish time keeps at most two decimals, so 12.345 shows as 12.35 and 12.5 as 12.5.
		m_Time.text = System.String.Format("{0:0.##}", m_Data.m_fFinishedTime);
		
		if (!m_Data.m_PlayerInfo.isAIPlayer)
		{
			m_YouIcon.SetActive(true);
			m_BaseBG.spriteName = "result_row_you";
		}
	}
	
	private void ShowFacebookPicture(string avatarURL){
		if (!string.IsNullOrEmpty(avatarURL)) {
			m_AvatarURL = avatarURL;
			// Values without "http" are treated as local picture keys rather than URLs.
			if(!avatarURL.Contains("http")){
				FacebookPictureDownloader.GetLocalPicture(avatarURL, OnImageLoaded);
			}else{
				FacebookPictureDownloader.DownloadPictureFromURL(avatarURL, OnImageLoaded);	
			}
		}	
	}
	
	void OnDestroy()
	{
		FacebookPictureDownloader.RemoveCallbackForKey(m_AvatarURL);
	}
	
	private void OnImageLoaded(Texture2D texture){
	   if(null != texture){
			m_FacebookPicture.mainTexture = texture;
			// The texture is shown at 53 by 53, whatever its own size.
			m_FacebookPicture.width = 53;
			m_FacebookPicture.height = 53;
		}
	}
	
}
