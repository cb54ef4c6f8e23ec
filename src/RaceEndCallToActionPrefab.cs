/*
 * Fills one race-end call-to-action card from a RaceCallToAction. PopulateLeague picks the avatar
 * source, styles the name and rank for the local player or for others, toggles the league icon and
 * more button, and sets the arrow. An online picture is fetched asynchronously, and OnImageLoaded
 * applies the texture when it arrives. The URL is kept so OnDestroy can unregister that download
 * key. Hidden side elements are counted so the message label can grow when both are missing.
 */
using System;
using UnityEngine;

public class RaceEndCallToActionPrefab : MonoBehaviour
{
	public GameObject m_PlayerProfile;
	public UITexture m_FacebookPicture;
	public UILabel m_PlayerName;
	public GameObject m_PlayerNameBase;
	public UILabel m_Rank;
	public UISprite m_RankBG;
	public UISprite m_LeagueIcon;
	public UILabel m_Message;
    /// <summary>
    /// Set only when the picture is online, so it stays null for cards that never started a
    /// download.
    /// </summary>
    string m_AvatarURL;

	public UISprite m_ProfileIcon;
	public UISprite m_Arrow;
	public GameObject m_MoreButton;
	// Use this for initialization
	void Start ()
	{
	
	}

	public void PopulateLeague(RaceCallToAction callToAction)
	{
		// A null call-to-action leaves every widget in the state the prefab already had.
		if(callToAction == null)
			return;

		//if picture is pic id we need to download it
		if(callToAction.IsOnlinePicture)
		{
			m_AvatarURL = callToAction.Picture;
			// The download completes later, and OnImageLoaded assigns the texture only if a
			// non-null one comes back.
			FacebookPictureDownloader.DownloadPictureFromURL(m_AvatarURL, OnImageLoaded);
			m_ProfileIcon.gameObject.SetActive(false);
		}
		else
		{
			//we need to decide if this is a bot or a player or a new icon
			if(String.Compare(callToAction.Picture, "default_avatar", true) == 0)
			{
				//its a player get default picture
				m_ProfileIcon.gameObject.SetActive(false);
				m_FacebookPicture.gameObject.SetActive(true);
			}
			else
			{
				// A picture that is neither online nor default_avatar and is null or empty leaves
				// both the icon and the profile as they were.
				if(!String.IsNullOrEmpty(callToAction.Picture))
				{
					//its a bot assign the icon
					m_ProfileIcon.gameObject.SetActive(true);
					m_PlayerProfile.SetActive(false);
					
					m_ProfileIcon.spriteName = callToAction.Picture;
					m_ProfileIcon.MakePixelPerfect();
					// The boost_cards sprite keeps its pixel-perfect size and is moved to y 0.
					// Every other sprite name is shrunk to 35 percent instead.
					if(String.Compare(callToAction.Picture, "boost_cards", true) == 0)
					{
						m_ProfileIcon.transform.localPosition = new Vector3(m_ProfileIcon.transform.localPosition.x, 0, 1);
					}
					else
					{
						m_ProfileIcon.transform.localScale = new Vector3(0.35f, 0.35f , 1);
					}
				}
			}
		}

		// A case-insensitive match with the local username marks the card as the player's own. The
		// name base is then halved on x and the player rank base sprite is used.
		if(String.Compare(callToAction.Title, PlayerProfile.Username, true) == 0)
		{
			m_PlayerName.text = "You";
			m_PlayerNameBase.transform.localScale = new Vector3(0.5f, m_PlayerNameBase.transform.localScale.y, m_PlayerNameBase.transform.localScale.z);
			m_RankBG.spriteName = "Podium_rank_base_player";
		}
		else
		{
			m_PlayerName.text = callToAction.Title;
			m_RankBG.spriteName = "Podium_rank_base_others";
		}

		// Counts hidden side elements: one for a missing shield icon and one for a hidden more
		// button.
		int rankVisible = 0;
		//set rank text
		m_Rank.text = callToAction.RankText;
		if(String.IsNullOrEmpty(callToAction.RankText))
		{
			m_RankBG.gameObject.SetActive(false);
		}	
		if(!String.IsNullOrEmpty(callToAction.ShieldIcon))
		{
			m_LeagueIcon.gameObject.SetActive(true);
			m_LeagueIcon.spriteName = callToAction.ShieldIcon;
		}
		else
		{
			rankVisible++;
			m_LeagueIcon.gameObject.SetActive(false);
		}

		// The more button shows only when a league exists and the player level is at least 4.
		if(NinjumpAPI.League == null || PlayerProfile.Level < 4)
        {
			rankVisible++;
            m_MoreButton.SetActive(false);
        }
        else
        {
            m_MoreButton.SetActive(true);
        }

		//set the message
		m_Message.text = callToAction.Description;
		// For example, no ShieldIcon at level 3 gives 2, so the message becomes 264 wide at font
		// size 38. Otherwise the prefab's width and size are kept.
		if(rankVisible == 2)
		{
			m_Message.width = 264;
			m_Message.fontSize = 38;
		}

		//set the arrow rotation
		if(!String.IsNullOrEmpty(callToAction.Arrow))
		{
			m_Arrow.gameObject.SetActive(true);
			// up_arrow and down_arrow turn a quarter turn either way around z. middle_arrow keeps
			// the rotation and shifts x by 5 on every call. An unknown name leaves the arrow shown
			// but unchanged.
			switch (callToAction.Arrow) {
				case "up_arrow":
				//up arrow
					m_Arrow.transform.localRotation = Quaternion.AngleAxis(90f, Vector3.forward);
					break;
				case "down_arrow":
					//down arrow
					m_Arrow.transform.localRotation = Quaternion.AngleAxis(-90f, Vector3.forward);
					break;
				case "middle_arrow":
					//in the middle arrow
					m_Arrow.transform.localPosition = new Vector3(m_Arrow.transform.localPosition.x + 5.0f, m_Arrow.transform.localPosition.y, m_Arrow.transform.localPosition.z);
					break;

				default:
					break;
			}
		}
		else
		{
			m_Arrow.gameObject.SetActive(false);
		}
	}

    private void OnDestroy()
    {
        // Uses the same URL key that started the download.
        FacebookPictureDownloader.RemoveCallbackForKey(this.m_AvatarURL);
    }

    private void OnImageLoaded(Texture2D texture)
    {
        if(null != texture)
        {
            this.m_FacebookPicture.mainTexture = texture;
        }
    }

}
