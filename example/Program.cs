using System;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable CS0618 // Application.LoadLevel and loadedLevelName, as the game's Unity version has them

// The engine's part at launch: the server stand-in on loopback, the first scene (SplashScene), the player loop,
// and the objects of the scenes the game loads (MainMenu, Loading). It logs each popup the game shows and, as the
// player's touch, taps the first-time character popup once it takes taps.
// Usage: dotnet run --project example [frames]
public static class Program
{
	public static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 300;
		GameServer.Server server = new GameServer.Server();
		server.Start(GameServer.Server.PortFrom(new string[0]));
		SceneHost.RegisterSceneBuilder(BuildScene);
		Application.LoadLevel("SplashScene");
		Dictionary<string, bool> shown = new Dictionary<string, bool>();
		for (int i = 0; i < frames; i++)
		{
			SceneHost.Step();
			if (s_Menu == null)
				continue;
			foreach (GameObject popup in new GameObject[] { s_Menu.m_FirstTimeCharacterPopup, s_Menu.m_DailyRewardsPopup.gameObject, s_Menu.m_SettingsPopup, s_Menu.m_LeaderboardPanel, s_Menu.m_MissionToast })
			{
				bool was;
				if (shown.TryGetValue(popup.name, out was) ? was != popup.activeInHierarchy : popup.activeInHierarchy)
					Debug.Log("[start] " + popup.name + (popup.activeInHierarchy ? " shown" : " closed"));
				shown[popup.name] = popup.activeInHierarchy;
			}
			GameObject overlay = s_Menu.m_FirstTimeCharacterPopup.GetComponent<FirstTimeCharacterPopupScript>().m_BackgroundOverlay;
			UIEventListener listener = overlay.GetComponent<UIEventListener>();
			if (s_Menu.m_FirstTimeCharacterPopup.activeInHierarchy && listener != null && listener.onClick != null)
			{
				Debug.Log("[start] the player taps the first-time character popup");
				overlay.SendMessage("OnClick");
			}
		}
		SceneHost.Quit();
		Debug.Log("[start] stopped after " + frames + " frames in scene " + Application.loadedLevelName + ": character " + PlayerProfile.CurrentCharacterId
			+ ", coins " + PlayerProfile.Coins + ", player " + PlayerProfile.PlayerId);
		server.Stop();
		return 0;
	}

	static MainMenu s_Menu;

	// Builds a scene's scripts as its scene file holds them: the objects that run from the start, the popups
	// switched off until the game shows them, each wired to the others.
	static void BuildScene(string scene)
	{
		Debug.Log("[start] scene " + scene);
		if (scene == "SplashScene")
			SceneHost.Attach<SplashScript>("SplashScript");
		if (scene == "Loading")
			SceneHost.Attach<Loading>("Loading");
		if (scene != "MainMenu")
			return;
		GameManager manager = SceneHost.Attach<GameManager>("GameManager");
		manager.gameObject.AddComponent<AudioSource>();
		// The race's player is empty in the menu scene; a race seats it.
		UnityEngine.Object.DestroyImmediate(manager.m_IngameHumanPlayer.gameObject);
		manager.m_IngameHumanPlayer = null;

		MainMenu menu = s_Menu = SceneHost.Attach<MainMenu>("MainMenu");
		menu.m_CoinsHud = SceneHost.Attach<CoinsHudScript>("CoinsHud");
		menu.m_PlayerHud = SceneHost.Attach<PlayerHudScript>("PlayerHud");
		FirstTimeCharacterPopupScript first = SceneHost.Attach<FirstTimeCharacterPopupScript>("FirstTimeCharacterPopup", false);
		first.m_Character.AddComponent<MeshRenderer>();
		menu.m_FirstTimeCharacterPopup = first.gameObject;
		SettingsScript settings = SceneHost.Attach<SettingsScript>("SettingsPopup", false);
		settings.m_Target = menu;
		menu.m_SettingsPopup = settings.gameObject;
		menu.m_LeaderboardPanel = SceneHost.Attach<LeaderboardsScript>("LeaderboardPanel", false).gameObject;
		menu.m_MissionToast = SceneHost.Attach<MissionToastScript>("MissionToast", false).gameObject;
		menu.m_DailyRewardsPopup.name = "DailyRewardsPopup";
		menu.m_DailyRewardsPopup.m_RewardItemList = new List<DailyRewardPopupItem>();
		for (int day = 1; day <= June.DailyRewardManager.MAX_DAYS; day++)
		{
			DailyRewardPopupItem slot = new DailyRewardPopupItem();
			GameObject box = new GameObject("Day" + day);
			slot.m_Day = new GameObject("Label").AddComponent<UILabel>();
			slot.m_RewardItemSprite = new GameObject("Sprite").AddComponent<UISprite>();
			slot.m_RewardItemBG = new GameObject("BG").AddComponent<UISprite>();
			foreach (Component part in new Component[] { slot.m_Day, slot.m_RewardItemSprite, slot.m_RewardItemBG })
				part.transform.parent = box.transform;
			box.transform.parent = menu.m_DailyRewardsPopup.transform;
			menu.m_DailyRewardsPopup.m_RewardItemList.Add(slot);
		}
		menu.m_MoreGameContainer.transform.parent = SceneHost.Attach<AdBubbleButtonManager>("AdBubble").transform;
		// Panels and alerts the scene holds switched off.
		foreach (GameObject off in new GameObject[] { menu.m_MoreGameContainer, menu.m_FreeCoinVootAdPopup, menu.m_WynkPremiumAlert, menu.m_MathVsAlienNativeAdPanel, menu.m_Spinner, settings.m_CreditsPanel, settings.m_LanguagePopup, settings.m_Loading })
			off.SetActive(false);
	}
}
