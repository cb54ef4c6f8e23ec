/*
 * Exposes a scene-wide list of snow particle entries through a static Instance set in Awake. It
 * returns the first entry whose m_IsOccupied is false, or null when every entry is taken. Marking
 * an entry occupied is up to the caller.
 */
using UnityEngine;
using System.Collections.Generic;

public class SnowParticleManager : MonoBehaviour {

	public static SnowParticleManager Instance ;

	public List<SnowParticleObject> m_Particles;

	void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start () {
	}

	public SnowParticleObject GetUnusedSnowParticle()
	{
		foreach (SnowParticleObject snow in m_Particles) {
			if(snow.m_IsOccupied == false)
			{
				return snow;
			}
		}
		return null;
	}

}

[System.Serializable]
public class SnowParticleObject
{
	public string name;

	public GameObject m_Particle;
	public bool m_IsOccupied ;

}
