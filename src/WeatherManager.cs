using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The weather of a map scene. On Awake it takes the weather that GameManager.ChangeLevel read
/// from the level data and has the weather renderer on this object lay out that weather's saved
/// layout (Rainy: water, spouts, jump points, rain particles). Dead triggers that the layout covers
/// with water are switched off through IsDeadTriggerDisabled.
/// </summary>
public class WeatherManager : MonoBehaviour
{
	public static WeatherManager Instance;

	public WeatherType m_WeatherType;
	// Swimmers tap to swim faster instead of jumping.
	public bool m_DisableJumpInWater = true;

	public WeatherData.WeatherScriptableObject m_NormalWeather;
	public WeatherData.WeatherScriptableObject m_RainyWeather;

	// The scene's platforms in a fixed order; the saved layouts match them by their place in it.
	public List<Platform> m_PlatformList = new List<Platform>();

	void Awake()
	{
		Instance = this;
		m_WeatherType = GameManager.m_CurrentWeatherType;

		if (m_PlatformList.Count == 0)
		{
			m_PlatformList.AddRange(FindObjectsOfType<Platform>());
			m_PlatformList.Sort((p1, p2) => p1.transform.position.x.CompareTo(p2.transform.position.x));
		}

		IWeatherRenderer weatherRenderer = GetComponent<IWeatherRenderer>();
		WeatherData.WeatherScriptableObject weather = CurrentWeather;
		if (null != weatherRenderer && null != weather)
		{
			weatherRenderer.WeatherManagerInstance = this;
			weatherRenderer.Render(weather, m_WeatherType);
		}
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	public WeatherData.WeatherScriptableObject CurrentWeather
	{
		get { return m_WeatherType == WeatherType.Rainy ? m_RainyWeather : m_NormalWeather; }
	}

	public bool IsDeadTriggerDisabled(int deadTriggerID)
	{
		WeatherData.WeatherScriptableObject weather = CurrentWeather;
		return null != weather && null != weather.m_DisabledDeadTriggers && weather.m_DisabledDeadTriggers.Contains(deadTriggerID);
	}
}
