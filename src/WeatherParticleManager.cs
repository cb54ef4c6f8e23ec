/*
 * Scene-wide pools of weather and water-splash particles, reached through a static Instance that
 * Awake sets, also in edit mode.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class WeatherParticleManager : MonoBehaviour
{
    public static WeatherParticleManager Instance;

    public List<WeatherParticleObject> m_Particles;
    public List<GameObject> m_WaterSplashParticles;

    public Transform m_WeatherParticleParent;
    public Transform m_WeatherPointStart;

	// Use this for initialization
	void Awake()
    {
        Instance = this;
	}

    public WeatherParticleObject GetUnusedSnowParticle()
    {
        WeatherParticleObject toReturn = null;

        // Returns the first entry not marked occupied, or null when all are taken. Occupancy is
        // set and cleared by WeatherParticlePoint.
        foreach(WeatherParticleObject p in m_Particles)
        {
            if(false == p.m_IsOccupied)
            {
                toReturn = p;
                break;
            }
        }//foreach

        return toReturn;
    }

    public GameObject GetWaterSplashParticle()
    {
        GameObject toReturn = null;
        int max = m_WaterSplashParticles.Count;

        for(int i = 0; i < max; i++)
        {
            if (false == (m_WaterSplashParticles[i].GetComponent<ParticleSystem>().IsAlive()))
            {
                toReturn = m_WaterSplashParticles[i];
                break;
            }
        }//for

        // When every splash system is still alive, the first one is reused, so the list must not
        // be empty.
        if (null == toReturn)
        {
            toReturn = m_WaterSplashParticles[0];
        }

        return toReturn;
    }
}
