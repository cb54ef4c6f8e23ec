using System;
using UnityEngine;

// The engine's part at launch: the server stand-in on loopback, the first scene's script, the player loop,
// and the MainMenu scene's scripts when the game loads it. Usage: dotnet run --project example [frames]
public static class Program
{
	public static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 300;
		GameServer.Server server = StartServer();
		SceneHost.RegisterSceneBuilder(BuildScene);
		SceneHost.Attach<SplashScript>("SplashScript");
		SceneHost.Step(frames);
		Debug.Log("[start] stopped after " + frames + " frames in scene " + Application.loadedLevelName);
		server.Stop();
		return 0;
	}

	static GameServer.Server StartServer()
	{
		string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		int port = url != null ? new Uri(url).Port : GameServer.Server.DefaultPort;
		GameServer.Server server = new GameServer.Server();
		server.Start(port);
		return server;
	}

	// Builds the scripts of a scene as the scene file would hold them.
	static void BuildScene(string scene)
	{
		Debug.Log("[start] scene " + scene);
		if (scene != "MainMenu")
		{
			return;
		}
		GameManager manager = SceneHost.Attach<GameManager>("GameManager");
		manager.gameObject.AddComponent<AudioSource>();
		MainMenu menu = SceneHost.Attach<MainMenu>("MainMenu");
		menu.m_FirstTimeCharacterPopup = SceneHost.Attach<FirstTimeCharacterPopupScript>("FirstTimeCharacterPopup").gameObject;
		menu.m_SettingsPopup = SceneHost.Attach<SettingsScript>("SettingsPopup").gameObject;
		menu.m_LeaderboardPanel = SceneHost.Attach<LeaderboardsScript>("LeaderboardPanel").gameObject;
		menu.m_MissionToast = SceneHost.Attach<MissionToastScript>("MissionToast").gameObject;
		foreach (GameObject popup in new GameObject[] { menu.m_FirstTimeCharacterPopup, menu.m_SettingsPopup, menu.m_LeaderboardPanel, menu.m_MissionToast })
		{
			popup.SetActive(false);
		}
	}
}
