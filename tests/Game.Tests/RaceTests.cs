using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// Builds a map scene the way the level's scene file would: scripts on objects, their serialized
// fields set before Awake, then driven on the engine stand-in's player loop.
static class RaceScene
{
	// A scene object with its script (SceneHost.Attach: blanks for unset fields); setup sets its
	// serialized fields before it wakes.
	public static T Add<T>(string name, Action<T> setup = null, Transform parent = null, string tag = null, bool active = true) where T : MonoBehaviour
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (null != tag)
			go.tag = tag;
		if (null != parent)
			go.transform.parent = parent;
		T c = SceneHost.Attach<T>(go);
		// References to runners are wired at run time, not in the scene: their blanks go.
		for (Type t = typeof(T); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (typeof(PlatformControllerBase).IsAssignableFrom(f.FieldType) && null != f.GetValue(c))
				{
					UnityEngine.Object.DestroyImmediate(((Component)f.GetValue(c)).gameObject);
					f.SetValue(c, null);
				}
		if (null != setup)
			setup(c);
		go.SetActive(active);
		return c;
	}

	public static GameManager Boot()
	{
		PlayerProfile.Initialize();
		PlayerProfile.SetCharacterId("IGR-001");
		return Add<GameManager>("GameManager", gm =>
		{
			gm.m_fRetainSpeedFactor = 0.3f;
			gm.m_fRetainSpeedInvokeInterval = 0.1f;
			gm.m_fRespawnTime = 1f;
			gm.m_fDistanceOnPlatform = 100f;
			gm.m_fGameFinishTimeThreshold = 4f;
			gm.m_bPowerCollectionProbability = true;
			gm.gameObject.AddComponent<AudioSource>();
		});
	}

	// What MainMenu does to start a race: the mode, the state, then ChangeLevel, which goes
	// through the Loading scene to the map. The map's objects are laid out once the map has
	// loaded: the Messenger stand-in drops, on a level load, the listeners that scripts of the new
	// scene added in Awake.
	public static void StartRace(GameManager gm, int levelNumber, Action buildMap)
	{
		string mapName = LevelManager.GetLevelInfoByLevelNumber(levelNumber).MapName;
		SceneHost.RegisterSceneBuilder(scene =>
		{
			if (scene == "Loading")
				Add<Loading>("Loading");
		});
		gm.m_RaceType = "p";
		gm.m_GameMode = GameMode.SinglePlayer;
		gm.ChangeGameState(GameState.GamePlay);
		gm.ChangeLevel(levelNumber);
		Assert.True(SceneHost.RunUntil(() => Application.loadedLevelName == mapName, 60));
		buildMap();
	}

	public static GameObject Prefab(string name, params Type[] components)
	{
		GameObject holder = GameObject.Find("Prefabs") ?? new GameObject("Prefabs");
		holder.SetActive(false);
		GameObject go = new GameObject(name);
		go.transform.parent = holder.transform;
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}

	public static PlayerController AddRunner<T>(string name, string tag, float x) where T : PlayerController
	{
		T runner = Add<T>(name, p =>
		{
			p.transform.position = new Vector3(x, 0f, 0f);
			p.gameObject.AddComponent<AudioSource>();
			p.m_SpeechBubble = null;
			p.m_SpeedRunEffect.AddComponent<TrailRenderer>();
			p.m_SuperSpeedRunEffect.AddComponent<TrailRenderer>();
			p.m_PlayerLandEffect.AddComponent<ParticleSystem>();
			p.m_GroundHitEffect.AddComponent<ParticleSystem>();
			p.m_ShieldEffect.AddComponent<ParticleSystem>();
			p.m_PlayerIndicator.AddComponent<tk2dSprite>();
			new GameObject("FollowTransform").transform.parent = p.transform;
			CharacterController controller = p.GetComponent<CharacterController>();
			controller.height = 120f;
			controller.radius = 30f;
			p.m_Body = new GameObject("Body");
			p.m_Body.transform.parent = p.transform;
			p.m_Body.AddComponent<SkeletonAnimation>().skeletonDataAsset = Resources.Load<SkeletonDataAsset>("CharacterSkeletonData/RunnerSkeletonData");
			p.gameObject.AddComponent<SkeletonAnimationControl>();
			GameObject tracker = new GameObject("EventsTracker");
			tracker.transform.parent = p.transform;
			p.m_EventTracker = tracker.AddComponent<EventsTracker>();
		}, null, tag);
		return runner;
	}

	public static HUDManager AddHud()
	{
		return Add<HUDManager>("HUD", h =>
		{
			h.m_MissionToast = Add<MissionToastScript>("MissionToast", null, h.transform).gameObject;
			h.m_PopUpWindow = Add<AlertPopupScript>("AlertPopup", null, h.transform);
			h.m_GameOverPopup = Add<GameOverPopupScript>("GameOverPopup", RaceScreens.ResultsPopup, h.transform, null, false);
			h.m_InGameTutorialMessages = Add<InGameTutorialMessageHandler>("InGameTutorial", RaceScreens.TutorialSteps, h.transform, null, false).gameObject;
			h.m_CounterSprite.AddComponent<UISprite>();
			h.m_CounterSprite.AddComponent<TweenScale>().duration = 0.5f;
			h.m_PauseMenu.AddComponent<TweenPosition>();
			h.m_JumpButtonSingleTapParticle.AddComponent<ParticleSystem>();
			h.m_JumpButtonDoubleTapParticle.AddComponent<ParticleSystem>();
			h.m_PowerButtonTapParticle.AddComponent<ParticleSystem>();
			foreach (GameObject icon in new GameObject[] { h.m_SpeedPower, h.m_DoubleSpeedPower, h.m_ShurikenPower, h.m_DoubleShurikenPower, h.m_RocketPower, h.m_DoubleRocketPower,
				h.m_ShieldPower, h.m_DoubleShieldPower, h.m_PortalPower, h.m_DoublePortalPower, h.m_TimeFreezePower, h.m_MegaTrapPower, h.m_TrapPower })
			{
				icon.AddComponent<UISprite>();
				icon.AddComponent<TweenScale>();
				icon.AddComponent<TweenPosition>();
				icon.AddComponent<JuneTweenEdit>();
				icon.SetActive(false);
			}
		});
	}

	// The map: camera, weather, AI registry, HUD, timer, minimap, finish line, a jump point and
	// a power-up on the track, the human runner and three AI runners.
	public static void BuildMap()
	{
		new GameObject("SpawnPoint4");
		Add<tk2dCamera>("tk2dCamera");
		Add<CameraControl>("Camera", c => { c.gameObject.AddComponent<Camera>(); c.gameObject.AddComponent<AudioSource>(); }, null, "MainCamera");
		Add<WeatherManager>("WeatherManager", w => w.gameObject.AddComponent<RainyWeatherRenderer>());
		Add<AIManager>("AIManager", a => a.m_PowerUpsDecision.Add(1f));
		AddHud();
		Add<GameTimer>("GameTimer");
		Add<Minimap>("Minimap", m => { m.m_MinimapBackground.gameObject.AddComponent<UISlicedSprite>(); m.m_ThumbSpritePrefab.AddComponent<UISprite>(); }, new GameObject("MinimapRoot").transform);
		Add<WinningPoint>("WinningPoint", w =>
		{
			w.transform.position = new Vector3(20000f, 0f, 0f);
			for (int i = 0; i < 4; i++)
			{
				Transform podium = new GameObject("Podium" + i).transform;
				podium.position = new Vector3(20500f + 200f * i, 0f, 0f);
				w.m_PodiumPositions.Add(new FinishPodiumTransform() { name = "Podium" + i, m_PodiumTransform = podium });
			}
		});
		Add<JumpDecisionPoint>("JumpPoint", j => { j.transform.position = new Vector3(700f, 0f, 0f); j.m_fDecisionMakingDistance = 400f; });
		Add<PowerUps>("PowerUp", p => { p.transform.position = new Vector3(3000f, 300f, 0f); p.m_fDecisionMakingDistance = 300f; p.m_SFX.AddComponent<ParticleSystem>(); });

		AddRunner<PlayerController>("Player", "Player", 0f);
		for (int i = 1; i <= 3; i++)
			AddRunner<TinyAI>("AI" + i, "Ghost", -50f * i);
	}

	// Only the Shield band in every table, so a pickup always hands out a Shield.
	public static List<PowerStruct> ShieldOnly()
	{
		List<PowerStruct> tables = new List<PowerStruct>();
		for (int i = 0; i < 4; i++)
		{
			PowerStruct table = new PowerStruct();
			table.m_PowerList.Add(new Power(PowerUpType.Shield) { m_fWaitage = 5 });
			tables.Add(table);
		}
		return tables;
	}

	public static PlayerController Human
	{
		get { return GameManager.Instance.m_IngameHumanPlayer; }
	}

	public static List<TinyAI> AIs
	{
		get { return GameManager.Instance.m_InGamePlayers.FindAll(p => p is TinyAI).ConvertAll(p => (TinyAI)p); }
	}

	// Loads the race and runs the countdown to "Bhago"; true once the runners got StartRace.
	public static bool LoadAndCountDown(GameManager gm, int levelNumber)
	{
		StartRace(gm, levelNumber, BuildMap);
		return SceneHost.RunUntil(() => null != Human && Human.m_bStartEngine, 1200);
	}
}

public class RaceTests : GameRun
{
	// J21: ChangeLevel goes through Loading to the map; AIManager seats the human and three AI
	// runners with a GameStats each, and the HUD counts 3-2-1-Bhago before the runners start.
	[Fact]
	public void J21_RaceLoadsSeatsFourRunnersAndStartsAfterTheCountdown()
	{
		GameManager gm = RaceScene.Boot();
		RaceScene.StartRace(gm, 1, RaceScene.BuildMap);
		Assert.True(SceneHost.RunUntil(() => gm.m_InGamePlayers.Count == 4, 60));

		Assert.Equal(4, gm.m_LobbyPlayers.Count);
		Assert.True(gm.m_LobbyPlayers.TrueForAll(p => p.IsAssigned));
		Assert.Equal(4, gm.m_GameStats.Count);
		Assert.False(gm.m_GameStats[PlayerProfile.Username].is_ai);
		Assert.Equal("Village", gm.m_GameStats[PlayerProfile.Username].level_name);
		Assert.False(RaceScene.Human.m_bStartEngine);

		Assert.True(SceneHost.RunUntil(() => RaceScene.Human.m_bStartEngine, 1200));
		Assert.True(CameraControl.instance.m_RaceStarted);
		Assert.Equal(PlayerStates.Run, RaceScene.Human.mPlayerMotor.playerState);
		Assert.True(RaceScene.AIs.TrueForAll(ai => ai.m_bStartEngine));
		Assert.Null(SceneHost.LastException);
	}

	// J22: the human jumps with Space, picks up the power-up and fires it with Shift.
	[Fact]
	public void J22_PlayerJumpsPicksUpAPowerAndUsesIt()
	{
		GameManager gm = RaceScene.Boot();
		Assert.True(RaceScene.LoadAndCountDown(gm, 1));
		PlayerController human = RaceScene.Human;
		gm.m_PowerCollectionControlList = RaceScene.ShieldOnly();

		human.controller.isGrounded = true;
		SceneHost.Step(5);
		float groundY = human.transform.position.y;
		human.controller.isGrounded = false;
		Input.SetKeyDown(KeyCode.Space);
		SceneHost.Step(1);
		Input.SetKeyUp(KeyCode.Space);
		SceneHost.Step(5);
		Assert.True(human.jump.jumping);
		Assert.Equal(1, human.jump.jumpCount);
		Assert.True(human.transform.position.y > groundY);

		PowerUps pickup = GameObject.Find("PowerUp").GetComponent<PowerUps>();
		pickup.SendMessage("OnTriggerEnter", human.controller);
		Assert.Equal(PowerUpType.Shield, human.m_CurrentPower.m_PowerType);
		GameStats stats = gm.m_GameStats[PlayerProfile.Username];
		Assert.Equal(1, stats.shield_collected);

		Input.SetKeyDown(KeyCode.LeftShift);
		SceneHost.Step(1);
		Input.SetKeyUp(KeyCode.LeftShift);
		Assert.True(human.m_bShieldActive);
		Assert.Equal(PowerUpType.None, human.m_CurrentPower.m_PowerType);
		Assert.Equal(1, stats.shield_used);
	}

	// J23: an AI runner reads its AI_Level resource, takes its decisions from AIManager's points
	// and runs; at the jump point ahead of it, it jumps by itself.
	[Fact]
	public void J23_AIRunnerRunsAndJumpsAtTheJumpPoint()
	{
		GameManager gm = RaceScene.Boot();
		Assert.True(RaceScene.LoadAndCountDown(gm, 1));
		TinyAI ai = RaceScene.AIs[0];
		Assert.Equal(Util.DeSerializeFromResource<AiVariables>("AI_Level_" + ai.m_PlayerInfo.AILevel).m_fJumpTimer, ai.aiVariables.m_fJumpTimer);

		DecisionMakingPoint jumpPoint = ai.m_LevelDecisionsList.Find(p => p.m_ObjectType == ObjectType.JumpPoint);
		Assert.NotNull(jumpPoint);
		Assert.Contains(ai.aiVariables.m_GapDecisionList, f => Math.Abs(f * 400f - jumpPoint.m_TargetDistance) < 0.01f);

		ai.controller.isGrounded = true;
		float startX = ai.transform.position.x;
		Assert.True(SceneHost.RunUntil(() => ai.jump.lastJumpedTime > 0f, 600));
		Assert.True(ai.transform.position.x > startX);
		Assert.InRange(700f - ai.transform.position.x, 0f, jumpPoint.m_TargetDistance);
	}

	// J27: every runner crosses the finish line; the race ends and the human's first place pays
	// its coins, trophies and XP into the profile.
	[Fact]
	public void J27_CrossingTheWinningPointEndsTheRaceAndPaysTheRewards()
	{
		GameManager gm = RaceScene.Boot();
		Assert.True(RaceScene.LoadAndCountDown(gm, 1));
		int coins = PlayerProfile.Coins;
		int trophies = PlayerProfile.Trophies;
		SceneHost.Step(30);

		WinningPoint finish = WinningPoint.instance;
		finish.SendMessage("OnTriggerEnter", RaceScene.Human.controller);
		Assert.True(RaceScene.Human.FinishedRace);
		foreach (TinyAI ai in RaceScene.AIs)
		{
			SceneHost.Step(10);
			finish.SendMessage("OnTriggerEnter", ai.controller);
		}
		SceneHost.Step(2);

		Assert.Null(gm.m_GameStats);
		Assert.Equal(1, gm.m_TimeChart[0].m_iFinishedPosition);
		Assert.Equal("Player", gm.m_TimeChart[0].m_sPlayerTag);
		Assert.Equal(coins + GameConfig.RacePositionCoinEarnings[0], PlayerProfile.Coins);
		Assert.Equal(trophies + GameConfig.RacePositionTrophyEarnings[0], PlayerProfile.Trophies);
		Assert.Equal(1, GameStats.TotalRaces);
		Assert.Equal(1, PlayerProfile.WinStreak);
		Assert.True(PlayerProfile.XP > 0);
	}

	[Fact]
	public void PowerWeightsBecomeConsecutiveDrawBands()
	{
		List<Power> powers = new List<Power>() { new Power(PowerUpType.Shield) { m_fWaitage = 3 }, new Power(PowerUpType.Trap) { m_fWaitage = 2 }, new Power(PowerUpType.SuperRun) { m_fWaitage = 4 } };
		GenericAiInterface.PowerUpCollectionList(powers);
		Assert.Equal(new[] { 0, 3, 5 }, powers.ConvertAll(p => p.m_fMin).ToArray());
		Assert.Equal(new[] { 3, 5, 9 }, powers.ConvertAll(p => p.m_fMax).ToArray());
	}

	[Fact]
	public void AILevelChangesStayWithinOneToFive()
	{
		PlayerProfile.Initialize();
		AIManager.ModifyAILevel(-2);
		Assert.Equal(1, PlayerProfile.CurrentAiLevel);
		AIManager.ModifyAILevel(7);
		Assert.Equal(5, PlayerProfile.CurrentAiLevel);
		AIManager.ModifyAILevel(-2);
		Assert.Equal(3, PlayerProfile.CurrentAiLevel);
	}
}
