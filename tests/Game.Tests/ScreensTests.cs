/*
 * Tests drive the game's screens frame by frame through GameRun's SceneHost and check both what
 * they show and what reached the server. Screens are built with SceneHost.Attach, and the
 * components their scenes would hold are then added by hand. Buttons are pressed with Tap, and
 * frames advance with SceneHost.Step or RunUntil, each capped at MaxFrames. Server calls go
 * through Wait, which blocks on the callback. Online returns the server's own record of the
 * player, so a test can change server-side state (clock, claims, display name) and compare it with
 * PlayerProfile and the labels.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// J15 settings, J32 podium, J33 leagues, J34 hourly bonus, J35 gem store, J36 home offer, J37 character
// trial, J38 licence, J39 SQLite and J40 scene widgets: each joined to its host as its scene holds it,
// run on the engine stand-in's player loop, against the server stand-in on loopback where it calls it.
public class ScreensTests : GameRun
{
	/// <summary>
	/// Frame budget for every RunUntil that waits on a callback or a screen change; a condition
	/// still false after 600 frames fails its assertion instead of hanging the run.
	/// </summary>
	const int MaxFrames = 600;

	/// <summary>
	/// xUnit builds a new instance for each fact, so every test starts from a freshly initialized
	/// profile with character IGR-001 selected.
	/// </summary>
	public ScreensTests()
	{
		PlayerProfile.Initialize();
		PlayerProfile.SetCharacterId("IGR-001");
	}

	/// <summary>
	/// Invokes the button's click handler directly and synchronously, so its effects can be
	/// asserted on the very next line without stepping a frame.
	/// </summary>
	static void Tap(GameObject button)
	{
		UIEventListener.Get(button).onClick(button);
	}

	// Makes the call and runs frames until its callback has fired.
	static T Wait<T>(Action<Action<T>> call)
	{
		// The callback may fire during call itself or on a later frame; the flag covers both. When
		// RunUntil gives up, the assertion throws, so default(T) is never returned. Whatever is
		// returned is exactly the value the callback received.
		bool done = false;
		T result = default(T);
		call(r => { result = r; done = true; });
		Assert.True(SceneHost.RunUntil(() => done, MaxFrames), "no callback");
		return result;
	}

	// The player registers through the sync and opens a session.
	GameServer.PlayerRecord Online()
	{
		// The sync runs first and the session is opened after it. The username is stored in the
		// keychain between the two, taken from the profile as the sync left it. The record
		// returned is the server's own object, so later edits to it act on the server directly.
		Assert.True(Wait<bool>(cb => June.Api.BraleLiaApi.SyncData(cb)));
		GameHubManager.SetUsernameInKeyChain(PlayerProfile.Username);
		Assert.True(Wait<bool>(cb => NinjumpAPI.Init(cb)));
		return Server.World.ById(PlayerProfile.PlayerId);
	}

	// The home scene's GameManager with its music source (its prefab references are not needed here).
	static GameManager Manager()
	{
		// AudioSource is added before GameManager, so it is already on the object when
		// GameManager's Awake runs inside AddComponent. The settings test later reads this source
		// through GameManager.Instance to see whether music plays.
		GameObject go = new GameObject("GameManager");
		go.AddComponent<AudioSource>();
		return go.AddComponent<GameManager>();
	}

	// The podium scene ("WinningScreen") as its file holds it: four podium characters, four result rows.
	static GameOverScene Podium()
	{
		// The podium gets four slots, one per finisher, matching the four PodiumData entries the
		// podium test puts in the time chart. The AudioSource is where the podium's rank sound
		// clip is read from.
		GameOverScene podium = SceneHost.Attach<GameOverScene>("WinningScreen");
		podium.gameObject.AddComponent<AudioSource>();
		podium.m_PlayersAnimatedSprite = new GameObject[4];
		podium.m_PlayerResultItems = new PlayerResultItem[4];
		for (int i = 0; i < 4; i++)
		{
			podium.m_PlayersAnimatedSprite[i] = new GameObject("Podium" + i);
			podium.m_PlayersAnimatedSprite[i].AddComponent<SkeletonAnimation>();
			podium.m_PlayerResultItems[i] = SceneHost.Attach<PlayerResultItem>("Row" + i);
		}
		return podium;
	}

	// The leagues screen as its scene holds it: the row prefab, the grid, the character, the join popup's tween.
	static LeaguesScript Leagues()
	{
		// Giving the row prefab its LeagueItemPrefab script lets rows cloned into the grid be
		// found later with GetComponentInChildren. The other components are the ones the screen's
		// grid, loading label, character animation and popup tween need.
		LeaguesScript leagues = SceneHost.Attach<LeaguesScript>();
		SceneHost.Attach<LeagueItemPrefab>(leagues.m_LeagueItemPrefab);
		leagues.m_PlayersGrid.AddComponent<UIGrid>();
		leagues.m_Loading.AddComponent<UILabel>();
		leagues.m_Character.AddComponent<SkeletonAnimation>();
		leagues.m_JoinLeaguePopup.gameObject.AddComponent<TweenScale>();
		leagues.m_JoinLeaguePopup.m_WinningParticle.gameObject.AddComponent<ParticleSystemRenderer>();
		return leagues;
	}

	// The home scene's settings popup, opened by its button.
	SettingsScript Settings()
	{
		// Boot and UntilHomeTakesTaps bring the home menu up to the point where it accepts taps.
		// One step after the tap lets the popup finish opening before its script is returned.
		Boot();
		UntilHomeTakesTaps();
		Tap(m_Menu.m_SettingsButton);
		SceneHost.Step();
		return m_Menu.m_SettingsPopup.GetComponent<SettingsScript>();
	}

	[Fact]
	public void J15_SettingsTogglesSoundAndMusic_ScrollsCredits_AndOpensContactRateAndRestore()
	{
		SettingsScript settings = Settings();
		Assert.True(settings.gameObject.activeSelf);
		Tap(settings.m_CloseButton);
		Assert.False(settings.gameObject.activeSelf);
		// The back key closes the popup just as its close button does.
		Tap(m_Menu.m_SettingsButton);
		Back();
		Assert.False(settings.gameObject.activeSelf);
		Tap(m_Menu.m_SettingsButton);
		// The language popup replaces the settings popup rather than stacking on it. Back then
		// returns to settings instead of closing both.
		Tap(settings.m_LanguageButton);
		Assert.True(settings.m_LanguagePopup.activeInHierarchy);
		Assert.False(settings.gameObject.activeSelf);
		Back();
		Assert.False(settings.m_LanguagePopup.activeInHierarchy);
		Assert.True(settings.gameObject.activeSelf);

		// Each tap flips the global sound flag. The off icon's state equals the value before the
		// tap: sound on (true), tap, sound off and icon shown (true).
		bool sound = global::Settings.IsSoundFxOn;
		Tap(settings.m_SoundButton);
		Assert.Equal(!sound, global::Settings.IsSoundFxOn);
		Assert.Equal(sound, settings.m_SoundOffIcon.activeSelf);

		AudioSource music = GameManager.Instance.GetComponent<AudioSource>();
		// Music is forced on so the starting state is known. The first tap stops the GameManager's
		// source and the second starts it again.
		global::Settings.IsBackgroundMusicOn = true;
		Tap(settings.m_MusicButton);
		Assert.False(global::Settings.IsBackgroundMusicOn);
		Assert.False(music.isPlaying);
		Tap(settings.m_MusicButton);
		Assert.True(music.isPlaying);

		Tap(settings.m_CreditsButton);
		Assert.True(settings.m_CreditsPanel.activeInHierarchy && settings.m_CreditsCloseButton.activeInHierarchy);
		Assert.False(settings.gameObject.activeSelf);
		// After 60 frames the credits have scrolled upward (y above 0). The 10 frames after
		// closing leave y unchanged, so the scroll does not advance while the panel is closed.
		SceneHost.Step(60);
		float scrolled = settings.m_CreditsScroll.transform.localPosition.y;
		Assert.True(scrolled > 0);
		Tap(settings.m_CreditsCloseButton);
		SceneHost.Step(10);
		Assert.Equal(scrolled, settings.m_CreditsScroll.transform.localPosition.y);
		Assert.True(settings.gameObject.activeSelf);
		Assert.False(settings.m_CreditsPanel.activeSelf);

		// Contact and rate are counted once per tap, and nothing else is checked about them.
		int support = Etcetera.SupportRequestCount, rate = Etcetera.RateUsCount;
		Tap(settings.m_ContactUsButton);
		Tap(settings.m_RateUsButton);
		Assert.Equal(new[] { support + 1, rate + 1 }, new[] { Etcetera.SupportRequestCount, Etcetera.RateUsCount });

		// Restore only tells the player; nothing is granted without a purchase.
		Tap(settings.m_RestorePurchaseButton);
		Assert.Equal("Restore purchase completed.", Etcetera.CurrentAlert.Message);
		Assert.True(Etcetera.m_IsShowingNativePopup);
		// Pressing the alert's OK clears the native popup flag. RemoveAds stays unpurchased
		// afterwards.
		Etcetera.PressAlertButton("OK");
		Assert.False(Etcetera.m_IsShowingNativePopup);
		Assert.False(PlayerProfile.IsPurchased(June.Store.RemoveAds));
	}

	[Fact]
	public void J15_NameChangeRefusesShortBannedAndDeclinedTakenNames_ThenSavesAFreeOneOnTheServer()
	{
		SettingsScript settings = Settings();
		// This is the server's record for the current player; its Name shows whether a rename
		// reached the server. Adding "Rocket" makes that name already taken.
		GameServer.PlayerRecord me = Server.World.ById(PlayerProfile.PlayerId);
		Server.World.AddPlayer("Rocket");
		settings.ShowNameChangeTutorial();
		MaharajaTutorialPopupScript tip = settings.GetComponentInChildren<MaharajaTutorialPopupScript>();
		Assert.Equal("Change your name at any\ntime from Settings", tip.m_Message.text);
		// The name section's panel sits one depth above the tip's panel, so it draws over the tip.
		Assert.Equal(tip.m_Panel.depth + 1, settings.m_NameSection.GetComponent<UIPanel>().depth);
		// The first tap only switches to editing: the tip hides, the input appears and the button
		// reads Ok.
		Tap(settings.m_NameChangeButton);
		Assert.False(tip.gameObject.activeSelf);
		Assert.True(settings.m_PlayerInput.gameObject.activeSelf);
		Assert.Equal("Ok", settings.m_NameChangeButton.GetComponentInChildren<UILabel>().text);

		Func<string, EtceteraAlert> submit = name =>
		{
			// Alerts are cleared before each attempt so the wait below cannot be satisfied by the
			// previous attempt's alert.
			Etcetera.ClearAlerts();
			settings.m_PlayerInput.value = name;
			Tap(settings.m_NameChangeButton);
			Assert.True(SceneHost.RunUntil(() => Etcetera.CurrentAlert != null, MaxFrames));
			return Etcetera.CurrentAlert;
		};
		// "Al" (2 characters) fails the length rule. "admin7" is refused as banned. "Rocket" is
		// taken, and the player is offered Rocket#1.
		Assert.Equal("Name must be more than 3 characters!", submit("Al").Message);
		EtceteraAlert banned = submit("admin7");
		Assert.Equal(new[] { "Banned Name", "This name is not allowed." }, new[] { banned.Title, banned.Message });
		Assert.StartsWith("Rocket is already taken. You will be called Rocket#1.", submit("Rocket").Message);
		// Answering No to the Rocket#1 offer leaves the server name untouched even after 30 more
		// frames.
		Etcetera.PressAlertButton("No");
		SceneHost.Step(30);
		Assert.NotEqual("Rocket", me.Name);

		// A free name is saved on the server record. The label shows the profile's full name,
		// which begins with the chosen name.
		Assert.Equal("Name changed successfully!", submit("Shadow").Message);
		Assert.Equal("Shadow", me.Name);
		Assert.Equal(PlayerProfile.FullName, settings.m_PlayerName.text);
		Assert.StartsWith("Shadow", settings.m_PlayerName.text);
		Assert.False(settings.m_Loading.activeSelf);
	}

	[Fact]
	public void J32_PodiumShowsTheFinishOrderThenItsButtons_AndHomeGoesBackToTheMenu()
	{
		GameManager gm = Manager();
		Scenes.AssetManager();
		Tutorial.IsComplete = true;
		gm.m_GameMode = GameMode.SinglePlayer;
		gm.m_RaceType = "p";
		gm.m_CurrentGamePlayLevelNumber = 1;
		string[] atlases = { "Dash", "Runner", "Leap", "Blaze" };
		for (int i = 0; i < 4; i++)
			gm.m_TimeChart.Add(new PodiumData { m_sPlayerTag = i == 1 ? "Player" : "AI", m_iFinishedPosition = i + 1, m_fFinishedTime = 30 + i,
				m_PlayerInfo = new PlayerInfo { m_sCharacterAtlas = atlases[i], m_sPlayerName = "P" + i, m_sUserName = "p" + i } });
		GameOverScene podium = null;
		// The builder runs when ChangeScene loads "WinningScreen", so podium stays null until the
		// scene is actually entered.
		SceneHost.RegisterSceneBuilder(scene => { if (scene == "WinningScreen") podium = Podium(); });

		SceneManager.ChangeScene("WinningScreen");
		Assert.True(SceneHost.RunUntil(() => podium != null, 10));
		// One frame in, the home button is still hidden; it appears only after the finish order
		// has been shown.
		SceneHost.Step();
		Assert.False(podium.m_HomeButton.activeSelf);
		Assert.True(SceneHost.RunUntil(() => podium.m_HomeButton.activeSelf, MaxFrames));
		// Row 2 is the third finisher: name "P2", and time 32 shown as "32".
		Assert.Equal(new[] { "P2", "32" }, new[] { podium.m_PlayerResultItems[2].m_PlayerName.text, podium.m_PlayerResultItems[2].m_PlayerTime.text });
		Assert.True(podium.m_MultiplayerReplayButton.activeSelf);
		// The second-rank sound is used because the "Player" entry finished in position 2.
		Assert.Same(podium.m_Rank2Sound, podium.GetComponent<AudioSource>().clip);
		Assert.Equal("Front", podium.m_PlayersAnimatedSprite[3].GetComponent<SkeletonAnimation>().state.GetCurrent(0).Animation.Name);

		// Home leaves the podium for MainMenu and puts the manager back in the menu state.
		Tap(podium.m_HomeButton);
		Assert.Equal("MainMenu", SceneManager.CurrentScene);
		Assert.Equal(GameState.Menu, gm.m_GameState);
	}

	[Fact]
	public void J32_CallToActionFromTheServer_InvitesToALeagueThenShowsTheRankInIt()
	{
		Online();
		RaceEndCallToActionPrefab widget = SceneHost.Attach<RaceEndCallToActionPrefab>();
		// Before the player is in any league, the call to action is a join invitation: a banner
		// icon, with no profile or rank shown.
		widget.PopulateLeague(Wait<RaceCallToAction>(cb => NinjumpAPI.RaceGetCallToAction(20, 3, cb)));
		Assert.Equal(new[] { "Join a League", "league_banner" }, new[] { widget.m_PlayerName.text, widget.m_ProfileIcon.spriteName });
		Assert.False(widget.m_PlayerProfile.activeSelf || widget.m_RankBG.gameObject.activeSelf);

		// After a league is created, a fresh widget filled from a second call shows the player's
		// rank, league tier and medals, with no more button.
		Wait<League>(cb => NinjumpAPI.CreateLeague(cb));
		widget = SceneHost.Attach<RaceEndCallToActionPrefab>();
		widget.PopulateLeague(Wait<RaceCallToAction>(cb => NinjumpAPI.RaceGetCallToAction(20, 3, cb)));
		Assert.Equal(new[] { "#1", "bronze", "3 medals won in this league" }, new[] { widget.m_Rank.text, widget.m_LeagueIcon.spriteName, widget.m_Message.text });
		Assert.False(widget.m_MoreButton.activeSelf);
	}

	[Fact]
	public void J32_PodiumWidgets_CardUnlockShowsTheWonCard_SenseiMoves_WaitingPopoverTimesOut()
	{
		GameManager gm = Manager();
		Scenes.AssetManager();
		// The cards' art is not among the project's resources: the won card's texture is a blank of its name.
		AssetManager.Instance.m_Cards.Add(new Texture2D(4, 4) { name = "card_shuriken" });
		// The unlocked list and the gift share IGA-001. The gift's count of 3 and its title are
		// what the card shows, with its texture found by name in m_Cards.
		gm.m_RaceEndUnlockedItems = new List<string> { "IGR-002", "IGA-001" };
		gm.m_RaceEndGifts = new List<KeyValuePair<string, int>> { new KeyValuePair<string, int>("IGA-001", 3) };
		SingleCardUnlockScript unlock = SceneHost.Attach<SingleCardUnlockScript>();
		unlock.m_SingleCardUnlockContent.AddComponent<TweenScale>();
		SceneHost.Step();
		unlock.Show();
		Assert.Equal("card_shuriken", unlock.m_SCCard.mainTexture.name);
		Assert.Equal(new[] { "3", "Laddoo" }, new[] { unlock.m_SCCount.text, unlock.m_SCTitle.text });
		Tap(unlock.m_OkButton);
		Assert.False(unlock.gameObject.activeSelf);

		SenseiTutorialScript sensei = SceneHost.Attach<SenseiTutorialScript>();
		// ResetPosition turns the arrow to 180 degrees. After SetPositionForAddFriends, 40 frames
		// bring the sensei to the tween's y of 120 and the arrow back to no rotation.
		sensei.m_SenseiTween.to = new Vector3(0f, 120f, 0f);
		sensei.ResetPosition();
		Assert.Equal(180f, sensei.m_Arrow.transform.localRotation.eulerAngles.z, 3);
		sensei.SetPositionForAddFriends();
		SceneHost.Step(40);
		Assert.Equal(120f, sensei.m_SenseiTween.transform.localPosition.y);
		Assert.Equal(Quaternion.identity, sensei.m_Arrow.transform.localRotation);

		WaitingPopoverScript waiting = SceneHost.Attach<WaitingPopoverScript>();
		// If frames run at the 30 per second the FPS test reads, 20 frames are about 0.67 s, so
		// the popover is still up. The 1 s timeout falls near frame 30, inside the next 20-frame
		// window.
		waiting.Show("Loading...", 1f);
		Assert.Equal("Loading...", waiting.m_WaitingMessage.text);
		SceneHost.Step(20);
		Assert.True(waiting.gameObject.activeSelf);
		Assert.True(SceneHost.RunUntil(() => !waiting.gameObject.activeSelf, 20));
		// Without a timeout the popover stays open, here for at least 60 frames.
		waiting.Show("Loading...");
		SceneHost.Step(60);
		Assert.True(waiting.gameObject.activeSelf);
	}

	// J33: a player shown under a display name other than the username; a tap on the row selects
	// it and shows its stats, and once the league is shown the back key leaves the screen.
	[Fact]
	public void J33_LeaguesScreenFindsNoLeague_JoinsOne_AndListsItsPlayers()
	{
		GameServer.PlayerRecord me = Online();
		me.DisplayName = "Shadow";
		Manager();
		Scenes.AssetManager();
		LeaguesScript leagues = Leagues();
		// With no league on the server, opening the screen raises "League not found". Its first
		// button leads to a joined league and the players panel.
		Assert.True(SceneHost.RunUntil(() => Etcetera.CurrentAlert != null, MaxFrames));
		Assert.Equal("League not found", Etcetera.CurrentAlert.Title);
		Etcetera.PressAlertButton(Etcetera.CurrentAlert.Buttons[0]);
		Assert.True(SceneHost.RunUntil(() => leagues.m_PlayersPanel.gameObject.activeSelf, MaxFrames));
		SceneHost.Step();
		// The client's league is the one the server recorded for the player. Being new, its time
		// left still starts at 2 days 23 hours.
		Assert.Equal(me.LeagueId, NinjumpAPI.League.Id);
		Assert.Equal("Bronze League", leagues.m_MainTitle.text);
		Assert.StartsWith("2d : 23h", leagues.m_TimeLeft.text);
		LeagueItemPrefab row = leagues.m_PlayersGrid.GetComponentInChildren<LeagueItemPrefab>();
		// The player's own row ranks 1, uses the selected green background and shows 10 as
		// rewards.
		Assert.Equal(new[] { "1", "Green_Selected", "10" }, new[] { row.m_Rank.text, row.m_BG.spriteName, row.m_Rewards.text });
		Assert.Equal("Front", leagues.m_Character.GetComponent<SkeletonAnimation>().state.GetCurrent(0).Animation.Name);

		// The icon and races label are cleared first so that only the tap can set them again. The
		// races count comes from the server record.
		row.m_SelectedIcon.SetActive(false);
		leagues.m_Races.text = string.Empty;
		Tap(row.gameObject);
		Assert.True(row.m_SelectedIcon.activeSelf);
		Assert.Equal(me.Races.ToString(), leagues.m_Races.text);
		// Back hides the loading panel and makes no further create-league attempt.
		int tries = GameManager.Instance.CreateLeagueTries;
		Back();
		Assert.False(leagues.m_LoadingPanel.activeSelf);
		Assert.Equal(tries, GameManager.Instance.CreateLeagueTries);
	}

	[Fact]
	public void League_HasExpired_ShowsTheResultAndPromotion_ThenJoiningMovesUpALeague()
	{
		Online();
		Manager();
		Scenes.AssetManager();
		Wait<League>(cb => NinjumpAPI.CreateLeague(cb));
		// Moving the server clock a full league length plus 60 s past creation makes the active
		// league report HasExpired.
		Server.World.ClockShift = GameServer.World.LeagueSeconds + 60;
		Assert.True(Wait<League>(cb => NinjumpAPI.GetActiveLeague(cb)).HasExpired);

		LeaguesScript leagues = Leagues();
		// On its first frame the screen shows the expired league's result and the promotion popup
		// in place of the players panel.
		SceneHost.Step();
		JoinLeaguePopup popup = leagues.m_JoinLeaguePopup;
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal(new[] { "You Ranked #1", "You're promoted!!", "Silver League" }, new[] { popup.m_Rank.text, popup.m_WonStatus.text, popup.m_NextLeagueTitle.text });
		Assert.False(leagues.m_PlayersPanel.gameObject.activeSelf);

		// Joining waits until the client's league is the silver one; the popup then closes and the
		// players panel returns.
		Tap(popup.m_JoinButton);
		Assert.True(SceneHost.RunUntil(() => "silver" == NinjumpAPI.League.Type, MaxFrames));
		Assert.False(popup.gameObject.activeSelf);
		Assert.True(leagues.m_PlayersPanel.gameObject.activeSelf);
	}

	// The hourly bonus popup of the home scene, opened as the menu opens it.
	static HourlyBonusScript HourlyBonus()
	{
		// The done button appears only once the bonus state is known, so callers get a popup
		// already showing either the reward or the timer.
		HourlyBonusScript bonus = SceneHost.Attach<HourlyBonusScript>();
		bonus.InitHourlyBonus();
		Assert.True(SceneHost.RunUntil(() => bonus.m_DoneButton.activeSelf, MaxFrames));
		return bonus;
	}

	[Fact]
	public void J34_HourlyBonusIsCollectedOnce_ThenCountsDownToTheNext()
	{
		GameServer.PlayerRecord me = Online();
		// A new player can collect at once. Collecting adds 50 coins on both server and client and
		// switches the popup to the countdown.
		int coins = me.Coins;
		HourlyBonusScript bonus = HourlyBonus();
		Assert.True(bonus.m_RewardContent.activeSelf);
		Assert.Equal(new[] { "YOU WON 50 COINS", "COLLECT" }, new[] { bonus.m_RewardText.text, bonus.m_DoneButtonText.text });

		Tap(bonus.m_DoneButton);
		Assert.True(SceneHost.RunUntil(() => bonus.m_TimerContent.activeSelf, MaxFrames));
		Assert.Equal(new[] { coins + 50, coins + 50 }, new[] { me.Coins, PlayerProfile.Coins });
		SceneHost.Step();
		// One frame after collecting, the countdown to the next bonus starts within the 59th
		// minute.
		Assert.StartsWith("59m ", bonus.m_TimerText.text);
		// In timer mode the done button closes the popup and grants nothing more.
		Tap(bonus.m_DoneButton);
		Assert.False(bonus.m_HourlyBonusPopup.activeSelf);
		Assert.Equal(coins + 50, me.Coins);
	}

	[Fact]
	public void HourlyReward_CanClaimOnlyAfterAnHour_AndAClaimTheServerRefusesOnlyClosesThePopup()
	{
		GameServer.PlayerRecord me = Online();
		// Claiming through the API before the popup opens makes it start on the timer.
		Assert.True(Wait<bool>(cb => NinjumpAPI.ClaimHourlyReward(cb)));
		HourlyBonusScript bonus = HourlyBonus();
		Assert.False(NinjumpAPI.HourlyReward.CanClaim);
		Assert.True(bonus.m_TimerContent.activeSelf);

		// An hour later on the server's clock the countdown turns into the reward by itself.
		Server.World.ClockShift = 3601;
		// 3601 s is one hour and one second. The open popup switches to the reward within 5 frames
		// without any tap.
		Assert.True(Wait<HourlyReward>(cb => NinjumpAPI.GetHourlyReward(cb)).CanClaim);
		Assert.True(SceneHost.RunUntil(() => bonus.m_RewardContent.activeSelf, 5));

		// Claimed meanwhile on another device: the server refuses, nothing is added.
		me.HourlyClaimed = Server.World.Now;
		int coins = me.Coins;
		Tap(bonus.m_DoneButton);
		// On refusal the button turns to DONE and the coins stay as they were. The next tap just
		// closes the popup.
		Assert.True(SceneHost.RunUntil(() => bonus.m_DoneButtonText.text == "DONE", MaxFrames));
		Assert.Equal(coins, me.Coins);
		Tap(bonus.m_DoneButton);
		Assert.False(bonus.m_HourlyBonusPopup.activeSelf);
	}

	// The gem store scene: its HUD bar with the avatar, name and buttons, the list's grid and row prefab.
	static StoreInAppItemsScene GemStore()
	{
		// Set before the store is built so the HUD can be seen to replace it: the add button later
		// leaves it as "Map".
		SceneManager.SceneAttributes["viaScene"] = "MainMenu";
		StoreInAppItemsScene store = SceneHost.Attach<StoreInAppItemsScene>("Store");
		store.gameObject.AddComponent<AudioSource>();
		HudBarScript hud = store.m_Hud;
		// The HUD's widget list holds the coin, trophy and gem widgets, in that order.
		hud.m_HudWidgets = new List<GameObject> { hud.m_CoindHud, hud.m_TropyHud, hud.m_GemsHud };
		hud.m_PlayerName.AddComponent<UILabel>();
		hud.m_PlayerAvatar.AddComponent<UISprite>();
		hud.m_BackButton.AddComponent<UISprite>();
		hud.m_AddButton.AddComponent<UISprite>();
		hud.gameObject.SetActive(true);
		store.m_ItemsDragablePanel.m_MainGrid.gameObject.AddComponent<UIGrid>();
		store.m_ItemsDragablePanel.gameObject.SetActive(true);
		SceneHost.Attach<StoreUIInAppItemDetails>(store.m_InAppItemPrefab);
		// Rows cloned from the prefab get a click listener through this flag, which lets Tap press
		// a pack.
		store.m_InAppItemPrefab.AddComponent<JuneDragablePanelContent>().m_bAddUIEventListener = true;
		// Five frames let the store fill its grid from June.Store before the checks.
		SceneHost.Step(5);
		return store;
	}

	[Fact]
	public void J35_GemStoreListsThePacks_ItsConfirmShowsSuccessButGrantsNothing_AndTheHudFollowsTheProfile()
	{
		StoreInAppItemsScene store = GemStore();
		Transform grid = store.m_ItemsDragablePanel.m_MainGrid;
		// One grid row per store item; rows are found by the item's name, such as "coins_1800".
		Assert.Equal(June.Store.Instance.Items.Count, grid.childCount);
		Assert.Equal(new[] { PlayerProfile.Coins.ToString(), "Runner" }, new[] { store.m_Hud.m_CoinsCount.text, store.m_Hud.m_PlayerAvatar.GetComponent<UISprite>().spriteName });

		GameObject pack = grid.Find("coins_1800").gameObject;
		Tap(pack);
		SceneHost.Step();
		Assert.StartsWith("Purchase 1800 Gems for", store.m_Popup.m_Message.text);
		Tap(store.m_Popup.m_CancelButton);
		Assert.False(store.m_Popup.gameObject.activeSelf);

		int jades = PlayerProfile.Jades;
		Tap(pack);
		// Confirming shows the success popup but leaves the jades unchanged: no purchase is made.
		Tap(store.m_Popup.m_OkButton);
		Assert.True(store.m_PurchaseSuccessPopup.activeSelf);
		Assert.Equal("Congratulations! You successfully purchased 1800 gems!", store.m_SuccessMessageLabel.text);
		Assert.Equal(jades, PlayerProfile.Jades);
		Tap(store.m_SuccessPopupButton);
		Assert.False(store.m_PurchaseSuccessPopup.activeSelf);

		// After the profile changes, a "REFRESH_HUD" broadcast is what carries the new coin count
		// into the HUD label.
		PlayerProfile.UpdateCoins(40);
		Messenger.Broadcast("REFRESH_HUD", "");
		Assert.Equal(PlayerProfile.Coins.ToString(), store.m_Hud.m_CoinsCount.text);
		// The add button moves to the Lobby scene and overwrites viaScene with "Map".
		Tap(store.m_Hud.m_AddButton);
		Assert.Equal(new object[] { "Lobby", "Map" }, new[] { SceneManager.CurrentScene, SceneManager.SceneAttributes["viaScene"] });
	}

	// The home scene's offer box with its composed card (which, unlike the store's, has no store to go to).
	static HomeSpecialOffer HomeOffer()
	{
		Scenes.AssetManager();
		HomeSpecialOffer home = SceneHost.Attach<HomeSpecialOffer>();
		SceneHost.Attach<ComposableOfferScript>(home.m_SpecialOfferComposableContent).m_TargetStore = null;
		SceneHost.Step();
		return home;
	}

	[Fact]
	public void J36_HomeOfferFromTheServerFillsTheBox_AndCountsDownItsWeek()
	{
		Online();
		TimeLimitedOffer offer = Wait<TimeLimitedOffer>(cb => NinjumpAPI.GetOfferForHome(cb));
		HomeSpecialOffer home = HomeOffer();
		// Populate fills the box from the server's offer and makes it the current offer. With two
		// items, the third slot stays hidden.
		home.Populate(offer);
		SceneHost.Step();
		ComposableOfferScript card = home.m_SpecialOfferComposableContent.GetComponent<ComposableOfferScript>();
		Assert.Equal(new[] { "Starter Pack", "$0.99", "70% OFF", "Blaze", "30 Jade" },
			new[] { home.m_Title.text, home.m_SpecialOfferPrice.text, card.m_SpecialOfferDiscount.text, card.m_SpecialOfferItem1Text.text, card.m_SpecialOfferItem2Text.text });
		Assert.True(home.m_SpecialOfferCharacterPanel.activeSelf && card.m_SpecialOfferTimePanel.activeSelf && !card.m_SpecialOfferItem3.activeSelf);
		Assert.StartsWith("59m ", card.m_SpecialOfferTime.text);
		Assert.Equal(offer.Id, TimeLimitedOffer.CurrentOffer.Id);
	}

	[Fact]
	public void OfferExpiry_HomeBoxShowsTimeOver_TheStoreCardAlertsOnceAndHides()
	{
		Online();
		TimeLimitedOffer offer = Wait<TimeLimitedOffer>(cb => NinjumpAPI.GetOfferForHome(cb));
		// The seen list is emptied first, so this test starts with no offer recorded in it.
		LocalStorage.Instance.SetString("offer_seen_array", string.Empty);
		// Eight days back is past the offer's week, so both cards treat it as expired.
		offer.SetOfferTimestamp(DateTime.Now.AddDays(-8));
		HomeSpecialOffer home = HomeOffer();
		home.Populate(offer);
		SceneHost.Step(3);
		// The home box, which has no target store, only shows "Time Over" and raises no alert.
		Assert.Equal("Time Over", home.m_SpecialOfferComposableContent.GetComponent<ComposableOfferScript>().m_SpecialOfferTime.text);
		Assert.Null(Etcetera.CurrentAlert);

		ComposableOfferScript storeCard = SceneHost.Attach<ComposableOfferScript>();
		storeCard.m_TargetStore = SceneHost.Attach<StoreScene>("Store", false);
		SceneHost.Step();
		// A card with a target store alerts on expiry. After Ok the alert is gone and the card
		// hides itself.
		storeCard.Compose(offer);
		SceneHost.Step(3);
		Assert.Equal("Offer - 'Starter Pack' has expired!", Etcetera.CurrentAlert.Message);
		Etcetera.PressAlertButton("Ok");
		Assert.Null(Etcetera.CurrentAlert);
		Assert.False(storeCard.gameObject.activeSelf);
	}

	[Fact]
	public void J37_CharacterTrialFromTheServerIsTakenOnce()
	{
		Online();
		Character dash = CharacterManager.GetCharacterById("IGR-002");
		Assert.NotNull(Wait<Dictionary<string, DeviceSetting>>(cb => NinjumpAPI.GetDeviceSettings(cb)));
		// This call takes no callback, so ten frames are stepped for its result. The device
		// settings are fetched before it.
		NinjumpAPI.GetCharacterTrialInfo();
		SceneHost.Step(10);
		Assert.True(dash.IsTrialAvailable);

		// The first trial update succeeds and closes Dash's trial; a second request is refused.
		Assert.True(Wait<bool>(cb => NinjumpAPI.UpdateTrialCharacter(dash.Id, cb)));
		Assert.False(dash.IsTrialAvailable);
		Assert.False(Wait<bool>(cb => NinjumpAPI.UpdateTrialCharacter(dash.Id, cb)));
	}

	[Fact]
	public void CharacterTrial_AnOfferOnTheCharacterKeepsItsTrialOpen()
	{
		Online();
		Character blaze = CharacterManager.GetCharacterById("IGR-005");
		Assert.NotNull(Wait<Dictionary<string, DeviceSetting>>(cb => NinjumpAPI.GetDeviceSettings(cb)));
		Assert.True(Wait<bool>(cb => NinjumpAPI.GetCharacterTrialOffers(cb)));
		Assert.True(Wait<bool>(cb => NinjumpAPI.GetCharacterTrialPurchaseOffers(cb)));
		// Blaze carries purchase offer OFR-001. With it, the trial stays available after an update
		// and a second update is still accepted.
		Assert.Equal("OFR-001", CharacterTrial.GetPurchaseOfferId(blaze.Id));
		Assert.True(Wait<bool>(cb => NinjumpAPI.UpdateTrialCharacter(blaze.Id, cb)));
		Assert.True(blaze.IsTrialAvailable);
		Assert.True(Wait<bool>(cb => NinjumpAPI.UpdateTrialCharacter(blaze.Id, cb)));
	}

	[Fact]
	public void J38_GameManagerStartsTheLicenceCheck_AndItsRefusalReachesOnError()
	{
		string error = null;
		bool licensed = false;
		Action<string> onError = e => error = e;
		Action onSuccess = () => licensed = true;
		// Handlers are attached before the manager exists, so the check it starts cannot be
		// missed. They are removed in finally so these static events hold no closure into later
		// tests.
		LordaRio.License.OnError += onError;
		LordaRio.License.OnSuccess += onSuccess;
		try
		{
			Manager();
			Assert.True(SceneHost.RunUntil(() => error != null, MaxFrames));
		}
		finally
		{
			LordaRio.License.OnError -= onError;
			LordaRio.License.OnSuccess -= onSuccess;
		}
		// The check ends with the NOT_LICENSED error and never reports success.
		Assert.Equal(LordaRio.Plugin.NOT_LICENSED, error);
		Assert.False(licensed);
	}

	[Fact]
	public void J39_DatabaseKeepsSettingsAndRecordsInItsSqliteFile_ButCannotMigrateWithoutItsSchema()
	{
		// June.Database takes its file's path once a process, at its first use: only this test uses it.
		Assert.True(June.Database.SetSettingsValue("player", "O'Neil"));
		Assert.True(June.Database.SetSettingsValue("player", "Rocket"));
		Assert.Equal("Rocket", June.Database.GetSettingsValue("player"));
		Assert.Null(June.Database.GetSettingsValue("missing"));
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "NJDash.db")));

		June.Database.ExecuteNonQuery("CREATE TABLE scores (id INTEGER PRIMARY KEY, name VARCHAR, best REAL)");
		// On a new table, INTEGER PRIMARY KEY gives the two rows ids 1 and 2. Id 7 does not exist,
		// so its update reports false.
		June.Database.ExecuteNonQuery("INSERT INTO scores (name, best) VALUES ('Dash', 12.5), ('Leap', 14)");
		Assert.True(June.Database.CheckIfTableExists("scores"));
		Assert.Equal(2, June.Database.GetReocrdCount("scores"));
		Assert.True(June.Database.UpdateRecord("scores", "best", "9.5", 2));
		Assert.False(June.Database.UpdateRecord("scores", "best", "9.5", 7));
		// REAL columns read back as double, so record 2's best compares with 9.5.
		Assert.Equal(9.5, June.Database.GetRecordById("scores", 2, table => (double)table.Rows[0]["best"]));
		Assert.True(June.Database.DeleteRecord("scores", 1));
		Assert.Equal(new object[] { "Leap" }, June.Database.GetAllRecords("scores").Rows.ConvertAll(row => row["name"]).ToArray());

		// With no schema to read, the database is not up to date, cannot migrate, and reports
		// version 0.
		Assert.False(June.Database.IsSchemaUpToDate());
		Assert.False(June.Database.MigrateSchemaToLatest());
		Assert.Equal(0f, June.Database.GetCurrentSchemaVersion());
	}

	[Fact]
	public void J40_CrossPromoPlaysToItsCloseButton_UpdateNotesFitTheMenu_CaptureShowsTheSavedShot()
	{
		MathVsAliesAdScript promo = SceneHost.Attach<MathVsAliesAdScript>();
		SceneHost.Step();
		Assert.False(promo.m_CloseButton.activeSelf);
		// The close button shows only after the promo has played.
		Assert.True(SceneHost.RunUntil(() => promo.m_CloseButton.activeSelf, MaxFrames));
		Assert.True(promo.m_Bheem.activeSelf && promo.m_sprt_Friends.spriteName == "Aliens_Characters");
		// The promo button opens a URL, which is read back from Application.LastOpenedURL.
		Tap(promo.m_MathVsAlieButton);
		Assert.Contains("com.example.cbmath", Application.LastOpenedURL);
		Tap(promo.m_CloseButton);
		// Closing hides the promo and brings up the bubble ad button in its place.
		Assert.True(!promo.gameObject.activeSelf && promo.m_BubbleAdButton.activeSelf);

		UpdateNotesScript notes = SceneHost.Attach<UpdateNotesScript>();
		// The notes take their height from the target background's width: 1024 gives 576.
		notes.m_Target.m_BackgroundTexture.width = 1024;
		SceneHost.Step();
		Assert.Equal(576, notes.m_Notes.height);
		Tap(notes.m_UpdateNotesOkButton);
		Assert.False(notes.gameObject.activeSelf);

		CaptureScreen capture = SceneHost.Attach<CaptureScreen>();
		capture.gameObject.AddComponent<UITexture>();
		capture.m_RT.width = 64;
		capture.m_RT.height = 32;
		// Two inactive children; the capture waits until the second is switched on.
		for (int i = 0; i < 2; i++)
		{
			GameObject child = new GameObject("Shot" + i);
			child.transform.parent = capture.transform;
			child.SetActive(false);
		}
		Assert.True(SceneHost.RunUntil(() => capture.transform.GetChild(1).gameObject.activeSelf, MaxFrames));
		// The shown texture's height matches the 32-pixel render texture, and the shot is also
		// saved as a png.
		Assert.Equal(32, capture.GetComponent<UITexture>().mainTexture.height);
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "njdashwin.png")));
	}

	[Fact]
	public void J40_SmallWidgets_LanguagePanelSlides_FpsIsCounted_QuadBuilt()
	{
		LocalisationHandler language = SceneHost.Attach<LocalisationHandler>();
		language.ShowPanel();
		Assert.True(language.popupPanel.activeSelf);
		// HidePanel deactivates the panel only after a delay, so the test waits for it. A panel
		// shown again stays up for 60 frames.
		language.HidePanel();
		Assert.True(SceneHost.RunUntil(() => !language.popupPanel.activeSelf, MaxFrames));
		language.ShowPanel();
		SceneHost.Step(60);
		Assert.True(language.popupPanel.activeSelf);

		HUDFPS fps = SceneHost.Attach<HUDFPS>();
		// After 20 frames the counter shows 30 frames per second to two decimals.
		SceneHost.Step(20);
		Assert.Equal("30.00 FPS", fps.m_FPSLabel.text);

		GameObject quad = new GameObject("Quad");
		quad.AddComponent<MeshFilter>();
		quad.AddComponent<SharedTest>();
		SceneHost.Step();
		Mesh mesh = quad.GetComponent<MeshFilter>().mesh;
		// SharedTest builds a quad on the MeshFilter: corner 3 has uv (10, 1), and the two
		// triangles (0, 1, 2) and (2, 1, 3) share the edge from 1 to 2.
		Assert.Equal(new Vector2(10f, 1f), mesh.uv[3]);
		Assert.Equal(new[] { 0, 1, 2, 2, 1, 3 }, mesh.triangles);
	}
}
