using UnityEngine;

// The scenes of the start as their scene files hold them: the objects that run from the start, the popups
// switched off until the game shows them, each wired to the others. The program and the tests build them.
public static class Scenes
{
	/// <summary>The home scene's MainMenu once "MainMenu" was built; null before.</summary>
	public static MainMenu Menu;

	/// <summary>The scene builder: creates the named scene's objects on a level load.</summary>
	public static void Build(string scene)
	{
		Debug.Log("[start] scene " + scene);
		if (scene == "SplashScene")
		{
			SceneHost.Attach<SplashScript>("SplashScript");
			AssetManager();
		}
		if (scene == "Loading")
			SceneHost.Attach<Loading>("Loading");
		if (scene == "MainMenu")
			Menu = MainMenu();
	}

	/// <summary>The home scene's GameManager with its music source; the race's player is empty in the menu scene (a race seats it).</summary>
	public static GameManager GameManager()
	{
		GameManager manager = SceneHost.Attach<GameManager>("GameManager");
		manager.gameObject.AddComponent<AudioSource>();
		UnityEngine.Object.DestroyImmediate(manager.m_IngameHumanPlayer.gameObject);
		manager.m_IngameHumanPlayer = null;
		return manager;
	}

	/// <summary>The asset holder that the game keeps across scenes from the first one: its character skeleton template and the characters' front skeletons.</summary>
	public static void AssetManager()
	{
		AssetManager assets = SceneHost.Attach<AssetManager>("AssetManager", false);
		assets.m_CharacterSkeletonPrefab.AddComponent<SkeletonAnimation>();
		foreach (string atlas in new[] { "Runner", "Dash", "Leap", "Bheem", "Blaze" })
			assets.m_FrontCharacterSkeletons.Add(assets.GetSkeletonDataForFrontCharacterFromResources(atlas));
		assets.gameObject.SetActive(true);
	}

	static MainMenu MainMenu()
	{
		GameManager();
		MainMenu menu = SceneHost.Attach<MainMenu>("MainMenu");
		menu.m_CoinsHud = SceneHost.Attach<CoinsHudScript>("CoinsHud");
		menu.m_CoinsHud.m_Coins.gameObject.AddComponent<TweenScale>().enabled = false;
		menu.m_PlayerHud = SceneHost.Attach<PlayerHudScript>("PlayerHud");
		FirstTimeCharacterPopupScript first = SceneHost.Attach<FirstTimeCharacterPopupScript>("FirstTimeCharacterPopup", false);
		first.m_Character.AddComponent<MeshRenderer>();
		menu.m_FirstTimeCharacterPopup = first.gameObject;
		SettingsScript settings = SceneHost.Attach<SettingsScript>("SettingsPopup", false);
		settings.m_Target = menu;
		settings.m_CreditsLabel.gameObject.AddComponent<BoxCollider>();
		SceneHost.Attach<MaharajaTutorialPopupScript>(settings.m_MaharajTutorialPrefab);
		GameObject caption = new GameObject("Label");
		caption.transform.parent = settings.m_NameChangeButton.transform;
		caption.AddComponent<UILabel>().text = "Change";
		// The credits panel and the language list stand beside the settings popup, which they hide while open.
		settings.m_CreditsPanel.transform.parent = null;
		foreach (Component part in new Component[] { settings.m_CreditsCloseButton.transform, settings.m_CreditsScroll, settings.m_CreditsLabel, settings.m_CreditsDragablePanel })
			part.transform.parent = settings.m_CreditsPanel.transform;
		LanguagePopupScript language = SceneHost.Attach<LanguagePopupScript>("LanguagePopup", false);
		language.m_SettingsPopup = settings.gameObject;
		settings.m_LanguagePopup = language.gameObject;
		menu.m_SettingsPopup = settings.gameObject;
		LeaderboardsScript leaderboard = SceneHost.Attach<LeaderboardsScript>("LeaderboardPanel", false);
		leaderboard.m_PlayerFacebookPicture.gameObject.AddComponent<TweenRotation>().enabled = false;
		leaderboard.m_PlayerFacebookPicture.gameObject.AddComponent<TweenPosition>().enabled = false;
		leaderboard.m_ErrorMessage.AddComponent<UILabel>();
		SceneHost.Attach<LeaderboardItemScript>(leaderboard.m_LeaderboardItemPrefab).m_YouIcon.SetActive(false);
		foreach (GameObject tab in new[] { leaderboard.m_AllTimeButton, leaderboard.m_DailyButton, leaderboard.m_WeeklyButton, leaderboard.m_FriendsButton })
			tab.AddComponent<UISprite>();
		menu.m_LeaderboardPanel = leaderboard.gameObject;
		// The popups' prefabs that MainMenu instantiates on a tap.
		menu.m_FacebookSharePopupPrefab.name = "FacebookShareBheemPopup";
		SceneHost.Attach<FacebookSharePopupScript>(menu.m_FacebookSharePopupPrefab).m_BheemCharacter.AddComponent<MeshRenderer>();
		SceneHost.Attach<FacebookConnectPopupScript>(menu.m_FacebookConnectPopupPrefab).m_AwesomeButton.SetActive(false);
		menu.m_MissionToast = SceneHost.Attach<MissionToastScript>("MissionToast", false).gameObject;
		menu.m_DailyRewardsPopup.name = "DailyRewardsPopup";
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
		AdBubbleButtonManager bubble = SceneHost.Attach<AdBubbleButtonManager>("AdBubble");
		menu.m_MoreGameContainer.transform.parent = bubble.transform;
		bubble.m_BubbleSprite.transform.parent = menu.m_BubbleButton.transform;
		// Panels and alerts the scene holds switched off.
		foreach (GameObject off in new GameObject[] { menu.m_MoreGameContainer, menu.m_FreeCoinVootAdPopup, menu.m_WynkPremiumAlert, menu.m_MathVsAlienNativeAdPanel, menu.m_Spinner, settings.m_CreditsPanel, settings.m_Loading })
			off.SetActive(false);
		return menu;
	}
}
