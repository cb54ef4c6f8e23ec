using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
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

	public static object Call(object target, string method, params object[] args)
	{
		return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
	}

	// A scene nests each of a script's labels, sprites and buttons in a group of its own under the
	// script's object; the blank ones SceneHost makes are roots, so they are put into such groups.
	public static T Nest<T>(T script) where T : MonoBehaviour
	{
		foreach (FieldInfo f in script.GetType().GetFields())
		{
			object value = f.GetValue(script);
			Transform t = value is GameObject ? ((GameObject)value).transform : value is Component && !(value is MonoBehaviour && ((Component)value).gameObject == script.gameObject) ? ((Component)value).transform : null;
			if (null == t || null != t.parent || t == script.transform)
				continue;
			GameObject group = new GameObject(f.Name + "Group");
			group.transform.parent = script.transform;
			t.parent = group.transform;
		}
		return script;
	}

	// The home scene with what its MainMenu reaches: the settings popup, the bubble-ad holder, the
	// panels and popups switched off until shown. Today's daily reward is taken, so none shows.
	public static MainMenu Home()
	{
		June.DailyRewardManager.ClaimReward();
		return RaceScene.Add<MainMenu>("MainMenu", menu =>
		{
			menu.m_SettingsPopup = RaceScene.Add<SettingsScript>("SettingsPopup", s => s.m_Target = menu, null, null, null, false).gameObject;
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
		popup.m_Spinner = RaceScene.Add<SpinnerScript>("Spinner", Spinner, null, null, null, false).gameObject;
		Nest(popup);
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
			popup.m_ScoreList.Add(RaceScene.Add<PodiumScoreItem>("Score" + i, r => Tween<TweenScale>(r.gameObject), popup.m_ScoreContent.transform, null, null, false));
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

	// The spinner popup: the mystery box with its animator and collider, the tweens of the reveal.
	public static void Spinner(SpinnerScript s)
	{
		Nest(s);
		s.m_MysteryBox.AddComponent<Animator>();
		s.m_MysteryBox.AddComponent<MysteryBoxScript>().m_Target = s.gameObject;
		Tween<TweenScale>(s.m_TotalCoinsHud);
		Tween<TweenScale>(s.m_SpinButton);
		Tween<TweenScale>(s.m_MysteryRewardIcon.gameObject);
		foreach (GameObject off in new[] { s.m_AwesomeButton, s.m_TotalCoinsHud, s.m_ResultsPanel, s.m_WeaponDescriptionPanel, s.m_RewardPricePanel, s.m_SpinAgainLabel.gameObject, s.m_NotEnoughCoins.gameObject })
			off.SetActive(false);
	}
}

public class RaceScreensTests : IDisposable
{
	readonly string m_Folder;

	public RaceScreensTests()
	{
		m_Folder = RaceScene.NewDataFolder();
		Etcetera.ClearAlerts();
	}

	public void Dispose()
	{
		SceneHost.Reset();
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
		try { Directory.Delete(m_Folder, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
	}

	// Runs the race to its end: the human crosses the line first, then the AI runners.
	static void FinishRace()
	{
		WinningPoint finish = WinningPoint.instance;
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
		Assert.Null(SceneHost.LastException);
		Assert.True(SceneHost.RunUntil(() => popup.m_Coins.text == PlayerProfile.Coins.ToString(), 300));
		Assert.Equal("+ 10", popup.m_CoinsEarned.text);
		Assert.Equal(PlayerProfile.Username, popup.m_ScoreList[0].m_PlayerName.text);
		Assert.True(popup.m_ScoreList[0].m_YouIcon.activeSelf);
		Assert.Null(SceneHost.LastException);
	}
}
