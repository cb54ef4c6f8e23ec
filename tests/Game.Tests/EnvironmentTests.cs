/*
 * Builds a rainy weather layout in code and checks how a race lays it out. RainyLayout holds one
 * water jumper, one water block with a jump point, a particle manager with two child points, the
 * rain and splash prefabs with their counts, and dead trigger 2 marked as disabled. The J25 test
 * puts this layout on level 2, whose data says Rainy, and reads each value back from the spawned
 * objects. The other test puts the same layout on level 1 and checks that none of it is applied.
 */
using UnityEngine;
using WeatherData;
using Xunit;

// J25: a level whose data says Rainy gets its rainy layout from WeatherManager and RainyWeatherRenderer.
public class EnvironmentTests : GameRun
{
	static WeatherScriptableObject RainyLayout()
	{
		WeatherScriptableObject rain = ScriptableObject.CreateInstance<WeatherScriptableObject>();

		// The spout carries a BoxCollider and a WaterJumperScript because the test later reads
		// both from the spawned jumper.
		GameObject spout = RaceScene.Prefab("WaterJumper", typeof(BoxCollider), typeof(WaterJumperScript));
		GameObject spoutParticle = new GameObject("SpoutParticle");
		spoutParticle.transform.parent = spout.transform;
		// The particle object is a child of the spout and is set as the jumper's particle.
		spout.GetComponent<WaterJumperScript>().m_JumperParticle = spoutParticle;
		rain.m_WaterJumperPrefab = spout;
		rain.m_WaterJumperID = "water_jumper";
		// The position, size and shoot force set here are the values the J25 test reads back from
		// WaterJumper_01.
		rain.m_WaterJumperList.Add(new WaterJumperInfo() { m_Position = new Vector3(1200f, -100f, 0f), m_Size = new Vector3(120f, 400f, 50f), m_fShootForce = 700f, m_ParticlePosition = new Vector3(0f, 20f, 0f) });

		rain.m_PlatformWaterBlockPrefab = RaceScene.Prefab("WaterBlock", typeof(BoxCollider), typeof(WeatherPlatformScript));
		rain.m_PlatformWaterBlockID = "water_block";
		rain.m_JumpPointPrefab = RaceScene.Prefab("JumpPoint", typeof(JumpDecisionPoint));
		rain.m_JumpPointID = "jump_point";
		// The width 600.7 is fractional on purpose, so the test can check how it is turned into
		// the block's width.
		rain.m_PlatformWaterBlockList.Add(new WeatherPlatformInfo() { m_Position = new Vector3(2000f, 0f, 0f), m_Size = new Vector2(600.7f, 120f), m_JumpPointInfo = new JumpPointInfo() { m_Position = new Vector3(0f, 50f, 0f), m_decisionMakingDistance = 250f } });

		GameObject particles = RaceScene.Prefab("WeatherParticles", typeof(WeatherParticleManager));
		WeatherParticleManager manager = particles.GetComponent<WeatherParticleManager>();
		// The start point and the particle parent both sit under the particles object.
		manager.m_WeatherPointStart = new GameObject("Start").transform;
		manager.m_WeatherPointStart.parent = particles.transform;
		manager.m_WeatherParticleParent = new GameObject("Points").transform;
		manager.m_WeatherParticleParent.parent = particles.transform;
		rain.m_WeatherParticleManager = particles;
		rain.m_WeatherParticleManagerPrefabID = "weather_particles";
		rain.m_WeatherParticlePrefab = RaceScene.Prefab("RainDrop", typeof(ParticleSystem));
		// The counts 3 and 2 are the sizes the test expects in the particle manager's lists.
		rain.m_WeatherParticleCount = 3;
		rain.m_WaterSplashParticlePrefab = RaceScene.Prefab("Splash", typeof(ParticleSystem));
		rain.m_WaterSplashParticleCount = 2;

		// Only dead trigger 2 is disabled, so Pit2 must switch off while Pit1 stays on.
		rain.m_DisabledDeadTriggers.Add(2);
		return rain;
	}

	[Fact]
	public void J25_RainyLevelSetsTheWeatherAndLaysOutWaterJumpersAndParticles()
	{
		GameManager gm = RaceScene.Boot();
		// Level 2 must be rainy in the data, or the checks below would test the wrong case.
		Assert.Equal(WeatherType.Rainy, LevelManager.GetLevelInfoByLevelNumber(2).WeatherType);

		RaceScene.StartRace(gm, 2, () =>
		{
			RaceScene.Add<AIManager>("AIManager");
			// The renderer and the layout are added in the scene build callback, before the race
			// runs.
			RaceScene.Add<WeatherManager>("WeatherManager", w => { w.gameObject.AddComponent<RainyWeatherRenderer>(); w.m_RainyWeather = RainyLayout(); });
			RaceScene.Add<DeadTrigger>("Pit1", d => d.m_DeadTriggerID = 1);
			RaceScene.Add<DeadTrigger>("Pit2", d => d.m_DeadTriggerID = 2);
		});
		// The test waits up to 100 frames for the WeatherManager, then runs three more frames
		// before checking.
		Assert.True(SceneHost.RunUntil(() => null != WeatherManager.Instance, 100));
		SceneHost.Step(3);

		Assert.Equal(WeatherType.Rainy, WeatherManager.Instance.m_WeatherType);

		WaterJumperScript jumper = GameObject.Find("WaterJumper_01").GetComponent<WaterJumperScript>();
		Assert.Equal(new Vector3(1200f, -100f, 0f), jumper.transform.position);
		Assert.Equal(700f, jumper.m_fShootForce);
		Assert.Equal(new Vector3(120f, 400f, 50f), jumper.GetComponent<BoxCollider>().size);
		Assert.Equal("water_jumper", jumper.GetComponent<WeatherElement>().m_ElementID);

		WeatherPlatformScript block = GameObject.Find("PlatformWaterBlock_01").GetComponent<WeatherPlatformScript>();
		// 600.7 becomes 600, not 601, so the width is cut down to a whole number and not rounded.
		Assert.Equal(600, block.m_Width);
		// Only x and y are checked; z is taken from the collider itself.
		Assert.Equal(new Vector3(600f, 120f, block.GetComponent<BoxCollider>().size.z), block.GetComponent<BoxCollider>().size);
		Assert.NotNull(block.m_JumpPoint);
		// The block's jump point must be registered with the AIManager as a JumpPoint decision
		// point.
		Assert.Contains(AIManager.instance.m_ListofDecisionMakingPoints, p => p.m_AssociatedTransform == block.m_JumpPoint.transform && p.m_ObjectType == ObjectType.JumpPoint);

		WeatherParticleManager particles = WeatherParticleManager.Instance;
		Assert.Equal(3, particles.m_Particles.Count);
		Assert.Equal(2, particles.m_WaterSplashParticles.Count);

		Assert.False(GameObject.Find("Pit1").GetComponent<DeadTrigger>().m_IsDisabled);
		Assert.True(GameObject.Find("Pit2").GetComponent<DeadTrigger>().m_IsDisabled);
	}

	[Fact]
	public void NormalLevelKeepsItsDeadTriggers()
	{
		GameManager gm = RaceScene.Boot();
		RaceScene.StartRace(gm, 1, () =>
		{
			RaceScene.Add<AIManager>("AIManager");
			RaceScene.Add<WeatherManager>("WeatherManager", w => { w.gameObject.AddComponent<RainyWeatherRenderer>(); w.m_RainyWeather = RainyLayout(); });
			RaceScene.Add<DeadTrigger>("Pit2", d => d.m_DeadTriggerID = 2);
		});
		Assert.True(SceneHost.RunUntil(() => null != WeatherManager.Instance, 100));
		SceneHost.Step(3);

		// Level 1 stays Normal even though the manager holds a rainy layout.
		Assert.Equal(WeatherType.Normal, WeatherManager.Instance.m_WeatherType);
		// No jumper is spawned on a normal level.
		Assert.Null(GameObject.Find("WaterJumper_01"));
		// Pit2 stays enabled even though the rainy layout lists trigger 2.
		Assert.False(GameObject.Find("Pit2").GetComponent<DeadTrigger>().m_IsDisabled);
	}
}
