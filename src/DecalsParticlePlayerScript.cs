/*
 * Plays every listed ParticleSystem when this object's renderer becomes visible to a camera, and
 * stops them when no camera sees it.
 */
using UnityEngine;
using System.Collections.Generic;

public class DecalsParticlePlayerScript : MonoBehaviour
{
    public List<GameObject> m_Particles;

    void Start()
    {
    }

    void OnBecameVisible()
    {
        foreach (GameObject particle in m_Particles)
        {
            particle.GetComponent<ParticleSystem>().Play();
        }
    }

    void OnBecameInvisible()
    {
        foreach (GameObject particle in m_Particles)
        {
            particle.GetComponent<ParticleSystem>().Stop();
        }
    }
}
