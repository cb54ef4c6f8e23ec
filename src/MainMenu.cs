/*
 * Runs the home screen. Start puts the game in the menu state, sends the device back button to
 * BackButtonPressed, refreshes the coin and player HUDs, and shows at most one first-run popup:
 * the starter character, daily rewards, the name-change tutorial or a delayed mission toast. Most
 * button handlers are attached half a second later by AddEventListeners, and most tap handlers
 * first cancel the pending AutoShowVootAd call. Update checks rent expiry, reads the free-coin
 * reward flags kept in Settings, and looks at every popup to decide if the ad bubble button may
 * show. Timed work uses Unity's string-based Invoke and CancelInvoke, so renaming those methods
 * breaks their scheduling.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using P31RestKit;
using PlayerProfileNameSpace;
using June;
using June.Ads;
using June.Api;
using JuneDFPInterstitialHouseAdProvider;
using WebServiceProcessorNameSpace;
using System.Diagnostics;

/// <summary>
/// Popups made here are parented to this object's transform, and the first-time character popup
/// gets this gameObject as its m_Target.
/// </summary>
public class MainMenu : MonoBehaviour {

    [Header("AUTO VOOT AD")]
    public GameObject m_FreeCoinVootAdPopup;

    [Header("GREEDY_GAME")]
    public Material m_GreedyGameAtlas0_Material; //Reference in Inspector
    public Material m_GreedyGameBubble_Material; //Reference in Inspector
    public Material m_GreedyGamePowerUp_Material;//Reference in Inspector
    public UITexture m_FloatUnityButton; //Reference in Inspector

    [Header("SCENE")]
    public GameObject m_VootButton;
    public GameObject m_PermissionPopUp;
    public GameObject m_PermissionOkButton;
    public GameObject m_WynkPremiumAlert;
    public GameObject m_WynkOkayButton;
    public GameObject m_MathVsAlienNativeAdPanel;
    public GameObject m_MoreGameContainer;
    public GameObject m_BubbleButton; //Reference in Inspector
    
    public UITexture m_BackgroundTexture;
    public CoinsHudScript m_CoinsHud;

    public GameObject m_PlayButton;
    public GameObject m_StoreButton;
    public GameObject m_SoundButton;
    public GameObject m_SettingsButton;
    public GameObject m_WatchVideoButton;
    public GameObject m_LeaderboardButton;
    public GameObject m_FacebookShareButton;
    public GameObject m_LeaderboardPanel;
    public GameObject m_FacebookSharePopupPrefab;
    public GameObject m_FirstTimeCharacterPopup;
    public DailyRewardsPopupScript m_DailyRewardsPopup;
    /// <summary>
    /// Built from m_FacebookSharePopupPrefab on the first share tap and reused after that. It stays
    /// null until then, so every use here checks for null first.
    /// </summary>
    FacebookSharePopupScript m_FacebookSharePopup;
    public PlayerHudScript m_PlayerHud;
    public GameObject m_FacebookConnectPopupPrefab;
    /// <summary>
    /// Built the same way on the first player HUD tap while logged out. Update and
    /// BackButtonPressed check it for null before reading it.
    /// </summary>
    FacebookConnectPopupScript m_FacebookConnectPopup;

	/// <summary>
	/// These flags decide the priority in BackButtonPressed. This class sets only the settings and
	/// leaderboard flags to true; the language and credits flags are only ever cleared here.
	/// </summary>
	public bool SettingsPopupShown = false;
	public bool LeaderboardPopupShown = false;
	public bool ChangeLanguagePopupShown = false;
	public bool CreditsPopupShown = false;

    public GameObject m_SettingsPopup;
    public GameObject m_Spinner;

    public GameObject m_MissionToast;

    public RentPopupScript m_CharacterRentPopup;

    public RentPopupScript m_WeaponRentPopup;

    public GameObject m_CharBheem;
    public GameObject m_CharKalia;
    public GameObject m_CharChutki;
    public GameObject m_CharRaju;
    public GameObject m_VootLogo;
    public GameObject m_CBLogo;
    public GameObject m_PresentsLabel;
    /// <summary>
    /// Found in Start by searching the parents of m_MoreGameContainer. Update and CallAds call it
    /// directly, so such a component must exist above that container.
    /// </summary>
    AdBubbleButtonManager _AdBubbleButtonManager; //Reference in Code

    void DounloadGreedyGameTexture() //2DGameAssets
    {
    }


    void FloatUnityButtonOnTap(GameObject go)
    {
    }

    void Start () {
        DounloadGreedyGameTexture();
        // Starts hidden; Update decides each frame whether to show it.
        m_BubbleButton.SetActive(false);
        // Any exception from the video ad refresh is swallowed so the rest of the menu setup still
        // runs.
        try
        {
            if (!AdManager.Video.IsReady)
            {
                AdManager.Video.Refresh();
            }
        }
        catch (Exception)
        {

        }

        m_PermissionPopUp.SetActive(false);
        // Attached at once, unlike the main buttons, so the permission popup can be closed before
        // the delayed wiring runs.
        UIEventListener.Get(m_PermissionOkButton).onClick += PermissionOkButtonOnTap;
        m_WatchVideoButton.SetActive(true);
        m_VootLogo.SetActive(false);
        m_PresentsLabel.SetActive(false);
        m_CBLogo.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
        // Until this runs half a second later, the play, store, settings, leaderboard, video,
        // share, player HUD and bubble buttons have no handlers from this class. It also takes the
        // screen size from the background texture.
        Invoke("AddEventListeners", 0.5f);
        SceneManager.VIA_SCENE = "MainMenu";
        GameManager.Instance.m_GameState = GameState.Menu;
        GameManager.Instance.m_RaceType = "n";
        // While this menu is loaded, the device back button calls BackButtonPressed.
        GameManager.SetBackButtonPressedCallback(BackButtonPressed);
        GameManager.Instance.StartMenuMusic();
        m_CoinsHud.Refresh();
        m_PlayerHud.Refresh();


        if (PlayerProfile.CanShowFacebookShare)
        {
            m_FacebookShareButton.SetActive(true);
        }
        else
        {
            m_FacebookShareButton.SetActive(false);
        }
        // Shows the start interstitial now, or retries every second until one is ready.
        ShowInterstialAd();

        // A missing "current_character" key marks a new player, who gets the starter character and
        // its popup. Otherwise at most one of these shows, in this order: daily rewards, the
        // name-change tutorial (registered, not yet shown, more than 10 races), or the mission
        // toast after 8 seconds. None of this runs while m_WynkPremiumAlert is active;
        // WynkOkayButtonOnTap repeats the starter branch when that alert closes.
        if (!m_WynkPremiumAlert.activeInHierarchy)
        {
            if (!LocalStorage.Instance.HasKey("current_character"))
            {
                Character firstTimeCharacter = CharacterManager.GetCharacterById("IGR-001");
                PlayerProfile.AddCharacterToInventory(firstTimeCharacter);
                // The key is checked again after the inventory add, so the starter is made current
                // and saved only if adding it did not already set a character.
                if (!LocalStorage.Instance.HasKey("current_character"))
                {
                    PlayerProfile.SetCharacterId(firstTimeCharacter.Id);
					PlayerProfile.Save();
                }
                m_FirstTimeCharacterPopup.GetComponent<FirstTimeCharacterPopupScript>().m_Target = this.gameObject;
                m_FirstTimeCharacterPopup.SetActive(true);
            }
            else
            {
                if (DailyRewardManager.IsRewardAvailable)
                {
                    m_DailyRewardsPopup.gameObject.SetActive(true);
                    m_DailyRewardsPopup.PopulateRewards();
                }
                else
                 if (BraleLiaApi.IsRegistered && !Tutorial.NameChangeTutorialShown && PlayerProfile.RacesTotal > 10)
                {
                    m_SettingsPopup.SetActive(true);
                    m_SettingsPopup.GetComponent<SettingsScript>().ShowNameChangeTutorial();
                }
                else if (Tutorial.FirstRaceTutorialShown)
                {
                    Invoke("ShowMission", 8.0f);
                }
            }
        }

       // The intro animation plays once per GameManager lifetime. On later visits the tweens are
       // turned off and each element is placed straight at these hard-coded positions. Keep these
       // in step with the tweens' targets if either changes, or the layout will differ between the
       // first and later visits.
       if (GameManager.Instance.IsMainMenuAnimationPlayed)
        {
            DisableTweens(m_CharBheem.GetComponents<TweenPosition>());
            DisableTweens(m_CharKalia.GetComponents<TweenPosition>());
            DisableTweens(m_CharChutki.GetComponents<TweenPosition>());
            DisableTweens(m_CharRaju.GetComponents<TweenPosition>());
            DisableTweens(m_VootLogo.GetComponents<TweenPosition>());
            DisableTweens(m_CBLogo.GetComponents<TweenPosition>());
            DisableTweens(m_PresentsLabel.GetComponents<TweenPosition>());

            m_CharBheem.transform.localPosition = new Vector3(400.0f, -90.0f, 0.0f);
            m_CharChutki.transform.localPosition = new Vector3(62.0f, 220.0f, 0.0f);
            m_CharKalia.transform.localPosition = new Vector3(-75.0f, -87.0f, 0.0f);
            m_CharRaju.transform.localPosition = new Vector3(-250.0f, 0.0f, 0.0f);
            m_VootLogo.transform.localPosition = new Vector3(185.0f, -160.0f, 0.0f);
            m_CBLogo.transform.localPosition = new Vector3(260.0f, -210.0f, 0.0f);
            m_PresentsLabel.transform.localPosition = new Vector3(185.0f, -251.0f, 0.0f);
        } else
        {
            GameManager.Instance.IsMainMenuAnimationPlayed = true;
            // Setting the flag before the animation plays keeps later Start calls from replaying
            // it.
            Invoke("PlayHomeAnimation", 0.05f);
        }


        // Another scene can open this menu on a section by adding "sceneSection" to
        // SceneAttributes. The key is removed so it acts only once, and only "leaderboard" is
        // handled.
        if (SceneManager.SceneAttributes.ContainsKey("sceneSection"))
        {
            string section = SceneManager.SceneAttributes["sceneSection"].ToString();
            SceneManager.SceneAttributes.Remove("sceneSection");
            if (section.Equals("leaderboard"))
            {
                GameObject go = null;
                OnLeaderboardClicked(go);
            }
        }

        // Free coin TV and ADD
        UIEventListener.Get(m_VootButton).onClick += VootButtonOnTap;
        _AdBubbleButtonManager = m_MoreGameContainer.GetComponentInParent<AdBubbleButtonManager>();
        // AutoShowVootAd only cancels its own pending call, and the tap handlers cancel it as
        // well.
        Invoke("AutoShowVootAd", 1f);

        if (!AdManager.Interstitial.IsReady)
        {
            AdManager.Interstitial.Refresh();
        }
    }

    /// <summary>
    /// Checks once a second until an interstitial is ready, then shows it and clears
    /// GameManager.ShowStartAd so it is not shown again until that flag is set again. It does
    /// nothing when ads are disabled or RacesTotal is below 1; with RacesTotal 0 it returns at once
    /// and schedules no retry. The CancelInvoke at the top keeps at most one retry pending.
    /// </summary>
    void ShowInterstialAd() //This function is calling in MainMenu start.
    {
        CancelInvoke("ShowInterstialAd");
        if (!PlayerProfile.IsAdsDisabled && GameManager.Instance.ShowStartAd && PlayerProfile.RacesTotal >= 1)
        {
            
            if (AdManager.Interstitial.IsReady)
            {
                GameManager.Instance.ShowStartAd = false;
                AdManager.Interstitial.ShowAd(null);
            }
            else
            {
                Invoke("ShowInterstialAd", 1f);
            }
        }
    }

    void AutoShowVootAd()
    {
        CancelInvoke("AutoShowVootAd");
    }

    /// <summary>
    /// BackButtonPressed also calls this with a null argument; the argument is never read.
    /// </summary>
    void PermissionOkButtonOnTap(GameObject go)
    {
        m_PermissionPopUp.SetActive(false);
        // Permission for individual app (ALL needed)
        Etcetera.RequestPermission(Etcetera.Permissions.ALL_PERMISSIONS);
    }

    /// <summary>
    /// Closes the alert and, if there is no saved current character, does the same
    /// starter-character setup that Start skipped while this alert was active. BackButtonPressed
    /// calls it with null.
    /// </summary>
    void WynkOkayButtonOnTap(GameObject go)
    {
        m_WynkPremiumAlert.SetActive(false);
        if (!LocalStorage.Instance.HasKey("current_character"))
        {
            Character firstTimeCharacter = CharacterManager.GetCharacterById("IGR-001");
            PlayerProfile.AddCharacterToInventory(firstTimeCharacter);
            if (!LocalStorage.Instance.HasKey("current_character"))
            {
                PlayerProfile.SetCharacterId(firstTimeCharacter.Id);
                PlayerProfile.Save();
            }
            m_FirstTimeCharacterPopup.GetComponent<FirstTimeCharacterPopupScript>().m_Target = this.gameObject;
            m_FirstTimeCharacterPopup.SetActive(true);
        }
    }
    /// <summary>
    /// Plays every TweenPosition on each intro element forward; Start calls this only on the first
    /// menu visit.
    /// </summary>
    void PlayHomeAnimation()
    {
        PlayTweens(m_CharBheem.GetComponents<TweenPosition>());
        PlayTweens(m_CharKalia.GetComponents<TweenPosition>());
        PlayTweens(m_CharChutki.GetComponents<TweenPosition>());
        PlayTweens(m_CharRaju.GetComponents<TweenPosition>());
        PlayTweens(m_VootLogo.GetComponents<TweenPosition>());
        PlayTweens(m_CBLogo.GetComponents<TweenPosition>());
        PlayTweens(m_PresentsLabel.GetComponents<TweenPosition>());
    }

    void PlayTweens(TweenPosition[] tweens)
    {
        foreach (TweenPosition tween in tweens)
        {
            tween.PlayForward();
        }
    }

    /// <summary>
    /// A disabled tween no longer moves its object, so Start can set the final positions directly.
    /// </summary>
    void DisableTweens(TweenPosition[] tweens)
    {
        foreach (TweenPosition tween in tweens)
        {
            tween.enabled = false;
        }
    }

    /// <summary>
    /// Offers daily rewards after the starter character step, in the same order Start uses.
    /// </summary>
    void FirstTimeCharacterOnTap()
    {
        if (DailyRewardManager.IsRewardAvailable)
        {
            m_DailyRewardsPopup.gameObject.SetActive(true);
            m_DailyRewardsPopup.PopulateRewards();
        }
    }

    void Update () {
        // The rent checks run only in play mode.
        if (Application.isPlaying)
        {
            // The rented item is saved before CheckAndUpdateCharacterRentStatus updates the rental
            // state, because the popup still needs it afterwards. The popup shows only if that
            // call reports the rental has ended.
            if(Store.IsCharacterRented && Store.IsCharacterRentExpired)
            {
                StoreItem toExpireItem = Store.RentedCharacter;
                bool isRented = Store.CheckAndUpdateCharacterRentStatus();
                if (!isRented)
                {
                    m_CharacterRentPopup.m_StoreItem = toExpireItem;
                    m_CharacterRentPopup.m_Via = "MainMenu";
                    m_CharacterRentPopup.Show(true);
                }
            }
            // Same steps as for the character, but for a rented weapon and its own popup.
            if (Store.IsWeaponRented && Store.IsWeaponRentExpired)
            {
                StoreItem toExpireItem = Store.RentedWeapon;
                bool isRented = Store.CheckAndUpdateWeaponRentStatus();
                if (!isRented)
                {
                    m_WeaponRentPopup.m_StoreItem = toExpireItem;
                    m_WeaponRentPopup.m_Via = "MainMenu";
                    m_WeaponRentPopup.Show(true);
                }
            }
        }
        #region AUTO_VOOT_AD
        // The free-coin video reward flags are read only while m_MoreGameContainer is hidden, so
        // the reward or the warning appears after that container closes. Each branch clears both
        // flags so it acts once. If both flags are set, the success branch wins.
        if (!m_MoreGameContainer.activeInHierarchy) //To do not hit Update untill PopUp gets activated. //Popup Might be active by few reasons.
        {
            if (Settings.isWatchVootAdSuccessFull && !m_MoreGameContainer.activeInHierarchy) //To do not hit Update untill PopUp gets activated. //Popup Might be active by few reasons.
            {
                _AdBubbleButtonManager.isWatchVootAdByFreeCoin = false;
                Settings.isWatchVootAdSuccessFull = false;
                Settings.isWatchVootAdForceClose = false; //Double Sure
                               
                // RewardVideoWatched returns the coins to add, and the HUD animates that amount.
                // The provider is reported as "vootAd".
                int iCoinsToAdd = PlayerProfile.RewardVideoWatched();
                m_CoinsHud.AddCurrencyWithAnimation(iCoinsToAdd);
                MessageBroker.Publish("//home/freecoins_video_shown", "provider", "vootAd");
                BraleLiaApi.SyncData(null);
                Etcetera.ShowAlert("Coins", "You got " + 20 + " coins!", "Awesome");
            }
            else if (Settings.isWatchVootAdForceClose) //isAdsEnded
            {
                _AdBubbleButtonManager.isWatchVootAdByFreeCoin = false;
                Settings.isWatchVootAdForceClose = false;
                Settings.isWatchVootAdSuccessFull = false; //Double Sure
                
                // Force-closing the video gives no coins, only this localized warning.
                Etcetera.ShowAlert(ScriptLocalization.Get("Coins"), ScriptLocalization.Get("You need to watch the entire video to get your reward."), "OK");
            }
        }
        #endregion

        //CODE FOR NOT SHOWING BUBBLE BUTTON//     
        if ((null != m_FacebookConnectPopup && m_FacebookConnectPopup.gameObject.activeInHierarchy) ||
            (m_SettingsPopup.GetComponent<SettingsScript>().m_CreditsPanel.activeInHierarchy                ||
            m_SettingsPopup.GetComponent<SettingsScript>().m_LanguagePopup.activeInHierarchy                ||
            m_SettingsPopup.activeInHierarchy                                                               || 
            m_Spinner.activeInHierarchy                                                                     ||
            m_LeaderboardPanel.activeInHierarchy                                                            ||
            m_MoreGameContainer.activeInHierarchy                                                           || 
            m_FirstTimeCharacterPopup.activeInHierarchy                                                     || 
            m_DailyRewardsPopup.gameObject.activeInHierarchy                                                ||
            m_MathVsAlienNativeAdPanel.activeInHierarchy                                                    ||
            GameObject.Find("FacebookShareBheemPopup(Clone)") != null                                       ||
            m_WynkPremiumAlert.activeInHierarchy                                                            ||
            m_FreeCoinVootAdPopup.activeInHierarchy ))
        {
            // Any open popup, panel or spinner hides the bubble and resets the counter to 2. After
            // everything closes, the check below runs on the next two frames and then stops until
            // a popup opens again. For example, close a popup on frame N: frames N+1 and N+2
            // decide the bubble, and it keeps the state from frame N+2.
            m_BubbleButton.SetActive(false);             
            iIsInstalledCheckCount = 2;         
        }
        else
        {
            if (iIsInstalledCheckCount > 0)
            {
                // The bubble shows when the named app is not installed. If it is installed, the
                // bubble shows only when a house ad or a regular interstitial is loaded.
                if (!Util.CheckIfAndroidAppIsInstalled("com.tv.v18.viola")) //Condition for vootViola//Update it when another app is added
                {
                    m_BubbleButton.SetActive(true);
                }
                else if (DFPInterstitialHouseAdProvider.IsLoaded || AdManager.Interstitial.IsReady) 
                {
                    m_BubbleButton.SetActive(true);
                   
                }
                else
                {
                    m_BubbleButton.SetActive(false);
                }
                if (iIsInstalledCheckCount > 0)
                {
                    iIsInstalledCheckCount--;
                }
            }           
        }
    }
    
    /// <summary>
    /// Start calls this 8 seconds after load when the first-race tutorial has been shown. It shows
    /// the toast at most once per active mission by setting IsShownOnHome. It never shows for a
    /// completed mission or when there is no active mission.
    /// </summary>
    void ShowMission()
    {
        if (June.BraleLia.Missions.MissionManager.ActiveMission == null)
        {
            return;
        }
        if (!June.BraleLia.Missions.MissionManager.ActiveMission.IsShownOnHome && !June.BraleLia.Missions.MissionManager.ActiveMission.IsComplete)
        {
            this.m_MissionToast.SetActive(true);
            MissionToastScript toast = this.m_MissionToast.GetComponent<MissionToastScript>();
            toast.ShowMission(June.BraleLia.Missions.MissionManager.ActiveMission, false);

            JuneFX.SlideAnimation(this.m_MissionToast, 0);

            June.BraleLia.Missions.MissionManager.ActiveMission.IsShownOnHome = true;

            
        }
    }

    /// <summary>
    /// Each press closes only the top layer, in this fixed order: premium alert, permission popup,
    /// first-time character popup, language popup, credits, settings, leaderboard, share popup,
    /// connect popup, daily rewards. With none of these open, it saves storage and asks whether to
    /// quit. Changing the order changes which popup one press closes when several are open.
    /// </summary>
    public void BackButtonPressed()
    {
        if (m_WynkPremiumAlert.activeInHierarchy)
        {
            GameObject go = null;
            WynkOkayButtonOnTap(go);
        }
        else if (m_PermissionPopUp.activeInHierarchy)
        {
            GameObject go = null;
            PermissionOkButtonOnTap(go);
        }
        else if (null != m_FirstTimeCharacterPopup && m_FirstTimeCharacterPopup.activeInHierarchy)
        {
            m_FirstTimeCharacterPopup.GetComponent<FirstTimeCharacterPopupScript>().BackButtonPressed();
        }
        else if (ChangeLanguagePopupShown)
        {
            ChangeLanguagePopupShown = false;
            m_SettingsPopup.GetComponent<SettingsScript>().HideLanguagePopup();
        }
        else if (CreditsPopupShown)
        {
            CreditsPopupShown = false;
            m_SettingsPopup.GetComponent<SettingsScript>().HideCredits();
        }
        else if (SettingsPopupShown)
        {
            HideSettingsPopup();
        }
        else if (LeaderboardPopupShown)
        {
            LeaderboardPopupShown = false;
            m_LeaderboardPanel.GetComponent<LeaderboardsScript>().Close();
        }
        else if (null != m_FacebookSharePopup && m_FacebookSharePopup.gameObject.activeInHierarchy)
        {
            m_FacebookSharePopup.BackButtonPressed();
        }
        else if (null != m_FacebookConnectPopup && m_FacebookConnectPopup.gameObject.activeInHierarchy)
        {
            m_FacebookConnectPopup.BackButtonPressed();
        }
    else if (null != m_DailyRewardsPopup && m_DailyRewardsPopup.gameObject.activeInHierarchy)
        {
            m_DailyRewardsPopup.BackButtonPressed();
        }
        else
        {
            // Storage is saved before the dialog because choosing Yes kills the process at once.
            // That skips Unity's normal shutdown, so ApplicationOnSuspending is also called by
            // hand before the kill.
            LocalStorage.Instance.Save();
            Etcetera.ShowAlert(Messeges.QUIT, Messeges.QUIT_GAME_MESSAGE, Messeges.No, Messeges.Yes, 
                delegate (string buttonName) { 
                    // Any button other than Messeges.Yes leaves the game running.
                    if (buttonName == Messeges.Yes)
                    {
                        PlayerProfile.ApplicationOnSuspending();
                        Process.GetCurrentProcess().Kill();
                    }
                }
            );
        }
    }	//.................BackButtonPressed

    void OnDestroy()
    {
    }

    /// <summary>
    /// Handlers are added with +=, so this must run only once per menu instance, or each tap fires
    /// its handler more than once. The CancelInvoke clears any other pending call to this method.
    /// </summary>
    void AddEventListeners()
    {
        CancelInvoke("AddEventListeners");
        // Stored on SceneManager from the background texture's width and height.
        SceneManager.m_ScreenSize = new Vector2(m_BackgroundTexture.width, m_BackgroundTexture.height);
        UIEventListener.Get(m_StoreButton).onClick += OnStoreClicked;
        UIEventListener.Get(m_PlayButton).onClick += PracticeButtonOnTap;
        UIEventListener.Get(m_SettingsButton).onClick += OnSettingsClicked;
        UIEventListener.Get(m_LeaderboardButton).onClick += OnLeaderboardClicked;
        UIEventListener.Get(m_WatchVideoButton).onClick += VideoAdsButtonOnTap;
        UIEventListener.Get(m_FacebookShareButton).onClick += FacebookShareOnTap;
        UIEventListener.Get(m_PlayerHud.gameObject).onClick += FacebookConnectOnTap;
        UIEventListener.Get(m_BubbleButton).onClick += BubbleButtonOnTap;
    }

    /// <summary>
    /// Starts loading an interstitial if none is ready. Until the first-race tutorial has been
    /// shown, play always loads the tutorial level; after that, GameManager picks a random level.
    /// </summary>
    void PracticeButtonOnTap(GameObject go)
    {
        if (!AdManager.Interstitial.IsReady)
        {
            AdManager.Interstitial.Refresh();
        }

        CancelInvoke("AutoShowVootAd");
        MessageBroker.Publish("//home/play_tap");
        MessageBroker.Publish(June.Analytics.AnalyticsManager.EventSubscribeMessages.Race_Tap);
        
        if (!Tutorial.FirstRaceTutorialShown)
        {
            HandleOnMapSelected(LevelManager.TutorialLevel.LevelNumber);
        }else
        {
            HandleOnMapSelected(GameManager.Instance.GetRandomLevelToPlay());
        }
    }

    /// <summary>
    /// Sets race type "p" for races started here; StartSinglePlayerRace uses "t" and Start resets
    /// it to "n". The game state is set to GamePlay before the level is changed.
    /// </summary>
    void HandleOnMapSelected(int selectedLevelNumber)
    {
        GameManager.Instance.m_RaceType = "p";
        GameManager.Instance.m_GameMode = GameMode.SinglePlayer;
        GameManager.Instance.ChangeGameState(GameState.GamePlay);
        GameManager.Instance.ChangeLevel(selectedLevelNumber);

    }

    void OnStoreClicked(GameObject go)
    {
        CancelInvoke("AutoShowVootAd");
        MessageBroker.Publish("//home/store_tap");
        MessageBroker.Publish(June.Analytics.AnalyticsManager.EventSubscribeMessages.MainStore_Tap);
        // Pushes the Store scene through SceneManager, passing false as given.
        SceneManager.PushScene("Store", false);
    }

    /// <summary>
    /// The share popup is built once from its prefab, parented under this object with zero position
    /// and unit scale, and reused on later taps. m_ViaScene is set again before every Show.
    /// </summary>
    void FacebookShareOnTap(GameObject go)
    {
        MessageBroker.Publish("//facebook/home_facebook_button_tap");
        CancelInvoke("AutoShowVootAd");
        if (null == m_FacebookSharePopup)
        {
            GameObject popup = Instantiate(m_FacebookSharePopupPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            popup.transform.parent = gameObject.transform;
            popup.transform.localPosition = Vector3.zero;
            popup.transform.localScale = Vector3.one;
            m_FacebookSharePopup = popup.GetComponent<FacebookSharePopupScript>();
        }
        m_FacebookSharePopup.m_ViaScene = SceneType.HOME.ToString();
        m_FacebookSharePopup.Show();
    }

    /// <summary>
    /// Tapping the player HUD opens the share popup when sharing is allowed. Otherwise it opens the
    /// connect popup, but only when not logged in, so a logged-in player who cannot share gets no
    /// popup.
    /// </summary>
    void FacebookConnectOnTap(GameObject go)
    {
        CancelInvoke("AutoShowVootAd");
        if (PlayerProfile.CanShowFacebookShare)
        {
            FacebookShareOnTap(null);
        }
        else if (!FacebookSDK.Instance.IsLoggedIn)
        {
            MessageBroker.Publish("//facebook/home_player_hud_tap");
            if (null == m_FacebookConnectPopup)
            {
                GameObject popup = Instantiate(m_FacebookConnectPopupPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                popup.transform.parent = gameObject.transform;
                popup.transform.localPosition = Vector3.zero;
                popup.transform.localScale = Vector3.one;
                m_FacebookConnectPopup = popup.GetComponent<FacebookConnectPopupScript>();
            }
            m_FacebookConnectPopup.m_ViaScene = SceneType.HOME.ToString();
            m_FacebookConnectPopup.Show();
        }
    }

    void ShowNativePopup(string icon, string title, string message, string positiveButtonText, string negativeButtonText, System.Action<bool> callback)
    {
        GameManager.Instance.ShowNativePopup(icon, title, message, positiveButtonText, negativeButtonText, callback);
    }

    /// <summary>
    /// Same steps as HandleOnMapSelected, but with race type "t".
    /// </summary>
    void StartSinglePlayerRace(int levelNumber)
    {
        GameManager.Instance.m_RaceType = "t";
        GameManager.Instance.m_GameMode = GameMode.SinglePlayer;
        GameManager.Instance.ChangeGameState(GameState.GamePlay);
        GameManager.Instance.ChangeLevel(levelNumber);

    }

    /// <summary>
    /// Start also calls this with a null argument when another scene asks for the leaderboard; go
    /// is never read. Setting LeaderboardPopupShown lets the back button close the panel.
    /// </summary>
    void OnLeaderboardClicked(GameObject go)
    {
        if (!AdManager.Interstitial.IsReady)
        {
            AdManager.Interstitial.Refresh();
        }

        CancelInvoke("AutoShowVootAd");
        MessageBroker.Publish("//home/leaderboard_tap");
        MessageBroker.Publish(June.Analytics.AnalyticsManager.EventSubscribeMessages.Leaderboard_Tap);
        m_LeaderboardPanel.SetActive(true);
        LeaderboardPopupShown = true;
        m_LeaderboardPanel.GetComponent<LeaderboardsScript>().LoadDetails();
    }

    void OnSettingsClicked(GameObject go)
    {
        CancelInvoke("AutoShowVootAd");

        MessageBroker.Publish("//home/setting_tap");
        MessageBroker.Publish(June.Analytics.AnalyticsManager.EventSubscribeMessages.HomeSettings_Tap);
        // The active check stops repeated taps from opening the popup again; BackButtonPressed
        // reads SettingsPopupShown.
        if(!m_SettingsPopup.activeInHierarchy)
        {
            m_SettingsPopup.SetActive(true);
            SettingsPopupShown = true;
        }
    }

    /// <summary>
    /// Closes through SettingsScript's own close handler instead of deactivating the object here,
    /// and only when the popup is actually active.
    /// </summary>
    void HideSettingsPopup()
    {
        if(m_SettingsPopup.activeInHierarchy)
        {
            SettingsPopupShown = false;
            m_SettingsPopup.GetComponent<SettingsScript>().CloseButtonOnTap(null);
        }
    }

    /// <summary>
    /// Clears the shared native-popup flag so another native popup can be shown.
    /// </summary>
    void NativeAlertPopupCallback(string pressedButton)
    {
        Etcetera.m_IsShowingNativePopup = false;
    }

    void PrivacyPolicyOnTap(GameObject go)
    {
        Etcetera.ShowWebView(Settings.PrivacyPolicyURL);
    }

    public void ToggleTouch(bool isEnabled)
    {
    }
    /// <summary>
    /// Checks every 0.3 seconds and keeps the video button hidden until a video ad is ready, then
    /// shows it and stops checking.
    /// </summary>
    void CheckIfAddAvailableAndShowButton()
    {
        CancelInvoke("CheckIfAddAvailableAndShowButton");
        if (AdManager.Video.IsReady)
        {
            m_WatchVideoButton.SetActive(true);
        }
        else
        {
            m_WatchVideoButton.SetActive(false);
            Invoke("CheckIfAddAvailableAndShowButton", 0.3f);
        }

    }
    /// <summary>
    /// Checks the connection first, then shows a rewarded video if one is ready. The provider is
    /// read before ShowAd so the started and watched events name the same provider. curr_runs is
    /// RacesTotal + 1; for example, 5 races sends "6".
    /// </summary>
    void VideoAdsButtonOnTap(GameObject go)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Etcetera.ShowAlert("No Internet", "Please check the internet connection and try again.", "Ok");
            return;
        }
        MessageBroker.Publish("//home/freecoins_tap");
        if (AdManager.Video.IsReady)
        {
            CancelInvoke("AutoShowVootAd");
            string provider = AdManager.Video.FirstReadyProvider;
            Dictionary<string, object> parameters = new Dictionary<string, object>()
            {
                { "VIA", "HOME" },
                { "PROV", provider },
                { "curr_runs", (PlayerProfile.RacesTotal + 1).ToString() },
                { "curr_missions", PlayerProfile.RacesPlayedForCurrentMission.ToString() }
            };
            MessageBroker.Publish(June.Analytics.AnalyticsManager.EventSubscribeMessages.Video_Started, parameters);
            AdManager.Video.ShowAd((status) => {
                Util.Log("[MainMenu] VideoAdManager.Show Callback hasCompleted:" + status);
                // Only a completed view grants coins, publishes the watched event and shows the
                // reward alert; an incomplete view shows only the warning.
                if (status)
                {
                    int iCoinsToAdd = PlayerProfile.RewardVideoWatched();
                    m_CoinsHud.AddCurrencyWithAnimation(iCoinsToAdd);
                    MessageBroker.Publish("//home/freecoins_video_shown", "provider", provider);
                    BraleLiaApi.SyncData(null);
                    // The parameters are rebuilt so the race and mission counts are read again
                    // when the video completes.
                    parameters.Clear();
                    parameters = new Dictionary<string, object>()
                    {
                        { "VIA", "HOME" },
                        { "PROV", provider },
                        { "curr_runs", (PlayerProfile.RacesTotal + 1).ToString() },
                        { "curr_missions", PlayerProfile.RacesPlayedForCurrentMission.ToString() }
                    };
                    MessageBroker.Publish(June.Analytics.AnalyticsManager.EventSubscribeMessages.Video_Watched, parameters);
                    Etcetera.ShowAlert("Coins", "You got " + 20 + " coins!", "Awesome");
                }
                else
                {
                    Etcetera.ShowAlert(ScriptLocalization.Get("Coins"), ScriptLocalization.Get("You need to watch the entire video to get your reward."), "OK");
                }
            });
        }
        else
        {
            // Shown when no video is ready, after the tap has been published.
            Etcetera.ShowAlert(ScriptLocalization.Get("No offers"), ScriptLocalization.Get("No offers available. Please try again later."), "OK");
        }
    }

    void VootButtonOnTap(GameObject go)
    {
        
    }
    
    void OpenVootVideoURL()
    {
        
    }

    /// <summary>
    /// Plays a burst effect at the bubble, fades its sprite out over 0.5 s, and after 2 s CallAds
    /// fades it back in and shows an ad. go must be the tapped bubble: the effect is placed under
    /// its parent, 6 units to the right of it.
    /// </summary>
    void BubbleButtonOnTap(GameObject go)
    {
        CancelInvoke("AutoShowVootAd");

        // Instantiate my prefab
        GameObject c_Obj = (GameObject)Instantiate(Resources.Load("FX/FX_Prefabs/fx_bubble_burst"));
        c_Obj.name = "fx_bubble_burst";

        c_Obj.transform.parent = go.transform.parent;
        c_Obj.transform.localPosition = new Vector3(go.transform.localPosition.x + 6.0f, 12.0f, -100.0f); //Depth is set
        c_Obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // Removed after 3.1 seconds.
        Destroy(c_Obj, 3.1f);
        TweenAlpha.Begin(m_BubbleButton.GetComponentInChildren<UISprite>().gameObject, 0.5f, 0).method = UITweener.Method.EaseIn;
        // Cancelling first means quick repeat taps restart the 2-second wait instead of queuing
        // several ad calls.
        CancelInvoke("CallAds");
        Invoke("CallAds", 2.0f);
    }

    /// <summary>
    /// Uses the regular interstitial first and the house ad second. If neither is loaded, only the
    /// bubble image changes and no ad shows.
    /// </summary>
    void CallAds()
    {
        CancelInvoke("CallAds");
        MessageBroker.Publish("//home/bubble_tap");
        TweenAlpha.Begin(m_BubbleButton.GetComponentInChildren<UISprite>().gameObject, 0.5f, 1).method = UITweener.Method.EaseOut;
        _AdBubbleButtonManager.ChangeBubbleImage();
        if (AdManager.Interstitial.IsReady)
        {
            AdManager.Interstitial.ShowAd(null);
        }
        else if (DFPInterstitialHouseAdProvider.IsLoaded)
        {
            DFPInterstitialHouseAdProvider.ShowInterstitialAd(); 
        }
    }
    /// <summary>
    /// Counts the frames left in which Update checks bubble availability after all popups close. It
    /// starts at 2, so the first two clear frames of the menu run the check.
    /// </summary>
    int iIsInstalledCheckCount = 2;
}
