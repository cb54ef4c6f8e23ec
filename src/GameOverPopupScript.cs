/*
 * Drives the end-of-race results screen, from the score rows through the reward animations to the
 * post-race offers. Another component passes in the finish list with PopulateScores. That fills
 * the rows and computes the player's coin and trophy earnings, then triggers a chain of tweens and
 * coroutines. The chain ends in RaceEndResultsDisplayed, which either runs a two-step tap tutorial
 * or calls ShowButtons. ShowButtons shows the action buttons and at most one mission-driven offer
 * path (gift box, video, rent, offer or coins-to-go), plus independent popups for rating and
 * expired rentals. The earned values set in PopulateScores are shared by the label, particle and
 * button logic that follow, so that call must come first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameOverPopupScript : MonoBehaviour 
{
    /// <summary>
    /// One-based finish position of the human player; ShowCoinsAndtrophies subtracts one to pick
    /// the score row the reward particles start from.
    /// </summary>
    private int m_PlayersPosition = 1;

    public List<PodiumScoreItem> m_ScoreList;

    public GameObject m_ScoreContent;
    public GameObject m_BottomContent;
    public GameObject m_HomeButton;
    public GameObject m_ShopButton; 
    public GameObject m_ReplayButton;
    public GameObject m_AddPicture;

    public UILabel m_Trophies;
    public UISprite m_TrophiesIcon;
    public UILabel m_TrophiesEarned;

	public UILabel m_Coins;
	public UISprite m_CoinsIcon;
	public UILabel m_CoinsEarned;

    public UISprite m_BottomBG;

    /// <summary>
    /// Panels raised by BringPanelFront together with their previous depths, so ResetFrontPanels
    /// can restore them; created lazily on first use.
    /// </summary>
    private List<FrontPanel> m_PanelsInFront;
	private List<PodiumData> m_Results;
	/// <summary>
	/// ShowCoinsAndtrophies walks this list by index and reads m_TrophiesParticles at the same
	/// index, so the trophy list needs at least as many entries.
	/// </summary>
	public List<UISprite> m_CoinsParticles;
	public List<UISprite> m_TrophiesParticles;
	
    public PodiumOfferPopupScript m_PodiumOfferPopup;
    public GameObject m_FacebookConnectPopupPrefab;

	private FacebookConnectPopupScript m_FacebookConnectPopup;

    public GameObject m_Tutorial;
    public GameObject m_TutorialCollider;
    public UILabel m_TutorialMessageLabel;
    /// <summary>
    /// Step of the race-end tutorial: 0 while the coins group is highlighted, 1 once the trophies
    /// group is.
    /// </summary>
    private int m_CurrentTutorialIndex = 0;
    /// <summary>
    /// Coins earned this race, already doubled when the doubler is on; stays 0 on the tutorial map,
    /// which skips particles and shows no plus count.
    /// </summary>
    private int m_CoinsEarnedValue = 0;
    private int m_TrophiesEarnedValue = 0;

    public GameObject m_RateUsPopup;

    public GameObject m_Spinner;

    public GameObject m_MissionToast;

    public GameObject m_WinPrizePanel;
    public GameObject m_WinPrizeButton;
    public GameObject m_WinPrizeButtonIcon;
    public GameObject m_WinPrizeButtonLabel;

    public GameObject m_VootAdPanel;
    public GameObject m_DownloadAppButton;
    public UILabel m_lbl_DownloadApp;
    public UILabel m_lbl_WatchNow;
    public GameObject m_VootBg;
    public GameObject m_VootMsg;
    public GameObject m_VootLeftCon;
    public GameObject m_VootRightCon;

    public GameObject m_VideoForCoins;
    public GameObject m_CoinsToGoPanel;
    public UILabel m_CoinsToGoLabel;

    public RentPopupScript m_CharacterRentPopup;
    public RentPopupScript m_WeaponRentPopup;

    /// <summary>
    /// Set only on the very first race, so ToggleButtons keeps Home, Shop and the picture button
    /// hidden for that whole screen.
    /// </summary>
    private bool m_IsPlayingFirstTimeTutorialRace;

    /// <summary>
    /// Wires the button taps, lays out the bottom bar, and hides widgets the current race type must
    /// not show, before PopulateScores starts the animations.
    /// </summary>
    void Start()
    {
        SceneManager.VIA_SCENE = "Podium";

        UIEventListener.Get(this.m_HomeButton).onClick += this.HomeButtonOnTap;
        UIEventListener.Get(this.m_ReplayButton).onClick += this.ReplayButtonOnTap;
        UIEventListener.Get(this.m_ShopButton).onClick += this.ShopButtonOnTap;
        UIEventListener.Get(this.m_WinPrizeButton).onClick += WinPrizeButtonOnTap;

		UIEventListener.Get(this.m_AddPicture).onClick += this.AddPictureButtonOnTap;
        UIEventListener.Get(this.m_DownloadAppButton).onClick += DownloadAppButtonOnTap;

		// Layout runs here, before any tween moves or rescales these widgets, because AdjustScale
		// reads their current scale to measure them.
		AdjustScale();

        if (!Tutorial.FirstRaceTutorialShown)
        {
            // The flag is saved immediately, so the stripped-down first-race screen appears only
            // once even if the player leaves early.
            Tutorial.FirstRaceTutorialShown = true;
            this.m_IsPlayingFirstTimeTutorialRace = true;
            this.m_HomeButton.SetActive(false);
            this.m_ShopButton.SetActive(false);
        }

        if (GameManager.Instance.m_IsPlayingTutorialMap)
        {
            // On the tutorial map no rewards are granted, so the coin and trophy groups are
            // hidden; the layout computed above still reserved their space.
            m_Coins.transform.parent.gameObject.SetActive(false);
            m_Trophies.transform.parent.gameObject.SetActive(false);
        }
    }

	//callBacks
    private void HomeButtonOnTap(GameObject go)
    {
        June.MessageBroker.Publish ("//podium/home_tap");

        GameManager.Instance.m_GameState = GameState.Menu;
        SceneManager.PopSceneTo("MainMenu", true);
    }

    private void ReplayButtonOnTap(GameObject go)
    {
        June.MessageBroker.Publish ("//podium/replay");

        // The game mode and race type are set before ChangeLevel so the reloaded level starts as a
        // single-player race of type "p" on a random map.
        GameManager.Instance.m_RaceType = "p";
        GameManager.Instance.m_GameMode = GameMode.SinglePlayer;

        GameManager.Instance.ChangeGameState(GameState.GamePlay);

        GameManager.Instance.ChangeLevel(GameManager.Instance.GetRandomLevelToPlay());
    }
    
    private void ShopButtonOnTap(GameObject go)
    {        
        June.MessageBroker.Publish ("//podium/store_tap");

        GameManager.Instance.m_GameState = GameState.Menu;
        SceneManager.PopSceneTo ("Store", true);
    }

	private void AddPictureButtonOnTap(GameObject go)
	{
		// Only reacts while the player is not logged in to the social SDK; when logged in the tap
		// does nothing.
		if(!FacebookSDK.Instance.IsLoggedIn)
		{
            June.MessageBroker.Publish ("//facebook/home_player_hud_tap");

            if (PlayerProfile.CanShowFacebookShare)
            {
                HUDManager.Instance.ShowFacebookSharePopup();
            }
            else
            {
                // The connect popup is instantiated once under this object, with zero position and
                // unit scale, and then reused on later taps.
                if (null == this.m_FacebookConnectPopup)
                {
                    GameObject facebookConnectGO = (GameObject)GameObject.Instantiate(m_FacebookConnectPopupPrefab, Vector3.zero, Quaternion.identity);
                    facebookConnectGO.transform.parent = this.gameObject.transform;
                    facebookConnectGO.transform.localPosition = Vector3.zero;
                    facebookConnectGO.transform.localScale = Vector3.one;
                    this.m_FacebookConnectPopup = facebookConnectGO.GetComponent<FacebookConnectPopupScript>();
                }
                
                this.m_FacebookConnectPopup.m_ViaScene = "Podium";
                this.m_FacebookConnectPopup.Show();
            }
		}
	}

	//--score
	public void PopulateScores(List<PodiumData> podiumDataList)
    {
        int i = 0;
		
		m_Results = podiumDataList;
		
		foreach(PodiumData data in podiumDataList)
        {
			m_ScoreList[i++].m_Data = data;

			if(!data.m_PlayerInfo.isAIPlayer)
            {
				this.m_PlayersPosition = data.m_iFinishedPosition;

                //Tutorial Level 1 does not have any coins or trophies earned at the end of the Race
                if (!GameManager.Instance.m_IsPlayingTutorialMap)
                {
                    m_CoinsEarnedValue = GameConfig.RacePositionCoinEarnings[data.m_iFinishedPosition - 1];
                    if (PlayerProfile.IsCoinsDoublerEnabled)
                    {
                        // The doubler applies to coins only; trophies use the table value as is.
                        m_CoinsEarnedValue *= 2;
                    }

                    m_TrophiesEarnedValue = GameConfig.RacePositionTrophyEarnings[data.m_iFinishedPosition - 1];
                    UpdateCoins();
                    // Both labels start at the profile total minus this race's earnings, so
                    // ShowCoinsAndtrophies can count them up to PlayerProfile's current value.
                    m_Trophies.text = (PlayerProfile.Trophies - m_TrophiesEarnedValue).ToString();
                }
            }
		}
		
		AnimateScore();
	}
	
	/// <summary>
	/// Recomputes the coin label from the current PlayerProfile.Coins minus this race's earnings,
	/// so later balance changes such as the video reward show up.
	/// </summary>
	public void UpdateCoins()
	{
		m_Coins.text = (PlayerProfile.Coins - m_CoinsEarnedValue).ToString();
	}

	/// <summary>
	/// Shows the score panel and waits for its position tween to finish before revealing the rows;
	/// this method does not start that tween.
	/// </summary>
	private void AnimateScore()
    {
		m_ScoreContent.SetActive(true);
		TweenPosition contentTween = m_ScoreContent.GetComponent<TweenPosition>();
		
		contentTween.AddOnFinished(delegate() { 
		
            StartCoroutine(ShowScoresGrid());
		});
	}
	
	/// <summary>
	/// Reveals the score rows one by one, 0.3 s apart, each scaling in, then slides in the bottom
	/// bar. When that finishes, the tutorial map goes straight to the results step after 1 s, and
	/// every other race first plays the coin and trophy animation. Buttons stay hidden until
	/// ShowButtons.
	/// </summary>
	IEnumerator ShowScoresGrid()
	{
        for (int i = 0; i < m_ScoreList.Count; i++)	
	    {
            yield return new WaitForSeconds(0.3f);
            
            m_ScoreList[i].gameObject.SetActive(true);
			m_ScoreList[i].PopulateScore();

			TweenScale scoreTween = m_ScoreList[i].GetComponent<TweenScale>();

            scoreTween.AddOnFinished(delegate() {});

            scoreTween.PlayForward();      
	    }
		
		TweenPosition bottomTween = m_BottomContent.GetComponent<TweenPosition>();
		bottomTween.AddOnFinished(delegate() {

            if (GameManager.Instance.m_IsPlayingTutorialMap)
                Invoke("RaceEndResultsDisplayed", 1);
            else
                StartCoroutine(ShowCoinsAndtrophies());
        });
		bottomTween.PlayForward();
		
        ToggleButtons(false);
    }
	
	/// <summary>
	/// Sends coin and trophy particles from the player's row to the matching icons when that reward
	/// is above zero. After 0.3 s, if any were sent, it pops both label groups up by 0.2 in scale
	/// and counts the totals and earned amounts up. One second later it moves on to the results
	/// step.
	/// </summary>
	IEnumerator ShowCoinsAndtrophies()
    {
        Vector3 playerPos = m_ScoreList[(m_PlayersPosition - 1)].transform.position;
		Vector3 coinDestPos = m_CoinsIcon.transform.position;
		Vector3 trophyDestPos = m_TrophiesIcon.transform.position; 
		// A small x nudge so the particles start slightly right of the row's pivot.
		playerPos.x += 0.1f;

        for (int i = 0; i < m_CoinsParticles.Count; i++)
        {
            UISprite coinSprite		= m_CoinsParticles[i];
			UISprite trophySprite	= m_TrophiesParticles[i];
			
			if(this.m_CoinsEarnedValue > 0)
			AnimateParticleSprite(coinSprite, playerPos, coinDestPos, i);
			if(this.m_TrophiesEarnedValue > 0) 
			AnimateParticleSprite(trophySprite, playerPos, trophyDestPos, i);
        }
		if(this.m_CoinsEarnedValue > 0 || this.m_TrophiesEarnedValue > 0)
		{
	    	yield return new WaitForSeconds(0.3f);
		}

        //Animaton for Coin Label
		TweenScale coinScaleAnim = (TweenScale)m_Coins.transform.parent.GetComponent(typeof(TweenScale));
		// The pop scale is derived from the current scale, e.g. a group at 1.0 grows to 1.2 on x
		// and y; UpdateTextValueFrom plays it back down when counting ends.
		coinScaleAnim.from = m_Coins.transform.parent.transform.localScale;
		coinScaleAnim.to = new Vector3(coinScaleAnim.from.x + 0.2f, coinScaleAnim.from.y + 0.2f , 1f);
		coinScaleAnim.PlayForward();

		StartCoroutine(UpdateTextValueFrom(m_CoinsEarned, 0, this.m_CoinsEarnedValue, true));
		StartCoroutine(UpdateTextValueFrom(m_Coins, (PlayerProfile.Coins - this.m_CoinsEarnedValue), PlayerProfile.Coins, false));


        //Animation for Trophies label
        TweenScale trophieScaleAnim = (TweenScale)m_Trophies.transform.parent.GetComponent(typeof(TweenScale));
		trophieScaleAnim.from = m_Trophies.transform.parent.transform.localScale;
		trophieScaleAnim.to = new Vector3(trophieScaleAnim.from.x + 0.2f, trophieScaleAnim.from.y + 0.2f , 1f);
		trophieScaleAnim.PlayForward();

		// The earned-trophies label gets a plus sign only when trophies were earned; the coin
		// label always gets one.
		StartCoroutine(UpdateTextValueFrom(m_TrophiesEarned, 0, this.m_TrophiesEarnedValue, (m_TrophiesEarnedValue > 0)));
		StartCoroutine(UpdateTextValueFrom(m_Trophies, (PlayerProfile.Trophies - this.m_TrophiesEarnedValue), PlayerProfile.Trophies, false));
        
        Invoke("RaceEndResultsDisplayed", 1);
    }
	
	/// <summary>
	/// Places a particle on the player's row and fades it in after a stagger of 0.2 s per index
	/// (index 3 waits 0.6 s). It flies to destPos over 1 s with cubic ease-out on the same stagger.
	/// The fade-in's finish handler plays the fade back out over 0.2 s after a 0.5 s delay;
	/// iTween's completion callback then deactivates the sprite.
	/// </summary>
	private void AnimateParticleSprite(UISprite sprite, Vector3 playerPos, Vector3 destPos, int index)
	{
		sprite.cachedTransform.position = playerPos;
		sprite.gameObject.SetActive(true);

        TweenColor colorTween = sprite.gameObject.GetComponent<TweenColor>();
        colorTween.AddOnFinished(delegate()
        {
            // The direction check keeps the reverse play, which raises the same finished event,
            // from restarting the fade again.
            if (colorTween.direction == AnimationOrTween.Direction.Forward)
            {
                colorTween.duration = 0.2f;
                colorTween.delay = 0.5f;
                colorTween.PlayReverse();
            }
        });

        colorTween.delay = 0.2f * index;
        colorTween.PlayForward();

		iTween.MoveTo(sprite.gameObject, iTween.Hash("x", destPos.x, 
			                                        "y", destPos.y, 
			                                        "time", 1.0f, 
			                                        "delay", 0.2f * index, 
			                                        "oncomplete", "OnParticleAnimComplete", 
			                                        "oncompletetarget", gameObject,
			                                        "easetype" , iTween.EaseType.easeOutCubic,
			                                        "oncompleteparams", sprite.gameObject));
	}

	/// <summary>
	/// iTween completion target; receives the sprite's GameObject through oncompleteparams and
	/// hides it for reuse.
	/// </summary>
	private void OnParticleAnimComplete(System.Object obj)
	{
		GameObject sprite = obj as GameObject;
		sprite.SetActive(false);
	}

	
	/// <summary>
	/// Reached by Invoke after the animations or from the final tutorial tap. If the race-end
	/// tutorial is still pending and at least one race is recorded, it starts the tutorial;
	/// otherwise it hides the score panel, except on the tutorial map, and shows the buttons. Every
	/// call also advances the interstitial counter.
	/// </summary>
	private void RaceEndResultsDisplayed()
    {
        // Clears any pending delayed call so the step can't run a second time from a stale Invoke.
        CancelInvoke("RaceEndResultsDisplayed");
        if (!Tutorial.RaceEndTutorialShown && PlayerProfile.RacesTotal > 0)
        {
            ShowRaceEndTutorial();
            // Subscribed only in this branch, and the final tutorial tap marks the tutorial shown,
            // so the next call takes the else branch.
            UIEventListener.Get(this.m_TutorialCollider).onClick += TutorialOnTap;
        }
        else
        {
            if (!GameManager.Instance.m_IsPlayingTutorialMap)
            {
                m_ScoreContent.SetActive(false);
            }
            ShowButtons();
        }

        PlayerProfile.iRacesCountForShowAd++;
        // An interstitial shows on the second counted call after the last one when at least two
        // races are recorded, e.g. counter 2 and RacesTotal 3 shows it and resets the counter to
        // 0.
        if (June.Ads.AdManager.Interstitial.IsReady && PlayerProfile.RacesTotal >= 2 && PlayerProfile.iRacesCountForShowAd >= 2)
        {
            June.Ads.AdManager.Interstitial.ShowAd(null);
            PlayerProfile.iRacesCountForShowAd = 0;
        }

        // When no interstitial is loaded, a reload is requested so one can be ready for a later
        // race.
        if (!June.Ads.AdManager.Interstitial.IsReady)
        {
            June.Ads.AdManager.Interstitial.Refresh();
        }
    }

	/// <summary>
	/// Reveals the buttons, then runs the independent post-race checks: the rate popup, the mission
	/// toast with its follow-up offer, expired rentals, and the tutorial-map share prompt. More
	/// than one popup can open at once.
	/// </summary>
	void ShowButtons()
	{
        CancelInvoke("ShowButtons");
        ToggleButtons(true);

        if (Settings.VootAdFrequency > 0)
        {
            Settings.VootAdFrequency--;
        }

        // Asks for a rating on every fifth counted race (5, 10, 15…) until the app is rated,
        // except on the tutorial map.
        if (!GameManager.Instance.m_IsPlayingTutorialMap && PlayerProfile.RacesTotal != 0 && PlayerProfile.RacesTotal % 5 == 0 && !PlayerProfile.IsAppRated)
        {
            m_RateUsPopup.SetActive(true);
        }

        if (!GameManager.Instance.m_IsPlayingTutorialMap && June.BraleLia.Missions.MissionManager.ActiveMission != null)
        {
            // Mission outcome picks the toast: complete claims the reward, "single" and "multiple"
            // types get a progress update with an offer, and any other type is treated as failed.
            if (June.BraleLia.Missions.MissionManager.ActiveMission.IsComplete)
            {
                ShowMissionComplete();
            }
            else if (June.BraleLia.Missions.MissionManager.ActiveMission.Type == "single" ||
                     June.BraleLia.Missions.MissionManager.ActiveMission.Type == "multiple")
            {
                ShowMissionUpdate();
            }
            else
            {
                ShowMissionFailed();
            }
        }

        if (June.Store.IsCharacterRented && June.Store.IsCharacterRentExpired)
        {
            // The rented item is read before CheckAndUpdateCharacterRentStatus runs, and that
            // earlier value is what the popup shows when the rent was not renewed.
            var rentedCharacter = June.Store.RentedCharacter;
            var renewed = June.Store.CheckAndUpdateCharacterRentStatus();
            if (!renewed)
            {
                m_CharacterRentPopup.m_StoreItem = rentedCharacter;
                m_CharacterRentPopup.m_Via = "Podium";
                m_CharacterRentPopup.Show(true);
            }
        }

        if (June.Store.IsWeaponRented && June.Store.IsWeaponRentExpired)
        {
            var rentedWeapon = June.Store.RentedWeapon;
            var renewed = June.Store.CheckAndUpdateWeaponRentStatus();
            if (!renewed)
            {
                m_WeaponRentPopup.m_StoreItem = rentedWeapon;
                m_WeaponRentPopup.m_Via = "Podium";
                m_WeaponRentPopup.Show(true);
            }
        }

        if (GameManager.Instance.m_IsPlayingTutorialMap && PlayerProfile.CanShowFacebookShare)
        {
            HUDManager.Instance.ShowFacebookSharePopup();
        }
	}

    void ShowVootAd()
    {
    }

    /// <summary>
    /// Shows the completed mission in the toast at y 315, slides it in, claims the mission, then
    /// publishes the analytics event with ActiveMission's Id as read after the claim.
    /// </summary>
    void ShowMissionComplete()
    {
        m_MissionToast.SetActive(true);
        m_MissionToast.GetComponent<MissionToastScript>().ShowMission(June.BraleLia.Missions.MissionManager.ActiveMission, true);
        m_MissionToast.transform.localPosition = new Vector3(0, 315, 0);
        JuneFX.SlideAnimation(m_MissionToast, 0f);
        June.BraleLia.Missions.MissionManager.ClaimActiveMission();
        June.MessageBroker.Publish("//mission/gift_shown", new System.Collections.Generic.Dictionary<string, object> { { "mid", June.BraleLia.Missions.MissionManager.ActiveMission.Id } });
    }

    /// <summary>
    /// Chooses one follow-up by coin balance, using the 100-coin gift-box price. At 100 or more the
    /// gift box opens with coins, and from 80 to 99 a 20-coin video covers the gap. Below that a
    /// rent offer shows when one is allowed. Otherwise one of three options is picked at random.
    /// </summary>
    void ShowMissionUpdate()
    {
        m_MissionToast.SetActive(true);
        m_MissionToast.GetComponent<MissionToastScript>().ShowMission(June.BraleLia.Missions.MissionManager.ActiveMission, true);
        m_MissionToast.transform.localPosition = new Vector3(0, 315, 0);
        JuneFX.SlideAnimation(m_MissionToast, 0f);
        if (PlayerProfile.Coins >= 100)
        {
            ShowWinPrizeWithCoins();
        }
        else if(PlayerProfile.Coins + 20 >= 100)
        {
            ShowWinPrizeWithVideoAd();
        }
        else if (CanShowRentPopup())
        {
            ShowRentPopup();
        }
        else
        {
            // Unity's integer Random.Range excludes the maximum, so this yields 0, 1 or 2, one per
            // remaining option with equal odds.
            int value = Random.Range(0, 3);
            if (value == 0)
            {
                ShowCallToAction();
            }
            else if (value == 1)
            {
                ShowXCoinsToGo();
            }
            else
            {
                ShowVideoForCoins();
            }
        }
    }

    /// <summary>
    /// Shows the failed mission without a slide animation, and offers a rent only for non-streak
    /// missions when one is allowed.
    /// </summary>
    void ShowMissionFailed()
    {
        m_MissionToast.SetActive(true);
        m_MissionToast.GetComponent<MissionToastScript>().ShowMission(June.BraleLia.Missions.MissionManager.ActiveMission, true);
        m_MissionToast.transform.localPosition = new Vector3(0, 315, 0);
        if (June.BraleLia.Missions.MissionManager.ActiveMission.Type != "streak" && CanShowRentPopup())
        {
            ShowRentPopup();
        }
    }

    /// <summary>
    /// Hiding the button icon marks coin mode; WinPrizeButtonOnTap checks that icon to choose
    /// between spending coins and playing a video.
    /// </summary>
    void ShowWinPrizeWithCoins()
    {
        m_WinPrizePanel.SetActive(true);
        m_WinPrizeButtonIcon.SetActive(false);
        m_WinPrizeButtonLabel.transform.localPosition = Vector3.zero;
        JuneFX.SlideAnimation(m_WinPrizePanel, 0.5f);
    }

    /// <summary>
    /// Falls back to the coins-to-go panel when no rewarded video is loaded, so the player still
    /// sees a next step.
    /// </summary>
    void ShowWinPrizeWithVideoAd()
    {
        if (June.Ads.AdManager.Video.IsReady)
        {
            m_WinPrizePanel.SetActive(true);
            m_WinPrizeButtonLabel.GetComponent<UILabel>().text = "Get Now";
            JuneFX.SlideAnimation(m_WinPrizePanel, 0.5f);
            System.Collections.Generic.Dictionary<string, object> parameters = new System.Collections.Generic.Dictionary<string, object>()
                {
                    {"type" , "WinPrize"}
                };
            June.MessageBroker.Publish("//video/end_screen_videoad_btn_shown", parameters);
        }
        else
        {
            ShowXCoinsToGo();
        }
    }

    void ShowVideoForCoins()
    {
        if (June.Ads.AdManager.Video.IsReady) 
        {
            m_VideoForCoins.SetActive(true);
            JuneFX.SlideAnimation(m_VideoForCoins, 0.5f);
            System.Collections.Generic.Dictionary<string, object> parameters = new System.Collections.Generic.Dictionary<string, object>
            {
                {"type" , "GetCoins"}
            };
            June.MessageBroker.Publish("//video/end_screen_videoad_btn_shown", parameters);
        }
        else
        {
            ShowXCoinsToGo();
        }
    }

    /// <summary>
    /// Shows the special offer only when GetPodiumSpecialOffer returns one; otherwise nothing
    /// appears for this branch.
    /// </summary>
    void ShowCallToAction() 
    {
        PodiumSpecialOffer offer = PodiumSpecialOffer.GetPodiumSpecialOffer();
        if (null != offer)
        {
            m_PodiumOfferPopup.gameObject.SetActive(true);
            m_PodiumOfferPopup.PopulateOffer(offer);
            JuneFX.SlideAnimation(m_PodiumOfferPopup.gameObject, 0.5f);
        }
    }

    /// <summary>
    /// Shows how far the balance is from 100, e.g. 65 coins gives "Win 35 coins…".
    /// </summary>
    void ShowXCoinsToGo() 
    {
        m_CoinsToGoPanel.SetActive(true);
        m_CoinsToGoLabel.text = string.Format("Win {0} coins to open the Gift Box", (100 - PlayerProfile.Coins));
        JuneFX.SlideAnimation(m_CoinsToGoPanel, 0.5f);
    }

    /// <summary>
    /// Returns false only when both a character and a weapon are rented; each other combination
    /// allows an offer.
    /// </summary>
    private bool CanShowRentPopup()
    {
        if (!June.Store.IsCharacterRented && !June.Store.IsWeaponRented)
        {
            return true;
        }
        if (!June.Store.IsCharacterRented && June.Store.IsWeaponRented)
        {
            return true;
        }
        if (June.Store.IsCharacterRented && !June.Store.IsWeaponRented)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Picks the popup by what is not already rented. Nothing rented passes a null type to the
    /// store and uses the character popup. A rented weapon offers a character, and a rented
    /// character offers a weapon. Callers check CanShowRentPopup first, so the both-rented case is
    /// not reached.
    /// </summary>
    private void ShowRentPopup()
    {
        string type = null;
        if (!June.Store.IsCharacterRented && !June.Store.IsWeaponRented)
        {
            type = null;
        }
        else if (!June.Store.IsCharacterRented && June.Store.IsWeaponRented)
        {
            type = "character";
        }
        else if (June.Store.IsCharacterRented && !June.Store.IsWeaponRented)
        {
            type = "weapon";
        }
        if (string.IsNullOrEmpty(type) || type == "character")
        {
            m_CharacterRentPopup.m_StoreItem = June.Store.GetItemToShowForRent(type);
            m_CharacterRentPopup.m_Via = "Podium";
            m_CharacterRentPopup.Show(false);
        }
        else
        {
            m_WeaponRentPopup.m_StoreItem = June.Store.GetItemToShowForRent(type);
            m_WeaponRentPopup.m_Via = "Podium";
            m_WeaponRentPopup.Show(false);
        }
    }

    /// <summary>
    /// Publishes the tap event and opens a fixed external link.
    /// </summary>
    void DownloadAppButtonOnTap(GameObject go)
    {
        June.MessageBroker.Publish ("//more_game/race_end_voot_download_tap");
        Application.OpenURL("https://app.appsflyer.com/com.example.videoapp?pid=publisher&c=race");
    }

    /// <summary>
    /// In coin mode it hides the toast and opens the 100-coin spinner directly. In video mode it
    /// plays a rewarded video and, on full completion, credits the reward, saves, syncs, and opens
    /// the spinner after the alert. The panel is hidden at the end either way, before the video
    /// callback runs.
    /// </summary>
    void WinPrizeButtonOnTap(GameObject go)
    {
        if (!m_WinPrizeButtonIcon.activeInHierarchy)
        {
            m_MissionToast.SetActive(false);
            m_Spinner.SetActive(true);
            SpinnerScript spinner = m_Spinner.GetComponent<SpinnerScript>();
            spinner.SetPrice(100);
            spinner.Show("game", false);
        }
        else
        {
            if (June.Ads.AdManager.Video.IsReady) 
            {
                string provider = June.Ads.AdManager.Video.FirstReadyProvider;
                System.Collections.Generic.Dictionary<string, object> parameters = new System.Collections.Generic.Dictionary<string, object> { { "VIA", "GAME_END" }, { "PROV", provider }, { "curr_runs", (PlayerProfile.RacesTotal + 1).ToString() }, { "curr_missions", PlayerProfile.RacesPlayedForCurrentMission.ToString() } };
                June.MessageBroker.Publish(June.Analytics.AnalyticsManager.EventSubscribeMessages.Video_Started, parameters);
                June.Ads.AdManager.Video.ShowAd((status) =>
                {
                    // The callback's flag is true only for a fully watched video; anything else
                    // only shows the localized reminder and grants nothing.
                    Util.Log("[MissionToast] VideoAdManager.Show Callback hasCompleted:" + status);
                    if (status)
                    {
                        PlayerProfile.RewardVideoWatched();
                        PlayerProfile.Save();
                        // Refreshes the coin label after the reward has been saved to the profile.
                        UpdateCoins();

                        m_MissionToast.SetActive(false);

                        June.Api.BraleLiaApi.SyncData(null);

                        Etcetera.ShowAlert("Coins", "You got " + 20 + " coins!", "Awesome", new System.Action<string>((string buttonText) =>
                        {
                            m_Spinner.SetActive(true);
                            SpinnerScript spinner = m_Spinner.GetComponent<SpinnerScript>();
                            spinner.SetPrice(100);
                            spinner.Show("game", false);
                        }));

                        parameters.Clear();
                        parameters = new System.Collections.Generic.Dictionary<string, object>
                        {
                            {"type" , "WinPrize"}
                        };
                        June.MessageBroker.Publish("//video/end_screen_videoad_completed", parameters);

                        parameters.Clear();
                        parameters = new System.Collections.Generic.Dictionary<string, object> { { "VIA", "GAME_END" }, { "PROV", provider }, { "curr_runs", (PlayerProfile.RacesTotal + 1).ToString() }, { "curr_missions", PlayerProfile.RacesPlayedForCurrentMission.ToString() } };
                        June.MessageBroker.Publish(June.Analytics.AnalyticsManager.EventSubscribeMessages.Video_Watched, parameters);
                    }
                    else
                    {
                        Etcetera.ShowAlert(ScriptLocalization.Get("Coins"), ScriptLocalization.Get("You need to watch the entire video to get your reward."), "OK");
                    }
                });
            }
        }
        m_WinPrizePanel.SetActive(false);
    }

	/// <summary>
	/// Replay always follows isVisible. Home, Shop and the picture button follow it except during
	/// the first tutorial race, and the picture button only while the player is logged out.
	/// </summary>
	private void ToggleButtons(bool isVisible)
	{
        m_ReplayButton.SetActive(isVisible);

        if(!m_IsPlayingFirstTimeTutorialRace)
        {
            m_ShopButton.SetActive(isVisible);
            m_HomeButton.SetActive(isVisible);
            if (!FacebookSDK.Instance.IsLoggedIn)
            {
                m_AddPicture.SetActive(isVisible);
            }
        }
	}
	
	/// <summary>
	/// Fits Home, Shop, the coin and trophy groups, and Replay into the bottom background's width.
	/// When the five scaled widths plus 3 margins of 40 and 2 paddings of 20 overflow, the items
	/// shrink by the overflow fraction. Then Home sits at the left edge and Replay at the right,
	/// with coins and trophies placed either side of centre.
	/// </summary>
	private void AdjustScale()
	{
		float fPopupWidth = this.m_BottomBG.width;
		
		Vector3 homeButtonSize = NGUIMath.CalculateRelativeWidgetBounds(this.m_HomeButton.transform).size;
		float width1 = homeButtonSize.x * this.m_HomeButton.transform.localScale.x;
		
		Vector3 shopSize = NGUIMath.CalculateRelativeWidgetBounds(this.m_ShopButton.transform).size;
		float width2 = shopSize.x * this.m_ShopButton.transform.localScale.x;
		
		Vector3 coinsSize = NGUIMath.CalculateRelativeWidgetBounds(m_Coins.transform.parent).size;
		float width3 = coinsSize.x * m_Coins.transform.parent.localScale.x;
		
		Vector3 trophieSize = NGUIMath.CalculateRelativeWidgetBounds(m_Trophies.transform.parent).size;
		float width4 = trophieSize.x * m_Trophies.transform.parent.localScale.x;
		
		Vector3 replaySize = NGUIMath.CalculateRelativeWidgetBounds(this.m_ReplayButton.transform).size;
		float width5 = replaySize.x * this.m_ReplayButton.transform.localScale.x;
		
		float totalBtnSize = width1 + width2 + width3 + width4 + width5;
		float padding = 20.0f;
		float margin = 40.0f ;
		// The total counts three margins between the five items and padding on both outer edges,
		// i.e. the widths plus 160.
		float totalSize = totalBtnSize + (margin * 3) + (padding * 2);
		float totalDiff = 0f;

		if(totalSize > fPopupWidth)
		{
			// totalDiff is width over overflow, so subtracting a/totalDiff scales a value by 1 −
			// overflow/width. E.g. width 800 and total 1000 give totalDiff 4, so a scale of 1.0
			// becomes 0.75.
			totalDiff = fPopupWidth / (totalSize - fPopupWidth);
			
			Vector3 tempScale = this.m_ReplayButton.transform.localScale;
			
			tempScale.x = tempScale.y = (tempScale.x - (tempScale.x/ totalDiff));
			
			this.m_ReplayButton.transform.localScale = tempScale;
			
			width5 -= (width5/ totalDiff);
			
			tempScale = this.m_ShopButton.transform.localScale;
			
			tempScale.x = tempScale.y = (tempScale.x - (tempScale.x/ totalDiff));
			
			this.m_ShopButton.transform.localScale = tempScale;
			
			width2 -= (width2/ totalDiff);
			
			tempScale = this.m_Coins.transform.parent.localScale;
			
			tempScale.x = tempScale.y = (tempScale.x - (tempScale.x/ totalDiff));
			
			this.m_Coins.transform.parent.localScale = tempScale;
			
			width3 -= (width3/ totalDiff);
			
			tempScale = this.m_Trophies.transform.parent.localScale;
			
			tempScale.x = tempScale.y = (tempScale.x - (tempScale.x/ totalDiff));
			
			this.m_Trophies.transform.parent.localScale = tempScale;
			
			width4 -= (width4/ totalDiff);
			
			tempScale = this.m_HomeButton.transform.localScale;
			
			tempScale.x = tempScale.y = (tempScale.x - (tempScale.x/ totalDiff));
			
			this.m_HomeButton.transform.localScale = tempScale;
			
			width1 -= (width1/ totalDiff);
			
			// With totalDiff 4, padding becomes 20 − 40/4 = 10. The margin is then recomputed from
			// the leftover space: if the widths shrank to 630, (800 − 650) / 4 = 37.5.
			padding -= (margin/ totalDiff);
			
			margin = (fPopupWidth - (width5 + width2 + width3 + width4 + width1 + (padding * 2))) / 4;
		}
		
		Vector3 tempRepPos = this.m_ReplayButton.transform.localPosition;
		tempRepPos.x = (fPopupWidth * 0.5f) - ((width5*0.5f) + padding);
		this.m_ReplayButton.transform.localPosition = tempRepPos;
		
		Vector3 tempHomePos = this.m_HomeButton.transform.localPosition;
		tempHomePos.x = -(fPopupWidth * 0.5f) + (padding + width1 * 0.5f);
		this.m_HomeButton.transform.localPosition = tempHomePos;
		
		// Shop is offset from Home's new position by one margin plus Shop's own width.
		Vector3 tempShopPos = this.m_HomeButton.transform.localPosition;
		tempShopPos.x = tempShopPos.x + margin + width2;
		this.m_ShopButton.transform.localPosition = tempShopPos;
		
		Vector3 tempCoinPos = m_Coins.transform.parent.localPosition;
		tempCoinPos.x = -(width3 * 0.5f) - margin;
		m_Coins.transform.parent.localPosition = tempCoinPos;
		
		Vector3 tempTrophyPos = m_Trophies.transform.parent.localPosition;
		tempTrophyPos.x = margin + width4 * 0.5f;
		m_Trophies.transform.parent.localPosition = tempTrophyPos;
		
		// If the trophy group's right edge reaches into Replay's padding, trophies shift left by
		// 1.5 paddings and coins by 0.5, keeping them apart.
		if((m_Trophies.transform.parent.localPosition.x + width4 * 0.5f) >= (this.m_ReplayButton.transform.localPosition.x - width5 * 0.5f - padding))
		{
			tempTrophyPos = m_Trophies.transform.parent.localPosition;
			tempTrophyPos.x -= padding * 1.5f;
			m_Trophies.transform.parent.localPosition = tempTrophyPos;
			
			tempCoinPos = m_Coins.transform.parent.localPosition;
			tempCoinPos.x -= padding * 0.5f;
			m_Coins.transform.parent.localPosition = tempCoinPos;
		}
	}

    /// <summary>
    /// Raises a panel to depth 10, recording its old depth in m_PanelsInFront, or sets it back to 4
    /// when status is false. A GameObject without a UIPanel gets one at depth 4 and is briefly
    /// deactivated, then reactivated below. A panel already at 10 is left alone and not recorded
    /// again.
    /// </summary>
    private void BringPanelFront(GameObject panelGO, bool status)
    {
        if (null == this.m_PanelsInFront)
            this.m_PanelsInFront = new List<FrontPanel>();

        UIPanel panel = panelGO.GetComponent<UIPanel>();
        if (null == panel)
        {
            panel = panelGO.AddComponent<UIPanel>();
            panel.depth = 4;
            panelGO.SetActive(false);
        }

        if (status && panel.depth == 10)
            return;

        if (status)
        {
            this.m_PanelsInFront.Add(new FrontPanel(panel, panel.depth));
        }

        panel.depth = status ? 10 : 4;
        panelGO.SetActive(true);
    }

    /// <summary>
    /// Restores every raised panel to its recorded depth and empties the list; it does nothing when
    /// nothing was raised.
    /// </summary>
    private void ResetFrontPanels()
    {
        if (null == m_PanelsInFront || m_PanelsInFront.Count == 0)
            return;

        foreach (FrontPanel frontPanel in m_PanelsInFront)
        {
            frontPanel.m_Panel.depth = frontPanel.m_PanelsOldDepth;
        }

        m_PanelsInFront.Clear();
    }

    /// <summary>
    /// Starts the race-end tutorial on its coin step. The tap collider is sized to the overlay
    /// sprite so any tap on it advances the tutorial, and the coins group is raised above the
    /// overlay.
    /// </summary>
    private void ShowRaceEndTutorial()
    {
        m_Tutorial.SetActive(true);

        UISprite sprite = m_TutorialCollider.GetComponent<UISprite>();
        m_TutorialCollider.GetComponent<BoxCollider>().size = new Vector3(sprite.width, sprite.height, 1);
        
        BringPanelFront(m_Coins.transform.parent.gameObject, true);

        m_TutorialMessageLabel.text = Messeges.CoinTutorialMessage;
    }

    /// <summary>
    /// The first tap lowers the coins group and raises trophies with their message. The second tap
    /// hides the tutorial, marks it shown, and re-runs RaceEndResultsDisplayed, which then shows
    /// the buttons.
    /// </summary>
    private void TutorialOnTap(GameObject go)
    {
        ResetFrontPanels();
        if (m_CurrentTutorialIndex == 0)
        {
            m_CurrentTutorialIndex++;

            BringPanelFront(m_Trophies.transform.parent.gameObject, true);

            m_TutorialMessageLabel.text = Messeges.TrophiesTutorialMessage;
        }
        else
        {
            m_Tutorial.SetActive(false);
            Tutorial.RaceEndTutorialShown = true;

            RaceEndResultsDisplayed();
        }
    }

    /// <summary>
    /// Counts a label from startValue to endValue in 15 steps, 30 fps for 0.5 s, about 0.033 s
    /// apart. E.g. 0 to 150 steps by 10. When the difference is zero or negative no steps run and
    /// the final value is set at once. It always ends by writing endValue and playing the parent
    /// group's scale tween back.
    /// </summary>
    private IEnumerator UpdateTextValueFrom(UILabel label, float startValue, float endValue, bool showPlus = false)
    {
        float seconds = 0.5f, fps = 30;
        float increement = (endValue - startValue) / (fps * seconds);
        float delay = seconds / (fps * seconds);
        if (increement > 0)
        {
            for (float i = startValue; i <= endValue; i+= increement)
            {
                yield return new WaitForSeconds(delay);
                // Intermediate values are converted to integers for display; the exact end value
                // is written after the loop, so float step drift can't leave the label short.
                int toPrint = System.Convert.ToInt32(i);
                if (showPlus)
                {
                    label.text = string.Format("+ {0}", toPrint);
                }
                else
                {
                    label.text = toPrint.ToString();
                }
            }
        }
        if (showPlus)
        {
            label.text = string.Format("+ {0:0.##}", endValue);
        }
        else
        {
            label.text = string.Format("{0:0.##}", endValue);
        }

        var scaleAnim = label.transform.parent.GetComponent<TweenScale>();
        scaleAnim.PlayReverse();
    }
}
