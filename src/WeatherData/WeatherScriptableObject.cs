/*
 * Holds one weather layout as asset data, grouped by element kind: a prefab, the ID string its
 * instances are tagged with, and a list of saved infos or positions. WeatherManager keeps one
 * asset per weather and uses m_RainyWeather for Rainy and m_NormalWeather for any other type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WeatherData
{
	/// <summary>
	/// A level's saved weather layout: the prefabs a weather renderer lays out, the ID each kind
	/// of element is tagged with (WeatherElement.m_ElementID), and where every element goes.
	/// RainyWeatherRenderer.Render lays it out and SaveWeather writes it back from the scene.
	/// </summary>
	public class WeatherScriptableObject : ScriptableObject
	{
		public GameObject UIRootPrefab;
		public string m_UIRootID;

		public GameObject m_GameCamera;
		public string m_GameCameraID;
		public Vector3 m_CameraPosition;

		public GameObject m_ParallaxBackgroundPrefab;
		public string m_ParallaxBackgroundID;
		public Vector3 m_ParallaxBGPosition;

		public GameObject m_JumpPointPrefab;
		public string m_JumpPointID;

		public GameObject m_JumperPrefab;
		public string m_JumperID;
		public List<JumperInfo> m_Jumpers = new List<JumperInfo>();

		public string m_WaterPrefabID;
		public List<WaterPrefabInfo> m_WaterInstances = new List<WaterPrefabInfo>();

		public GameObject m_PlatformWaterPrefab;
		public string m_PlatformWaterPrefabID;
		public List<WaterPrefabInfo> m_PlatformWaterInstances = new List<WaterPrefabInfo>();

		public GameObject m_PlatformWaterBlockPrefab;
		public string m_PlatformWaterBlockID;
		public List<WeatherPlatformInfo> m_PlatformWaterBlockList = new List<WeatherPlatformInfo>();

		public GameObject m_SlopeWaterPrefab;
		public string m_SlopeWaterID;
		public List<SlopeWaterInfo> m_SlopeWaterList = new List<SlopeWaterInfo>();

		public GameObject m_WaterJumperPrefab;
		public string m_WaterJumperID;
		public List<WaterJumperInfo> m_WaterJumperList = new List<WaterJumperInfo>();

		public GameObject m_PowerUpPrefab;
		public string m_PowerUpID;
		/// <summary>
		/// Power-ups are saved as bare positions, with no per-instance settings.
		/// </summary>
		public List<Vector3> m_PowerUpPositions = new List<Vector3>();

		public GameObject m_WeatherParticleManager;
		public string m_WeatherParticleManagerPrefabID;
		public Vector3 m_WeatherParticleManagerPosition;
		public GameObject m_WeatherParticlePrefab;
		public int m_WeatherParticleCount;
		public GameObject m_WeatherParticlePointPrefab;
		public List<Vector3> m_WeatherParticlePoints = new List<Vector3>();
		public GameObject m_WaterSplashParticlePrefab;
		public int m_WaterSplashParticleCount;

		/// <summary>
		/// Matched by m_PlatformID; when WeatherManager builds m_PlatformList itself it sorts
		/// platforms by x, so moving platforms past one another changes their order in that list.
		/// </summary>
		public List<PlatformInfo> m_Platforms = new List<PlatformInfo>();
		/// <summary>
		/// WeatherManager.IsDeadTriggerDisabled only checks Contains, so order and duplicates don't
		/// matter, and an empty or null list disables no trigger.
		/// </summary>
		public List<int> m_DisabledDeadTriggers = new List<int>();
	}
}
