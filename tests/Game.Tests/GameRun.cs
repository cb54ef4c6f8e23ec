using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Facebook.Unity;
using June;
using June.Ads;
using June.Api;
using UnityEngine;
using Xunit;

// Every test runs the game as a new start of its process would: the server stand-in on a free loopback port
// (GAME_SERVER_URL), a fresh GAME_DATA_PATH, no objects, and the static state a new process has. Dispose
// ends the process, stops the server, deletes the folder and fails the test on an exception the engine
// caught from a script.
public abstract class GameRun : IDisposable
{
	protected readonly GameServer.Server Server = new GameServer.Server();
	protected readonly string Folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected GameRun()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Server.Start(port);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Folder);
		NewProcess();
	}

	public void Dispose()
	{
		Exception thrown = SceneHost.LastException;
		NewProcess();
		Server.Stop();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
		try { Directory.Delete(Folder, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
		Assert.Null(thrown);
	}

	// The home scene's MainMenu of the last Boot.
	protected MainMenu m_Menu;

	// A new start of the game's process, as example/Program.cs starts it (SplashScript, then the scenes of
	// example/Scenes.cs); runs the start until MainMenu.Start has run.
	protected void Boot()
	{
		Assert.Null(SceneHost.LastException);
		NewProcess();
		Scenes.Menu = null;
		SceneHost.RegisterSceneBuilder(Scenes.Build);
		Application.LoadLevel("SplashScene");
		Assert.True(SceneHost.RunUntil(() => Scenes.Menu != null, 600));
		m_Menu = Scenes.Menu;
		SceneHost.Step();
	}

	// Runs the home scene until its buttons take taps (MainMenu wires them 0.5 s after it starts) and the
	// start has registered the player.
	protected static void UntilHomeTakesTaps()
	{
		SceneHost.Step((int)(0.5f / Time.deltaTime) + 1);
		Assert.True(SceneHost.RunUntil(() => !string.IsNullOrEmpty(PlayerProfile.PlayerId), 600));
	}

	// The device's back key, pressed for a frame.
	protected static void Back()
	{
		Input.SetKeyDown(KeyCode.Escape);
		SceneHost.Step();
		Input.SetKeyUp(KeyCode.Escape);
	}

	// The game's process ends and a new one starts: no objects, and every static that the game or a
	// stand-in changes while it runs as a new process has it (storage and configs read again).
	public static void NewProcess()
	{
		SceneHost.Reset();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		// The stand-ins' device and SDK state.
		Etcetera.ClearAlerts();
		Etcetera.m_IsShowingNativePopup = false;
		Empty(typeof(Etcetera).Assembly.GetType("SdkStandIn.SdkCallbacks"), "m_Queue");
		Empty(typeof(JobManager), "_Jobs");
		Empty(typeof(Messenger), "_EventTable");
		Empty(typeof(Messenger), "_PermanentMessages");
		Fresh(IronSource.Agent);
		Empty(typeof(MoPubBase), "m_LoadedInterstitials");
		Empty(typeof(MoPubBase), "m_LoadedVideos");
		foreach (string ready in new[] { "m_ReadyVideos", "m_ReadyInterstitials", "m_ReadyInterstitialVideos" })
			Empty(typeof(MintegralManager), ready);
		Empty(typeof(Pokkt.PokktAds.VideoAd), "m_Cached");
		NoListeners(typeof(IronSourceEvents), typeof(MoPubManager), typeof(MintegralManager), typeof(Pokkt.PokktAds.VideoAd), typeof(LordaRio.License),
			typeof(BraleLiaApi), typeof(NinjumpAPI), typeof(DFPInterstitialAdProvider));
		Set(typeof(FB), "IsInitialized", false);
		FB.LogOut();
		Billing.BillingStandIn.Reset();
		Set(typeof(GCM), "m_RegistrationId", null);

		// The game's own statics.
		Empty(typeof(June.MessageBroker), "_Subscribers");
		Set(typeof(LocalStorage), "_Instance", null);
		PlayerProfile.Refresh();
		foreach (string cached in new[] { "_IsAddFriendsFirstTime", "_IsFriendsFirstTime" })
			Set(typeof(PlayerProfile), cached, 0);
		Set(typeof(PlayerProfile), "_Name", null);
		foreach (string flag in new[] { "IsNewVersionAvailable", "IsRegistering", "isSyncing" })
			Set(typeof(BraleLiaApi), flag, false);
		Set(typeof(BraleLiaApi), "_ApiPlayerDoc", null);
		NinjumpAPI.Logout();
		Set(typeof(NinjumpAPI), "IsNewVersionAvailable", false);
		Set(typeof(NinjumpAPI.DeviceSettings), "_DeviceSettings", null);
		CharacterTrial.CHARACTER_TRIAL_TIME.Clear();
		CharacterTrial.CHARACTER_OFFER_TRIAL_TIME.Clear();
		CharacterTrial.CHARACTER_PURCHASE_OFFER.Clear();
		CharacterTrial.SERVER_TIME_STAMP = 0;
		Set(typeof(SceneManager), "_SceneStack", new System.Collections.Generic.Stack<string>(new[] { "MainMenu" }));
		Set(typeof(SceneManager), "m_IsStoreSceneLoaded", false);
		SceneManager.CurrentScene = "MainMenu";
		SceneManager.SceneAttributes.Clear();
		GameManager.m_PlayerStats = new PlayerStats();
		CharacterManager.Instance.Clear();
		WeaponManager.Instance.Clear();
		Store.Instance.Clear();
		AdManager.Instance.Clear();
		DailyRewardManager.Instance.Clear();
		SpinRewardsManager.Instance.Clear();
		June.BraleLia.Missions.MissionManager.Instance.Clear();
		Set(typeof(June.BraleLia.Missions.MissionManager), "_ActiveMission", null);
		Set(typeof(Leaderboard), "_DataToSyncDoc", null);
		Set(typeof(TimeLimitedOffer), "_CurrentOffer", null);
		Set(typeof(OpponentsManager), "_Opponents", null);
		Fresh(AdManager.Video);
		Fresh(AdManager.Interstitial);
		AdManager.isShowingAd = AdManager.isShowingInterstitial = AdManager.isPaused = false;
		VideoManager.IsPlayingVideo = false;
		Set(typeof(DFPInterstitialAdProvider), "_Interstitial", null);
		Set(typeof(DFPInterstitialHouseAdProvider), "_Interstitial", null);
		Set(typeof(June.Analytics.AnalyticsManager), "_IsInitialized", false);
		Set(typeof(PushNotificationManager), "_IsRegistering", false);
		Set(typeof(FacebookSDK), "_Instance", null);
		GameHubManager.Init();
		Set(typeof(June.Payments.PurchaseManager), "_Instance", null);
		Util.IsInternetReachable = true;
	}

	// A static field or property, of any access.
	static void Set(Type type, string name, object value)
	{
		const BindingFlags any = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		FieldInfo field = type.GetField(name, any);
		if (field != null)
			field.SetValue(null, value);
		else
			type.GetProperty(name, any).SetValue(null, value);
	}

	// Empties a static collection.
	static void Empty(Type type, string name)
	{
		object collection = type.GetField(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
		collection.GetType().GetMethod("Clear", Type.EmptyTypes).Invoke(collection, null);
	}

	// Gives a kept object (a static readonly singleton) the fields of a new one of its type.
	static void Fresh(object kept)
	{
		object fresh = Activator.CreateInstance(kept.GetType(), true);
		for (Type t = kept.GetType(); t != typeof(object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				f.SetValue(kept, f.GetValue(fresh));
	}

	// Drops every listener of the types' static events.
	static void NoListeners(params Type[] types)
	{
		foreach (Type type in types)
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly && !f.IsLiteral)
					f.SetValue(null, null);
	}
}
