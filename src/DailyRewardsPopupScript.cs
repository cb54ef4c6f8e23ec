/*
 * Drives a daily-reward popup. PopulateRewards fills one slot per DailyRewardManager item,
 * highlights the current reward, dims claimed ones and chooses between the Collect and Done
 * buttons. Collecting claims the reward, repopulates the slots and shows Done after a delay.
 * Closing does one of three things: it starts the tutorial race if that hasn't been shown, opens
 * the Store at a rewarded character or weapon, or hides the popup. m_RewardGameElement is set
 * during population and read by both the collect sound and the close routing.
 */
using UnityEngine;
using System.Collections.Generic;
using June;

[System.Serializable]
public class DailyRewardPopupItem
{
	public string			name;
	public UILabel			m_Day;
	public UISprite			m_RewardItemSprite;
	public UISprite			m_RewardItemBG;
}

public class DailyRewardsPopupScript : MonoBehaviour
{
	public UILabel			m_RewardName;
	public UILabel			m_CollectedMessage;
	public GameObject		m_CloseButton;
	public GameObject		m_DoneButton;
	public UILabel			m_DoneButtonLabel;
	public GameObject		m_CollectButton;

	public GameObject		m_ActiveRewardArrow;

	public List<DailyRewardPopupItem>	m_RewardItemList;
	public ParticleSystem 	m_SpinnerFX;
	public AudioClip		m_WeaponSound;
	public AudioClip		m_CharacterSound;
	public AudioSource		m_AudioSource;

	public UIAtlas			m_StoreCharacterAtlas;
	public UIAtlas			m_WeaponsAtlas;
	public UIAtlas			m_ButtonIconsAtlas;

	private GameElement		m_RewardGameElement;
	/// <summary>
	/// Starts false, so BackButtonPressed only shows an alert until CollectButtonOnTap records a
	/// successful claim.
	/// </summary>
	private bool			m_RewardCollected;
	
	void Start ()
	{		
		UIEventListener.Get(m_CloseButton).onClick += CloseButtonOnTap;
		UIEventListener.Get(m_DoneButton).onClick += CloseButtonOnTap;
		UIEventListener.Get(m_CollectButton).onClick += CollectButtonOnTap;
	}

	public void BackButtonPressed()
	{
		if (!m_RewardCollected)
			Etcetera.ShowAlert("Collect Daily Reward", ScriptLocalization.Get("Before leaving please collect your reward"), "Ok");
		else
			CloseButtonOnTap(null);
	}
	
	public void PopulateRewards ()
	{
		m_DoneButtonLabel.text = "Awesome";

		if (DailyRewardManager.IsRewardAvailable)
		{
			m_RewardGameElement = DailyRewardManager.CurrentReward.RewardElement;
			m_RewardName.text = DailyRewardManager.CurrentReward.RewardElement.Description;
		}
		else
		{
			m_RewardName.text = string.Empty;

			m_ActiveRewardArrow.SetActive(false);
		}

		// Slots are matched to items by position, so m_RewardItemList needs at least as many
		// entries as the manager has items or the lookup throws.
		int itemTrueIndex = 0;
		foreach (June.DailyRewardItem item in DailyRewardManager.Instance.Items)
		{
			DailyRewardPopupItem rewardItem = m_RewardItemList[itemTrueIndex];

			rewardItem.m_Day.text = string.Format("Day {0}", item.Day);

			if (item.RewardType == "weapon")
			{
				rewardItem.m_RewardItemSprite.atlas = m_WeaponsAtlas;
				// Weapon sprites are tilted -42.8 degrees about Z. Other types reset to zero
				// because the same slots are refilled when PopulateRewards runs again after a
				// collect.
				rewardItem.m_RewardItemSprite.transform.eulerAngles = new Vector3(0, 0, -42.8f);
			}
			else if (item.RewardType == "character")
			{
				rewardItem.m_RewardItemSprite.atlas = m_StoreCharacterAtlas;
				rewardItem.m_RewardItemSprite.transform.eulerAngles = Vector3.zero;
			}
			else
			{
				rewardItem.m_RewardItemSprite.atlas = m_ButtonIconsAtlas;
				rewardItem.m_RewardItemSprite.transform.eulerAngles = Vector3.zero;
			}

			rewardItem.m_RewardItemSprite.spriteName = item.SpriteName;
			rewardItem.m_RewardItemSprite.MakePixelPerfect();

			Vector3 parentScale = rewardItem.m_RewardItemSprite.transform.parent.localScale;
			// A slot counts as current only when both the reward id and the day match. This way
			// the same reward offered on two days highlights only today's slot. The current slot's
			// parent is scaled to 1.0 and all others to 0.9.
			if (m_RewardGameElement != null && DailyRewardManager.CurrentReward != null 
				&& (string.Compare(m_RewardGameElement.Id, item.RewardId) == 0) && item.Day == DailyRewardManager.CurrentReward.Day)
			{
				parentScale.x = parentScale.y = 1.0f;
			
				m_ActiveRewardArrow.SetActive(true);

				Vector3 arrowPos = m_ActiveRewardArrow.transform.localPosition;
				arrowPos.x = rewardItem.m_RewardItemSprite.transform.parent.localPosition.x;
				m_ActiveRewardArrow.transform.localPosition = arrowPos;

				rewardItem.m_RewardItemBG.spriteName = "store_icon_base_selected";
			}
			else
			{
				rewardItem.m_RewardItemBG.spriteName = "store_icon_base";
				parentScale.x = parentScale.y = 0.9f;
			}
			rewardItem.m_RewardItemSprite.transform.parent.localScale = parentScale;
			
			// Claimed slots get alpha 0.5 on the icon, the background and the day label.
			if (item.IsClaimed)
			{
				Color spriteColor = rewardItem.m_RewardItemSprite.color;
				spriteColor.a = 0.5f;
				rewardItem.m_RewardItemSprite.color = spriteColor;

				spriteColor = rewardItem.m_RewardItemBG.color;
				spriteColor.a = 0.5f;
				rewardItem.m_RewardItemBG.color = spriteColor;
				
				spriteColor = rewardItem.m_Day.color;
				spriteColor.a = 0.5f;
				rewardItem.m_Day.color = spriteColor;
			}
			itemTrueIndex++;
		}

		// Availability is checked again here, after the loop, and decides whether the Collect or
		// the Done button is shown.
		if (DailyRewardManager.IsRewardAvailable)
		{
			m_DoneButton.SetActive(false);
			m_CollectButton.SetActive(true);
		}
		else
		{
			m_DoneButton.SetActive(true);
			m_CollectButton.SetActive(false);
		}
	}
	
	void CloseButtonOnTap(GameObject go)
	{
		// Until the first race tutorial has been shown, closing skips all store routing and loads
		// the tutorial level as a single-player game.
		if (!Tutorial.FirstRaceTutorialShown)
		{
			GameManager.Instance.m_RaceType = "p";
			GameManager.Instance.m_GameMode = GameMode.SinglePlayer;
			GameManager.Instance.ChangeGameState(GameState.GamePlay);
			GameManager.Instance.ChangeLevel(LevelManager.TutorialLevel.LevelNumber);
			return;
		}

		if (m_RewardGameElement != null)
		{
			SceneManager.VIA_SCENE = "DailyReward";
			
			SceneManager.SceneAttributes.Remove("sceneSection");
			SceneManager.SceneAttributes.Add("sceneSection", m_RewardGameElement.Type);
			// itemName is removed even when no new one is added, so a value from an earlier visit
			// doesn't carry over.
			SceneManager.SceneAttributes.Remove("itemName");

			if (m_RewardGameElement.Type == "character")
			{
				SceneManager.SceneAttributes.Add("itemName", m_RewardGameElement.Id);
				SceneManager.PopSceneTo("Store", false);
			}
			else if (m_RewardGameElement.Type == "weapon")
			{
				SceneManager.SceneAttributes.Add("itemName", m_RewardGameElement.Id);
				SceneManager.PopSceneTo("Store", false);
			}
			else
			{
				m_DoneButton.SetActive(true);
				m_CollectButton.SetActive(false);
				
				gameObject.SetActive(false);
			}
		}
		else
		{
			m_DoneButton.SetActive(true);
			m_CollectButton.SetActive(false);
			
			gameObject.SetActive(false);
		}
	}
	
	void CollectButtonOnTap(GameObject go)
	{
		// The claim's result picks the branch. On failure, Collect stays visible and the collected
		// message is hidden.
		m_RewardCollected = DailyRewardManager.ClaimReward();
		
		if (m_RewardCollected)
		{
			m_SpinnerFX.Play();
			// PopulateRewards sets the buttons from reward availability, so the lines after it
			// override that. Done stays hidden for 1.5 seconds until ShowDoneButton runs.
			PopulateRewards();
			m_DoneButton.SetActive(false);
			Invoke("ShowDoneButton", 1.5f);
			m_CollectButton.SetActive(false);
			m_ActiveRewardArrow.SetActive(false);
			
			if (!DailyRewardManager.AllRewardsClaimed)
				m_CollectedMessage.gameObject.SetActive(true);
			
			// Characters play the character sound, and every other reward type plays the weapon
			// sound.
			if (Settings.IsSoundFxOn && m_RewardGameElement != null)
			{
				if (m_RewardGameElement.Type == "character")
					m_AudioSource.PlayOneShot(m_CharacterSound);
				else
					m_AudioSource.PlayOneShot(m_WeaponSound);
			}

			if (!Tutorial.FirstRaceTutorialShown)
				m_DoneButtonLabel.text = "Let's Race";
		}
		else 
		{
			m_DoneButton.SetActive(false);
			m_CollectButton.SetActive(true);
			m_CollectedMessage.gameObject.SetActive(false);
		}

		// The coins HUD refresh is published whether or not the claim succeeded.
		MessageBroker.Publish("//app/coins_hud_refresh");
	}

	void ShowDoneButton()
	{
		// Clears any other pending ShowDoneButton calls, such as those from repeated collects, so
		// the button isn't shown again later.
		CancelInvoke("ShowDoneButton");
		m_DoneButton.SetActive(true);
	}
}
