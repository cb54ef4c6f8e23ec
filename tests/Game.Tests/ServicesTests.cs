using System;
using System.Linq;
using System.Reflection;
using Facebook.Unity;
using June.Ads;
using June.Analytics;
using June.Api;
using UnityEngine;
using Xunit;

// J5 ads, J6 analytics, J7 push, J13 video for coins, J14 leaderboards, J16 Facebook share and
// connect, through the game's own classes on the engine stand-in's player loop, with the server
// stand-in on a free loopback port.
public class ServicesTests : GameRun
{
	const int MaxFrames = 600;

	public ServicesTests()
	{
		PlayerProfile.Initialize();
	}

	static void Call(object target, string method, params object[] args)
	{
		target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
	}

	static void Tap(GameObject button)
	{
		UIEventListener.Get(button).onClick(button);
	}

	// A menu script joined to the loop without its scene: its Start (which needs the whole home
	// scene) stays off, the handler under test is called as the button would.
	static MainMenu DetachedMainMenu()
	{
		MainMenu menu = SceneHost.Attach<MainMenu>();
		menu.enabled = false;
		return menu;
	}

	// J5: the server's ad config that the sync writes is what the next start's ads run on: each of
	// its networks loads and plays to its end.
	[Fact]
	public void J5_GameManagerStartsTheSyncedAdNetworksAndEachPlaysToItsEnd()
	{
		bool? synced = null;
		BraleLiaApi.SyncData(status => synced = status);
		Assert.True(SceneHost.RunUntil(() => synced == true, MaxFrames));
		NewProcess();
		Scenes.GameManager();
		Assert.True(SceneHost.RunUntil(() => AdManager.Video.IsReady && AdManager.Interstitial.IsReady, MaxFrames));
		Assert.Equal(new[] { "zapr", "inmobi", "pokkt", "iron", "mobv", "mop" }, AdManager.Video.Providers.ConvertAll(p => p.Name));
		Assert.Equal(new[] { "inmobi", "pokkt", "iron", "zapr", "mobv", "mobvvi", "mop" }, AdManager.Interstitial.Providers.ConvertAll(p => p.Name));

		int completed = PlayerProfile.VideoCompleted;
		bool? watched = null;
		AdManager.ShowAd(status => watched = status);
		Assert.True(SceneHost.RunUntil(() => watched.HasValue, MaxFrames));
		Assert.True(watched.Value);
		Assert.Equal(completed + 1, PlayerProfile.VideoCompleted);

		foreach (IAdProvider provider in AdManager.Video.Providers.Concat(AdManager.Interstitial.Providers))
		{
			if (!provider.IsReady)
				provider.Refresh();
			Assert.True(SceneHost.RunUntil(() => provider.IsReady, MaxFrames), provider.Name + " loads");
			bool? shown = null;
			provider.ShowAd(null, status => shown = status);
			Assert.True(SceneHost.RunUntil(() => shown.HasValue, MaxFrames), provider.Name + " plays");
			Assert.True(shown, provider.Name);
		}
	}

	[Fact]
	public void J5_HouseAdLoadsAgainAfterItIsClosed()
	{
		DFPInterstitialHouseAdProvider.Initialize();
		Assert.True(SceneHost.RunUntil(() => DFPInterstitialHouseAdProvider.IsLoaded, MaxFrames));
		DFPInterstitialHouseAdProvider.ShowInterstitialAd();
		Assert.False(DFPInterstitialHouseAdProvider.IsLoaded);
		Assert.True(SceneHost.RunUntil(() => DFPInterstitialHouseAdProvider.IsLoaded, MaxFrames));
	}

	[Fact]
	public void J6_PublishedEventReachesGoogleAnalyticsOnce()
	{
		AnalyticsManager.Init();
		AnalyticsManager.Init();
		June.MessageBroker.Publish(AnalyticsManager.EventSubscribeMessages.Race_Tap);
		June.MessageBroker.Publish("//home/play_tap");

		Assert.Single(GoogleAnalyticsV4.instance.Hits.FindAll(h => h.Contains("home") && h.Contains("race_tap")));
		Assert.DoesNotContain(GoogleAnalyticsV4.instance.Hits, h => h.Contains("play_tap"));
	}

	[Fact]
	public void J7_RegisterGetsAnIdentifierThatLaterRegistrationsKeep()
	{
		PushNotificationManager.Register();
		Assert.True(SceneHost.RunUntil(() => !string.IsNullOrEmpty(PushNotificationManager.NotificationIdentifier), MaxFrames));
		string identifier = PushNotificationManager.NotificationIdentifier;
		Assert.Equal(identifier, June.Api.BraleLiaApi.DeviceToken);

		PushNotificationManager.Register();
		SceneHost.Step(10);
		Assert.Equal(identifier, PushNotificationManager.NotificationIdentifier);

		PushNotificationManager.CheckIfLaunchedViaNotification();
		Assert.Null(PushNotificationManager.LaunchNotification);
	}

	[Fact]
	public void J13_WatchedVideoAddsItsCoins()
	{
		AdManager.Video.Init(new GameObject("Ads"));
		Assert.True(SceneHost.RunUntil(() => AdManager.Video.IsReady, MaxFrames));
		MainMenu menu = DetachedMainMenu();
		menu.m_CoinsHud = SceneHost.Attach<CoinsHudScript>();
		menu.m_CoinsHud.m_Coins.gameObject.AddComponent<TweenScale>().enabled = false;
		int coins = PlayerProfile.Coins;

		Call(menu, "VideoAdsButtonOnTap", menu.m_WatchVideoButton);
		Assert.True(SceneHost.RunUntil(() => Etcetera.CurrentAlert != null, MaxFrames));
		Assert.Equal("Coins", Etcetera.CurrentAlert.Title);
		Assert.Equal(coins + 20, PlayerProfile.Coins);
	}

	[Fact]
	public void J13_OfflineTapGivesNoCoins()
	{
		Application.internetReachability = NetworkReachability.NotReachable;
		MainMenu menu = DetachedMainMenu();
		int coins = PlayerProfile.Coins;

		Call(menu, "VideoAdsButtonOnTap", menu.m_WatchVideoButton);
		SceneHost.Step(30);
		Assert.Equal(coins, PlayerProfile.Coins);
		Assert.Equal("No Internet", Etcetera.CurrentAlert.Title);
	}

	[Fact]
	public void J14_LeaderboardPanelFillsItsGridFromTheServer()
	{
		bool? synced = null;
		BraleLiaApi.SyncData(status => synced = status);
		Assert.True(SceneHost.RunUntil(() => synced.HasValue, MaxFrames));
		Server.World.AddPlayer("Rival").Trophies = 50;
		SceneHost.Attach<AssetManager>().m_CharacterSkeletonPrefab.AddComponent<SkeletonAnimation>();
		LeaderboardsScript panel = SceneHost.Attach<LeaderboardsScript>();
		panel.m_PlayerFacebookPicture.gameObject.AddComponent<TweenRotation>().enabled = false;
		panel.m_PlayerFacebookPicture.gameObject.AddComponent<TweenPosition>().enabled = false;
		SceneHost.Attach<LeaderboardItemScript>(panel.m_LeaderboardItemPrefab);
		foreach (GameObject tab in new[] { panel.m_AllTimeButton, panel.m_DailyButton, panel.m_WeeklyButton, panel.m_FriendsButton })
			tab.AddComponent<UISprite>();
		SceneHost.Step();

		SceneManager.SceneAttributes["itemName"] = "alltime";
		panel.LoadDetails();
		Assert.True(SceneHost.RunUntil(() => panel.m_LeaderboardItems.Count == 2, MaxFrames));
		LeaderboardItemScript first = panel.m_LeaderboardItems[0].GetComponent<LeaderboardItemScript>();
		LeaderboardItemScript second = panel.m_LeaderboardItems[1].GetComponent<LeaderboardItemScript>();
		Assert.Equal("1", first.m_Rank.text);
		Assert.Equal("50", first.m_Trophies.text);
		Assert.StartsWith("Rival", first.m_PlayerName.text);
		Assert.Equal(PlayerProfile.PlayerName, second.m_PlayerName.text);
		Assert.True(second.m_YouIcon.activeSelf);
		Assert.False(panel.m_ErrorMessage.activeSelf);
	}

	[Fact]
	public void J16_ShareGrantsBheemOnce()
	{
		FacebookSharePopupScript popup = SceneHost.Attach<FacebookSharePopupScript>();
		popup.m_BheemCharacter.AddComponent<MeshRenderer>();
		SceneHost.Step();
		Assert.True(PlayerProfile.CanShowFacebookShare);

		popup.Show();
		Tap(popup.m_ConnectButton);
		Assert.True(SceneHost.RunUntil(() => popup.m_AwesomeButton.activeSelf, MaxFrames));
		Assert.True(PlayerProfile.IsPurchased(CharacterManager.BheemCharacterID));
		Assert.False(PlayerProfile.CanShowFacebookShare);
		Assert.Equal(FacebookStandIn.UserId, PlayerProfile.FacebookId);

		popup.Show();
		Tap(popup.m_ConnectButton);
		Assert.True(SceneHost.RunUntil(() => popup.m_AwesomeButton.activeSelf, MaxFrames));
		Assert.Single(Array.FindAll(PlayerProfile.UnlockedItems, id => id == CharacterManager.BheemCharacterID));
	}

	[Fact]
	public void J16_ConnectLogsInAndSyncs()
	{
		FacebookConnectPopupScript popup = SceneHost.Attach<FacebookConnectPopupScript>();
		popup.m_AwesomeButton.SetActive(false);
		SceneHost.Step();
		popup.Show();
		Tap(popup.m_ConnectButton);
		Assert.True(SceneHost.RunUntil(() => popup.m_AwesomeButton.activeSelf, MaxFrames));
		Assert.True(FacebookSDK.Instance.IsLoggedIn);
		Assert.Equal(FacebookStandIn.UserName, FacebookSDK.Instance.Name);
		Assert.Equal(FacebookStandIn.UserId, PlayerProfile.FacebookId);
		Assert.True(GameHubManager.Facebook.IsLoggedIn);
		Assert.True(SceneHost.RunUntil(() => Server.World.Players.Exists(p => p.FacebookId == FacebookStandIn.UserId), MaxFrames));

		GameHubManager.Facebook.Logout();
		Assert.False(FacebookSDK.Instance.IsLoggedIn);
		Assert.Equal(string.Empty, PlayerProfile.FacebookId);
	}
}
