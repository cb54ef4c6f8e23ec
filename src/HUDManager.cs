/*
 * Drives the in-race heads-up display: it runs the pre-race 3-2-1 countdown and shows the race
 * timer, rank, power-up icon and jump/swim button feedback. It also handles the pause, resume,
 * quit, back-button and disconnect flows. In multiplayer, Start launches a coroutine that, after a
 * short delay, calls StartCountDown; that sets a flag which Update consumes to call StartGame.
 * StartGame then calls itself again through the counter sprite's tween-finished callback until the
 * count reaches zero and the race-start messages are broadcast. From then on Update copies
 * GameTimer's time into the timer label until StopGameTimer clears the flag. Pause and resume
 * change Time.timeScale, the audio listener and GameManager's state together.
 */
using June;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using prime31;
using June.BraleLia.Missions;

public class HUDManager : MonoBehaviour 
{
	/// <summary>
	/// Set by ShowSwimButton so other code can tell whether the jump button currently shows the
	/// swim sprite.
	/// </summary>
	public bool m_IsShowingSwimButton = false;
	/// <summary>
	/// Set by ShowSwimTutorial while the arrow and tap message for swimming are visible.
	/// </summary>
	public bool m_IsShowingSwimTutorial = false;
	/// <summary>
	/// Assigned in Awake, so code that reaches it from its own Start can rely on it being set.
	/// </summary>
	public static HUDManager Instance;
    public UILabel m_TimerUi;
    public UILabel m_PlayerRank;
    public UILabel m_PlayerRankSuperScript;
	public AlertPopupScript m_PopUpWindow;
	
	Camera m_GUICamera;
	/// <summary>
	/// Initial timer text of zero minutes and zero seconds.
	/// </summary>
	string m_sCurrentTimeString = "00:00";
	[HideInInspector]
	public int m_iDistanceTravelled;
	[HideInInspector]
	public int m_iTimeTaken;
	
	public GameObject m_CounterSprite;
    public UILabel m_WaitingText;

    public UILabel m_PauseMessage;
    public UILabel m_PauseHeader;
    public GameObject m_PauseMenu;
    public GameObject m_PauseButton;

    public GameObject m_HomeButton;
    public GameObject m_ResumeButton;

    public UISprite m_JumpButtonSprite;
    public GameObject m_JumpButtonArrow;
    public GameObject m_SwimTapMessage;

    public TweenScale m_JumpButtonScaleAnim;
    /// <summary>
    /// True from the moment JumpButtonClicked starts the scale tween until its reverse leg
    /// finishes, so taps during the animation don't restart it.
    /// </summary>
    bool m_JumpButtonScalePlaying;

    public GameObject m_JumpButtonSingleTapParticle;
    public GameObject m_JumpButtonDoubleTapParticle;

    public GameObject m_TimeFreezeEffect;

    public GameObject m_PowerButtonTapParticle;
    public GameObject m_PowerButtonContainer;

    public TweenScale m_PowerButtonScaleAnim;
    public GameObject m_SpeedPower;
    public GameObject m_DoubleSpeedPower;
    public GameObject m_ShurikenPower;
    public GameObject m_DoubleShurikenPower;
    public GameObject m_RocketPower;
    public GameObject m_DoubleRocketPower;
    public GameObject m_ShieldPower;
    public GameObject m_DoubleShieldPower;
    public GameObject m_PortalPower;
    public GameObject m_DoublePortalPower;
    public GameObject m_TimeFreezePower;
    public GameObject m_MegaTrapPower;
    public GameObject m_TrapPower;
    /// <summary>
    /// The power icon currently shown; PowerChanged sets or clears it, and PowerAnimationDone
    /// pulses it.
    /// </summary>
    public GameObject m_ActivePowerIcon;

    public GameObject m_LoadingText;

    public GameObject m_FacebookSharePopupPrefab;
    /// <summary>
    /// Created lazily by ShowFacebookSharePopup on first use and reused after that.
    /// </summary>
    FacebookSharePopupScript m_FacebookSharePopup;
    
    public UILabel m_ConsoleWindow;
	float m_fStartTime;
	int m_iRestSeconds;
	int m_iRoundedRestSeconds;
	int m_iDisplaySeconds;
	int m_iDisplayMinutes;
	bool m_bStartCountDown;
	int countDownSeconds;

    /// <summary>
    /// Public field; nothing in this class reads or writes it.
    /// </summary>
    public float m_fPreviousTimeScale;

    public float m_fStartGameInterval;
    
    /// <summary>
    /// m_bCountDownStarted is a one-frame handoff from StartCountDown to Update, and m_bUpdateTimer
    /// enables the per-frame timer label refresh once the race has started.
    /// </summary>
    private bool m_bCountDownStarted = false, m_bUpdateTimer;
    /// <summary>
    /// m_GameStartTimeOffset is Time.time in Update minus the time passed to StartCountDown; for
    /// example, a start time of 12.0 consumed at 12.016 gives 0.016.
    /// </summary>
    private float m_GameStartTime, m_GameStartTimeOffset;

    /// <summary>
    /// Countdown step shown next by StartGame; OnEnable resets it to 3, and each StartGame call
    /// decrements it.
    /// </summary>
    private int m_iCount;

    public GameObject m_GameUI;

    public AudioClip m_CountDownBeep;
    public AudioClip m_GunShot;
    /// <summary>
    /// Seconds a console message stays visible before Update blanks the label.
    /// </summary>
    public float m_fConsoleWindowDisplayTime;
   
    /// <summary>
    /// Time the console label was last written; Update compares it against
    /// m_fConsoleWindowDisplayTime.
    /// </summary>
    private float m_fConsoleSaveTime;

    /// <summary>
    /// Cycles 0 to 3 and selects how many trailing dots the waiting text shows.
    /// </summary>
    private int m_iLoadingCount;

    private PowerUpType m_CurrentPowerType;

    /// <summary>
    /// Set for the tutorial map so StartGameCounter waits only 0.5 s instead of 2 s before the
    /// countdown starts.
    /// </summary>
    private bool m_bDontWaitOnStart = false;

    public GameObject m_InGameTutorialMessages;
    public GameObject m_JumpTutorial, m_PowerTutorial;
    public UILabel m_RaceEndingCounter;

    /// <summary>
    /// Set by ShowDisconnectedPopup; while true, the hardware back button exits the race.
    /// </summary>
    public bool DisconnectPopupShown = false;

    public GameObject m_MissionToast, m_AchievementToast;
    public GameObject m_RainParticles, m_SnowParticles;

    public GameOverPopupScript m_GameOverPopup;

    public Color m_BrightLevelTextColor;
    public Color m_BrightLevelOutlineColor;

	/// <summary>
	/// Registers the singleton, subscribes to console messages and finds the camera that renders
	/// the HUD layer.
	/// </summary>
	void Awake() 
	{
		Instance = this;
        Messenger.AddListener<string>("UpdateConsoleWindow", UpdateConsoleWindow);
		m_GUICamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("HUD"));
    }
    
	/// <summary>
	/// Wires button handlers and the back button, then in multiplayer starts the delayed countdown
	/// and decides whether tutorial messages and the pause button show. Afterwards it schedules
	/// music, hooks tween callbacks, applies weather, bright-level colors and the mission toast,
	/// and logs the screen.
	/// </summary>
	void Start () 
	{
        m_fConsoleSaveTime = Time.time;
		UIEventListener.Get(m_HomeButton).onClick += HomeButtonClicked;
        UIEventListener.Get(m_ResumeButton).onClick += ResumeButtonClicked;

        UIEventListener.Get(m_PauseButton).onClick += PauseButtonClicked;

        //Hardware Back Button
        GameManager.SetBackButtonPressedCallback(BackButtonPressed);

        if (GameManager.Instance.m_IsPlayingTutorialMap)
            m_bDontWaitOnStart = true;

        if (GameManager.Instance.m_GameMode == GameMode.MultiPlayer)
        {
            StartCoroutine("StartGameCounter");

            if (GameManager.Instance.m_IsPlayingTutorialMap)
                m_InGameTutorialMessages.SetActive(true);
            else
                m_InGameTutorialMessages.SetActive(false);

            // With ignoreTimeScale off, the countdown tween follows Time.timeScale, so pausing
            // with a time scale of 0 also freezes the 3-2-1 animation.
            TweenScale countSprite = m_CounterSprite.GetComponent<TweenScale>();
            countSprite.ignoreTimeScale = false;     

            // During the tutorial map, before the first-race tutorial has been shown, the player
            // can't pause.
            if(!Tutorial.FirstRaceTutorialShown && GameManager.Instance.m_IsPlayingTutorialMap)
                m_PauseButton.SetActive(false);
        }

        // Background music starts half a second after Start.
        Invoke("StartBgMusic", 0.5f);

        // The jump tween plays forward, then reverses on finishing; only when the reverse leg ends
        // is m_JumpButtonScalePlaying cleared, allowing the next tap to animate.
        m_JumpButtonScaleAnim.AddOnFinished(delegate
        {
            if (m_JumpButtonScaleAnim.direction == AnimationOrTween.Direction.Forward)
                m_JumpButtonScaleAnim.PlayReverse();
            else
                m_JumpButtonScalePlaying = false;
        });

        // The power button gets the same forward-then-reverse bounce, but with no guard flag, so
        // PlayPowerTapAnim can restart it at any time.
        m_PowerButtonScaleAnim.AddOnFinished(delegate
        {
            if (m_PowerButtonScaleAnim.direction == AnimationOrTween.Direction.Forward)
                m_PowerButtonScaleAnim.PlayReverse();
        });

        ShowUIWeatherParticle(WeatherManager.Instance.m_WeatherType);

        // Bright levels swap the rank, superscript and timer labels to the configured text and
        // outline colors so they stay readable.
        if (LevelManager.GetLevelInfoByLevelNumber(GameManager.Instance.m_CurrentGamePlayLevelNumber).IsBright == true)
        {
            m_PlayerRank.color = m_BrightLevelTextColor;
            m_PlayerRank.effectColor = m_BrightLevelOutlineColor;

            m_PlayerRankSuperScript.color = m_BrightLevelTextColor;
            m_PlayerRankSuperScript.effectColor = m_BrightLevelOutlineColor;

            m_TimerUi.color = m_BrightLevelTextColor;
            m_TimerUi.effectColor = m_BrightLevelOutlineColor;
        }

        // The mission toast shows only for an active, incomplete mission outside the tutorial map,
        // slides in, and hides itself after 4 seconds.
        if (MissionManager.ActiveMission != null && !GameManager.Instance.m_IsPlayingTutorialMap && !MissionManager.ActiveMission.IsComplete)
        {
            m_MissionToast.SetActive(true);
            m_MissionToast.GetComponent<MissionToastScript>().ShowMission(MissionManager.ActiveMission, false);
            JuneFX.SlideAnimation(m_MissionToast, 0.0f);
            Invoke("HideMissionToast", 4.0f);
        }

        if(null != GoogleAnalyticsV4.instance)
        {
            GoogleAnalyticsV4.instance.LogScreen("GamePlay");
        }
	}

    void HideMissionToast()
    {
        m_MissionToast.SetActive(false);
    }

    /// <summary>
    /// Resumes first if the pause menu is open, so the time scale and game state are restored
    /// before the popup appears. It then hides every in-race control and the minimap, fills the
    /// popup with the final scores and stops any running tutorial.
    /// </summary>
    public void ShowGameOverPopup(List<PodiumData> scores)
    {
        if (m_PauseMenu.activeInHierarchy)
            ResumeButtonClicked(null);

        m_PlayerRank.transform.parent.gameObject.SetActive(false);
        m_TimerUi.gameObject.SetActive(false);
        m_PauseButton.SetActive(false);
        m_JumpButtonSprite.transform.parent.gameObject.SetActive(false);
        m_PowerButtonContainer.SetActive(false);
        Minimap.instance.transform.parent.gameObject.SetActive(false);

        m_GameOverPopup.gameObject.SetActive(true);
        m_GameOverPopup.PopulateScores(scores);

        if (null != m_InGameTutorialMessages && m_InGameTutorialMessages.activeInHierarchy)
            InGameTutorialMessageHandler.Instance.StopTutorial();
    }

    public void ShowFacebookSharePopup()
    {
        // The popup is built once from the prefab, parented under the HUD with zero local position
        // and unit scale, and reused on later calls.
        if (null == m_FacebookSharePopup)
        {
            GameObject facebookSharePopup = GameObject.Instantiate(m_FacebookSharePopupPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            facebookSharePopup.transform.parent = gameObject.transform;
            facebookSharePopup.transform.localPosition = Vector3.zero;
            facebookSharePopup.transform.localScale = Vector3.one;
            m_FacebookSharePopup = facebookSharePopup.GetComponent<FacebookSharePopupScript>();
        }

        m_FacebookSharePopup.m_ViaScene = "Podium";
        m_FacebookSharePopup.Show();
    }

    /// <summary>
    /// Hardware back button handling. A shown disconnect popup exits the race first; then an open
    /// share popup gets the press. Otherwise, during gameplay, the press goes home if the game-over
    /// popup is up and pauses if not; while paused, it resumes.
    /// </summary>
    void BackButtonPressed()
    {
        if (DisconnectPopupShown)
            DisconnectedPopupCallback(true);

        if (null != m_FacebookSharePopup && m_FacebookSharePopup.gameObject.activeInHierarchy)
            m_FacebookSharePopup.BackButtonPressed();
        else if (GameManager.Instance.m_GameState == GameState.GamePlay)
        {
            if (m_GameOverPopup.gameObject.activeInHierarchy)
                HomeButtonClicked(null);
            else
                PauseButtonClicked(null);
        }
        else if (GameManager.Instance.m_GameState == GameState.Pause)
            ResumeButtonClicked(null);
    }

	void ShowPowerIntro() 
	{
	}

    void PowerIntroCloseButtonOnTap(GameObject go)
	{		
	}

    void ShowGamePlayIntro()
    {
    }

    void GamePlayIntroCloseButtonOnTap(GameObject go)
    {

    }
    
    /// <summary>
    /// Cancels any pending scheduled call to itself, so a delayed invoke can't fire again after the
    /// tutorials have been hidden early.
    /// </summary>
    void DisableTutorial()
    {
        CancelInvoke("DisableTutorial");
        m_JumpTutorial.SetActive(false);
        m_PowerTutorial.SetActive(false);
    }

    /// <summary>
    /// Waits before starting the countdown: 3 s when all players' taunts are shown, 0.5 s on the
    /// tutorial map, otherwise 2 s. It then passes the current time to StartCountDown.
    /// </summary>
    IEnumerator StartGameCounter()
    {
        if (GameManager.Instance.m_ShowAllPlayersTaunts)
            yield return new WaitForSeconds(3.0f);
        else if (!m_bDontWaitOnStart)
            yield return new WaitForSeconds(2.0f);
        else
            yield return new WaitForSeconds(0.5f);
        StartCountDown(Time.time);
    }
    
    /// <summary>
    /// Resets the countdown to 3 each time the HUD is enabled and subscribes to loading progress
    /// messages.
    /// </summary>
    void OnEnable()
    {
        m_iCount = 3;
        m_fStartTime = Time.time;
        Messenger.AddListener<float>("Loading", Loading);
    }
    
    /// <summary>
    /// Maps a power to its HUD icon. In multiplayer a weapon attribute value above 1.0 picks the
    /// doubled or mega variant, while a missing attribute or a value of 1.0 or less picks the
    /// normal one; TimeFreeze has a single icon. Outside multiplayer, or for an unmapped power, the
    /// result is null.
    /// </summary>
    GameObject GetPowerIcon(PowerUpType power)
    {
        WeaponAttribute attr = WeaponManager.GetWeaponAttributeForPower(power, PlayerProfile.CurrentCharacterWeapon);

        if (GameManager.Instance.m_GameMode == GameMode.MultiPlayer)
        {
            switch (power)
            {
                case PowerUpType.Shuriken:
                    return (attr == null || attr.Value <= 1.0f) ? m_ShurikenPower : m_DoubleShurikenPower;

                case PowerUpType.SuperRun:
                    return (attr == null || attr.Value <= 1.0f) ? m_SpeedPower : m_DoubleSpeedPower;

                case PowerUpType.HomingRocket:
                    return (attr == null || attr.Value <= 1.0f) ? m_RocketPower : m_DoubleRocketPower;

                case PowerUpType.PortalGun:
                    return (attr == null || attr.Value <= 1.0f) ? m_PortalPower : m_DoublePortalPower;

                case PowerUpType.Shield:
                    return (attr == null || attr.Value <= 1.0f) ? m_ShieldPower : m_DoubleShieldPower;

                case PowerUpType.TimeFreeze:
                    return m_TimeFreezePower;

                case PowerUpType.Trap:
                    return (attr == null || attr.Value <= 1.0f) ? m_TrapPower : m_MegaTrapPower;
            }
        }

        return null;
    }

    /// <summary>
    /// A non-null icon is shown with a 0.5 s scale-in from 1.5 times its start scale, for example
    /// 1.2 down to 0.8 for a factor of 0.8, plus its position tween. A null icon means no power:
    /// the active icon is hidden and its tweens reset, and any other visible icon is hidden too.
    /// </summary>
    public void PowerChanged(PowerUpType type)
    {
        m_CurrentPowerType = type;

        GameObject powerIcon = GetPowerIcon(type);

        if (powerIcon != null)
        {
            powerIcon.SetActive(true);

            JuneTweenEdit jte = powerIcon.GetComponent<JuneTweenEdit>();
            powerIcon.GetComponent<UISprite>().MakePixelPerfect();
            TweenScale ts = powerIcon.GetComponent<TweenScale>();

            ts.style = UITweener.Style.Once;
            Vector3 vec = ts.from;
            vec.x = vec.y = jte.m_fStartScaleFactor * 1.5f;
            ts.from = vec;
            vec = ts.to;
            vec.x = vec.y = jte.m_fStartScaleFactor;
            ts.to = vec;
            ts.duration = 0.5f;

            ts.Play();

            powerIcon.GetComponent<TweenPosition>().Play(true);

            m_ActivePowerIcon = powerIcon;
        }
        else
        {
            // The scale tween is reset to its one-shot intro values here, so the next time this
            // icon is shown it animates in the same way.
            if(m_ActivePowerIcon != null)
            {
                m_ActivePowerIcon.SetActive(false);

                JuneTweenEdit jte = m_ActivePowerIcon.GetComponent<JuneTweenEdit>();
                m_ActivePowerIcon.GetComponent<TweenPosition>().ResetToBeginning();
                m_ActivePowerIcon.GetComponent<UISprite>().MakePixelPerfect();
                TweenScale ts = m_ActivePowerIcon.GetComponent<TweenScale>();

                ts.style = UITweener.Style.Once;
                Vector3 vec = ts.from;
                vec.x = vec.y = jte.m_fStartScaleFactor * 1.5f;
                ts.from = vec;
                vec = ts.to;
                vec.x = vec.y = jte.m_fStartScaleFactor;
                ts.to = vec;
                ts.duration = 0.5f;

                m_ActivePowerIcon = null;
            }

            // Power values 1 to 7 are cast directly to PowerUpType and looked up, which hides any
            // icon still active even if m_ActivePowerIcon didn't point to it.
            for (int i = 1; i <= 7; i++)
            {
                GameObject icon = GetPowerIcon((PowerUpType)i);

                if (null != icon && icon.activeInHierarchy)
                {
                    JuneTweenEdit jte = icon.GetComponent<JuneTweenEdit>();
                    icon.GetComponent<TweenPosition>().ResetToBeginning();
                    icon.GetComponent<UISprite>().MakePixelPerfect();
                    TweenScale ts = icon.GetComponent<TweenScale>();

                    ts.style = UITweener.Style.Once;
                    Vector3 vec = ts.from;
                    vec.x = vec.y = jte.m_fStartScaleFactor * 1.5f;
                    ts.from = vec;
                    vec = ts.to;
                    vec.x = vec.y = jte.m_fStartScaleFactor;
                    ts.to = vec;
                    ts.duration = 0.5f;

                    icon.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Switches the active icon from the one-shot intro to an endless ping-pong between its start
    /// scale and start scale plus 0.05 every 0.2 s, giving an idle pulse.
    /// </summary>
    void PowerAnimationDone()
    {
        if (null != m_ActivePowerIcon)
        {
            JuneTweenEdit jte = m_ActivePowerIcon.GetComponent<JuneTweenEdit>();
            m_ActivePowerIcon.GetComponent<UISprite>().MakePixelPerfect();
            TweenScale ts = m_ActivePowerIcon.GetComponent<TweenScale>();

            ts.style = UITweener.Style.PingPong;
            Vector3 vec = ts.from;
            vec.x = vec.y = jte.m_fStartScaleFactor;
            ts.from = vec;
            vec = ts.to;
            vec.x = vec.y = jte.m_fStartScaleFactor + 0.05f;
            ts.to = vec;
            ts.duration = 0.2f;
            ts.Play();
        }
    }

    /// <summary>
    /// Each frame this consumes the countdown flag once, blanks the console after its display time,
    /// and refreshes the timer label while the race runs.
    /// </summary>
    void Update()
    {
        if(m_bCountDownStarted)
        {
            // Clearing the flag before StartGame ensures the countdown chain starts only once per
            // StartCountDown call.
            m_bCountDownStarted = false;

            //calculate time offset between while starting the game and receiving the starttime from the server
            m_GameStartTimeOffset = Time.time - m_GameStartTime;

            StartGame();
        }

        if(Time.time - m_fConsoleSaveTime > m_fConsoleWindowDisplayTime) 
        {
			m_ConsoleWindow.text = " ";
		}

        if (m_bUpdateTimer)
        {
            m_TimerUi.text = GameTimer.instance.GetCurrentTimeString();
        }
    }

    /// <summary>
    /// One countdown step. For 3, 2 and 1 it shows the digit sprite, beeps and sets the tween to
    /// call StartGame again when finished, so the tween drives the sequence. At 0 it shows the
    /// start sprite, fires the gunshot, clears the callback to end the chain, and broadcasts race
    /// and timer start messages. It also enables the timer refresh and publishes the player's rank.
    /// </summary>
    public void StartGame()
    {
        m_CounterSprite.SetActive(true);
        UISprite countSprite = m_CounterSprite.GetComponent<UISprite>();
        TweenScale countTScale = m_CounterSprite.GetComponent<TweenScale>();
        // The tween sends its finished callback to this object, which is how StartGame gets called
        // again.
        countTScale.eventReceiver = gameObject;  
        countTScale.ResetToBeginning();

        switch (m_iCount)
        {
            case 3:
                Util.SetSpriteWithScale(countSprite, m_iCount.ToString(), 2.0f);
                countTScale.callWhenFinished = "StartGame";
                CameraControl.instance.PlaySoundEffect(m_CountDownBeep);

                break;
            case 2:
                Util.SetSpriteWithScale(countSprite, m_iCount.ToString(), 2.0f);
                countTScale.callWhenFinished = "StartGame";
                CameraControl.instance.PlaySoundEffect(m_CountDownBeep);

                break;
            case 1:
                Util.SetSpriteWithScale(countSprite, m_iCount.ToString(), 2.0f);
                countTScale.callWhenFinished = "StartGame";
                CameraControl.instance.PlaySoundEffect(m_CountDownBeep);

                break;
            case 0:
                Util.SetSpriteWithScale(countSprite, "Bhago", 2.0f);
                // An empty callback name stops the tween from calling StartGame again after the
                // final step.
                countTScale.callWhenFinished = string.Empty;
                CameraControl.instance.PlaySoundEffect(m_GunShot);
                
                CameraControl.instance.m_RaceStarted = true; 
                Messenger.Broadcast<GameObject>("StartRace", gameObject);
                Messenger.Broadcast<GameObject>("StartTimer", gameObject);
                
                m_bUpdateTimer = true;
                CancelInvoke("StartGame");

                Dictionary<string, object> props = new Dictionary<string, object>() { { "pos", GameManager.Instance.m_IngameHumanPlayer.m_iPlayerCurrentRank } };
                MessageBroker.Publish("//race/start", props);

                // The first-race tutorial messages appear only once the race has actually started.
                if (!Tutorial.FirstRaceTutorialShown && GameManager.Instance.m_IsPlayingTutorialMap)
                    m_InGameTutorialMessages.SetActive(true);
                break;
        }

        // The tween restarts from the sprite's current scale, which Util.SetSpriteWithScale has
        // just set, so each digit pops from that size.
        countTScale.from = new Vector3(countSprite.transform.localScale.x, countSprite.transform.localScale.y, countSprite.transform.localScale.z);
        countTScale.Play(true);
        // After the final step m_iCount is -1; a later call matches no case and only replays the
        // tween.
        m_iCount--;
    }

    void StartBgMusic()
	{
        CameraControl.instance.StartBgMusic();
	}

	void UpdateCount()
	{
        m_CounterSprite.SetActive(false);        
	}
	
	/// <summary>
	/// In multiplayer, quitting restores the time scale, clears lobby players and game stats,
	/// switches to the menu state and returns to the main menu. On the tutorial map before the
	/// tutorial is complete, it also counts a tutorial quit. Other modes go through
	/// OnExitRaceConfirm.
	/// </summary>
	void HomeButtonClicked(GameObject go)
	{
        PauseAllSounds(false);
        
		if(GameManager.Instance.m_GameMode == GameMode.MultiPlayer)
		{			
			GameManager.Instance.m_LobbyPlayers.Clear(); 
			Time.timeScale = GameManager.m_fDefaultTimeScale;
			GameManager.Instance.ChangeGameState(GameState.Menu);	
			GameManager.Instance.m_GameStats = null;

            MessageBroker.Publish("//race/pause_quit_tap");

            if (GameManager.Instance.m_IsPlayingTutorialMap && !Tutorial.IsComplete)
            {
                PlayerInteractionEvents.IncrementTutorialQuitCount();
                SceneManager.PopSceneTo("MainMenu", true);
            }
            else
                SceneManager.PopSceneTo("MainMenu", true);
		}
		else
		{
			OnExitRaceConfirm();	
		}
	}
	
	/// <summary>
	/// Undoes PauseButtonClicked: it unpauses audio and hides the mission toast. In multiplayer it
	/// restores the default time scale and resumes the game; otherwise it re-enables player input.
	/// It then closes the menu and records tutorial resumes.
	/// </summary>
	void ResumeButtonClicked(GameObject go)
    {
        PauseAllSounds(false);

        if (m_MissionToast.activeInHierarchy)
            HideMissionToast();

		if(GameManager.Instance.m_GameMode == GameMode.MultiPlayer)
		{
			Time.timeScale = GameManager.m_fDefaultTimeScale;
            GameManager.Instance.ResumeGame();
		}
        else
        {            
			if(GameManager.Instance.m_IngameHumanPlayer != null)
            	GameManager.Instance.m_IngameHumanPlayer.m_DisableUserInputs = false;
        }

		m_PauseMenu.SetActive(false);

        if (GameManager.Instance.m_CurrentGamePlayLevelNumber == (int)LevelNumber.TutorialLevel)
            PlayerInteractionEvents.IncrementTutorialResumedCount();

       MessageBroker.Publish("//race/pause_resume_tap");
    }

    /// <summary>
    /// Restores the time scale, replaces the stats with a new empty dictionary and reloads the
    /// current level in the gameplay state.
    /// </summary>
    void RestartRace()
    {
        Time.timeScale = GameManager.m_fDefaultTimeScale;
        GameManager.Instance.m_GameStats = null;
        GameManager.Instance.m_GameStats = new Dictionary<string, GameStats>();
        GameManager.Instance.ChangeGameState(GameState.GamePlay);
        GameManager.Instance.ChangeLevel(GameManager.Instance.m_CurrentGamePlayLevelNumber);
    }

    void PauseAllSounds(bool pause)
    {
        // When both sound effects and music are off, the audio listener is left untouched.
        if (!Settings.IsSoundFxOn && !Settings.IsBackgroundMusicOn)
            return;

        if (pause)
            AudioListener.pause = true;
        else
        {
            AudioListener.pause = false;
        }
    }

    /// <summary>
    /// Opens the pause menu, pauses audio and shows the mission toast. In multiplayer it freezes
    /// time and pauses the game only if it is in the gameplay state, so a second press while paused
    /// changes nothing. In other modes it blocks player input instead.
    /// </summary>
    public void PauseButtonClicked(GameObject go)
    {
        m_PauseMenu.SetActive(true);

        PauseAllSounds(true);

        if (!m_MissionToast.activeInHierarchy)
            m_MissionToast.SetActive(true);
		
        if(GameManager.Instance.m_GameMode == GameMode.MultiPlayer)
		{
			m_PauseMessage.text = ScriptLocalization.Get("Are you sure you want to leave the race?");

			if(GameManager.Instance.m_GameState == GameState.GamePlay)
			{
				Time.timeScale = 0.0f;
				GameManager.Instance.PauseGame();
			}
		}
		else
		{
			if(GameManager.Instance.m_IngameHumanPlayer != null)
            	GameManager.Instance.m_IngameHumanPlayer.m_DisableUserInputs = true;
        }
		
        // Resetting before playing makes the menu slide in from its start position on every pause,
        // not only the first.
        TweenPosition tp = m_PauseMenu.GetComponentInChildren<TweenPosition>();
        tp.ResetToBeginning();
        tp.Play(true);

        MessageBroker.Publish("//race/pause_tap");
	}

    /// <summary>
    /// Turns the pause menu into a single OK dialog: it hides Home, relabels the texts and centers
    /// the Resume button horizontally at x = 0.
    /// </summary>
    void ShowSingleButton()
    {
        m_HomeButton.SetActive(false);
        m_PauseHeader.text = ScriptLocalization.Get("Paused");
		m_PauseMessage.text = ScriptLocalization.Get("The Tutorial will resume now.");
		m_ResumeButton.GetComponentInChildren<UILabel>().text = ScriptLocalization.Get("OK");

        Vector3 vec = m_ResumeButton.transform.localPosition;
        m_ResumeButton.transform.localPosition = new Vector3(0, vec.y, vec.z);
    }

	/// <summary>
	/// In multiplayer, a true flag pauses the race unless the game-over popup is already showing.
	/// </summary>
	void OnApplicationFocus(bool pause)
    {
		if(pause && GameManager.Instance.m_GameMode == GameMode.MultiPlayer && !m_GameOverPopup.gameObject.activeInHierarchy)
        {
			PauseButtonClicked(gameObject);
        }
    }

    /// <summary>
    /// Same rule as the focus callback, applied when the app is paused or resumed.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
		if(pause && GameManager.Instance.m_GameMode == GameMode.MultiPlayer && !m_GameOverPopup.gameObject.activeInHierarchy)
        {
			PauseButtonClicked(gameObject);
        }
    }

	#region Races
    
	void ConsumeUsedCardsAndChargeForRace()
	{
	}

	void RaceStartAPICallBack(bool status)
	{
		Util.Log("[HudManager] RaceStartAPI call back: " + status);
		if(!status)
			 return;
	}
	#endregion
	
	#region PowerUps And Event's Action	
	public void PlayPowerTapAnim()
	{
        m_PowerButtonTapParticle.GetComponent<ParticleSystem>().Play();
        m_PowerButtonScaleAnim.PlayForward(); 
	}

    /// <summary>
    /// A jumpCount below 1 plays the single-tap particle; any higher count plays the double-tap
    /// one. The scale bounce starts only if it isn't already running.
    /// </summary>
    public void JumpButtonClicked(int jumpCount)
    {
        if(!m_JumpButtonScalePlaying)
        {
            m_JumpButtonScalePlaying = true;
            m_JumpButtonScaleAnim.PlayForward();
        }

        if (jumpCount < 1)
            m_JumpButtonSingleTapParticle.GetComponent<ParticleSystem>().Play();
        else
            m_JumpButtonDoubleTapParticle.GetComponent<ParticleSystem>().Play();
    }
	#endregion
	
	#region CountDown Call Backs
	/// <summary>
	/// Re-enables pause button taps, removes the counter sprite for good and sets
	/// m_bStartCountDown.
	/// </summary>
	void DestroyTapToStart(GameObject go)
	{
        if (m_PauseButton != null)
            m_PauseButton.GetComponent<Collider>().enabled = true;

        Destroy(m_CounterSprite);
		m_bStartCountDown = true;
	}
	#endregion

    public void StartTimer()
    {
        m_bStartCountDown = true;
    }

    /// <summary>
    /// The early return makes this idempotent, so the time snapshot is taken once. The label then
    /// switches from the live time to the player's recorded time.
    /// </summary>
    public void StopGameTimer()
    {
        if (!m_bUpdateTimer)
            return;

        m_bUpdateTimer = false;

        GameTimer.instance.TakePlayeTimeSnapShot();

        m_TimerUi.text = GameTimer.instance.GetPlayerTimeString();

        if (null != m_InGameTutorialMessages && m_InGameTutorialMessages.activeInHierarchy)
            InGameTutorialMessageHandler.Instance.StopTutorial();
    }

    /// <summary>
    /// Disables the pause button's collider so taps are ignored; DestroyTapToStart enables it
    /// again.
    /// </summary>
    public void DisablePauseButton()
    {
        m_PauseButton.GetComponent<Collider>().enabled = false;
    }
	
    /// <summary>
    /// Ranks 1 to 4 get a localized suffix, for example 2 gives "2" with "nd". Any other rank
    /// updates only the number and keeps the previous suffix.
    /// </summary>
    public void UpdatePlayerRank(int playerRank)
    {
        string rankLabel = string.Empty;

        switch (playerRank)
        {
            case 1:
                m_PlayerRankSuperScript.text = ScriptLocalization.Get("st");
                break;
            case 2:
                m_PlayerRankSuperScript.text = ScriptLocalization.Get("nd");
                break;
            case 3:
                m_PlayerRankSuperScript.text = ScriptLocalization.Get("rd");
                break;
            case 4:
                m_PlayerRankSuperScript.text = ScriptLocalization.Get("th");
                break;
        }

        m_PlayerRank.text = playerRank.ToString();
    }

	/// <summary>
	/// Listener for the Loading message: it shows the loading text the first time progress is
	/// reported, if that text is assigned.
	/// </summary>
	void Loading(float progress)
	{
		if(m_LoadingText == null)
			return;
		if(!m_LoadingText.gameObject.activeInHierarchy)
        {
			m_LoadingText.gameObject.SetActive(true);
        }
	}
		
	public void ActivatePodiumUI()
	{
        m_GameUI.SetActive(false);
	}

    /// <summary>
    /// The jump button doubles as the swim button by swapping its sprite name.
    /// </summary>
    public void ShowSwimButton(bool show)
    {
        if (show)
        {
            m_JumpButtonSprite.spriteName = "SwimButton";
            m_IsShowingSwimButton = true;
        }
        else
        {
            m_JumpButtonSprite.spriteName = "Jump";
            m_IsShowingSwimButton = false;
        }
    }

    public void ShowSwimTutorial(bool show)
    {
        if (show)
        {
            m_JumpButtonArrow.SetActive(true);
            m_SwimTapMessage.SetActive(true);
            m_IsShowingSwimTutorial = true;

            // The shown count is capped at 20; at 19 it becomes 20, and at 20 it stays.
            if(PlayerProfile.SwimTutorialShownCount < 20)
                PlayerProfile.SwimTutorialShownCount++;
        }
        else
        {
            m_JumpButtonArrow.SetActive(false);
            m_SwimTapMessage.SetActive(false);
            m_IsShowingSwimTutorial = false;
        }
    }

    /// <summary>
    /// Stamps the time of the message so Update clears it after m_fConsoleWindowDisplayTime
    /// seconds.
    /// </summary>
    public void UpdateConsoleWindow(string messege)
    {
        m_ConsoleWindow.text = messege;
        m_fConsoleSaveTime = Time.time;
    }

    /// <summary>
    /// The start time is stored as a float and the countdown begins on the next Update rather than
    /// immediately.
    /// </summary>
    public void StartCountDown(double gameStartTime)
    {
        m_GameStartTime = (float)gameStartTime;        
        m_bCountDownStarted = true;
    }

    /// <summary>
    /// A zero time scale from a pause is restored to 1 so the exit isn't frozen. The parallax
    /// camera reference is dropped and the race is marked finished.
    /// </summary>
    public void DisconnectFromRace()
    {
        if (Time.timeScale == 0.0f)
            Time.timeScale = 1.0f;

        CameraControl.instance.m_ParallaxController.m_mainCamera = null;
        CameraControl.instance.m_RaceFinished = true;
    }

    /// <summary>
    /// Only the disconnected-from-server and exit-game messages leave the race; any other message
    /// just closes after unfreezing time.
    /// </summary>
    void OnOkClicked(string message)
    {
        if (Time.timeScale == 0.0f)
           Time.timeScale = 1.0f;

        //If the client is disconnected from the server then only we need to move to menu scene
        if (message == Messeges.DISCONECTEDFROMSERVER || message == Messeges.EXITGAME)
            OnExitRaceConfirm();
    }

    /// <summary>
    /// Shared exit path: stops the race on the camera side, switches to the menu state and returns
    /// to the main menu scene.
    /// </summary>
    void OnExitRaceConfirm()
    {
        Util.Log("[HudManager] - OnExitRaceConfirm");

        DisconnectFromRace();

        GameManager.Instance.ChangeGameState(GameState.Menu);
        SceneManager.PopSceneTo("MainMenu", true);
    }

    public void StartLoading()
    {
    }

    public void StopLoading()
    {
        CancelInvoke("Loading");
    }

    /// <summary>
    /// Shows the localized "race ending" text with the remaining count and beeps on each update;
    /// any running tutorial is stopped.
    /// </summary>
    public void ShowRaceEndingCount(int count)
    {
        m_RaceEndingCounter.gameObject.active = true;
        m_RaceEndingCounter.text = string.Format(ScriptLocalization.Get("Race ending in\n{0}"), count);
        CameraControl.instance.PlaySoundEffect(m_CountDownBeep);

        if (null != m_InGameTutorialMessages && m_InGameTutorialMessages.activeInHierarchy)
            InGameTutorialMessageHandler.Instance.StopTutorial();
    }

    public void PlayTimeFreezeEffect()
    {
        if (null != m_TimeFreezeEffect)
            m_TimeFreezeEffect.GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// Each call advances the counter modulo 4 and appends that many dots to the waiting text; for
    /// example, from 3 it wraps to 0 and shows no dots.
    /// </summary>
    void Loading()
    {        
        m_iLoadingCount++;
        m_iLoadingCount %= 4;
        if (m_iLoadingCount == 0)
        {
            m_WaitingText.text = ScriptLocalization.Get("Waiting for other players");
        }
        if (m_iLoadingCount == 1)
        {
            m_WaitingText.text = ScriptLocalization.Get("Waiting for other players.");
        }
        if (m_iLoadingCount == 2)
        {
            m_WaitingText.text = ScriptLocalization.Get("Waiting for other players..");
        }
        if (m_iLoadingCount == 3)
        {
            m_WaitingText.text = ScriptLocalization.Get("Waiting for other players...");
        }
    }

    /// <summary>
    /// Marks the disconnect so the back button exits the race, and freezes the timer on the
    /// player's time.
    /// </summary>
    public void ShowDisconnectedPopup(string message, string header)
    {
        Util.Log("[HudManager] - ShowDisconnectedPopup");
        DisconnectPopupShown = true;
        StopGameTimer();
    }

    /// <summary>
    /// Decides from WeatherManager's current weather: rain shows the rain particles. Normal weather
    /// shows snow on levels numbered at or after JungleMap, other than the tutorial, when a snow
    /// object is assigned. Particle counts are adjusted for the device before activation.
    /// </summary>
    public void ShowUIWeatherParticle(WeatherType weatherType)
    {
        if (WeatherManager.Instance.m_WeatherType == WeatherType.Rainy)
        {
            GameManager.SetParticleCountForCurrentDevice(m_RainParticles, true, 2);
            m_RainParticles.SetActive(true);
        }
        else if (WeatherManager.Instance.m_WeatherType == WeatherType.Normal)
        {
            LevelInfo currentlevelInfo = GameManager.Instance.CurrentGamePlayLevelInfo;
            if (currentlevelInfo.LevelNumber >= (int)LevelNumber.JungleMap && currentlevelInfo.LevelNumber != (int)LevelNumber.TutorialLevel
                && null != m_SnowParticles)
            {
                GameManager.SetParticleCountForCurrentDevice(m_SnowParticles, true, 2);
                m_SnowParticles.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Gives control back to the player when the alert closes, whatever the response.
    /// </summary>
    void AlertPopupCallback(bool response)
    {
        if (GameManager.Instance.m_IngameHumanPlayer != null)
            GameManager.Instance.m_IngameHumanPlayer.m_DisableUserInputs = false;
    }

    /// <summary>
    /// Every response leads to leaving the race.
    /// </summary>
    void DisconnectedPopupCallback(bool response)
    {
        OnExitRaceConfirm();
    }

    /// <summary>
    /// Forwards to the HUD's alert popup; note that title comes before icon in the Show call.
    /// </summary>
    void ShowNativePopup(string icon, string title, string message, string positiveButtonText, string negativeButtonText, Action<bool> callback)
	{
        m_PopUpWindow.Show(title, icon, message, positiveButtonText, negativeButtonText, callback);
    }
}
