/*
 * Pool entry pairing a particle object with its occupied flag.
 */
using UnityEngine;
using System;

[Serializable]
public class WeatherParticleObject
{
    public string name;
    public GameObject m_Particle;
    public bool m_IsOccupied;
}
