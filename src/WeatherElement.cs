using UnityEngine;

/// <summary>
/// Marks an object that a weather renderer laid out: m_ElementID is the WeatherScriptableObject
/// ID of its kind, which SaveWeather matches, and ClearWeatherElements removes every such object.
/// </summary>
public class WeatherElement : MonoBehaviour
{
	public string m_ElementID;
	public WeatherType m_WeatherType;
}
