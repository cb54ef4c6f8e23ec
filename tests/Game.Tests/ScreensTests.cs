using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

// J15 settings, J32 podium, J33 leagues, J34 hourly bonus, J35 gem store, J36 home offer, J37 character
// trial, J38 licence, J39 SQLite and J40 scene widgets: each joined to its host as its scene holds it,
// run on the engine stand-in's player loop, against the server stand-in on loopback where it calls it.
public class ScreensTests : IDisposable
{
	const int MaxFrames = 600;
	readonly string m_Folder;
	GameServer.Server m_Server;

	public ScreensTests()
	{
		m_Folder = Path.Combine(Path.GetTempPath(), "screens-tests-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", m_Folder);
		SceneHost.Reset();
		Etcetera.ClearAlerts();
		PlayerProfile.Initialize();
	}

	public void Dispose()
	{
		Exception thrown = SceneHost.LastException;
		if (m_Server != null)
		{
			m_Server.Stop();
			NinjumpAPI.Logout();
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		}
		SceneHost.Reset();
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
		try { Directory.Delete(m_Folder, true); } catch (IOException) { }
		Assert.Null(thrown);
	}

	static void Tap(GameObject button)
	{
		UIEventListener.Get(button).onClick(button);
	}

	static object Call(object target, string method, params object[] args)
	{
		return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
	}

	// A label under the object, as the scene's buttons carry their text.
	static UILabel Label(GameObject parent, string text)
	{
		GameObject go = new GameObject("Label");
		go.transform.parent = parent.transform;
		UILabel label = go.AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	// Makes the call and runs frames until its callback has fired.
	static T Wait<T>(Action<Action<T>> call)
	{
		bool done = false;
		T result = default(T);
		call(r => { result = r; done = true; });
		Assert.True(SceneHost.RunUntil(() => done, MaxFrames), "no callback");
		return result;
	}

	// The server on a free loopback port; the player registers through the sync and opens a session.
	GameServer.PlayerRecord Online()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		m_Server = new GameServer.Server();
		m_Server.Start(port);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port);
		Assert.True(Wait<bool>(cb => June.Api.BraleLiaApi.SyncData(cb)));
		GameHubManager.SetUsernameInKeyChain(PlayerProfile.Username);
		Assert.True(Wait<bool>(cb => NinjumpAPI.Init(cb)));
		return m_Server.World.ById(PlayerProfile.PlayerId);
	}

	// The home scene's GameManager with its music source (its prefab references are not needed here).
	static GameManager Manager()
	{
		GameObject go = new GameObject("GameManager");
		go.AddComponent<AudioSource>();
		return go.AddComponent<GameManager>();
	}

	// The settings popup over the home scene; the menu behind it stays off.
	static SettingsScript Settings()
	{
		Manager();
		SettingsScript settings = SceneHost.Attach<SettingsScript>();
		settings.m_Target.enabled = false;
		settings.m_CreditsLabel.gameObject.AddComponent<BoxCollider>();
		Label(settings.m_NameChangeButton, "Change");
		SceneHost.Step();
		return settings;
	}

	[Fact]
	public void J15_SettingsTogglesSoundAndMusic_ScrollsCredits_AndOpensContactRateAndRestore()
	{
		SettingsScript settings = Settings();
		bool sound = global::Settings.IsSoundFxOn;
		Tap(settings.m_SoundButton);
		Assert.Equal(!sound, global::Settings.IsSoundFxOn);
		Assert.Equal(sound, settings.m_SoundOffIcon.activeSelf);

		AudioSource music = GameManager.Instance.GetComponent<AudioSource>();
		global::Settings.IsBackgroundMusicOn = true;
		Tap(settings.m_MusicButton);
		Assert.False(global::Settings.IsBackgroundMusicOn);
		Assert.False(music.isPlaying);
		Tap(settings.m_MusicButton);
		Assert.True(music.isPlaying);

		Tap(settings.m_CreditsButton);
		Assert.True(settings.m_CreditsPanel.activeSelf);
		Assert.False(settings.gameObject.activeSelf);
		SceneHost.Step(60);
		float scrolled = settings.m_CreditsScroll.transform.localPosition.y;
		Assert.True(scrolled > 0);
		Tap(settings.m_CreditsCloseButton);
		SceneHost.Step(10);
		Assert.Equal(scrolled, settings.m_CreditsScroll.transform.localPosition.y);
		Assert.True(settings.gameObject.activeSelf);

		int support = Etcetera.SupportRequestCount, rate = Etcetera.RateUsCount;
		Tap(settings.m_ContactUsButton);
		Tap(settings.m_RateUsButton);
		Assert.Equal(support + 1, Etcetera.SupportRequestCount);
		Assert.Equal(rate + 1, Etcetera.RateUsCount);

		// Restore only tells the player; nothing is granted without a purchase.
		Tap(settings.m_RestorePurchaseButton);
		Assert.Equal("Restore purchase completed.", Etcetera.CurrentAlert.Message);
		Assert.True(Etcetera.m_IsShowingNativePopup);
		Etcetera.PressAlertButton("OK");
		Assert.False(Etcetera.m_IsShowingNativePopup);
		Assert.False(PlayerProfile.IsPurchased(June.Store.RemoveAds));
	}
}
