/*
 * Swaps a UI texture's material and texture between a day pair and a night pair, chosen by IsDay.
 */
using UnityEngine;

public class BackgroundWeatherScript : MonoBehaviour
{
    public UITexture m_BackgroundTexture;

    public Material m_BGDayMaterial;

    public Texture m_BGDayTexture;

    public Material m_BGNightMaterial;

    public Texture m_BGNightTexture;

    public bool IsDay;

    private void Start ()
    {
        
    }

    /// <summary>
    /// IsDay is read only when this runs, so changing IsDay alone leaves the background as it was.
    /// </summary>
    private void UpdateBackground()
    {
        if (IsDay) {
            m_BackgroundTexture.material = m_BGDayMaterial;
            m_BackgroundTexture.mainTexture = m_BGDayTexture;
        } else {
            m_BackgroundTexture.material = m_BGNightMaterial;
            m_BackgroundTexture.mainTexture = m_BGNightTexture;
        }
    }
}
