using System;
using System.Collections.Generic;
using June.BraleLia.Missions;
using UnityEngine;
using Xunit;

#pragma warning disable CS0618 // Application.loadedLevelName, as the game's Unity version has it

// The screens around a race, each joined to its host as its scene holds it: the home's Play (J10),
// the race HUD (J24), the tutorials (J26), the results popup (J28), the prize spinner (J29), the
// missions (J30) and the podium offer (J31).
static class RaceScreens
{
	public static void Tap(GameObject button)
	{
		UIEventListener.Get(button).onClick(button);
	}

	// The tutorial map's steps in the HUD: two jumps, a power to pick up where its trigger stands on
	// the track, then a power to fire.
	public static void TutorialSteps(InGameTutorialMessageHandler handler)
	{
		Tween<TweenPosition>(handler.m_Content);
		Tween<TweenScale>(handler.m_TickMark_01.gameObject);
		Tween<TweenScale>(handler.m_TickMark_02.gameObject);
		handler.m_TutorialSteps.Add(new TutorialStep { m_TutorialType = InGameTutorialType.TUTORIAL_TYPE_JUMP, m_Message = "Tap to jump", m_NextStepDelay = 0.5f });
		handler.m_TutorialSteps.Add(new TutorialStep { m_TutorialType = InGameTutorialType.TUTORIAL_TYPE_COLLECT_POWER, m_Message = "Collect a power", m_NextStepDelay = 0.5f, m_WaitForTrigger = true });
		handler.m_TutorialSteps.Add(new TutorialStep { m_TutorialType = InGameTutorialType.TUTORIAL_TYPE_SHOOT, m_Message = "Fire it", m_NextStepDelay = 0.5f });
	}

	// The home scene with what its MainMenu reaches: the settings popup, the bubble-ad holder, the
	// panels and popups switched off until shown. Today's daily reward is taken, so none shows.
	public static MainMenu Home()
	{
		June.DailyRewardManager.ClaimReward();
		return RaceScene.Add<MainMenu>("MainMenu", menu =>
		{
			menu.m_SettingsPopup = RaceScene.Add<SettingsScript>("SettingsPopup", s => s.m_Target = menu, null, null, false).gameObject;
			menu.m_MoreGameContainer.transform.parent = RaceScene.Add<AdBubbleButtonManager>("AdBubble").transform;
			foreach (GameObject off in new GameObject[] { menu.m_MoreGameContainer, menu.m_FreeCoinVootAdPopup, menu.m_WynkPremiumAlert, menu.m_MathVsAlienNativeAdPanel, menu.m_Spinner, menu.m_LeaderboardPanel, menu.m_FirstTimeCharacterPopup })
				off.SetActive(false);
		});
	}

	// A tween as the scene holds it: switched off until the code plays it.
	public static T Tween<T>(GameObject go, bool enabled = false) where T : UITweener
	{
		T tween = go.AddComponent<T>();
		tween.enabled = enabled;
		return tween;
	}

	// The results popup of the race HUD with its four score rows, the reward particles and the
	// spinner and podium offer it opens.
	public static void ResultsPopup(GameOverPopupScript popup)
	{
		popup.m_Spinner = RaceScene.Add<SpinnerScript>("Spinner", Spinner, popup.transform, null, false).gameObject;
		popup.m_MissionToast = RaceScene.Add<MissionToastScript>("MissionToast", null, popup.transform, null, false).gameObject;
		popup.m_CharacterRentPopup = RaceScene.Add<RentPopupScript>("CharacterRentPopup", RentPopup, popup.transform, null, false);
		popup.m_WeaponRentPopup = RaceScene.Add<RentPopupScript>("WeaponRentPopup", RentPopup, popup.transform, null, false);
		Tween<TweenPosition>(popup.m_ScoreContent, true);
		popup.m_ScoreContent.SetActive(false);
		Tween<TweenPosition>(popup.m_BottomContent);
		// The coins and the trophies each sit in a group with their earned label and icon.
		popup.m_CoinsEarned.transform.parent = popup.m_CoinsIcon.transform.parent = popup.m_Coins.transform.parent;
		popup.m_TrophiesEarned.transform.parent = popup.m_TrophiesIcon.transform.parent = popup.m_Trophies.transform.parent;
		Tween<TweenScale>(popup.m_Coins.transform.parent.gameObject);
		Tween<TweenScale>(popup.m_Trophies.transform.parent.gameObject);
		popup.m_TutorialCollider.AddComponent<UISprite>();
		popup.m_TutorialCollider.AddComponent<BoxCollider>();
		popup.m_Tutorial.SetActive(false);
		for (int i = 0; i < 4; i++)
		{
			popup.m_ScoreList.Add(RaceScene.Add<PodiumScoreItem>("Score" + i, r => { Tween<TweenScale>(r.gameObject); r.m_YouIcon.SetActive(false); }, popup.m_ScoreContent.transform, null, false));
			foreach (List<UISprite> particles in new[] { popup.m_CoinsParticles, popup.m_TrophiesParticles })
			{
				UISprite particle = new GameObject("Particle" + i).AddComponent<UISprite>();
				Tween<TweenColor>(particle.gameObject);
				particle.transform.parent = popup.transform;
				particle.gameObject.SetActive(false);
				particles.Add(particle);
			}
		}
		foreach (GameObject off in new[] { popup.m_RateUsPopup, popup.m_MissionToast, popup.m_WinPrizePanel, popup.m_VideoForCoins, popup.m_CoinsToGoPanel, popup.m_WinPrizeButtonIcon })
			off.SetActive(false);
	}

	// A trial popup: its price panel and each special-power row hold a label (the rows also an alpha).
	public static void RentPopup(RentPopupScript rent)
	{
		foreach (GameObject holder in new[] { rent.m_CoinPricePanel, rent.m_WeaponSPRow1, rent.m_WeaponSPRow2, rent.m_WeaponSPRow3 })
		{
			GameObject label = new GameObject("Label");
			label.transform.parent = holder.transform;
			label.AddComponent<UILabel>();
			label.AddComponent<AnimatedAlpha>();
		}
	}

	// The spinner popup: the mystery box with its animator and collider, the tweens of the reveal.
	public static void Spinner(SpinnerScript s)
	{
		s.m_MysteryBox.AddComponent<Animator>();
		s.m_MysteryBox.AddComponent<MysteryBoxScript>().m_Target = s.gameObject;
		Tween<TweenScale>(s.m_TotalCoinsHud);
		Tween<TweenScale>(s.m_SpinButton);
		Tween<TweenScale>(s.m_MysteryRewardIcon.gameObject);
		foreach (GameObject off in new[] { s.m_AwesomeButton, s.m_TotalCoinsHud, s.m_ResultsPanel, s.m_WeaponDescriptionPanel, s.m_RewardPricePanel, s.m_SpinAgainLabel.gameObject, s.m_NotEnoughCoins.gameObject })
			off.SetActive(false);
	}
}

public class RaceScreensTests : GameRun
{
	// Runs the race to its end on the ground: the human crosses the line first, then the AI runners.
	static void FinishRace()
	{
		WinningPoint finish = WinningPoint.instance;
		foreach (PlayerController runner in GameManager.Instance.m_InGamePlayers)
			runner.controller.isGrounded = true;
		finish.SendMessage("OnTriggerEnter", RaceScene.Human.controller);
		foreach (TinyAI ai in RaceScene.AIs)
		{
			SceneHost.Step(10);
			finish.SendMessage("OnTriggerEnter", ai.controller);
		}
		SceneHost.Step(2);
	}

	// J10: Play on the home screen loads, through the Loading scene, the tutorial map until the
	// first race's tutorial was shown; from then on the next level of the play order.
	[Fact]
	public void J10_PlayFromHomeLoadsTheTutorialMapThenTheNextLevel()
	{
		GameManager gm = RaceScene.Boot();
		MainMenu home = null;
		SceneHost.RegisterSceneBuilder(scene =>
		{
			if (scene == "Loading")
				RaceScene.Add<Loading>("Loading");
			else if (scene == "MainMenu")
				home = RaceScreens.Home();
		});
		Application.LoadLevel("MainMenu");
		SceneHost.Step(20);
		RaceScreens.Tap(home.m_PlayButton);
		Assert.True(SceneHost.RunUntil(() => Application.loadedLevelName == "ChottaBheem_Tutorial", 60));
		Assert.Equal(Tutorial.TUTORIAL_LEVEL_NUMBER, gm.m_CurrentGamePlayLevelNumber);
		Assert.Equal(GameState.GamePlay, gm.m_GameState);
		Assert.Equal("p", gm.m_RaceType);

		Tutorial.FirstRaceTutorialShown = true;
		Application.LoadLevel("MainMenu");
		SceneHost.Step(20);
		RaceScreens.Tap(home.m_PlayButton);
		Assert.True(SceneHost.RunUntil(() => Application.loadedLevelName == "Level_02", 60));
		Assert.Equal(1, LocalStorage.Instance.GetIntOrDefault("Last_Played_Level_index"));
		Assert.Null(SceneHost.LastException);
	}

	// A touch on the right of the screen: the race's jump.
	static void TouchJump()
	{
		Input.SetTouches(new Touch { phase = TouchPhase.Began, position = new Vector2(Screen.width * 0.8f, Screen.height * 0.5f) });
		SceneHost.Step(1);
	}

	// J24: pause freezes the race (time stands, the timer and the runner stop, a touch no longer
	// jumps); resume lets time run and the touch jump again.
	[Fact]
	public void J24_PauseStopsInputAndResumeRestartsIt()
	{
		GameManager gm = RaceScene.Boot();
		Assert.True(RaceScene.LoadAndCountDown(gm, 1));
		HUDManager hud = HUDManager.Instance;
		PlayerController human = RaceScene.Human;
		human.controller.isGrounded = true;
		SceneHost.Step(5);
		human.controller.isGrounded = false;

		RaceScreens.Tap(hud.m_PauseButton);
		Assert.True(hud.m_PauseMenu.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(GameState.Pause, gm.m_GameState);
		TouchJump();
		string time = hud.m_TimerUi.text;
		float x = human.transform.position.x;
		SceneHost.Step(10);
		Assert.Equal(0, human.jump.jumpCount);
		Assert.Equal(time, hud.m_TimerUi.text);
		Assert.Equal(x, human.transform.position.x);

		RaceScreens.Tap(hud.m_ResumeButton);
		Assert.False(hud.m_PauseMenu.activeSelf);
		Assert.Equal(GameState.GamePlay, gm.m_GameState);
		TouchJump();
		Assert.Equal(1, human.jump.jumpCount);
		SceneHost.Step(2);
		Assert.NotEqual(time, hud.m_TimerUi.text);
		Assert.True(human.transform.position.x > x);
		Assert.Null(SceneHost.LastException);
	}

	// The back key pauses a running race and resumes a paused one; leaving the app pauses it too;
	// Home in the pause menu ends the race and goes back to the menu with time running again.
	[Fact]
	public void BackKeyAndAppPauseOpenThePauseMenuAndHomeLeavesTheRace()
	{
		GameManager gm = RaceScene.Boot();
		Assert.True(RaceScene.LoadAndCountDown(gm, 1));
		HUDManager hud = HUDManager.Instance;
		Input.SetKeyDown(KeyCode.Escape);
		SceneHost.Step(1);
		Assert.Equal(GameState.Pause, gm.m_GameState);
		Input.SetKeyDown(KeyCode.Escape);
		SceneHost.Step(1);
		Assert.Equal(GameState.GamePlay, gm.m_GameState);
		Assert.False(hud.m_PauseMenu.activeSelf);

		SceneHost.Pause(true);
		Assert.True(hud.m_PauseMenu.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		RaceScreens.Tap(hud.m_HomeButton);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(GameState.Menu, gm.m_GameState);
		Assert.Null(gm.m_GameStats);
		Assert.True(SceneHost.RunUntil(() => Application.loadedLevelName == "MainMenu", 60));
		Assert.Null(SceneHost.LastException);
	}

	// The minimap gives every runner a thumb that moves along the track as the runner nears the
	// finish line; the HUD shows the player's rank among them.
	[Fact]
	public void MinimapTracksEveryRunnerAndTheHudShowsTheRank()
	{
		GameManager gm = RaceScene.Boot();
		Assert.True(RaceScene.LoadAndCountDown(gm, 1));
		Minimap map = Minimap.instance;
		Assert.True(SceneHost.RunUntil(() => map.m_bFirstUpdate, 120));
		Assert.Equal(4, map.m_ThumbsList.Count);
		Transform thumb = map.m_ThumbsList[RaceScene.Human.m_iPlayerID];
		float start = thumb.localPosition.x;
		SceneHost.Step(1);
		Assert.Equal("1", HUDManager.Instance.m_PlayerRank.text);

		RaceScene.AIs[0].transform.position = RaceScene.Human.transform.position + new Vector3(500f, 0f, 0f);
		RaceScene.Human.transform.position += new Vector3(5000f, 0f, 0f);
		RaceScene.AIs[1].transform.position = RaceScene.Human.transform.position + new Vector3(500f, 0f, 0f);
		SceneHost.Step(1);
		Assert.True(thumb.localPosition.x > start);
		Assert.Equal("2", HUDManager.Instance.m_PlayerRank.text);
		Assert.Equal("nd", HUDManager.Instance.m_PlayerRankSuperScript.text);
		Assert.Null(SceneHost.LastException);
	}

	// The camera follows the runner once the race has started; a zoom point on the track zooms it
	// as the runner passes.
	[Fact]
	public void CameraFollowsTheRunnerAndZoomsAtAZoomPoint()
	{
		GameManager gm = RaceScene.Boot();
		RaceScene.StartRace(gm, 1, () =>
		{
			RaceScene.BuildMap();
			RaceScene.Add<CameraZoomManager>("CameraZoom", z =>
			{
				foreach (float x in new[] { 100f, 15000f })
				{
					ZoomPoint point = new GameObject("ZoomPoint").AddComponent<ZoomPoint>();
					point.transform.parent = z.m_ZoomPointsParent;
					point.transform.position = new Vector3(x, 0f, 0f);
					point.m_ZoomFactor = 1.5f;
				}
			});
		});
		Assert.True(SceneHost.RunUntil(() => null != RaceScene.Human && RaceScene.Human.m_bStartEngine, 1200));
		Transform camera = CameraControl.instance.transform;
		float x0 = camera.position.x;
		RaceScene.Human.controller.isGrounded = true;
		Assert.True(SceneHost.RunUntil(() => tk2dCamera.Instance.ZoomFactor > 1f, 120));
		Assert.True(RaceScene.Human.transform.position.x > 100f);
		Assert.True(camera.position.x > x0);
		Assert.Null(SceneHost.LastException);
	}

	// J26: on the tutorial map the HUD's tutorial shows its steps in turn: the jump step ticks off
	// two landings; the power step waits for its trigger on the track and ticks off the pickup; the
	// fire step slows time until the power is fired.
	[Fact]
	public void J26_TutorialMapWalksThePlayerThroughItsSteps()
	{
		GameManager gm = RaceScene.Boot();
		Assert.True(RaceScene.LoadAndCountDown(gm, Tutorial.TUTORIAL_LEVEL_NUMBER));
		InGameTutorialMessageHandler tutorial = InGameTutorialMessageHandler.Instance;
		PlayerController human = RaceScene.Human;
		Assert.True(tutorial.gameObject.activeInHierarchy);
		Assert.Equal("Tap to jump", tutorial.m_MessageLabel.text);
		Assert.True(HUDManager.Instance.m_JumpTutorial.activeSelf);
		for (int i = 0; i < 2; i++)
		{
			human.controller.isGrounded = false;
			Input.SetKeyDown(KeyCode.Space);
			SceneHost.Step(3);
			human.controller.isGrounded = true;
			SceneHost.Step(3);
		}
		Assert.Equal("TickMarkEnabled", tutorial.m_TickMark_02.spriteName);
		Assert.False(HUDManager.Instance.m_JumpTutorial.activeSelf);
		SceneHost.Step(30);
		Assert.Equal("Tap to jump", tutorial.m_MessageLabel.text);

		RaceScene.Add<TutorialStepTrigger>("PowerStep", t => t.m_TutorialType = InGameTutorialType.TUTORIAL_TYPE_COLLECT_POWER).SendMessage("OnTriggerEnter", human.controller);
		Assert.Equal("Collect a power", tutorial.m_MessageLabel.text);
		Assert.True(HUDManager.Instance.m_PowerButtonContainer.activeSelf);
		GameObject.Find("PowerUp").SendMessage("OnTriggerEnter", human.controller);
		Assert.Equal("TickMarkEnabled", tutorial.m_TickMark_01.spriteName);

		Assert.Equal(PowerUpType.HomingRocket, human.m_CurrentPower.m_PowerType);
		human.m_RocketPrefab = RaceScene.Prefab("Rocket", typeof(BoxCollider), typeof(AudioSource), typeof(BulletBase));
		Assert.True(SceneHost.RunUntil(() => tutorial.m_MessageLabel.text == "Fire it", 60));
		Assert.Equal(0.4f, Time.timeScale);
		Input.SetKeyDown(KeyCode.LeftShift);
		SceneHost.Step(1);
		Assert.Equal(PowerUpType.None, human.m_CurrentPower.m_PowerType);
		Assert.Equal(GameManager.m_fDefaultTimeScale, Time.timeScale);
		Assert.Equal("TickMarkEnabled", tutorial.m_TickMark_01.spriteName);
		Assert.Null(SceneHost.LastException);
	}

	// J28: at the race's end the HUD gives way to the results popup: the podium rows in finishing
	// order with the player's own row marked, and the coins and trophies counting up to the new balance.
	[Fact]
	public void J28_ResultsPopupShowsThePodiumAndItsCoins()
	{
		GameManager gm = RaceScene.Boot();
		Assert.True(RaceScene.LoadAndCountDown(gm, 1));
		SceneHost.Step(30);
		FinishRace();
		GameOverPopupScript popup = HUDManager.Instance.m_GameOverPopup;
		Assert.True(popup.gameObject.activeInHierarchy);
		Assert.False(HUDManager.Instance.m_PauseButton.activeSelf);
		Assert.True(SceneHost.RunUntil(() => popup.m_Coins.text == PlayerProfile.Coins.ToString(), 300));
		Assert.Equal("+ 10", popup.m_CoinsEarned.text);
		Assert.Equal(PlayerProfile.Trophies.ToString(), popup.m_Trophies.text);
		Assert.Equal(RaceScene.Human.m_PlayerInfo.m_sPlayerName, popup.m_ScoreList[0].m_PlayerName.text);
		Assert.True(popup.m_ScoreList[0].m_YouIcon.activeSelf);
		for (int i = 1; i < 4; i++)
		{
			Assert.Equal(gm.m_TimeChart[i].m_PlayerInfo.m_sPlayerName, popup.m_ScoreList[i].m_PlayerName.text);
			Assert.False(popup.m_ScoreList[i].m_YouIcon.activeSelf);
		}
		Assert.Null(SceneHost.LastException);
	}

	// The results popup alone, as the HUD shows it: switched on, then filled with the four results.
	static GameOverPopupScript Results(int humanPosition)
	{
		GameOverPopupScript popup = RaceScene.Add<GameOverPopupScript>("GameOverPopup", RaceScreens.ResultsPopup);
		List<PodiumData> podium = new List<PodiumData>();
		for (int i = 1; i <= 4; i++)
		{
			PlayerInfo info = new PlayerInfo { isAIPlayer = i != humanPosition, m_sPlayerName = "Runner" + i, m_sCharacterAtlas = "Runner" };
			podium.Add(new PodiumData(info, i, 20f + i, info.isAIPlayer ? "Ghost" : "Player"));
		}
		popup.PopulateScores(podium);
		return popup;
	}

	static void SetCoins(int coins)
	{
		PlayerProfile.UpdateCoins(coins - PlayerProfile.Coins);
	}

	// J26: after a counted race the results popup first walks through the coins and then the
	// trophies, each brought in front; the second tap ends it for good and shows the buttons.
	[Fact]
	public void J26_RaceEndTutorialShowsCoinsThenTrophiesOnce()
	{
		RaceScene.Boot();
		Tutorial.FirstRaceTutorialShown = true;
		LocalStorage.Instance.SetInt("total_races", 1);
		GameOverPopupScript popup = Results(1);
		Assert.True(SceneHost.RunUntil(() => popup.m_Tutorial.activeSelf, 300));
		Assert.Equal(Messeges.CoinTutorialMessage, popup.m_TutorialMessageLabel.text);
		Assert.Equal(10, popup.m_Coins.transform.parent.GetComponent<UIPanel>().depth);
		RaceScreens.Tap(popup.m_TutorialCollider);
		Assert.Equal(Messeges.TrophiesTutorialMessage, popup.m_TutorialMessageLabel.text);
		Assert.Equal(10, popup.m_Trophies.transform.parent.GetComponent<UIPanel>().depth);
		Assert.NotEqual(10, popup.m_Coins.transform.parent.GetComponent<UIPanel>().depth);
		RaceScreens.Tap(popup.m_TutorialCollider);
		Assert.False(popup.m_Tutorial.activeSelf);
		Assert.True(Tutorial.RaceEndTutorialShown);
		Assert.True(popup.m_ReplayButton.activeSelf && popup.m_HomeButton.activeSelf);

		GameOverPopupScript next = Results(1);
		Assert.True(SceneHost.RunUntil(() => !next.m_ScoreContent.activeSelf, 300));
		Assert.False(next.m_Tutorial.activeSelf);
		Assert.True(next.m_ReplayButton.activeSelf);
		Assert.Null(SceneHost.LastException);
	}

	// The tutorial's end popup slides in, then its Next takes the player home and lets go of the
	// race's tutorial and HUD; a tutorial trigger without its tutorial does nothing.
	[Fact]
	public void TutorialEndPopupTakesThePlayerHome()
	{
		GameManager gm = RaceScene.Boot();
		gm.ChangeGameState(GameState.GamePlay);
		SceneHost.RegisterSceneBuilder(scene => { if (scene == "Loading") RaceScene.Add<Loading>("Loading"); });
		InGameTutorialEndPopupScript end = RaceScene.Add<InGameTutorialEndPopupScript>("InGameTutorialEndPopup");
		Assert.True(SceneHost.RunUntil(() => end.m_scaleAnim.tweenFactor == 1f, 120));
		RaceScreens.Tap(end.m_NextButton);
		Assert.Equal(GameState.Menu, gm.m_GameState);
		Assert.Null(HUDManager.Instance);
		Assert.True(SceneHost.RunUntil(() => Application.loadedLevelName == "MainMenu", 60));
		GameObject runner = new GameObject("Runner") { tag = "Player" };
		RaceScene.Add<TutorialStepTrigger>("JumpStep").SendMessage("OnTriggerEnter", runner.AddComponent<BoxCollider>());
		Assert.Null(SceneHost.LastException);
	}

	// The help popup: before the tutorial is done it offers only Play Tutorial, which starts it;
	// afterwards it pages from the controls to the powers before starting the race.
	[Fact]
	public void HelpPopupStartsTheTutorialRace()
	{
		GameManager gm = RaceScene.Boot();
		Tutorial.State = TutorialState.Unplayed;
		HelpTutorialPopupScript help = RaceScene.Add<HelpTutorialPopupScript>("HelpTutorialPopup");
		SceneHost.Step(1);
		Assert.False(help.m_CloseButton.activeSelf);
		RaceScreens.Tap(help.m_NextButton);
		Assert.Equal(TutorialState.Comic1Shown, Tutorial.State);
		Assert.Equal("t", gm.m_RaceType);
		Assert.Equal("Lobby", SceneManager.CurrentScene);
		SceneHost.Step(1);

		Tutorial.IsComplete = true;
		help = RaceScene.Add<HelpTutorialPopupScript>("HelpTutorialPopup");
		SceneHost.Step(1);
		Assert.True(help.m_CloseButton.activeSelf);
		RaceScreens.Tap(help.m_NextButton);
		Assert.True(help.m_PowerIntroTutorial.activeSelf);
		Assert.False(help.m_GameIntroTutorial.activeSelf);
		RaceScreens.Tap(help.m_NextButton);
		Assert.Equal(1, PlayerInteractionEvents.TutorialPowersPopupNextTappedCount);
		Assert.Null(SceneHost.LastException);
	}

	// The coin doubler doubles the coins the popup counts up; an expired trial character is taken
	// back once the results are shown, and its popup says so.
	[Fact]
	public void ResultsPopupDoublesCoinsAndEndsAnExpiredTrial()
	{
		RaceScene.Boot();
		Tutorial.FirstRaceTutorialShown = Tutorial.RaceEndTutorialShown = true;
		PlayerProfile.AddFeatureToInventory(June.Store.CoinDoubler);
		Assert.True(June.Store.Rent(June.Store.GetStoreItemById("IGR-002")));
		June.Store.ExpireRent("character");
		GameOverPopupScript popup = Results(1);
		Assert.True(SceneHost.RunUntil(() => popup.m_CharacterRentPopup.gameObject.activeSelf, 300));
		Assert.Equal("+ 20", popup.m_CoinsEarned.text);
		Assert.Equal("Trial Expired", popup.m_CharacterRentPopup.m_Title1.text);
		Assert.False(June.Store.IsCharacterRented);
		Assert.Equal("IGR-001", PlayerProfile.CurrentCharacterId);
		Assert.Null(SceneHost.LastException);
	}

	// With a mission under way and 100 coins the popup offers the prize box for coins; its button
	// opens the spinner at that price.
	[Fact]
	public void ResultsPopupOffersTheSpinnerFor100Coins()
	{
		RaceScene.Boot();
		Tutorial.FirstRaceTutorialShown = Tutorial.RaceEndTutorialShown = true;
		LocalStorage.Instance.SetString("curr_miss_id", "MSN-002");
		SetCoins(150);
		GameOverPopupScript popup = Results(2);
		Assert.True(SceneHost.RunUntil(() => popup.m_WinPrizePanel.activeSelf, 300));
		Assert.True(popup.m_MissionToast.activeSelf);
		RaceScreens.Tap(popup.m_WinPrizeButton);
		SpinnerScript spinner = popup.m_Spinner.GetComponent<SpinnerScript>();
		Assert.True(spinner.gameObject.activeSelf);
		Assert.Equal("100", spinner.m_SpinButtonPriceLabel.text);
		Assert.NotNull(spinner.RewardItem);
		Assert.Null(SceneHost.LastException);
	}

	// The prize spinner on its own, as the results popup holds it, listeners wired.
	static SpinnerScript Spinner()
	{
		SpinnerScript spinner = RaceScene.Add<SpinnerScript>("Spinner", RaceScreens.Spinner);
		SceneHost.Step(5);
		return spinner;
	}

	// J29: a spin for 100 coins opens the box and grants its prize; the box's open event reveals it,
	// the results follow and offer one more spin, which draws and charges again. Items the player
	// owns are never drawn, so here the prize is coins.
	[Fact]
	public void J29_SpinFor100CoinsGrantsItsReward()
	{
		PlayerProfile.Initialize();
		PlayerProfile.AddCharacterToInventory(CharacterManager.GetCharacterById("IGR-005"));
		PlayerProfile.AddWeaponToInventory(WeaponManager.GetWeaponById("IGW-005"));
		SetCoins(250);
		SpinnerScript spinner = Spinner();
		spinner.Show("game");
		SpinRewardItem prize = spinner.RewardItem;
		Assert.Equal("coin", prize.Type);
		RaceScreens.Tap(spinner.m_SpinButton);
		Assert.Equal(150 + prize.Element.Value, PlayerProfile.Coins);
		Assert.Equal(1, PlayerProfile.TotalSpins);
		Assert.Equal(1, SpinRewardsManager.GetSpinTypeCount("game"));

		spinner.m_MysteryBox.SendMessage("OnBoxOpen");
		Assert.True(spinner.m_MysteryRewardIcon.gameObject.activeSelf);
		Assert.Equal(prize.SpriteName, spinner.m_MysteryRewardIcon.spriteName);
		Assert.True(SceneHost.RunUntil(() => spinner.m_SpinAgainLabel.gameObject.activeSelf, 150));
		Assert.Equal(prize.Name, spinner.m_ResultItemName.text);
		int coins = PlayerProfile.Coins;
		RaceScreens.Tap(spinner.m_SpinButton);
		Assert.True(SceneHost.RunUntil(() => PlayerProfile.TotalSpins == 2, 60));
		Assert.Equal(coins - 100 + spinner.RewardItem.Element.Value, PlayerProfile.Coins);
		Assert.Null(SceneHost.LastException);
	}

	// J29: at a race's end, closing the spinner after an item prize opens the Store on that item, on
	// a first visit too: a character on the characters tab, a weapon on the weapons tab.
	[Theory]
	[InlineData("IGR-005", "character", "Blaze")]
	[InlineData("IGW-005", "weapon", "Trident")]
	public void J29_CloseAfterAnItemPrizeOpensTheStoreOnIt(string id, string section, string name)
	{
		GameManager gm = RaceScene.Boot();
		gm.m_CurrentGamePlayLevelNumber = 9;
		gm.ChangeGameState(GameState.GamePlay);
		Tutorial.FirstRaceTutorialShown = true;
		SetCoins(250);
		SpinnerScript spinner = Spinner();
		spinner.Show("game");
		spinner.RewardItem = SpinRewardsManager.GetSpinRewardItemById(id);
		RaceScreens.Tap(spinner.m_SpinButton);
		spinner.m_MysteryBox.SendMessage("OnBoxOpen");
		Assert.True(SceneHost.RunUntil(() => spinner.m_CloseButton.activeSelf, 150));
		Assert.Equal(new[] { "Loading > Store", section, id, name }, StoreTests.Visit(() => RaceScreens.Tap(spinner.m_CloseButton)));
		Assert.Null(SceneHost.LastException);
	}

	// J29: with fewer than 100 coins a tap on the spin only says there are not enough coins;
	// nothing is taken, drawn or granted.
	[Fact]
	public void J29_TooFewCoinsForASpinIsRefused()
	{
		PlayerProfile.Initialize();
		SetCoins(99);
		SpinnerScript spinner = Spinner();
		spinner.Show("game");
		RaceScreens.Tap(spinner.m_SpinButton);
		Assert.True(spinner.m_NotEnoughCoins.gameObject.activeSelf);
		Assert.True(spinner.m_SpinButton.activeSelf);
		Assert.Equal(99, PlayerProfile.Coins);
		Assert.Equal(0, PlayerProfile.TotalSpins);
		Assert.Null(SceneHost.LastException);
	}

	// The reward spinner: a pull spins the tiles until they slow down and the final tile settles in
	// the centre with the reward; it cannot be closed before.
	[Fact]
	public void RewardSpinnerSettlesOnTheRewardTile()
	{
		RewardSpinnerScript spinner = RaceScene.Add<RewardSpinnerScript>("RewardSpinner", r =>
		{
			r.RewardType = "coin";
			r.RewardValue = "500";
			for (int i = 0; i < 6; i++)
				r.m_Items.Add(RaceScene.Add<RewardSpinnerItem>("Tile" + i, null, r.transform).gameObject);
		});
		SceneHost.Step(1);
		RaceScreens.Tap(spinner.m_SpinButton);
		Assert.True(spinner.AnimatingHandle);
		RaceScreens.Tap(spinner.m_CloseButton);
		Assert.True(spinner.gameObject.activeSelf);
		Assert.True(SceneHost.RunUntil(() => !spinner.AnimatingHandle, 600));
		Assert.True(spinner.m_RewardPanel.activeSelf);
		Assert.Equal("coins_large", spinner.m_RewardIcon.spriteName);
		Assert.Equal("500", spinner.m_RewardValue.text);
		RaceScreens.Tap(spinner.m_CloseButton);
		Assert.False(spinner.gameObject.activeSelf);
		Assert.Null(SceneHost.LastException);
	}

	static GameStats Race(int position)
	{
		GameStats stats = new GameStats("session");
		stats.ending_pos = position;
		return stats;
	}

	// J30: the first mission counts three races; once done it is claimed once: the claim announces
	// it and moves on to the next mission, so a second claim gets nothing.
	[Fact]
	public void J30_CompletedMissionCanBeClaimedOnce()
	{
		PlayerProfile.Initialize();
		List<string> claimed = new List<string>();
		Action<string, IDictionary<string, object>> onComplete = (topic, data) => claimed.Add((string)data["mid"]);
		June.MessageBroker.Subscribe("//mission/complete", onComplete);
		try
		{
			Mission warmUp = MissionManager.ActiveMission;
			Assert.Equal("MSN-001", warmUp.Id);
			Assert.False(MissionManager.UpdateActiveMissionStatus(Race(3)));
			Assert.False(MissionManager.UpdateActiveMissionStatus(Race(4)));
			Assert.Equal("Races played: 2/3", warmUp.UpdateText);
			Assert.False(MissionManager.ClaimActiveMission());
			Assert.True(MissionManager.UpdateActiveMissionStatus(Race(2)));
			Assert.True(MissionManager.ClaimActiveMission());
			Assert.Equal("MSN-002", MissionManager.ActiveMission.Id);
			Assert.False(MissionManager.ClaimActiveMission());
			Assert.Equal(new[] { "MSN-001" }, claimed);
			Assert.Equal(1, PlayerProfile.MissionsCompleted);
		}
		finally
		{
			June.MessageBroker.UnSubscribe("//mission/complete", onComplete);
		}
	}

	// A single-race mission is judged on one race alone; a streak breaks on a lost race and starts
	// over; after the last mission the first comes round again.
	[Fact]
	public void SingleRaceAndStreakMissionsAndTheWrapToTheFirst()
	{
		PlayerProfile.Initialize();
		LocalStorage.Instance.SetString("curr_miss_id", "MSN-002");
		Assert.False(MissionManager.UpdateActiveMissionStatus(Race(2)));
		Assert.True(MissionManager.UpdateActiveMissionStatus(Race(1)));
		Assert.True(MissionManager.ClaimActiveMission());

		Mission streak = MissionManager.ActiveMission;
		Assert.Equal("MSN-003", streak.Id);
		Assert.False(MissionManager.UpdateActiveMissionStatus(Race(1)));
		Assert.False(MissionManager.UpdateActiveMissionStatus(Race(3)));
		Assert.True(streak.IsStreakBroken);
		Assert.False(MissionManager.UpdateActiveMissionStatus(Race(1)));
		Assert.False(streak.IsStreakBroken);
		Assert.True(MissionManager.UpdateActiveMissionStatus(Race(1)));
		Assert.True(MissionManager.ClaimActiveMission());
		Assert.Equal("MSN-001", MissionManager.ActiveMission.Id);

		// A race's coins and XP are plain fields of its stats, and a mission reads them too.
		Mission earner = new Mission((IDictionary<string, object>)SimpleJson.SimpleJson.DeserializeObject(
			"{ \"id\": \"MSN-X\", \"tp\": \"single\", \"cond\": [ { \"seq\": 1, \"prop\": [ \"coins_earned_in_race\", \"xp_earned_in_race\" ], \"prop_op\": \"sum\", \"op\": \"gte\", \"val\": 100 } ] }"));
		GameStats race = Race(1);
		race.coins_earned_in_race = 60;
		race.xp_earned_in_race = 40;
		Assert.True(earner.CalculateStatus(race));
	}

	// J31: the podium offer picks the dearest coin item the player does not own and can afford; its
	// popup shows it, and at a race's end Buy opens the Store on it, on a first visit too.
	[Fact]
	public void J31_PodiumOfferPicksAnUnownedItem()
	{
		GameManager gm = RaceScene.Boot();
		gm.m_CurrentGamePlayLevelNumber = 9;
		gm.ChangeGameState(GameState.GamePlay);
		SetCoins(600);
		PodiumSpecialOffer offer = PodiumSpecialOffer.GetPodiumSpecialOffer();
		Assert.Equal("IGR-002", offer.GameElement.Id);
		Assert.Equal("You unlocked a new character", offer.Title);
		PlayerProfile.AddCharacterToInventory(CharacterManager.GetCharacterById("IGR-002"));
		Assert.Equal("IGW-002", PodiumSpecialOffer.GetPodiumSpecialOffer().GameElement.Id);

		PodiumOfferPopupScript popup = RaceScene.Add<PodiumOfferPopupScript>("PodiumOfferPopup", p => new GameObject("Price").AddComponent<UILabel>().transform.parent = p.m_PriceContainer.transform);
		SceneHost.Step(1);
		popup.PopulateOffer(offer);
		Assert.Equal("Dash", popup.m_OfferName.text);
		Assert.Equal(offer.Title, popup.m_OfferMessage.text);
		Assert.Equal(new[] { "Loading > Store", "character", "IGR-002", "Dash" }, StoreTests.Visit(() => RaceScreens.Tap(popup.m_BuyButton)));
		Assert.Null(SceneHost.LastException);
	}

	// An item a few races away is offered with the races still to win, three times at most; then
	// the affordable one; with nothing in reach a default upgrade.
	[Fact]
	public void PodiumOfferLimitsRepeatsAndFallsBackToAnUpgrade()
	{
		PlayerProfile.Initialize();
		SetCoins(480);
		for (int i = 0; i < 3; i++)
		{
			PodiumSpecialOffer near = PodiumSpecialOffer.GetPodiumSpecialOffer();
			Assert.Equal("IGR-002", near.GameElement.Id);
			Assert.Equal("Win 2 more races to unlock", near.Title);
		}
		Assert.Equal("You unlocked a new weapon", PodiumSpecialOffer.GetPodiumSpecialOffer().Title);

		SetCoins(0);
		PodiumSpecialOffer upgrade = PodiumSpecialOffer.GetPodiumSpecialOffer();
		Assert.Contains(upgrade.GameElement.Id, new[] { June.Store.CoinDoubler, "IGR-003", "IGR-004", "IGR-005" });
		Assert.Contains(upgrade.Title, new[] { "Double Coins", "Jumps Higher" });

		PlayerProfile.AddFeatureToInventory(June.Store.CoinDoubler);
		foreach (string id in new[] { "IGR-003", "IGR-004", "IGR-005" })
			PlayerProfile.AddCharacterToInventory(CharacterManager.GetCharacterById(id));
		Assert.Null(PodiumSpecialOffer.GetPodiumSpecialOffer());
	}
}
