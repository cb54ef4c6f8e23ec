/*
 * Runs the post-race podium screen. Start takes a snapshot of the tutorial state and reads
 * GameManager's time chart to fill up to four podium characters. It notes which entry is the local
 * player, plays that player's rank sound and schedules ShowProfilesAndCardsUsed. That method
 * staggers each result row by finishing position, and the row whose rank equals the chart count
 * opens ShowResultsPanel, which leads to ShowButtons or, during the tutorial, to the next-race
 * button. A second chain, ShowXPIncreasing → OnXPLabelAnimComplete →
 * ShowCoinsTrophiesMedalsAnimation → ShowOffer → AfterFirstPlaceCardShown → ShowButtons, animates
 * rewards, with steps scheduled through Invoke and iTween callbacks by method name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using Spine.Unity;
using Beltelio;

public class GameOverScene : MonoBehaviour
{
    public UITexture m_BackgroundTexture;
    public SceneBackgroundWithWeatherScript m_WeatherBackground;
    public GameObject m_PlayerSunburst;
    public TweenPosition m_MenuMoveTween;
    /// <summary>
    /// Delay in seconds that AfterFirstPlaceCardShown waits before invoking
    /// ShowFirstOnlineRaceTutorial on a tutorial run.
    /// </summary>
    float TotalRewardsTime = 2f;
    public GameObject m_ButtonBase;
    public GameObject m_HomeButton;
    public GameObject m_ShopButton;
    public GameObject m_MultiplayerReplayButton;
    public GameObject m_RaceText;
    public UILabel m_RaceOnlineLabel;
    /// <summary>
    /// Indexed by time-chart position 0 to 3. Start deactivates entry i when the chart has fewer
    /// than i+1 racers, without a length check, so fewer than four racers needs all four entries.
    /// </summary>
    public GameObject[] m_PlayersAnimatedSprite;
    public GameObject[] m_PlayerIndicators;
    /// <summary>
    /// Indexed by m_PlayerIndex through SetSpeechForPlayer, so it has to line up with the podium
    /// slots.
    /// </summary>
    public LobbySpeechBubble[] m_PlayerSpeechBubbles;
    /// <summary>
    /// ShowProfilesAndCardsUsed reads indices 0 to 3 unconditionally, so this array needs at least
    /// four entries.
    /// </summary>
    public PlayerResultItem[] m_PlayerResultItems;
    public GameObject m_BottomPodiumContainer;

    bool HasWonCard = true;
    bool IsShowLeague = false;
    bool IsShowJoinLeague = false;

    // League
    public GameObject m_LeagueIntroPopup;
    public GameObject m_LeagueIntroButton;
    public GameObject m_MultiplayerRewardsContent;
    public GameObject m_PlayerLevelContent;
    public UILabel m_PlayerName;
    public GameObject m_ResultPlayerNamesContent;
    public GameObject m_MultiplayerRaceCoins;
    public ParticleSystem m_LevelUpParticle;
    public GameObject m_CenterAnchor;
    public JoinLeaguePopup m_JoinLeaguePopup;
	public AudioClip m_CoinCounting;
	public AlertPopupScript m_Popup;
	public CoinsTradePopupScript m_CoinsTradePopup;
	public GameObject m_Coins;
	public GameObject m_Trophies;
	public GameObject m_Medals;
	public UILabel m_CoinsLabel;
	public UILabel m_TrophiesLabel;
	public UILabel m_MedalsLabel;
	public UILabel m_Level;
	public UISprite m_LevelCharacter;
	public UISprite m_LevelProgress;
	public UILabel m_TotalCoins;
	public UISprite m_TotalCoinsIcon;
	public UILabel m_TotalJades;
    public GameObject m_CoinsJadesHud;
    public WaitingPopoverScript m_WaitingPopover;
	public AudioClip m_Rank1Sound;
	public AudioClip m_Rank2Sound;
	public AudioClip m_Rank3Sound;
	public AudioClip m_Rank4Sound;
	public AudioClip m_WinCardSound;
	public AudioSource m_AudioSource;
    public GameObject m_WinningLeagueItemPrefab;
    public UIPanel m_PlayersPanel;
    public UIGrid m_PlayersGrid;
    public UIScrollView m_PlayersScrollView;
    public List<GameObject> m_PlayersList;
    public GameObject m_LeagueRank;
    public UISprite m_LeagueIcon;
    public UILabel m_LeagueTitle;
    public UILabel m_TimeRemaining;
    bool UpdateTime = false;
    public GameObject m_LeagueCloseButton;
    public GameObject m_LeagueSensei;
    public UILabel m_LeagueSenseiMessage;
    bool ShowFirstTimeLeagueMessage = false;
    public GameObject m_TimerControl;
    public GameObject m_LeagueEndedText;
    int Rank = 0;
    int NewRank = 0;

    private bool m_ResultsShown = false;
    public TweenPosition m_ResultPanelTween;
    public GameObject m_FirstPlaceCardSection;
    public UILabel m_RewardsPanelHeading;
    public UITexture m_FirstPlaceCardTexture;
    public ParticleSystem m_FirstPlaceCardParticle;
    public GameObject m_OfferSection;
    /// <summary>
    /// ShowXPIncreasing splits the earned XP across these labels. Each shows earned/5 and the last
    /// also gets earned%5. With 23 XP and five labels, four show 4 and the last shows 7, which adds
    /// up to 23 only when there are exactly five labels.
    /// </summary>
    public List<UILabel> m_XPLabels;
    public RaceEndCallToActionPrefab m_RaceEndCallToActionWidget;
    public GameObject m_ChangeProfilePicButton;
    public GameObject m_SpecialOffersButton_Small;
    public GameObject m_SpecialOffersButton_Big;
    public GameObject m_WatchVideoButton_Small;
    public GameObject m_WatchVideoButton_Big;
    public GameObject m_WatchVideoPracticeButton_Big;
    public GameObject m_WatchVideoPracticeButton_Small;
    public UILabel m_FetchingCoinsMessage;
    public GameObject m_WatchVideoReward;
    public UITexture m_WatchVideoRewardTexture;
    public UILabel m_WatchVideoRewardCoins;
    public GameObject m_WatchVideoRewardCoinsIcon;
    public GameObject m_WatchVideoRewardButton;
    public GameObject m_ProfileEditConnectButton;
    public GameObject m_ProfileEditCloseButton;
    public GameObject m_ProfileEditPanel;
    public GameObject m_SharePopup;
    public GameObject m_RateButton;
    public GameObject m_ShareCloseButton;
    string _PositiveButtonText = string.Empty;
    string _NegativeButtonText = string.Empty;
    public bool IsUserLeveledUp = false;
    public GameObject m_CardPackPanel;
    public GameObject m_CardPackCloseButton;
    public GameObject m_CardPackBuyButton;
    private const string OFFER_CARD_PACK_ID = "com.june.njdash.offer1";
    public GameObject m_TauntsGrid;
    public GameObject m_TauntButtons;
    public GameObject m_GreetingsTauntButton;
    public GameObject m_SaveFaceTauntButton;
    public GameObject m_InsultTauntButton;
    public GameObject m_FarewellTauntButton;
    /// <summary>
    /// Time-chart index of the entry tagged "Player", set in Start. It stays 0 if no entry carries
    /// that tag.
    /// </summary>
    public int m_PlayerIndex;

    public GameObject m_TutorialCompletetionSection;
    public UILabel m_TutorialCompletetionMessage;
    public GameObject m_SenseiTutorial;
    public GameObject m_SenseiTutorialContent;
    public GameObject m_SenseiTutorialHideButton;
    public UILabel m_SenseiTutorialMessage;
    /// <summary>
    /// Called by HideSenseiTutorial when it is non-null, after the sensei is hidden and before
    /// panel depths are restored.
    /// </summary>
    Action SenseiTutorialEndAction;
    /// <summary>
    /// Tutorial messages keyed by step. ShowSenseiMessage indexes this directly and throws on an
    /// unknown key, while SenseiTutorialHideButtonOnTap checks ContainsKey first.
    /// </summary>
    Dictionary<int, List<string>> SenseiTutorialMessages = new Dictionary<int, List<string>>() {
        {1, new List<string> { "Your trophy count will determine\nyour leaderboard rankings.",
                               "Keep leveling up to unlock\ncool new stuff as you progress." } },
        {2, new List<string> { "Add a friend with just one tap."}}
    };
    /// <summary>
    /// Cursor into the current key's list. Start resets it to 0, and each shown message advances it
    /// by one through post-increment; neither sensei method resets it when the key changes.
    /// </summary>
    int SenseiTutorialMessageIndex = 0;
    public GameObject m_BoostCards;
    public GameObject m_BoostCardsContent;
    public GameObject m_BoostCardsOkButton;
    public UITexture m_BoostCard1;
    public UITexture m_BoostCard2;
    public UITexture m_BoostCard3;

    public GameObject m_BuyCards;
    public GameObject m_BuyCardsContent;
    public GameObject m_BuyCardsStep1;
    public GameObject m_BuyCardsStep2;
    public GameObject m_BuyCardsOkButton;
    public UITexture m_BCCard1;
    public UITexture m_BCCard2;
    public UITexture m_BCCard3;
    public UILabel m_BCCard1Count;
    public UILabel m_BCCard2Count;
    public UILabel m_BCCard3Count;
    public UILabel m_BCSenseiMessage;
    public GameObject m_SingleCardUnlock;
    public GameObject PurchaseLoading;
    public UILabel PurchaseLoadingLabel;
    Action<bool> _AlertPopupCallback;
    /// <summary>
    /// Chooses the message list for SenseiTutorialHideButtonOnTap; a value of 1 also triggers the
    /// panel reordering there.
    /// </summary>
    int TutorialMessageKey;
    // class variables
    int PlayerFinishedPosition = 0;
    float PlayerFinishedTime = 0;
    bool IsShowSingleCardUnlocked = false;
    /// <summary>
    /// Snapshot of Tutorial.IsComplete taken before Start forces that flag to true. Every tutorial
    /// branch in this scene reads the snapshot, not the live flag.
    /// </summary>
    bool m_IsTutorialComplete;
    bool CardPurchasePopupShown;
    bool SharePopupShown;
    bool NoConnectionPopupShown;
    bool LeaguePopupShown;
    bool LeagueIntroPopupShown;
    bool JoinLeaguePopupShown;
    bool RaceEndRewardsShown;
    bool ProfileEditPopupShown;
    bool BuyCardsMenu1Shown;
    bool BuyCardsMenu2Shown;
    public GameObject m_SinglePlayerResults;
    public GameObject m_SenseiMessageRaceOnline;
    public GameObject m_RaceEndRewards;
    public GameObject m_RaceEndRewardsContent;
    public GameObject m_Reward1;
    public GameObject m_Reward2;
    public GameObject m_Reward3;
    public UISprite m_Character1;
    public UISprite m_Character2;
    public UISprite m_Character3;
    public GameObject m_AwesomeButton;
    public GameObject m_MissionToast;
    public GameObject m_AchievementToast;
    /// <summary>
    /// Panels raised to depth 10 together with their earlier depth, so ResetFrontPanels can put
    /// them back. BringPanelFront creates the list when it is first needed.
    /// </summary>
    private List<FrontPanel> m_PanelsInFront;
    
    /// <summary>
    /// When false, a tap after the last sensei message does not hide the tutorial.
    /// HideSenseiTutorial sets it back to true.
    /// </summary>
    bool m_HideTutorialOnTap = true;
    bool m_CanLeaguePopupBeShown = true;
    /// <summary>
    /// Returns "BIG" only while the big special-offer button is active in the hierarchy. A null
    /// reference or an inactive button gives "SMALL".
    /// </summary>
    public string SPECIAL_OFFER_SIZE
    {
        get
        {
            if(null != m_SpecialOffersButton_Big && m_SpecialOffersButton_Big.activeInHierarchy)
            {
                return "BIG";
            }
            return "SMALL";
        }
    }
    /// <summary>
    /// "BIG" if either of the two big video buttons is active in the hierarchy, otherwise "SMALL".
    /// </summary>
    public string VIDEO_ADS_SIZE
    {
        get
        {
            if ((null != m_WatchVideoButton_Big && m_WatchVideoButton_Big.activeInHierarchy) ||
                (null != m_WatchVideoPracticeButton_Big && m_WatchVideoPracticeButton_Big.activeInHierarchy))
            {
                return "BIG";
            }
            return "SMALL";
        }
    }
    // Use this for initialization
    void Start()
    {
        // The snapshot has to come before the assignment on the next line. Otherwise every later
        // check would see a completed tutorial.
        m_IsTutorialComplete = Tutorial.IsComplete;
        Tutorial.IsComplete = true;
        // Replaces any inspector-assigned source with the AudioSource on this GameObject.
        // PlaySound skips playback when none is found.
        m_AudioSource       = gameObject.GetComponent<AudioSource>();

        GameManager.SetBackButtonPressedCallback(BackButtonPressed);
        Resources.UnloadUnusedAssets();
        // Keeps the device screen from dimming while the results play out.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        if (m_IsTutorialComplete)
        {
            GameEvents.ViaScreen = "Podium";
        }

        AdEventListeners();

        // For quick races ("q") at level 7 or higher, a persisted counter goes up by one and wraps
        // to 0 on each multiple of 5. A stored 4 becomes 5 and is saved as 0, so the saved values
        // cycle 1,2,3,4,0.
        if ((GameManager.Instance.m_RaceType == "q") && (PlayerProfile.Level >= 7))
        {
            int adDisplayCounter = LocalStorage.Instance.GetIntOrDefault("ad_display_counter");
            adDisplayCounter++;
            if (adDisplayCounter % 5 == 0)
            {
                adDisplayCounter = 0;
            }
            LocalStorage.Instance.SetInt("ad_display_counter", adDisplayCounter);
        }

        // Home and shop stay hidden until ShowButtons shows them on a completed-tutorial run.
        m_HomeButton.SetActive(false);
        m_ShopButton.SetActive(false);

        UpdateTime = false;

        SenseiTutorialMessageIndex = 0;

        m_PlayerName.text = PlayerProfile.PlayerName;
		m_LevelCharacter.spriteName = PlayerProfile.CurrentCharacterHeadIcon;
        Util.SetSpriteWithScale (m_LevelCharacter, PlayerProfile.CurrentCharacterHeadIcon, 1);

        // Single-player and tutorial runs never show taunts. A tutorial run also hides the
        // coin/jade HUD and level widget, and a completed single-player run fills in the level
        // text and progress bar.
        if (GameMode.SinglePlayer == GameManager.Instance.m_GameMode || !m_IsTutorialComplete)
        {
            if (m_IsTutorialComplete)
            {
                m_Level.text = string.Format("{0}", PlayerLevelManager.CurrentPlayerLevel.Level);
                // The 206 factors cancel, so the bar's x scale equals LevelCompletionPercentage
                // itself. A value of 0.4 scales the bar to 0.4, and ShowXPIncreasing treats 1.0 as
                // a full bar.
                m_LevelProgress.transform.localScale = new Vector3(206.0f * PlayerProfile.LevelCompletionPercentage / 206.0f, 1.0f, 1.0f);
            }
            else
            {
                m_CoinsJadesHud.SetActive(false);
                m_PlayerLevelContent.SetActive(false);
            }

            if (m_IsTutorialComplete)
            {
                m_MultiplayerRewardsContent.SetActive(false);
            }
            m_TauntButtons.SetActive(false);
        }
        m_TotalCoins.text = PlayerProfile.Coins.ToString();
        m_TotalJades.text = PlayerProfile.Jades.ToString();
        // The medal counter stays hidden until the league is unlocked.
        if (!PlayerProfile.IsLeagueUnlocked)
        {
            m_Medals.SetActive(false);
        }

        if (GameObject.FindObjectOfType(typeof(GameManager)) != null)
        {
            GameManager.Instance.StartMenuMusic();

            List<PodiumData> arrPlayers = GameManager.Instance.m_TimeChart;

            // Walks the four podium slots. Chart entries past index 3 are ignored, and slots with
            // no racer are hidden.
            for (int i = 0; i < 4; i++)
            {
                if (i < arrPlayers.Count)
                {
                    if (i >= m_PlayersAnimatedSprite.Length) { continue; }
                    PodiumData pd = arrPlayers[i];
                    string strDisplayName = pd.m_PlayerInfo.m_sCharacterAtlas;

                    SetAnimationPrefix(m_PlayersAnimatedSprite[i], pd.m_iFinishedPosition, strDisplayName, pd.m_PlayerInfo.m_sCharacterColor);

                    // The entry tagged "Player" is the local player. Its index drives the speech
                    // bubble and XP placement, and only positions 1 to 4 play a rank sound.
                    if (pd.m_sPlayerTag == "Player")
                    {
                        m_PlayerIndex = i;
                        PlayerFinishedPosition = pd.m_iFinishedPosition;
                        PlayerFinishedTime = pd.m_fFinishedTime;
                        switch (PlayerFinishedPosition)
                        {
                            case 1:
                                PlaySound(m_Rank1Sound);
                                break;
                            case 2:
                                PlaySound(m_Rank2Sound);
                                break;
                            case 3:
                                PlaySound(m_Rank3Sound);
                                break;
                            case 4:
                                PlaySound(m_Rank4Sound);
                                break;
                        }
                    }
                }
                else
                {
                    m_PlayersAnimatedSprite[i].gameObject.SetActive(false);
                }
            }
        }

        // Invoke calls by method name after 0.3 seconds, so renaming ShowProfilesAndCardsUsed
        // silently stops the result rows from appearing.
        Invoke("ShowProfilesAndCardsUsed", 0.3f);

        AdjustPodiumScale();

        // Single-player runs after the player's first race call ShowInterstitialAd, which here
        // only enables the replay button's collider.
        if (GameMode.SinglePlayer == GameManager.Instance.m_GameMode && PlayerProfile.RacesTotal > 1)
        {
            ShowInterstitialAd();
        }

        // Rainy levels hide the sunburst behind the player.
        if (LevelManager.GetLevelInfoByLevelNumber(GameManager.Instance.m_CurrentGamePlayLevelNumber).WeatherType == WeatherType.Rainy)
        { 
            m_PlayerSunburst.SetActive(false);
        }
    }
    
    #region Interstitial Ads
    private void ShowInterstitialAd()
    {
        // Cancels any pending by-name invoke of itself, then lets the replay button receive taps
        // by enabling its BoxCollider.
        CancelInvoke("ShowInterstitialAd");
        m_MultiplayerReplayButton.GetComponent<BoxCollider>().enabled = true;
    }
    #endregion

    #region Navigation
    public void BackButtonPressed()
    {
        // Pops scenes back to the main menu and then pushes MainMenu again.
        SceneManager.PopScenesTill("MainMenu");
        SceneManager.PushScene ("MainMenu", false);
    }
    #endregion

    #region Listeners

    /// <summary>
    /// The ad event listeners.
    /// </summary>
    private void AdEventListeners()
    {
        // Handlers are added with +=, so each call adds another subscription. Start calls this
        // once.
        UIEventListener.Get(m_HomeButton).onClick += new UIEventListener.VoidDelegate(OnHomeClick);
        UIEventListener.Get(m_ShopButton).onClick += new UIEventListener.VoidDelegate(OnShopClick);
        UIEventListener.Get(m_MultiplayerReplayButton).onClick += new UIEventListener.VoidDelegate(OnPlayAgainClick);
    }

    void OnDestroy()
    {
    }

    private bool CanProceedToGame()
    {
        return true;
    } 
    #endregion
    
    /// <summary>
    /// Gets the index of the player by name.
    /// </summary>
    /// <returns>The player by name.</returns>
    /// <param name="username">Username.</param>
    int GetPlayerIndexByName(string username)
    {
        // Matches usernames case-insensitively and skips the local player's own name. It returns
        // the finishing position minus one (position 1 gives 0), or -1 when nobody matches.
        foreach(PodiumData pd in GameManager.Instance.m_TimeChart)
        {
            if(pd.m_PlayerInfo.m_sUserName.ToLower() == username.ToLower() && pd.m_PlayerInfo.m_sUserName.ToLower() != PlayerProfile.Username.ToLower())
            {
                return pd.m_iFinishedPosition - 1;
            }
        }
        return -1;
    }

    void ShowSpeech(string message, GameObject tauntButton)
    {
        // always set speech for the player
        SetSpeechForPlayer(m_PlayerIndex, message, tauntButton);
    }

    void SetSpeechForPlayer(int playerIndex, string message, GameObject tauntButton)
    {
        m_PlayerSpeechBubbles[playerIndex].ShowSpeechBubble(message, tauntButton);
    }
    void LoadMainMenu()
    {
        SceneManager.PopSceneTo("MainMenu", false);
    }

    void StartPracticeRace()
    {
        // Sets the mode and state before changing level so the level load sees single-player
        // gameplay. The very first race (RacesTotal 0) loads level 8 and any later one loads 9.
        GameManager.Instance.m_GameMode = GameMode.SinglePlayer;
        GameManager.Instance.ChangeGameState(GameState.GamePlay);
        GameManager.Instance.ChangeLevel(PlayerProfile.RacesTotal == 0 ? 8 : 9);
    }

    void GoToQuickRace()
    {
        // Race type and mode are set before the Lobby scene is pushed, so the lobby reads a
        // multiplayer quick race.
        GameManager.Instance.m_RaceType = "q";
        GameManager.Instance.m_GameMode = GameMode.Multiplayer;
        SceneManager.PopScenesTill("MainMenu");
        SceneManager.PushScene ("Lobby", false);
    }

    void AutoReplayForBot()
    {
        CancelInvoke("AutoReplayForBot");
        // Keeps race type "f" and turns any other type into "q", then reuses the play-again
        // handler with a null sender.
        if(GameManager.Instance.m_RaceType != "f")
        {
            GameManager.Instance.m_RaceType = "q";
        }
        OnPlayAgainClick(null);
    }

    void AdjustPodiumScale()
    {
        // Scales the podium to 36% of the background width measured against 393. A width of 2048
        // gives 737.28 / 393 ≈ 1.876, applied to x and y with z left unchanged.
        float sizeFactor = m_BackgroundTexture.width * 0.36f;
        float scaleFactor = sizeFactor / 393f;
        Vector3 v = m_BottomPodiumContainer.transform.localScale;
        v.x = v.y = scaleFactor;
        m_BottomPodiumContainer.transform.localScale = v;
    }

    IEnumerator UpdateCoins(int value)
    {
		// The amounts come from GameManager.m_PlayerStats, not from the argument. After half a
		// second the coin badge appears and its scale tween plays back in reverse once its forward
		// play finishes, so it pops and settles.
		yield return new WaitForSeconds(0.5f);
		m_Coins.SetActive(true);
		TweenScale scaleAnim = m_Coins.GetComponentInChildren<TweenScale>();
		// AddOnFinished adds a new callback on each call, and the direction check stops the
		// reverse play from reversing again.
		scaleAnim.AddOnFinished(() => { 
			if (scaleAnim.direction == AnimationOrTween.Direction.Forward) {
				scaleAnim.PlayReverse();
			}
		});
		StartCoroutine(UpdateTextValueFrom(m_CoinsLabel, 0, GameManager.m_PlayerStats.m_iCoinsEarned));
        // The total counts up from the balance before this race. With 500 coins and 50 earned, it
        // runs from 450 to 500.
        int startValue = PlayerProfile.Coins - GameManager.m_PlayerStats.m_iCoinsEarned;
        StartCoroutine(UpdateTextValueFrom(m_TotalCoins, startValue, PlayerProfile.Coins));
		yield break;
    }

    IEnumerator UpdateTrophies(int value)
    {
		// Works like UpdateCoins for trophies, but has no running total.
		yield return new WaitForSeconds(0.5f);
		m_Trophies.SetActive(true);
		TweenScale scaleAnim = m_Trophies.GetComponentInChildren<TweenScale>();
		scaleAnim.AddOnFinished(() => { 
			if (scaleAnim.direction == AnimationOrTween.Direction.Forward) {
				scaleAnim.PlayReverse();
			}
		});
		StartCoroutine(UpdateTextValueFrom(m_TrophiesLabel, 0, GameManager.m_PlayerStats.m_iTrophiesEarned));
		yield break;
    }

    IEnumerator UpdateMedals(int value)
    {
		// Works like UpdateCoins for medals. ShowCoinsTrophiesMedalsAnimation does not start this
		// one.
		yield return new WaitForSeconds(0.5f);
		m_Medals.SetActive(true);
		TweenScale scaleAnim = m_Medals.GetComponentInChildren<TweenScale>();
		scaleAnim.AddOnFinished(() => { 
			if (scaleAnim.direction == AnimationOrTween.Direction.Forward) {
				scaleAnim.PlayReverse();
			}
		});
		StartCoroutine(UpdateTextValueFrom(m_MedalsLabel, 0, GameManager.m_PlayerStats.m_iMedalsEarned));
		yield break;
    }

    IEnumerator UpdateTextValue(GameObject parent, UILabel label, int value)
    {
        float seconds = 0.5f;
        float fps = 30f;
        // Takes 15 steps of value/15 every 1/30 second. For 30 it shows 1,3,…,29 and then the
        // exact 30; for a value below 1 the loop is skipped and only the final text is set.
        float increement = value / (fps * seconds);
        float delay = seconds / (fps * seconds);
        for (float i = 1.0f; i <= value; i += increement)
        {
            yield return new WaitForSeconds(delay);
            int toPrint = Convert.ToInt32(i);
            label.text = toPrint.ToString();
        }
        label.text = value.ToString();
		// The parent needs a TweenScale, which is played in reverse once counting ends.
		parent.GetComponent<TweenScale> ().PlayReverse ();
    }

    IEnumerator UpdateTextValueFrom(UILabel label, float startValue, float endValue)
    {
        float seconds = 0.5f;
        float fps = 30f;
        // Counts up in 15 steps of (end-start)/15, with WaitForSeconds lasting at least one frame
        // each. When end is not above start, the label jumps straight to the end value.
        float increement = (endValue - startValue) / (fps * seconds);
        float delay = seconds / (fps * seconds);
        if (increement > 0)
        {
            for (float i = startValue; i <= endValue; i += increement)
            {
                yield return new WaitForSeconds(delay);
                int toPrint = Convert.ToInt32(i);
                // Convert.ToInt32 rounds the float to an integer (ties go to even), so each
                // intermediate tick shows a whole number.
                label.text = toPrint.ToString();
            }
        }
        // The final text shows up to two decimals: 12.5 gives "12.5" and 40 gives "40".
        label.text = String.Format("{0:0.##}", endValue);
    }

	void OnHomeClick (GameObject go)
	{
        // Logs the player's finishing position, switches to menu state and pops back to the main
        // menu.
        GameEvents.LogEvent("Podium-Home", new Dictionary<string, string>() { { "Pos", PlayerFinishedPosition.ToString() } }, false);
        GameManager.Instance.ChangeGameState(GameState.Menu);
        SceneManager.PopSceneTo("MainMenu", true);
	}

    void OnShopClick(GameObject go)
    {
        // GetMoreCoinsOnTap also calls this handler with a null sender.
        GameEvents.LogEvent("Podium-Shop", "Pos", PlayerFinishedPosition.ToString(), false);
        GameManager.Instance.ChangeGameState(GameState.Menu);

        SceneManager.PopScenesTill("MainMenu");
        SceneManager.PushScene("Store", true);
    }

    void OnPlayAgainClick(GameObject go)
    {
        // A tutorial run logs the online-race tap with position and a two-decimal time, then
        // returns to the main menu.
        if (!m_IsTutorialComplete)
        {
            GameEvents.LogEvent("Tutorial-RaceOnlineTap", new Dictionary<string, string>() { { "Pos", PlayerFinishedPosition.ToString() }, { "Time", PlayerFinishedTime.ToString("0.00") } }, false);
            LoadMainMenu();
            return;
        }

        GameEvents.LogEvent("Podium-RaceAgain", "Pos", PlayerFinishedPosition.ToString(), false);
        if (GameMode.SinglePlayer == GameManager.Instance.m_GameMode)
        {
            // Single-player: a player with at most one race goes to the main menu, and anyone else
            // starts a practice race. In multiplayer mode this handler only logs the event.
            if (PlayerProfile.RacesTotal <= 1)
            {
                SceneManager.PopSceneTo("MainMenu", true);
            }
            else
            {
                StartPracticeRace();
            }
        }
    }
    
    private void OnNextClick(GameObject go)
    {
        if (GameObject.FindObjectOfType(typeof(GameManager)) != null)
        {
            Debug.Log("[GameOverScene] OnNextClick ");
            // Only race type "p" clears the lobby players and returns to the main menu.
            if (GameManager.Instance.m_RaceType == "p")
            {
                GameManager.Instance.m_LobbyPlayers.Clear();
                GameManager.Instance.ChangeGameState(GameState.Menu);
                SceneManager.PopSceneTo("MainMenu", true);
            }
        }
    }


    void ProceedToNext()
    {
        // Cancels any pending by-name invoke of itself before leaving, so a queued call cannot pop
        // scenes twice.
        CancelInvoke("ProceedToNext");
        SceneManager.PopSceneTo("MainMenu", true);
    }
    
    /// <summary>
    /// Sets the animation of a podium character.
    /// </summary>
    /// <param name="playerGameObject">Player game object.</param>
    /// <param name="pos">Finished position.</param>
    /// <param name="characterAtlas">Character atlas.</param>
    /// <param name="characterColor">Character color code.</param>
    public void SetAnimationPrefix(GameObject playerGameObject, int pos, string characterAtlas, string characterColor)
    {
        // Activates the slot, swaps in the character's skeleton data and calls Reset so the
        // swapped data is used. It then tints the skeleton with the given color code, or with the
        // character's default color when the code is empty. Both position branches loop the
        // "Front" animation on track 0.
        playerGameObject.SetActive(true);
        SkeletonDataAsset skeletonDataAsset = AssetManager.Instance.GetSkeletonDataForFrontCharacter(characterAtlas);
        SkeletonAnimation anim = playerGameObject.GetComponent<SkeletonAnimation>();
        anim.skeletonDataAsset = skeletonDataAsset;
        anim.Reset();
        Character target = CharacterManager.GetCharacterByAtlas(characterAtlas);
        if (!string.IsNullOrEmpty(characterColor))
        {
            target.SetCharacterColor(anim.skeleton, Util.GetColorByCode(characterColor));// set custom color characters
        }
        else
        {
            target.SetCharacterColor(anim.skeleton, Util.GetColorByCode(target.DefaultCharacterColorValue));// default color characters
        }

        if(pos > 0 && pos < 4)
        {
            anim.state.SetAnimation(0, "Front", true);
        }
        else
        {
            anim.state.SetAnimation(0, "Front", true);
        }
    }

    private void GetMoreCoinsOnTap(bool response)
    {
        // Callback for a native yes/no popup. Only a positive answer opens the store.
        if(response)
        {
            OnShopClick(null);
        }
    }

    private void ShowNativePopup(string icon, string title, string message, string positiveButtonText, string negativeButtonText, Action<bool> callback)
    {
        GameManager.Instance.ShowNativePopup(icon, title, message, positiveButtonText, negativeButtonText, callback);
    }

    void ShowProfilesAndCardsUsed()
    {
        // Row i is filled from chart entry i, and the name falls back to the character atlas when
        // the player name is empty. All three card-used icons are hidden.
        CancelInvoke("ShowProfilesAndCardsUsed");
        List<PodiumData> arrPlayers = GameManager.Instance.m_TimeChart;
        float delay = 0.0f;
        for (int i = 0; i < 4; i++)
        {
            PlayerResultItem item = m_PlayerResultItems[i];
            if (i < arrPlayers.Count)
            {
                if (i >= m_PlayersAnimatedSprite.Length) { continue; }
                PodiumData pd = arrPlayers[i];
                item.m_PlayerName.text = !string.IsNullOrEmpty(pd.m_PlayerInfo.m_sPlayerName) ? pd.m_PlayerInfo.m_sPlayerName : pd.m_PlayerInfo.m_sCharacterAtlas;
                item.m_CardUsed_01.transform.parent.gameObject.SetActive(false);
                item.m_CardUsed_02.transform.parent.gameObject.SetActive(false);
                item.m_CardUsed_03.transform.parent.gameObject.SetActive(false);
                

                // Rows appear in finishing order: position 1 at 0 seconds and position 4 at 0.9
                // seconds.
                delay = (pd.m_iFinishedPosition - 1) * 0.3f;
                StartCoroutine(ShowPlayerProfile(item, i + 1, delay, pd.m_fFinishedTime));
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// rank is the row index plus one, not the finishing position. The row whose rank equals the
    /// chart count opens the results panel after that row's own delay, which need not be the last
    /// row to appear.
    /// </summary>
    IEnumerator ShowPlayerProfile(PlayerResultItem resultItem, int rank, float delay, float finishTime)
    {
        yield return new WaitForSeconds(delay);
        resultItem.gameObject.SetActive(true);
        StartCoroutine(UpdateTextValueFrom(resultItem.m_PlayerTime, 0, finishTime));

        if (rank == GameManager.Instance.m_TimeChart.Count)
        {
            if (m_IsTutorialComplete)
            {
                // On a completed-tutorial run the results panel tween plays first and
                // ShowResultsPanel follows 0.3 seconds after it finishes. A tutorial run skips
                // both waits.
                m_ResultPanelTween.AddOnFinished(() =>
                {
                    Invoke("ShowResultsPanel", 0.3f);
                }
                                                );
                m_ResultPanelTween.PlayForward();
            }
            else
            {
                ShowResultsPanel();
            }
        }
    }

    void ShowResultsPanel()
    {
        CancelInvoke("ShowResultsPanel");
        // Records that the results panel was reached.
        m_ShowResultsPanelCalled = true;

        if (m_IsTutorialComplete)
        {
            Vector3 raceTextPos = m_RaceText.transform.localPosition;
            raceTextPos.x = 0;
            m_RaceText.transform.localPosition = raceTextPos;
            m_TotalCoins.text = PlayerProfile.Coins.ToString();

            // The per-race game stats are cleared on both branches once results are shown.
            GameManager.Instance.m_GameStats = null;
            m_MultiplayerRaceCoins.SetActive(false);

            ShowOfferButtonsForCurrentUser();

            m_OfferSection.SetActive(true);
            // A completed-tutorial run centers the race text, refreshes the coin total, shows the
            // offer section, and brings up the buttons 0.6 seconds later.
            Invoke("ShowButtons", 0.6f);
        }
        else
        {
            GameManager.Instance.m_GameStats = null;
            ShowNextRaceButton();
        }
    }

    void ShowXPIncreasing()
    {
            // Works out the XP total to animate toward and the amount to display. Start from the
            // profile's XP unless a branch below replaces it.
            int updatedXP = PlayerProfile.XP;
            int _XPEarned = GameManager.m_PlayerStats.m_iXPEarned;
            if (m_IsTutorialComplete)
            {
                // If the race-end rewards have not yet been added to the profile, this race's XP
                // is added here. Otherwise the profile XP already includes it.
                if (!GameManager.Instance.m_RaceEndRewardsReceived)
                {
                    updatedXP = PlayerProfile.XP + GameManager.m_PlayerStats.m_iXPEarned;
                    _XPEarned = GameManager.m_PlayerStats.m_iXPEarned;
                }
            }
            else
            {
                // Tutorial: the first race shows only this race's XP, while a later race also
                // counts Tutorial.Race1XP. The target is clamped at zero.
                if (PlayerProfile.RacesTotal == 1)
                {
                    updatedXP = GameManager.m_PlayerStats.m_iXPEarned;
                    _XPEarned = GameManager.m_PlayerStats.m_iXPEarned;
                }
                else
                {
                    updatedXP = Tutorial.Race1XP + GameManager.m_PlayerStats.m_iXPEarned;
                    _XPEarned = Tutorial.Race1XP + GameManager.m_PlayerStats.m_iXPEarned;
                }
                if (0 > updatedXP)
                {
                    updatedXP = 0;
                }
            }

            if (_XPEarned > 0)
            {
                Vector3 pos = m_PlayersAnimatedSprite[m_PlayerIndex].transform.position;
                Vector3 xpPos = m_LevelProgress.transform.position;
                // Labels start slightly up and to the right of the local player's podium sprite
                // and fly toward the level bar.
                pos.x += 0.1f;
                pos.y += 0.45f;
                xpPos.x += 0.2f;
                for (int i = 0; i < m_XPLabels.Count; i++)
                {
                    UILabel label = m_XPLabels[i];
                    label.text = string.Format("{0} xp", _XPEarned / 5);
                    if (i == m_XPLabels.Count - 1)
                    {
                        label.text = string.Format("{0} xp", _XPEarned / 5 + _XPEarned % 5);
                    }
                    label.cachedTransform.position = pos;
                    label.gameObject.SetActive(true);
                    TweenColor colorTween = label.gameObject.GetComponent<TweenColor>();
                    // Each label fades in; when the forward fade finishes, it fades back out over
                    // 0.2 seconds after a 0.5-second hold.
                    colorTween.AddOnFinished(() =>
                        {
                            if (colorTween.direction == AnimationOrTween.Direction.Forward)
                            {
                                colorTween.duration = 0.2f;
                                colorTween.delay = 0.5f;
                                colorTween.PlayReverse();
                            }
                        }
                    );
                    colorTween.delay = 0.2f * i;
                    // Label i starts 0.2·i seconds after label 0, so the last label lands last.
                    // iTween calls OnXPLabelAnimComplete by name on this GameObject with the label
                    // as its parameter.
                    iTween.MoveTo(label.gameObject, iTween.Hash("x", xpPos.x, "y", xpPos.y, "time", 1.0f, "delay", 0.2f * i,
                        "oncomplete", "OnXPLabelAnimComplete", "oncompletetarget", gameObject,
                        "easetype", iTween.EaseType.easeOutCubic, "oncompleteparams", label.gameObject));
                }

            }
            else
            {
                // With no XP to fly, the reward chain continues at once.
                ShowCoinsTrophiesMedalsAnimation();
            }

            TweenScale scaleAnim = m_LevelProgress.GetComponent<TweenScale>();
            // Compares the XP before this race (target minus this race's XP) with the target to
            // detect a level-up.
            if (PlayerLevelManager.HasLeveledUp(updatedXP - GameManager.m_PlayerStats.m_iXPEarned, updatedXP))
            {
                IsUserLeveledUp = true;
                // The bar first fills to 1. The finished callback, seeing to.x == 1, plays the
                // level-up particle at the player, updates the level text and retargets the bar to
                // the new level's fraction. That fraction is normally not 1, so the callback does
                // not fire its level-up work again.
                scaleAnim.to = new Vector3(1.0f, 1.0f, 1.0f);
                scaleAnim.AddOnFinished(() =>
                                        {
                    if (scaleAnim.to.x == 1.0f)
                    {

                        m_LevelUpParticle.gameObject.SetActive(true);
                        m_LevelUpParticle.GetComponent<Renderer>().sortingOrder = 10;
                        Vector3 pos = m_PlayersAnimatedSprite[m_PlayerIndex].transform.position;
                    m_LevelUpParticle.transform.position = pos;
                    m_LevelUpParticle.Play(true);
                    PlayerLevelInfo level = PlayerLevelManager.GetPlayerLevelInfoByXP(updatedXP);
                    m_Level.text = string.Format("{0}", level.Level);
                    scaleAnim.to = new Vector3(206.0f * PlayerLevelManager.GetLevelCompletionPercentage(updatedXP)
                                        / 206.0f, 1.0f, 1.0f);
                    scaleAnim.PlayForward();
                }
            }
            );
                scaleAnim.PlayForward();
                GameEvents.LogLevelUpEvent();
            }
            else
            {
                // No level-up: the bar grows to the new completion fraction and the level text is
                // refreshed at once.
                scaleAnim.to = new Vector3(206.0f * PlayerLevelManager.GetLevelCompletionPercentage(updatedXP)
                                     / 206.0f, 1.0f, 1.0f);
                scaleAnim.PlayForward();
                PlayerLevelInfo level = PlayerLevelManager.GetPlayerLevelInfoByXP(updatedXP);
                m_Level.text = string.Format("{0}", level.Level);
            }

    }

    private void OnXPLabelAnimComplete(object obj)
    {
        // Hides the label that just arrived. Only the last label in m_XPLabels moves the reward
        // chain on, so it continues once per XP animation.
        GameObject go = obj as GameObject;
        go.SetActive(false);

        if (go == m_XPLabels[m_XPLabels.Count - 1].gameObject)
        {
            ShowCoinsTrophiesMedalsAnimation();
        }
    }

     void ShowCoinsTrophiesMedalsAnimation()
    {
        // Starts the coin and trophy counters (not medals) and schedules ShowOffer one second
        // later.
        CancelInvoke(   "ShowCoinsTrophiesMedalsAnimation");
        
        StartCoroutine(UpdateCoins(GameManager.m_PlayerStats.m_iCoinsEarned));
        StartCoroutine(UpdateTrophies(GameManager.m_PlayerStats.m_iTrophiesEarned));
        Invoke("ShowOffer", 1.0f);
    }

    void ShowOffer()
    {
        CancelInvoke("ShowOffer");
        // Schedules CheckAndShowReplayButton by name five seconds later. Any exception from the
        // offer buttons is logged and does not stop this step.
        Invoke("CheckAndShowReplayButton", 5);
        m_FirstPlaceCardSection.SetActive(false);
        m_OfferSection.SetActive(true);
        AfterFirstPlaceCardShown();
        try
        {
            ShowOfferButtonsForCurrentUser();
        }
        catch (Exception ex)
        {
            Debug.LogError("Exception in ShowOfferButtons: " + ex.Message);
        }
    }
    
    /// <summary>
    /// Shows the offer buttons for the current user.
    /// </summary>
    private void ShowOfferButtonsForCurrentUser()
    {
        // With all three local flags false, only the else branch runs and the only button it
        // enables is the change-profile-picture button. Random.Range(1, 10) on ints returns 1 to
        // 9, so the "≤ 5" branches would be taken five times in nine.
        bool ShowReadinessQuiz = false;
        bool b_HasVideoAd = false;
        bool b_CanShowVideoButton = false;
        if (ShowReadinessQuiz)
        {
            if (b_HasVideoAd)
            {
                int random = UnityEngine.Random.Range(1, 10);
                if (random <= 5 && b_CanShowVideoButton)
                {
                    m_WatchVideoPracticeButton_Big.SetActive(true);
                    GameEvents.LogEvent("Podium-VideoAdBtnShown", new Dictionary<string, string>() { { "SIZE", "BIG" }, { "Pos", PlayerFinishedPosition.ToString() } }, false);
                }
                else
                {
                    m_SpecialOffersButton_Big.SetActive(true);
                    GameEvents.LogEvent("Podium-SpecialOfferBtnShown", new Dictionary<string, string>() { { "SIZE", "BIG" }, { "Pos", PlayerFinishedPosition.ToString() } }, false);
                }
            }
            else
            {
                if (b_CanShowVideoButton)
                {
                    m_WatchVideoPracticeButton_Big.SetActive(true);
                    GameEvents.LogEvent("Podium-VideoAdBtnShown", new Dictionary<string, string>() { { "SIZE", "BIG" }, { "Pos", PlayerFinishedPosition.ToString() } }, false);
                }
            }
        }
        else
        {
            m_ChangeProfilePicButton.SetActive(true);
            if (b_HasVideoAd)
            {
                int random = UnityEngine.Random.Range(1, 10);
                if (random <= 5 && b_CanShowVideoButton)
                {
                    m_WatchVideoPracticeButton_Small.SetActive(true);
                    GameEvents.LogEvent("Podium-VideoAdBtnShown", new Dictionary<string, string>() { { "SIZE", "SMALL" }, { "Pos", PlayerFinishedPosition.ToString() } }, false);
                }
                else
                {
                    m_SpecialOffersButton_Small.SetActive(true);
                    GameEvents.LogEvent("Podium-SpecialOfferBtnShown", new Dictionary<string, string>() { { "SIZE", "SMALL" }, { "Pos", PlayerFinishedPosition.ToString() } }, false);
                }
            }
            else
            {
                if (b_CanShowVideoButton)
                {
                    m_WatchVideoPracticeButton_Small.SetActive(true);
                    GameEvents.LogEvent("Podium-VideoAdBtnShown", new Dictionary<string, string>() { { "SIZE", "SMALL" }, { "Pos", PlayerFinishedPosition.ToString() } }, false);
                }
            }
        }
    }

    void AfterFirstPlaceCardShown()
    {
        CancelInvoke("AfterFirstPlaceCardShown");
        m_FirstPlaceCardTexture.gameObject.SetActive(false);
        // A tutorial run schedules ShowFirstOnlineRaceTutorial after TotalRewardsTime; either way
        // the buttons are shown right away.
        if (!m_IsTutorialComplete)
        {
            Debug.Log("[GameOverScene] - Showing FirstTimeReward");

            Invoke("ShowFirstOnlineRaceTutorial", TotalRewardsTime);
        }
        else
        {
            Debug.Log("[GameOverScene] - Not Tutorial, showing rewards");
        }

        GameManager.Instance.m_GameStats = null;
        ShowButtons();
    }

    void ShowButtons()
    {
        // Completed-tutorial runs show home and shop, while tutorial runs hide the whole button
        // base.
        if (m_IsTutorialComplete)
        {
            m_HomeButton.SetActive(true);
            m_ShopButton.SetActive(true);
        }
        else
        {
            m_ButtonBase.SetActive(false);
        }
        if (GameMode.SinglePlayer == GameManager.Instance.m_GameMode)
        {
            m_MultiplayerReplayButton.SetActive(true);
            m_SinglePlayerResults.SetActive(true);
        }

        bool IsRateUsPopup = false;
        // The rate-us request is used up once: the flag is cleared and recorded as shown for the
        // current level before the share popup is called.
        if (PlayerProfile.ShowRateUs)
        {
            PlayerProfile.ShowRateUs = false;
            PlayerProfile.HasShownRateUsPopUpForCurrentLevel = true;
            IsRateUsPopup = true;
            ShowSharePopup();
        }
        m_MenuMoveTween.PlayForward();
        // Records that the buttons have been shown.
        m_ShowButtonsCalled = true;
    }

    /// <summary>
    /// Sets the sprite with scale.
    /// </summary>
    /// <param name="sprite">Sprite.</param>
	/// <param name="spriteName">Sprite name.</param>
    /// <param name="scale">Scale.</param>
    private void SetSpriteWithScale(UISprite sprite, string spriteName, float scale)
    {
        // An empty name leaves the sprite unchanged.
        if(string.IsNullOrEmpty(spriteName))
        {
            return;
        }
        sprite.spriteName = spriteName;
        // MakePixelPerfect resets the sprite to its native size before scaling, and the cast
        // truncates: a width of 101 at scale 0.5 becomes 50.
        sprite.MakePixelPerfect();
        sprite.width = (int)(sprite.width * scale);
        sprite.height = (int)(sprite.height * scale); 
    }
    
    /// <summary>
    /// Shows the share popup.
    /// </summary>
    private void ShowSharePopup()
    {
    }
    
    /// <summary>
    /// Hides the share popup.
    /// </summary>
    private void HideSharePopup()
    {
    }
    
    /// <summary>
    /// Shares the close button on tap.
    /// </summary>
    /// <param name="go">Go.</param>
	void ShareCloseButtonOnTap(GameObject go)
	{
	}
    
    /// <summary>
    /// Rates the button on tap.
    /// </summary>
    /// <param name="go">Go.</param>
    void RateButtonOnTap(GameObject go)
    {
    }
    
    /// <summary>
    /// Plays the sound.
    /// </summary>
    /// <param name="clip">Clip.</param>
	void PlaySound(AudioClip clip)
	{
        // Plays only when sound effects are on and an AudioSource was found. A new clip replaces
        // any clip already playing on this source.
        if (Settings.IsSoundFxOn && null != m_AudioSource)
        {
            m_AudioSource.clip = clip;
            m_AudioSource.Play();
        }
	}
    
    #region Sensei Tutorial

    void ShowSenseiMessage(int messageKey)
    {
        m_SenseiTutorial.SetActive(true);
        m_SenseiTutorial.GetComponent<SenseiTutorialScript>().ResetPosition();
        // messageKey has to be a key of SenseiTutorialMessages, or the indexer throws. Once the
        // index has passed the list end, the previous text stays.
        List<string> _messages = SenseiTutorialMessages[messageKey];
        if (SenseiTutorialMessageIndex < _messages.Count)
        {
            // Puts the player name, or the username when the name is empty, in place of the
            // "<ninja>" placeholder.
            m_SenseiTutorialMessage.text = _messages[SenseiTutorialMessageIndex++].Replace("<ninja>", string.IsNullOrEmpty(PlayerProfile.PlayerName) ? PlayerProfile.Username : PlayerProfile.PlayerName);
        }
    }
    void ShowNextRaceButton()
    {
        // End of the tutorial: only the replay button, labelled "RACE ONLINE", is offered. The
        // completion message appears after the menu tween finishes.
        m_ButtonBase.SetActive(false);
        m_MultiplayerReplayButton.SetActive(true);
        m_MultiplayerRaceCoins.SetActive(false);
        m_RaceText.SetActive(false);
        m_RaceOnlineLabel.text = "RACE ONLINE";
        m_RaceOnlineLabel.gameObject.SetActive(true);
        m_MenuMoveTween.AddOnFinished(() => 
                                      {
                                          m_TutorialCompletetionSection.SetActive(true);
                                          m_TutorialCompletetionMessage.text = string.Format("{0} your training is now complete", PlayerProfile.Username);
                                      }
        );
        m_MenuMoveTween.PlayForward();
    }
    private void SenseiTutorialHideButtonOnTap(GameObject go)
    {
        List<string> _messages = null;
        if (SenseiTutorialMessages.ContainsKey(TutorialMessageKey))
        {
            _messages = SenseiTutorialMessages[TutorialMessageKey];
        }
        
        // Each tap on key 1 drops the rewards content to depth 3 and raises the level content to
        // depth 10.
        if(TutorialMessageKey == 1)
        {
            BringPanelFront(m_MultiplayerRewardsContent, false);
            BringPanelFront(m_PlayerLevelContent, true);
        }
        if (null != _messages && SenseiTutorialMessageIndex < _messages.Count)
        {
            // Later messages are shown without the "<ninja>" replacement that ShowSenseiMessage
            // performs.
            m_SenseiTutorialMessage.text = _messages[SenseiTutorialMessageIndex++];
        }
		    else if(m_HideTutorialOnTap)
        {
            HideSenseiTutorial();
        }
    }
    
    void HideSenseiTutorial()
    {
        // Resets the tap flag, hides the sensei, runs the end action and then restores panel
        // depths, so the action runs while raised panels still sit at depth 10.
        m_HideTutorialOnTap = true;
        m_SenseiTutorial.SetActive(false);
        if (null != SenseiTutorialEndAction) { SenseiTutorialEndAction(); }
        ResetFrontPanels();
    }

    #endregion

    private void BringPanelFront(GameObject panelGO, bool status)
    {
        if (null == m_PanelsInFront) { m_PanelsInFront = new List<FrontPanel>(); }
        UIPanel _Panel = panelGO.GetComponent<UIPanel>();
        // A GameObject without a UIPanel gets one at depth 3 and is deactivated, then activated
        // again below, so NGUI picks up the new panel.
        if (null == _Panel)
        {
            _Panel = panelGO.AddComponent<UIPanel>();
            _Panel.depth = 3;
            panelGO.SetActive(false);
        }
        // An already-raised panel is not recorded a second time, which keeps its first saved
        // depth. Lowering to depth 3 is never recorded.
        if (status && _Panel.depth == 10) { return; }

        if(status)
        {
            // A panel at depth 5 is recorded as 5 and set to 10. ResetFrontPanels later puts it
            // back to 5.
            m_PanelsInFront.Add(new FrontPanel(_Panel, _Panel.depth));
        }
        _Panel.depth = (status ? 10 : 3);
        panelGO.SetActive(true);
    }

    /// <summary>
    /// Set when ShowResultsPanel runs; the next field is set at the end of ShowButtons.
    /// </summary>
    private bool m_ShowResultsPanelCalled = false;
    private bool m_ShowButtonsCalled = false;
    private void ResetFrontPanels()
    {
        // Restores each recorded panel to its saved depth in the order it was raised, then empties
        // the list so a second call does nothing.
        if (null == m_PanelsInFront || m_PanelsInFront.Count == 0) { return; }
        foreach(FrontPanel fp in m_PanelsInFront)
        {
            Debug.Log("Old depth: " + fp.m_PanelsOldDepth);
            fp.m_Panel.depth = fp.m_PanelsOldDepth;
        }
        m_PanelsInFront.Clear();
    }
}
