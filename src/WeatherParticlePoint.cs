/*
 * Claims a free weather particle from the manager while its position is on camera, and releases it
 * once off camera.
 */
using UnityEngine;

public class WeatherParticlePoint : MonoBehaviour
{
    private WeatherParticleObject m_Particle;
    public bool m_IsInViewPort;


    void Start()
    {
        m_Particle = null;
    }

    void Update()
    {
        if(null != CameraControl.instance &&
            null != WeatherParticleManager.Instance)
        {
            m_IsInViewPort = CameraControl.instance.IsPointInViewPort(transform.position);

            if (true == m_IsInViewPort && null == m_Particle)
            {
                // If no particle is free, m_Particle stays null and the claim is retried next
                // frame.
                m_Particle = WeatherParticleManager.Instance.GetUnusedSnowParticle();
                
                if(null != m_Particle && null != m_Particle.m_Particle)
                {
                    m_Particle.m_Particle.SetActive(true);
                    m_Particle.m_Particle.transform.position = transform.position;
                    m_Particle.m_IsOccupied = true;
                }
            }
            else if (false == m_IsInViewPort && null != m_Particle )
            {
                // Leaving the view only clears the claim; the particle object stays active where
                // it was until another point reuses it.
                m_Particle.m_IsOccupied = false;
                m_Particle = null;
            }
        }
    }
}
