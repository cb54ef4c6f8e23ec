/*
 * A reward spinner dialog. Show resets the UI, fixes the spin type and price, and asks
 * SpinRewardsManager for the prize before any spin. A tap on the spin button or the mystery box
 * charges coins if the spin is priced, grants the prize, publishes broker messages and plays the
 * box "Open" animation. OnMysteryBoxOpen then reveals the prize icon, and timed Invokes play
 * effects and slide in the results panel. When the results tween finishes, the dialog offers one
 * paid spin or the close button. The flow is driven by shared state in m_HasSpinned,
 * m_CurrentSpinType, RewardItem and RewardedItem.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SpinnerScript : MonoBehaviour
{
	/// <summary>
	/// Stays true until SetPrice sets a positive price. When it is false, SpinButtonOnTap deducts
	/// the price it parses back from m_SpinButtonPriceLabel.
	/// </summary>
	public bool IsFree = true;
	public GameObject m_SpinButton;
	public GameObject m_AwesomeButton;
	public GameObject m_CloseButton;
	public GameObject m_SpinButtonLabel;
	public GameObject m_SpinButtonPricePanel;
	public UILabel m_SpinButtonPriceLabel;
	public UILabel m_SpinnerTitle;
	public List<GameObject> m_Items;
	public UIAtlas m_StoreCharacterAtlas;
	public UIAtlas m_WeaponsAtlas;
	public UIAtlas m_ButtonIconsAtlas;
	public GameObject m_ResultsPanel;
	public UILabel m_ResultItemName;
	public UILabel m_ResultItemDescription;
	public Color m_DisabledButtonColor;
	public Color m_EnabledButtonColor;
    public GameObject m_MysteryBox;
    public GameObject m_MysteryBoxCollider;
	public UISprite m_MysteryRewardIcon;
	/// <summary>
	/// The prize for the next spin, picked in Show before the player taps, so the reveal only
	/// displays it.
	/// </summary>
	public SpinRewardItem RewardItem;
	/// <summary>
	/// The prize CloseSpinner uses to pick the scene to return to. It keeps the first prize, and
	/// after that only non-coin prizes replace it.
	/// </summary>
	public SpinRewardItem RewardedItem;
	public List<SpinRewardItem> DisplayItems;

	/// <summary>
	/// Holds "free", "game" or "mission", which decide pricing and which broker topic a spin
	/// publishes.
	/// </summary>
	private string m_CurrentSpinType = string.Empty;
	/// <summary>
	/// Set once a prize is granted. While it is set, a spin tap resets the dialog for a paid spin
	/// instead of opening the box, and mystery box taps are ignored.
	/// </summary>
	private bool m_HasSpinned;

	public GameObject m_TotalCoinsHud;
	public UILabel m_TotalCoins;
	public UILabel m_NotEnoughCoins;
	public UILabel m_SpinAgainLabel;
	public UISprite m_HudCoinIcon;

	public GameObject m_RewardPricePanel;
	public UILabel m_RewardPriceLabel;
	public GameObject m_RewardPriceIcon;

	public GameObject m_WeaponDescriptionPanel;
	public GameObject m_WeaponSPRow1;
	public GameObject m_WeaponSPRow2;
	public GameObject m_WeaponSPRow3;
	public UIAtlas m_PowerIconAtlas;
	/// <summary>
	/// Collects the icons built for weapon special powers, so ClearWeaponDescriptionPanel can
	/// destroy them before the panel is filled again.
	/// </summary>
	public List<GameObject> m_WeaponSPIconsPool = new List<GameObject>();

	public AudioClip m_WeaponSound;
	public AudioClip m_CharacterSound;
	public AudioSource m_AudioSource;
	public ParticleSystem m_SpinnerFX;

	private bool m_IsInitialized;
	private bool m_IsFirstSpin;
	/// <summary>
	/// Allows the paid "spin again" offer once. ShowGiftButtonWithPrice clears it, and closing
	/// through CloseButtonOnTap sets it again.
	/// </summary>
	private bool m_CanShowOneMoreSpin = true;

	public TweenPosition m_RewardIconPosTween;
	public TweenPosition m_ResultsTween;
	public TweenScale m_StrokeTween;
	public TweenColor m_FreeTextColorTween;

	private void Start()
	{
		// Listener setup is delayed by 0.1 s. InitEventListeners checks m_IsInitialized, so a
		// second schedule from Show cannot subscribe the handlers twice.
		if(m_IsInitialized == false) Invoke("InitEventListeners", 0.1f);

		var hudScale = m_TotalCoinsHud.GetComponent<TweenScale>();

		// Turns the coin HUD scale tween into a pulse: when it finishes forward it plays back to
		// its start.
		hudScale.AddOnFinished(()=>
		                       {
			                       if (hudScale.direction == AnimationOrTween.Direction.Forward) {
				                       hudScale.PlayReverse();
			                       }
		});

		// After each run of the icon position tween, its target goes back to (0, 60), the reveal
		// spot. ShowResultsPanel changes the target to (-230, 0) for its slide, so this keeps the
		// next reveal at the default position.
		m_RewardIconPosTween.AddOnFinished( () => {
			var to = m_RewardIconPosTween.to;
			to.x = 0;
			to.y = 60;
			m_RewardIconPosTween.to = to;
        });


		// Only a forward finish triggers the offer. The zero-duration reverse in SpinButtonOnTap,
		// which hides the panel, does not.
		m_ResultsTween.AddOnFinished(() => 
		                             {
			if (m_ResultsTween.direction == AnimationOrTween.Direction.Forward) {
				m_StrokeTween.PlayForward();
				m_FreeTextColorTween.PlayForward();

				if(m_CanShowOneMoreSpin){ 
					ShowGiftButtonWithPrice();
				}else{
					m_AwesomeButton.SetActive(true);
				}
			}
		});
	}

	private void InitEventListeners()
	{
		// Clears any other pending call, because both Start and Show may schedule this one.
		CancelInvoke("InitEventListeners");

        if (m_IsInitialized == false)
        {
			UIEventListener.Get(m_SpinButton).onClick += SpinButtonOnTap;
			UIEventListener.Get(m_CloseButton).onClick += CloseButtonOnTap;
			UIEventListener.Get(m_AwesomeButton).onClick += CloseButtonOnTap;
			UIEventListener.Get(m_MysteryBoxCollider).onClick += MysteryBoxOnTap;

			m_IsInitialized = true;
		}
	}

	public void Show(string spinConfigType = "free", bool isFirstSpin = false)
	{
		if(m_IsInitialized == false) Invoke("InitEventListeners", 0.1f);

		// With no stored current character, the close button stays hidden until ShowResultsPanel
		// turns it back on after a spin.
		if(LocalStorage.Instance.HasKey("current_character") == false) m_CloseButton.SetActive(false);

		// Since this dialog is started from a fullscreen scene, disable
		// fireworks sound for the time the dialog is active
		if (WinningPoint.instance != null)
		{
			WinningPoint.instance.m_MuteFireworksSounds = true;
		}

		m_AwesomeButton.SetActive(false);
		m_SpinnerTitle.text = ScriptLocalization.Get("Win a Prize");
		m_MysteryBox.GetComponent<Animator>().Play("Float");

		m_MysteryRewardIcon.gameObject.SetActive(false);
		m_CurrentSpinType = spinConfigType;
		m_IsFirstSpin = isFirstSpin;

		// The prize is decided here, so each Show, including the one made for a paid spin again,
		// draws a new prize.
		RewardItem = SpinRewardsManager.CalculateReward(spinConfigType, out DisplayItems);
		m_SpinButton.SetActive(true);
		m_TotalCoinsHud.SetActive(false);
		m_NotEnoughCoins.gameObject.SetActive(false);
		m_HasSpinned = false;
		IsFree = true;
		SetPriceButtonEnabled(true);

		if (PlayerProfile.IsCoinsDoublerEnabled)
		{
			m_HudCoinIcon.spriteName = "Coin_2X";
		}

		// A "game" spin costs 100 coins. With fewer coins the button is only greyed: a tap still
		// reaches SpinButtonOnTap, which shows the not-enough message.
		if (spinConfigType == "game")
		{
			// In game spins, coins are spent to play this option
			// If player runs out of coins, kill this option
			SetPrice(100);
			m_TotalCoinsHud.SetActive(true);

			if (PlayerProfile.Coins < 100)
			{
				SetPriceButtonEnabled(false);
			}

			m_TotalCoins.text = PlayerProfile.Coins.ToString();
		}
	}

	public void SetPrice(int price)
	{
		m_SpinButtonLabel.SetActive(false);
		m_SpinButtonPricePanel.SetActive(true);
		m_SpinButtonPriceLabel.text = price.ToString();
		// A price of 0 or less counts as free. For example, SetPrice(100) makes IsFree false, and
		// the spin later deducts 100.
		IsFree = (price <= 0);
	}

	/// <summary>
	/// Only recolors every sprite and label under the spin button. It does not stop clicks.
	/// </summary>
	private void SetPriceButtonEnabled(bool isEnabled)
	{
		var spriteColor = isEnabled ? m_EnabledButtonColor : m_DisabledButtonColor;
		var sprites = m_SpinButton.GetComponentsInChildren<UISprite>();
		foreach (var sprite in sprites) sprite.color = spriteColor;

		var labels = m_SpinButton.GetComponentsInChildren<UILabel>();
		foreach (var label in labels) label.color = spriteColor;
	}

	private void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// A first-spin dialog simply hides. Otherwise closing works only once
	/// Tutorial.FirstRaceTutorialShown is set; before that a tap does nothing.
	/// </summary>
	public void CloseButtonOnTap(GameObject go)
	{
		if (m_IsFirstSpin)
		{
			Hide();
		}
		else if (Tutorial.FirstRaceTutorialShown)
		{
			m_CanShowOneMoreSpin = true;
			CloseSpinner();
		}
	}

	private void CloseSpinner()
	{
		// Scene navigation happens only after a real spin outside the first-spin flow; every other
		// case just hides the dialog. Each attribute is removed before it is added, so a value
		// from an earlier visit is replaced.
		if (m_IsFirstSpin == false && RewardedItem != null && m_HasSpinned == true)
		{
			SceneManager.VIA_SCENE = "Spin";
			SceneManager.SceneAttributes.Remove("sceneSection");
			SceneManager.SceneAttributes.Add("sceneSection", RewardedItem.Type);

			SceneManager.SceneAttributes.Remove("itemName");
			// A character prize pops one scene and then pops to Store. A weapon prize pops
			// straight to Store. Any other prize pops a single scene.
			if (RewardedItem.Type == "character")
			{
				SceneManager.SceneAttributes.Add("itemName", RewardedItem.Character.Id);

				SceneManager.PopScene(false);
				GameManager.Instance.m_GameState = GameState.Menu;
				SceneManager.PopSceneTo("Store", false);
			}
			else if (RewardedItem.Type == "weapon")
			{
				SceneManager.SceneAttributes.Add("itemName", RewardedItem.Weapon.Id);

				GameManager.Instance.m_GameState = GameState.Menu;
				SceneManager.PopSceneTo("Store", false);
			}
            else
			{
				SceneManager.PopScene(false);
			}
		}
		else
		{
			Hide();
		}
	}

	private void SpinAgain()
	{
		CancelInvoke("SpinAgain");
        // Runs one second after the reset in SpinButtonOnTap. It restores the results tween speed
        // and the highlight effects, then taps again. Show("game") cleared m_HasSpinned, so this
        // second call performs the real paid spin.
        m_ResultsTween.duration = 0.3f;
        m_StrokeTween.ResetToBeginning();
        m_FreeTextColorTween.ResetToBeginning();

        SpinButtonOnTap(go: null);
	}

	private void MysteryBoxOnTap(GameObject go)
	{
		if (m_HasSpinned == true) return;

        SpinButtonOnTap(go: null);
    }

	public void SpinButtonOnTap(GameObject go)
	{
		// The coin check comes before any UI is hidden, so a failed tap leaves the dialog
		// unchanged apart from the message and the HUD pulse.
		if (m_CurrentSpinType == "game"
		    && PlayerProfile.Coins < 100)
		{
			m_NotEnoughCoins.gameObject.SetActive(true);

			if (m_TotalCoinsHud.activeInHierarchy == true)
			{
				m_TotalCoinsHud.GetComponent<TweenScale>().PlayForward();
			}

			return;
		}

		m_SpinButton.SetActive(false);
		m_CloseButton.SetActive(false);
		m_SpinAgainLabel.gameObject.SetActive(false);

		// Second path, after a win: Show("game") draws a new prize and sets the price to 100. The
		// results panel snaps away with a zero-duration reverse. The icon shrinks to 0.2 at the
		// origin, ready for the next reveal.
		if (m_HasSpinned == true)
		{
            Show("game");
			m_SpinButton.SetActive(false);
			m_CloseButton.SetActive(false);

			m_ResultsTween.duration = 0f;
            m_ResultsTween.PlayReverse();

			m_RewardIconPosTween.ResetToBeginning();
			m_RewardIconPosTween.gameObject.transform.localScale = Vector3.one * 0.2f;
			m_RewardIconPosTween.gameObject.transform.localPosition = new Vector3(0, 0, m_RewardIconPosTween.gameObject.transform.localPosition.z);

			Invoke("SpinAgain", 1f);
			return;
		}

		// The collider is hidden right after the box opens, so the box cannot start a second spin.
		m_MysteryBox.GetComponent<Animator>().Play("Open");

		// Hide mystery box colliders
        m_MysteryBoxCollider.SetActive(false);

		// Deduct price from player first
		if (IsFree == false)
		{
			// The price is read back from its label: text "100" gives an update of -100.
			int updateValue = -1 * Convert.ToInt32(m_SpinButtonPriceLabel.text);
			PlayerProfile.UpdateCoins(updateValue);
		}

		if (null != m_TotalCoinsHud)
		{
			m_TotalCoins.text = PlayerProfile.Coins.ToString();
		}

		// NOTE: This is how we are tracking the user's spin count. We can later just make a call to RewardsToPlayLogic to get
		// more information about all of the player's rewards.
		PlayerProfile.TotalSpins++;
		PlayerProfile.Save();

		// Award player and unlock character
		if (RewardItem != null)
		{
			if (RewardItem.Type == "coin")
			{
				PlayerProfile.UpdateCoins(RewardItem.Element.Value);
			}
			else if (RewardItem.Type == "character")
			{
				PlayerProfile.AddCharacterToInventory(RewardItem.Character);

				// The first character won becomes the current character when none is stored yet.
				if(LocalStorage.Instance.HasKey("current_character") == false) {
					PlayerProfile.SetCharacterId(RewardItem.Character.Id);
					PlayerProfile.Save();
				}
			}
			else if (RewardItem.Type == "weapon")
			{
				PlayerProfile.AddWeaponToInventory(RewardItem.Weapon);
			}

			m_HasSpinned = true;

			// For example, a character prize followed by a coin prize leaves RewardedItem as the
			// character, so closing still goes to the store for that character.
			if (RewardedItem == null 
			    || RewardItem.Type != "coin")
			{
				RewardedItem = RewardItem;
			}
		}

        // A mission spin also reports the active mission id. Free and game spins use separate
        // topics. Every spin publishes spin_tap.
        if (m_CurrentSpinType == "mission")
        {
            Dictionary<string, object> messageData = new Dictionary<string, object>
            {
				{ "mid", June.BraleLia.Missions.MissionManager.ActiveMission.Id },
                { "reward", RewardItem.Name },
            };

            June.MessageBroker.Publish("//mission/misision_spun_won", messageData);
        }
        else if (m_CurrentSpinType == "free" || m_CurrentSpinType == "game")
        {
            Dictionary<string, object> messageData = new Dictionary<string, object>
            {
                { "reward", RewardItem.Name },
            };
            string message = m_CurrentSpinType == "free" ? "//mission/free_spun_won" : "//mission/coins_exchanged_won";
            June.MessageBroker.Publish(message, messageData);
        }

        Dictionary<string, object> dicData = new Dictionary<string, object>
        {
            { "reward", RewardItem.Name },
            { "Type", m_CurrentSpinType },
        };
        June.MessageBroker.Publish("//spin/spin_tap", dicData);

	}

	private void OnMysteryBoxOpen()
	{
		// If the icon is already visible the reveal has run, so a repeated call does not restart
		// it.
		if (m_MysteryRewardIcon.gameObject.activeInHierarchy == true) return;

		if (RewardItem.Type == "weapon")
		{
			m_MysteryRewardIcon.atlas = m_WeaponsAtlas;
		}
		else if (RewardItem.Type == "character")
		{
			m_MysteryRewardIcon.atlas = m_StoreCharacterAtlas;
		}
		else 
        {
            m_MysteryRewardIcon.atlas = m_ButtonIconsAtlas;
		}

		m_MysteryRewardIcon.gameObject.SetActive(true);
		m_MysteryRewardIcon.spriteName = RewardItem.SpriteName;
		m_MysteryRewardIcon.MakePixelPerfect();

		// The icon starts at 0.2 scale and grows. Icons 300 px or taller grow to 1; smaller ones
		// grow to 1.5, so a 200 px sprite ends at 300 px.
		m_MysteryRewardIcon.transform.localScale = Vector3.one * 0.2f;
		var scaleTo = m_MysteryRewardIcon.GetComponent<TweenScale>();

		if (m_MysteryRewardIcon.height >= 300)
		{
			scaleTo.to = new Vector3(1, 1, 1);
		}
		else 
		{
			scaleTo.to = new Vector3(1.5f, 1.5f, 1);
		}

		scaleTo.PlayForward();

        m_RewardIconPosTween.duration = 0.8f;
        m_RewardIconPosTween.PlayForward();

		m_SpinnerTitle.text = ScriptLocalization.Get("You Won");

		// Timeline after the reveal: effects at 0.5 s, results panel at 2 s.
		Invoke("PlayWinningFX", 0.5f);
		Invoke("ShowResultsPanel", 2f);
	}

	private void PlayWinningFX()
	{
		CancelInvoke("PlayWinningFX");

		m_SpinnerFX.Play();

		// The character sound plays only for character prizes; every other prize uses the weapon
		// sound.
		if (Settings.IsSoundFxOn == true)
		{
			if (RewardItem.Type == "character")
			{
				m_AudioSource.PlayOneShot(m_CharacterSound);
			}
			else 
			{
				m_AudioSource.PlayOneShot(m_WeaponSound);
			}
		}
	}

	private void ShowResultsPanel()
	{
		// The close button comes back here even when Show hid it for lack of a stored character.
		m_CloseButton.SetActive(true);
		m_ResultItemName.text = RewardItem.Name;

		m_ResultItemDescription.gameObject.SetActive(true);
		m_ResultItemDescription.text = RewardItem.Description;

		m_WeaponDescriptionPanel.SetActive(false);

		if (RewardItem.Type == "character")
		{
			m_RewardPricePanel.SetActive(true);

			//////////////////////////
			// NOTE: We don't use this currently for the FreeSpins;  However, if the rewards
			// grows to include characters and weapons, we can update this logic.
			if (RewardItem.Character.StoreItem != null)
			{
				// "#.##" drops trailing zeros, so a price of 1.50 shows as "1.5" after the
				// currency symbol.
				m_RewardPriceLabel.text = string.Format("{0} {1}", RewardItem.Character.StoreItem.CurrencySymbol, RewardItem.Character.StoreItem.CurrentPrice.ToString("#.##"));
			}
			else
			{
				// With no store item the price is in-game currency: the coin icon is shown, and
				// the label moves 25 units right with its width set to 85 to leave room for the
				// icon.
				m_RewardPriceIcon.SetActive(true);
				m_RewardPriceLabel.text = RewardItem.Character.CurrencyValue.ToString();
                Vector3 pos = m_RewardPriceLabel.transform.localPosition;
                m_RewardPriceLabel.transform.localPosition = Util.UpdateVector3(pos, pos.x + 25, pos.y, pos.z);
				m_RewardPriceLabel.width = 85;
			}
		}
		else if (RewardItem.Type == "weapon")
		{
			m_RewardPricePanel.SetActive(true);
			m_RewardPriceLabel.text = string.Format("{0} {1}", RewardItem.Weapon.StoreItem.CurrencySymbol, RewardItem.Weapon.StoreItem.CurrentPrice.ToString("#.##"));

			// A weapon with no description text shows its special-power rows instead.
			if (string.IsNullOrEmpty(RewardItem.Description))
			{
				m_ResultItemDescription.gameObject.SetActive(false);
				m_WeaponDescriptionPanel.SetActive(true);

				ClearWeaponDescriptionPanel();

				// i indexes the three rows, one per special power. Each entry in sp.Transforms
				// creates one icon, with depth 3 + k, placed by that entry's position, rotation
				// and scale.
				var i = 0;
				var weaponRows = new GameObject[3] { m_WeaponSPRow1, m_WeaponSPRow2, m_WeaponSPRow3 };
                foreach (var sp in RewardItem.Weapon.SpecialPowers)
				{
					var k = 0;
					foreach (var t in sp.Transforms)
					{
						var icon = new GameObject("Icon" + (k + 1));
						icon.transform.parent = weaponRows[i].transform;

						var sprite = icon.AddComponent<UISprite>();
						sprite.atlas = m_PowerIconAtlas;
						sprite.spriteName = sp.Image;
						sprite.depth = 3 + k;
						sprite.MakePixelPerfect();
						icon.transform.localPosition = sp.Transforms[k].Position;
						icon.transform.localEulerAngles = sp.Transforms[k].Rotation;
						icon.transform.localScale = sp.Transforms[k].Scale;
						k++;
						m_WeaponSPIconsPool.Add(icon);
					}

					weaponRows[i].GetComponentInChildren<UILabel>().text = sp.Description;
					i++;
				}

				// After the loop, i is the index of the last filled row. Rows after it are dimmed
				// to 0.3 alpha; for example, two powers give i = 1, so only the third row is
				// dimmed.
				i--;
				for (int j = 0; j < weaponRows.Length; j++)
				{
					if (j > i)
						weaponRows[j].GetComponentInChildren<AnimatedAlpha>().alpha = 0.3f;
					else
						weaponRows[j].GetComponentInChildren<AnimatedAlpha>().alpha = 1;
				}
			}
		}
		else
		{
			if (RewardItem.Type == "coin")
			{
				m_ResultItemDescription.text = ScriptLocalization.Get("Use coins to open\ngift boxes");
			}

			m_RewardPricePanel.SetActive(false);
		}

		if (null != m_TotalCoinsHud)
		{
			m_TotalCoins.text = PlayerProfile.Coins.ToString();
		}

		// Animate the reward icon to the left
		var currPos = m_RewardIconPosTween.gameObject.transform.localPosition;
		var newPos = m_RewardIconPosTween.to;

		m_RewardIconPosTween.ResetToBeginning();

		newPos.x = -230;
		newPos.y = 0;

		m_RewardIconPosTween.duration = 0.3f;
		m_RewardIconPosTween.from = currPos;
		m_RewardIconPosTween.to = newPos;

		// Slide the results panel from behind/left-to-right direction, then slide right-to-left after time
		var resultsNewPos = m_ResultsTween.to;
		// The target x is -(0.7 × panel x + tween object x). For example, a panel at x 400 with
		// the tween object at 0 gives -280.
		resultsNewPos.x = (((m_ResultsPanel.transform.localPosition.x * .7f) + m_ResultsTween.gameObject.transform.localPosition.x) * -1);
		m_ResultsTween.to = resultsNewPos;
		m_ResultsTween.PlayForward();

		// Animate reward icon and results panel
		m_RewardIconPosTween.PlayForward();
	}

	private void ShowGiftButtonWithPrice()
	{
		CancelInvoke("ShowGiftButtonWithPrice");

		// Made once per dialog. CloseButtonOnTap sets the flag again.
		m_CanShowOneMoreSpin = false;

		m_CloseButton.SetActive(true);
		SetPrice(100);
		// Because this is set, the next spin tap takes the reset path in SpinButtonOnTap.
		m_HasSpinned = true;

		// Use coins to play more FreeSpins
		m_CurrentSpinType = "game";

		m_TotalCoinsHud.SetActive(true);

		// If player has no coins, hide spin button, and show awesome button
		if (PlayerProfile.Coins < 100)
		{
			m_SpinButton.SetActive(false);
			m_AwesomeButton.SetActive(true);
		}
		else
		{
			m_SpinAgainLabel.gameObject.SetActive(true);
			m_SpinButton.SetActive(true);
			m_SpinButton.GetComponent<TweenScale>().Play();
		}
	}

	private void ClearWeaponDescriptionPanel()
	{
		m_WeaponSPRow1.GetComponentInChildren<UILabel>().text = string.Empty;
		m_WeaponSPRow2.GetComponentInChildren<UILabel>().text = string.Empty;
		m_WeaponSPRow3.GetComponentInChildren<UILabel>().text = string.Empty;

		// Removes icons built by an earlier results panel before new ones are created.
		foreach (var icon in m_WeaponSPIconsPool)
		{
			Destroy(icon);
		}
	}

	/// <summary>
	/// Maps a reward type to a large sprite name; any unknown type falls back to "coins_large".
	/// </summary>
	private string GetRewardSprite(string type)
	{
		switch (type)
		{
			case "taunt": return "taunt_coin_large";
			case "coin": return "coins_large";
			case "jade": return "jade_large";
			case "character": return "characters_large";
			default: return "coins_large";
		}
	}
}
