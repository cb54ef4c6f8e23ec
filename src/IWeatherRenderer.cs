/*
 * Abstract base for weather renderers: subclasses render, clear and save weather for a given
 * weather type, and all of them share InstantiatePrefab to spawn a prefab under a parent and tag
 * it with an element ID and a weather type.
 */
using UnityEngine;

public abstract class IWeatherRenderer : MonoBehaviour
{
    public WeatherManager WeatherManagerInstance;
    protected IWeatherRenderer()
    {
    }

    /// <summary>
    /// Returns null when the prefab is null. pos is used as the world position at spawn and then
    /// set again as the local position after parenting, so with a parent the object sits at pos
    /// relative to that parent. A WeatherElement is added only to an unparented object that lacks
    /// one; a parented object is tagged only if the prefab already carries a WeatherElement.
    /// </summary>
    public GameObject InstantiatePrefab(GameObject prefab, Vector3 pos, string elementID, WeatherType weatherType, Transform parent = null)
    {
        if (null == prefab)
        {
            return null;
        }

        GameObject go = Instantiate(prefab, pos, Quaternion.identity) as GameObject;
        go.transform.localScale = Vector3.one;
        go.name = prefab.name;
        go.transform.parent = parent;
        go.transform.localPosition = pos;

        var weatherElement = go.GetComponent<WeatherElement>();
        if (null == weatherElement && null == parent)
        {
            weatherElement = go.AddComponent<WeatherElement>();
        }

        if (null != weatherElement)
        {
            weatherElement.m_ElementID = elementID;
            weatherElement.m_WeatherType = weatherType;
        }

        return go;
    }


    public abstract void Render(WeatherData.WeatherScriptableObject weatherObject, WeatherType weatherType);

    public abstract void ClearWeatherElements(WeatherType weatherType);

    public abstract void SaveWeather(WeatherData.WeatherScriptableObject weatherObject, WeatherType weatherType);
}
