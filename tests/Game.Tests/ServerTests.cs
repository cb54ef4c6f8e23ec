using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using June;
using June.Api;
using UnityEngine;
using Xunit;

// J3 (server sync through BraleLiaApi) and J4 (the NinjumpAPI session layer), against the server
// stand-in started in-process on a free loopback port, driven by the engine's player loop.
public class ServerTests : GameRun
{
	public ServerTests()
	{
		PlayerProfile.Initialize();
	}

	// Makes the call and runs frames until its callback has fired.
	static T Call<T>(Action<Action<T>> call)
	{
		bool done = false;
		T result = default(T);
		call(r => { result = r; done = true; });
		Assert.True(SceneHost.RunUntil(() => done, 300), "no callback");
		return result;
	}

	static APIResponse Reply(Func<Action<APIResponse>, Job> call)
	{
		return Call<APIResponse>(cb => call(cb));
	}

	// A new player registers through the game's sync, as GameManager does at start.
	GameServer.PlayerRecord Register()
	{
		Assert.True(Call<bool>(cb => BraleLiaApi.SyncData(cb)));
		SceneHost.Step(5);
		GameServer.PlayerRecord record = Server.World.ById(PlayerProfile.PlayerId);
		Assert.NotNull(record);
		return record;
	}

	[Fact]
	public void J3_NewPlayerRegistersSyncsCoinsAndSeesAnotherPlayerOnTheLeaderboard()
	{
		Assert.Null(Call<Leaderboard>(cb => BraleLiaApi.LeaderboardFriends(1, 15, cb)));
		// With the server out of reach the sync answers false, and a later one registers.
		Server.Stop();
		Assert.False(Call<bool>(cb => BraleLiaApi.SyncData(cb)));
		Server.Start(Server.Port);
		bool published = false;
		MessageBroker.Subscribe("//app/player_registered", (topic, attrs) => published = true);

		GameServer.PlayerRecord me = Register();
		Assert.True(published);
		Assert.Equal(me.Name, PlayerProfile.PlayerName);
		Assert.Equal(me.Id, BraleLiaApi.Player.PlayerId);
		Assert.Contains("\"adconfigsettings\"", File.ReadAllText(Path.Combine(Folder, "jsons", "adconfigsettings")));

		// A coin change syncs; the player document comes back from the server.
		June.Api.Player before = BraleLiaApi.Player;
		PlayerProfile.UpdateCoins(250);
		Assert.True(SceneHost.RunUntil(() => BraleLiaApi.Player != before, 300));
		Assert.Equal(250, me.Coins);
		Assert.Equal(250, BraleLiaApi.Player.Wallet.Coins);
		Assert.Contains(me.Id, LocalStorage.Instance.GetString("api_player"));

		// A second player (another device) registers and posts a race through the same client.
		APIResponse other = Reply(cb => ApiClient.PlayerRegister("cbr", "2.3", "device-2", "android", "", "", "", "", new string[0], cb));
		string otherId = (string)((IDictionary<string, object>)other.Result["player"])["_id"];
		SimpleJson.JsonObject day = new SimpleJson.JsonObject() { { DateTime.Now.ToString("yyyyMMdd"), GameData.GetDefaultObject() } };
		((IDictionary<string, object>)day.Values.First())["tr"] = 5;
		Assert.True((bool)Reply(cb => ApiClient.LeaderboardUpdateStats("cbr", "2.3", "device-2", "android", otherId, day, cb)).Result["updated"]);

		Leaderboard.UpdateRaceData(true, 2, 0, 7);
		int trophies = new GameData((IDictionary<string, object>)Leaderboard.DataToSyncDoc[DateTime.Now.ToString("yyyyMMdd")]).TotalTrophies;
		Assert.True(Call<bool>(cb => BraleLiaApi.LeaderboardUpdateStats(cb)));
		Leaderboard weekly = Call<Leaderboard>(cb => BraleLiaApi.LeaderboardWeekly(1, 15, cb));
		Assert.Equal(new[] { me.Name, Server.World.ById(otherId).Name }, weekly.Items.Select(i => i.PlayerName).ToArray());
		Assert.Equal(new[] { trophies, 5 }, weekly.Items.Select(i => i.Trophies).ToArray());
		APIResponse seen = Reply(cb => ApiClient.LeaderboardGlobal("cbr", "2.3", "device-2", otherId, 1, 15, cb));
		Assert.Contains(new LeaderboardItemCollection((SimpleJson.JsonArray)seen.Result["lb"]), i => i.PlayerName == me.Name);

		// A name change: a taken name gets the next "#n", a banned one the server's message.
		Server.World.ById(otherId).Name = "Rocket";
		Assert.Equal("False Rocket#1 ", Call<string>(cb => BraleLiaApi.PlayerCheckName("Rocket", (a, n, m) => cb(a + " " + n + " " + m))));
		Assert.True(Call<bool>(cb => BraleLiaApi.PlayerUpdateName("Rocket", (ok, m) => cb(ok))));
		Assert.Equal("Rocket#1", PlayerProfile.FullName);
		Assert.Equal("False This name is not allowed.", Call<string>(cb => BraleLiaApi.PlayerUpdateName("admin", (ok, m) => cb(ok + " " + m))));
	}

	[Fact]
	public void J3_VersionCheckRaisesTheForcedUpdateOnlyForANewerVersion()
	{
		bool raised = false;
		Action onNew = () => raised = true;
		BraleLiaApi.OnNewVersionAvailable += onNew;
		BraleLiaApi.VersionCheck();
		SceneHost.Step(3);
		Assert.False(raised);
		Server.World.Version = "2.4";
		BraleLiaApi.VersionCheck();
		Assert.True(SceneHost.RunUntil(() => raised, 300));
		BraleLiaApi.OnNewVersionAvailable -= onNew;
	}

	[Fact]
	public void J4_InitOpensASessionAndALeagueIsCreated_AStaleSessionOrUnknownUserTakesTheErrorPath()
	{
		GameServer.PlayerRecord me = Register();
		GameHubManager.SetUsernameInKeyChain(PlayerProfile.Username);

		Assert.True(Call<bool>(cb => NinjumpAPI.Init(cb)));
		Assert.True(NinjumpAPI.IsSessionValid);
		Assert.Equal(me.Session, NinjumpAPI.SessionId);
		Assert.Equal(me.Name, NinjumpAPI.Player.Username);

		League league = Call<League>(cb => NinjumpAPI.CreateLeague(cb));
		Assert.Equal("bronze", league.Type);
		Assert.Equal(me.Name, league.Owner.Username);
		Assert.Same(league, NinjumpAPI.League);
		Assert.Equal(me.LeagueId, league.Id);

		// Another device takes the session: this one's calls get the defaults.
		Reply(cb => NinjumpDashAPIClient.SessionCreate(me.Name, "device-2", "android", cb));
		Assert.Null(Call<League>(cb => NinjumpAPI.GetActiveLeague(cb)));
		Assert.Same(league, NinjumpAPI.League);

		// A user the server does not know is logged out and wiped.
		bool notFound = false;
		NinjumpAPI.OnPlayerNotFound += () => notFound = true;
		GameHubManager.SetUsernameInKeyChain("ghost");
		PlayerProfile.PlayerName = "ghost";
		Assert.Null(Call<string>(cb => NinjumpAPI.StartSession((sid, player) => cb(sid))));
		Assert.True(notFound);
		Assert.False(PlayerProfile.IsRegistered);
		Assert.Null(NinjumpAPI.Player);
	}
}
