using System;
using System.Linq;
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

	static void Tap(GameObject button)
	{
		UIEventListener.Get(button).onClick(button);
	}

	// J5: the server's ad config that a first start's sync writes is what the next start's ads run
	// on: each of its networks loads and plays to its end; asked again while its ad is spent, each
	// answers false, and so does the interstitial manager with no ad loaded.
	[Fact]
	public void J5_GameManagerStartsTheSyncedAdNetworksAndEachPlaysToItsEnd()
	{
		Boot();
		Assert.True(SceneHost.RunUntil(() => System.IO.File.Exists(System.IO.Path.Combine(Folder, "jsons", "adconfigsettings")), MaxFrames));
		Assert.Equal("iron", AdManager.Video.Providers[0].Name);
		Boot();
		Assert.True(SceneHost.RunUntil(() => AdManager.Video.IsReady && AdManager.Interstitial.IsReady, MaxFrames));
		Assert.Equal(new[] { "zapr", "inmobi", "pokkt", "iron", "mobv", "mop" }, AdManager.Video.Providers.ConvertAll(p => p.Name));
		Assert.Equal(new[] { "inmobi", "pokkt", "iron", "zapr", "mobv", "mobvvi", "mop" }, AdManager.Interstitial.Providers.ConvertAll(p => p.Name));

		int completed = PlayerProfile.VideoCompleted;
		bool? watched = null;
		AdManager.ShowAd(status => watched = status);
		Assert.True(SceneHost.RunUntil(() => watched.HasValue, MaxFrames));
		Assert.True(watched.Value);
		Assert.Equal(completed + 1, PlayerProfile.VideoCompleted);

		// Each show is answered once: no network's ad calls back what another provider was shown with.
		int answers = 0;
		foreach (IAdProvider provider in AdManager.Video.Providers.Concat(AdManager.Interstitial.Providers))
		{
			if (!provider.IsReady)
				provider.Refresh();
			Assert.True(SceneHost.RunUntil(() => provider.IsReady, MaxFrames), provider.Name + " loads");
			bool? shown = null;
			provider.ShowAd(null, status => { shown = status; answers++; });
			Assert.True(SceneHost.RunUntil(() => shown.HasValue, MaxFrames), provider.Name + " plays");
			Assert.True(shown, provider.Name);
			bool? again = null;
			provider.ShowAd(null, status => { again = status; answers++; });
			Assert.True(SceneHost.RunUntil(() => again.HasValue, MaxFrames), provider.Name + " answers once its ad is spent");
			Assert.False(again, provider.Name);
		}
		SceneHost.Step(10);
		Assert.Equal(2 * (AdManager.Video.Providers.Count + AdManager.Interstitial.Providers.Count), answers);
		bool? interstitial = null;
		AdManager.Interstitial.ShowAd(status => interstitial = status);
		Assert.False(interstitial);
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

	// J13: the home's video button plays a video to its end; the coins are added and the coin HUD counts up to them.
	[Fact]
	public void J13_WatchedVideoAddsItsCoins()
	{
		Boot();
		UntilHomeTakesTaps();
		Assert.True(SceneHost.RunUntil(() => AdManager.Video.IsReady, MaxFrames));
		int coins = PlayerProfile.Coins;

		Tap(m_Menu.m_WatchVideoButton);
		Assert.True(SceneHost.RunUntil(() => Etcetera.CurrentAlert != null, MaxFrames));
		Assert.Equal("Coins", Etcetera.CurrentAlert.Title);
		Assert.Equal(coins + 20, PlayerProfile.Coins);
		Assert.True(SceneHost.RunUntil(() => m_Menu.m_CoinsHud.m_Coins.text == (coins + 20).ToString(), MaxFrames));
	}

	[Fact]
	public void J13_OfflineTapGivesNoCoins()
	{
		Boot();
		UntilHomeTakesTaps();
		Application.internetReachability = NetworkReachability.NotReachable;
		int coins = PlayerProfile.Coins;

		Tap(m_Menu.m_WatchVideoButton);
		SceneHost.Step(30);
		Assert.Equal(coins, PlayerProfile.Coins);
		Assert.Equal("No Internet", Etcetera.CurrentAlert.Title);
	}

	// J14: the home's leaderboard button opens the panel; its tabs fill the grid from the server, a row shows that
	// player's details, close hides the panel.
	[Fact]
	public void J14_LeaderboardPanelFillsItsGridFromTheServer()
	{
		Boot();
		UntilHomeTakesTaps();
		Server.World.AddPlayer("Rival").Trophies = 50;
		LeaderboardsScript panel = m_Menu.m_LeaderboardPanel.GetComponent<LeaderboardsScript>();
		Tap(m_Menu.m_LeaderboardButton);
		Assert.True(m_Menu.m_LeaderboardPanel.activeSelf);
		Assert.True(SceneHost.RunUntil(() => !panel.m_Loading.activeSelf, MaxFrames));
		Tap(panel.m_WeeklyButton);
		Assert.True(SceneHost.RunUntil(() => !panel.m_Loading.activeSelf, MaxFrames));
		Assert.Equal("Green_button", panel.m_WeeklyButton.GetComponentInChildren<UISprite>().spriteName);

		Tap(panel.m_AllTimeButton);
		Assert.True(SceneHost.RunUntil(() => panel.m_LeaderboardItems.Count == 2, MaxFrames));
		LeaderboardItemScript first = panel.m_LeaderboardItems[0].GetComponent<LeaderboardItemScript>();
		LeaderboardItemScript second = panel.m_LeaderboardItems[1].GetComponent<LeaderboardItemScript>();
		Assert.Equal(new[] { "1", "50" }, new[] { first.m_Rank.text, first.m_Trophies.text });
		Assert.StartsWith("Rival", first.m_PlayerName.text);
		Assert.Equal(PlayerProfile.PlayerName, second.m_PlayerName.text);
		Assert.True(second.m_YouIcon.activeSelf && !first.m_YouIcon.activeSelf);
		Assert.False(panel.m_ErrorMessage.activeSelf);

		Tap(panel.m_LeaderboardItems[0]);
		Assert.StartsWith("Rival", panel.m_PDPlayerName.text);
		Assert.True(first.m_YouIcon.activeSelf && !second.m_YouIcon.activeSelf);
		Tap(panel.m_CloseButton);
		Assert.False(m_Menu.m_LeaderboardPanel.activeSelf);
	}

	// J16: the home's share button opens the share popup; its connect logs in, shares and grants Bheem, once.
	[Fact]
	public void J16_ShareGrantsBheemOnce()
	{
		Boot();
		UntilHomeTakesTaps();
		Assert.True(PlayerProfile.CanShowFacebookShare);
		Tap(m_Menu.m_FacebookShareButton);
		FacebookSharePopupScript popup = m_Menu.GetComponentInChildren<FacebookSharePopupScript>();
		SceneHost.Step();
		// The menu keeps its ad bubble off while it finds the open share popup by this name.
		Assert.Same(popup.gameObject, GameObject.Find("FacebookShareBheemPopup(Clone)"));
		Tap(popup.m_ConnectButton);
		Assert.True(SceneHost.RunUntil(() => popup.m_AwesomeButton.activeSelf, MaxFrames));
		Assert.True(PlayerProfile.IsPurchased(CharacterManager.BheemCharacterID));
		Assert.False(PlayerProfile.CanShowFacebookShare);
		Assert.Equal(FacebookStandIn.UserId, PlayerProfile.FacebookId);

		Tap(popup.m_AwesomeButton);
		Tap(m_Menu.m_FacebookShareButton);
		Tap(popup.m_ConnectButton);
		Assert.True(SceneHost.RunUntil(() => popup.m_AwesomeButton.activeSelf, MaxFrames));
		Assert.Single(Array.FindAll(PlayerProfile.UnlockedItems, id => id == CharacterManager.BheemCharacterID));
	}

	// J16: a player who owns Bheem and is not logged in gets the connect popup from the player HUD.
	[Fact]
	public void J16_ConnectLogsInAndSyncs()
	{
		Boot();
		UntilHomeTakesTaps();
		PlayerProfile.AddCharacterToInventory(CharacterManager.GetCharacterById(CharacterManager.BheemCharacterID));
		Tap(m_Menu.m_PlayerHud.gameObject);
		FacebookConnectPopupScript popup = m_Menu.GetComponentInChildren<FacebookConnectPopupScript>();
		SceneHost.Step();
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
