using System;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable CS0618 // Application.LoadLevel and loadedLevelName, as the game's Unity version has them

// The engine's part at launch: the server stand-in on loopback, the first scene (SplashScene), the player loop,
// and the objects of the scenes the game loads (Scenes.cs). It logs each popup the game shows and, as the player's
// touch, taps the first-time character popup once it takes taps.
// Usage: dotnet run --project example [frames]
public static class Program
{
	public static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 300;
		GameServer.Server server = new GameServer.Server();
		server.Start(GameServer.Server.PortFrom(new string[0]));
		SceneHost.RegisterSceneBuilder(Scenes.Build);
		Application.LoadLevel("SplashScene");
		Dictionary<string, bool> shown = new Dictionary<string, bool>();
		for (int i = 0; i < frames; i++)
		{
			SceneHost.Step();
			MainMenu menu = Scenes.Menu;
			if (menu == null)
				continue;
			foreach (GameObject popup in new GameObject[] { menu.m_FirstTimeCharacterPopup, menu.m_DailyRewardsPopup.gameObject, menu.m_SettingsPopup, menu.m_LeaderboardPanel, menu.m_MissionToast })
			{
				bool was;
				if (shown.TryGetValue(popup.name, out was) ? was != popup.activeInHierarchy : popup.activeInHierarchy)
					Debug.Log("[start] " + popup.name + (popup.activeInHierarchy ? " shown" : " closed"));
				shown[popup.name] = popup.activeInHierarchy;
			}
			GameObject overlay = menu.m_FirstTimeCharacterPopup.GetComponent<FirstTimeCharacterPopupScript>().m_BackgroundOverlay;
			UIEventListener listener = overlay.GetComponent<UIEventListener>();
			if (menu.m_FirstTimeCharacterPopup.activeInHierarchy && listener != null && listener.onClick != null)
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
}
