/*
 * Drives the game from a cold Boot through its start paths and checks what each leaves in the
 * saved profile, the server's player list and the home screen. Tests steer a start by writing or
 * editing the LocalStorage file before Boot. They then advance frames with SceneHost.Step or
 * RunUntil until the awaited state shows, and MaxFrames caps every wait so a state that never
 * comes fails its assert instead of hanging. Folder, Server, m_Menu, Boot, Back and
 * UntilHomeTakesTaps come from GameRun, and m_Menu is only usable after Boot.
 */
using System;
using System.IO;
using June;
using June.Api;
using UnityEngine;
using Xunit;

// J1 boot, J2 GameManager, J9 home screen, J11 first-time popup, J12 daily rewards, J17 quit: the game started as
// example/Program.cs starts it (SplashScript, then the scenes of example/Scenes.cs).
public class StartTests : GameRun
{
	/// <summary>
	/// Frame cap for each RunUntil; when it runs out, RunUntil returns false and the Assert.True
	/// around it fails.
	/// </summary>
	const int MaxFrames = 600;

	// A touch on the object, as NGUI delivers it.
	static void Tap(GameObject go)
	{
		// With DontRequireReceiver, a tap on an object that has no OnClick receiver is dropped
		// without an error, so an early tap can simply have no effect.
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Looked up again on every read, so it follows the m_Menu of the current Boot.
	/// </summary>
	FirstTimeCharacterPopupScript FirstTimePopup
	{
		get { return m_Menu.m_FirstTimeCharacterPopup.GetComponent<FirstTimeCharacterPopupScript>(); }
	}

	// The tap on the first-time popup, once it takes taps (1 s after it shows).
	void TapFirstTimePopup()
	{
		// The tap counts only once the overlay's UIEventListener holds an onClick delegate; a tap
		// made before that is lost, as J11's first tap shows.
		Assert.True(SceneHost.RunUntil(() => UIEventListener.Get(FirstTimePopup.m_BackgroundOverlay).onClick != null, MaxFrames));
		Tap(FirstTimePopup.m_BackgroundOverlay);
	}

	// A profile written by an earlier install, sealed with its hash.
	static void WriteProfile(Action<LocalStorage> more)
	{
		// Starts from the default profile, so only IGR-001 and the caller's keys differ from a
		// fresh one.
		PlayerProfile.Initialize();
		LocalStorage.Instance.SetString("current_character", "IGR-001");
		more(LocalStorage.Instance);
		// Seals the file with its hash so the next Boot reads it as a valid earlier install; tests
		// that tamper edit the file after this, so the hash no longer matches.
		LocalStorage.Instance.SaveWithHash();
	}

	string StorageFile
	{
		// Tests edit this file as raw JSON text, so each Replace must match the exact serialized
		// form, such as "coins":10 with no spaces.
		get { return Path.Combine(Folder, "LocalStorage.json"); }
	}

	[Fact]
	public void J1_FirstStartCreatesTheProfileRegistersAndShowsTheFirstTimePopup_ASecondStartKeepsIt()
	{
		Boot();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal("IGR-001", PlayerProfile.CurrentCharacterId);
		Assert.True(PlayerProfile.IsPurchased("IGR-001"));
		Assert.Equal(0, PlayerProfile.Coins);
		Assert.Equal("2.3", LocalStorage.Instance.GetString("current_app_version"));
		Assert.True(m_Menu.m_FirstTimeCharacterPopup.activeInHierarchy);
		Assert.False(m_Menu.m_DailyRewardsPopup.gameObject.activeInHierarchy);
		// Registration finishes only when the server's sync reply arrives, so PlayerId stays empty
		// for some frames after Boot.
		Assert.True(SceneHost.RunUntil(() => !string.IsNullOrEmpty(PlayerProfile.PlayerId), MaxFrames));
		Assert.Contains(Server.World.Players, p => p.Id == PlayerProfile.PlayerId);
		string player = PlayerProfile.PlayerId;
		int installed = LocalStorage.Instance.GetInt("installed_date");
		SceneHost.Quit();

		// The second Boot must read back the same player id and installed_date, so the profile has
		// to survive the quit.
		Boot();
		Assert.Equal(player, PlayerProfile.PlayerId);
		Assert.Equal(installed, LocalStorage.Instance.GetInt("installed_date"));
		Assert.Equal("IGR-001", PlayerProfile.CurrentCharacterId);
		Assert.False(m_Menu.m_FirstTimeCharacterPopup.activeInHierarchy);
		Assert.True(m_Menu.m_DailyRewardsPopup.gameObject.activeInHierarchy);
		SceneHost.Step(30);
	}

	[Fact]
	public void J1_TamperedProfileOfAVersion13InstallIsWipedAtStart()
	{
		// Sealed with 10 coins, then edited to 99999 without resealing, so the stored hash no
		// longer matches the content.
		WriteProfile(storage => storage.SetInt("coins", 10));
		File.WriteAllText(StorageFile, File.ReadAllText(StorageFile).Replace("\"coins\":10", "\"coins\":99999"));

		Boot();
		// The mismatch wipes the profile: coins return to 0, the first-time popup shows again, and
		// the new profile validates.
		Assert.Equal(0, PlayerProfile.Coins);
		Assert.True(m_Menu.m_FirstTimeCharacterPopup.activeInHierarchy);
		Assert.True(LocalStorage.Instance.ValidateStorage());
	}

	[Fact]
	public void J1_UnsealedProfileOfAnOlderInstallIsKeptAndSealed()
	{
		// Version 1.2 with no hash file and no is_updated key looks like an install made before
		// profiles were sealed.
		WriteProfile(storage => { storage.SetInt("coins", 10); storage.SetString("current_app_version", "1.2"); });
		File.Delete(Path.Combine(Folder, "LocalStorage.hash"));
		// The removed text includes the trailing comma so the JSON stays valid; it only matches
		// while is_updated is not the last key.
		File.WriteAllText(StorageFile, File.ReadAllText(StorageFile).Replace("\"is_updated\":1,", ""));

		Boot();
		Assert.Equal(10, PlayerProfile.Coins);
		// Boot keeps the coins, sets is_updated to 1 and seals the file, so validation passes.
		Assert.Equal(1, LocalStorage.Instance.GetInt("is_updated"));
		Assert.True(LocalStorage.Instance.ValidateStorage());
		Assert.False(m_Menu.m_FirstTimeCharacterPopup.activeInHierarchy);
	}

	[Fact]
	public void J2_PauseSealsTheProfile_ResumeWithATamperedFileRestoresDefaults_BackKeyGoesToTheMenu()
	{
		Boot();
		Assert.True(SceneHost.RunUntil(() => !string.IsNullOrEmpty(PlayerProfile.PlayerId), MaxFrames));
		// Back closes the first-time popup and the daily reward popup follows.
		Back();
		Assert.False(m_Menu.m_FirstTimeCharacterPopup.activeInHierarchy);
		Assert.True(m_Menu.m_DailyRewardsPopup.gameObject.activeInHierarchy);

		// Pausing writes the profile with its hash, which the validation and the file text
		// confirm.
		SceneHost.Pause(true);
		Assert.True(LocalStorage.Instance.ValidateStorage());
		Assert.Contains("\"current_character\":\"IGR-001\"", File.ReadAllText(StorageFile));
		// Adds IGR-007 to the unlocked items without resealing, so resuming finds a hash mismatch.
		File.WriteAllText(StorageFile, File.ReadAllText(StorageFile).Replace("\"unlocked_items\":[\"IGR-001\"]", "\"unlocked_items\":[\"IGR-001\",\"IGR-007\"]"));
		SceneHost.Pause(false);
		// On resume the tampered profile is replaced by defaults: current_character is gone and
		// the storage validates again.
		Assert.False(LocalStorage.Instance.HasKey("current_character"));
		Assert.True(LocalStorage.Instance.ValidateStorage());
	}

	[Fact]
	public void J2_NewVersionOnTheServerAsksToUpdateAndBlocksTheBackKey()
	{
		// Newer than the app's 2.3 (the current_app_version J1 sees), so the version check raises
		// the update alert.
		Server.World.Version = "2.4";
		Boot();
		Assert.True(SceneHost.RunUntil(() => BraleLiaApi.IsNewVersionAvailable, MaxFrames));
		Assert.Equal(Messeges.NEW_VERSION_TITLE, Etcetera.CurrentAlert.Title);
		Etcetera.ClearAlerts();

		// With an update pending, Back leaves the first-time popup open and brings the update
		// alert back.
		Back();
		Assert.True(m_Menu.m_FirstTimeCharacterPopup.activeInHierarchy);
		Assert.Equal(Messeges.NEW_VERSION_TITLE, Etcetera.CurrentAlert.Title);
		Etcetera.PressAlertButton(Messeges.Update);
		Assert.Equal(Etcetera.AppUrl, Application.LastOpenedURL);
	}

	[Fact]
	public void J9_HomeButtonsWorkHalfASecondAfterStart()
	{
		Boot();
		Assert.Equal(GameState.Menu, GameManager.Instance.m_GameState);
		// Before half a second has passed the tap leaves the settings popup closed.
		Tap(m_Menu.m_SettingsButton);
		Assert.False(m_Menu.m_SettingsPopup.activeSelf);

		// The +1 steps past the half second when the division truncates; at a deltaTime of 0.02
		// this is 26 frames.
		SceneHost.Step((int)(0.5f / Time.deltaTime) + 1);
		Tap(m_Menu.m_SettingsButton);
		Assert.True(m_Menu.m_SettingsPopup.activeSelf);
		Assert.True(m_Menu.SettingsPopupShown);

		// A first play from the menu starts the tutorial level and loads its map.
		Tap(m_Menu.m_PlayButton);
		Assert.Equal(GameState.GamePlay, GameManager.Instance.m_GameState);
		Assert.Equal(LevelManager.TutorialLevel.LevelNumber, GameManager.Instance.m_CurrentGamePlayLevelNumber);
		Assert.True(SceneHost.RunUntil(() => Application.loadedLevelName == LevelManager.TutorialLevel.MapName, MaxFrames));
	}

	// A returning player's home with no popup open shows the ad bubble: a tap on it plays an interstitial. The coin
	// HUD's plus opens the Store.
	[Fact]
	public void J9_BubblePlaysAnInterstitial_CoinHudPlusOpensTheStore()
	{
		// The profile has dr_start set to yesterday and dr_last to 1. J17 shows that this opens no
		// popup at start, so the home can show the ad bubble.
		WriteProfile(storage => { storage.SetInt("dr_start", (int)Util.ToUnixTimestamp(DateTime.Now.AddDays(-1).Date)); storage.SetInt("dr_last", 1); });
		Boot();
		UntilHomeTakesTaps();
		Assert.True(SceneHost.RunUntil(() => m_Menu.m_BubbleButton.activeSelf && June.Ads.AdManager.Interstitial.IsReady, MaxFrames));
		bool closed = false;
		// Set when the interstitial shown from the bubble is closed.
		IronSourceEvents.onInterstitialAdClosedEvent += () => closed = true;
		Tap(m_Menu.m_BubbleButton);
		Assert.True(SceneHost.RunUntil(() => closed, MaxFrames));

		// The coin HUD's plus loads the Store scene.
		Tap(m_Menu.m_CoinsHud.m_AddCurrencyButton);
		Assert.True(SceneHost.RunUntil(() => Application.loadedLevelName == "Store", MaxFrames));
	}

	[Fact]
	public void J11_FirstTimePopupTakesATapAfterASecondThenShowsTheDailyReward()
	{
		Boot();
		// This tap comes before the popup takes taps, so the popup stays open.
		Tap(FirstTimePopup.m_BackgroundOverlay);
		Assert.True(m_Menu.m_FirstTimeCharacterPopup.activeInHierarchy);

		TapFirstTimePopup();
		Assert.False(m_Menu.m_FirstTimeCharacterPopup.activeInHierarchy);
		Assert.True(m_Menu.m_DailyRewardsPopup.gameObject.activeInHierarchy);
		// The daily popup names the reward that DailyRewardManager currently offers.
		Assert.Equal(DailyRewardManager.CurrentReward.RewardElement.Description, m_Menu.m_DailyRewardsPopup.m_RewardName.text);
		Assert.True(m_Menu.m_DailyRewardsPopup.m_CollectButton.activeSelf);
	}

	[Fact]
	public void J12_CollectGrantsTheDayOneReward_TheNextDayOffersDayTwo_AGapOfDaysRestartsTheCycle()
	{
		Boot();
		TapFirstTimePopup();
		// One frame lets the daily reward popup, opened by the first-time tap, set itself up.
		SceneHost.Step();
		DailyRewardsPopupScript popup = m_Menu.m_DailyRewardsPopup;
		int coins = PlayerProfile.Coins;
		Tap(popup.m_CollectButton);
		// The day-one reward is the value of game element IAC-001.
		Assert.Equal(coins + GameElementManager.GetGameElementById("IAC-001").Value, PlayerProfile.Coins);
		Assert.Equal(1, DailyRewardManager.LastClaimedDay);
		Assert.False(popup.m_CollectButton.activeSelf);
		Assert.Equal(PlayerProfile.Coins.ToString(), m_Menu.m_CoinsHud.m_Coins.text);
		// Once day 1 is claimed nothing is offered, and a second claim on the same day is refused.
		Assert.Null(DailyRewardManager.CurrentReward);
		Assert.False(DailyRewardManager.ClaimReward());

		// The next day: the window's start is a day further back, so day 2 is offered.
		LocalStorage.Instance.SetInt("dr_start", (int)Util.ToUnixTimestamp(DateTime.Now.AddDays(-2).Date));
		Assert.Equal(2, DailyRewardManager.CurrentReward.Day);

		// Three days later: more than a day since the claimable day, so day 1 comes again.
		LocalStorage.Instance.SetInt("dr_start", (int)Util.ToUnixTimestamp(DateTime.Now.AddDays(-3).Date));
		Assert.True(DailyRewardManager.IsRewardAvailable);
		Assert.Equal(1, DailyRewardManager.CurrentReward.Day);

		// Done (shown a moment after the collect) takes a player who has not raced yet to the tutorial race.
		Assert.True(SceneHost.RunUntil(() => popup.m_DoneButton.activeSelf, MaxFrames));
		// The label reads "Let's Race" for a player who has not raced yet.
		Assert.Equal("Let's Race", popup.m_DoneButtonLabel.text);
		Tap(popup.m_DoneButton);
		Assert.True(SceneHost.RunUntil(() => Application.loadedLevelName == LevelManager.TutorialLevel.MapName, MaxFrames));
	}

	[Fact]
	public void J17_BackWithNoPopupOpenAsksToQuit_NoKeepsTheGame()
	{
		// The same profile as the bubble test, so Boot opens neither popup.
		WriteProfile(storage => { storage.SetInt("dr_start", (int)Util.ToUnixTimestamp(DateTime.Now.AddDays(-1).Date)); storage.SetInt("dr_last", 1); });
		Boot();
		Assert.False(m_Menu.m_DailyRewardsPopup.gameObject.activeInHierarchy);
		Assert.False(m_Menu.m_FirstTimeCharacterPopup.activeInHierarchy);

		// Back with no popup open raises the quit alert.
		Back();
		Assert.Equal(Messeges.QUIT, Etcetera.CurrentAlert.Title);
		// No dismisses the alert, and after a frame the game is still on MainMenu.
		Etcetera.PressAlertButton(Messeges.No);
		Assert.Null(Etcetera.CurrentAlert);
		SceneHost.Step();
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
