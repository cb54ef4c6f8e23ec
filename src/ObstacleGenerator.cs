/*
 * Spawns a random obstacle from the list at its own position each time its interval elapses, then
 * picks a new interval. Spawning is held back while GroundtileGenerator.m_iCounter is above zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstacleGenerator : MonoBehaviour {

    public List<GameObject> m_ObstacleList;
    public float m_fMainTimeInterval;
    public float m_fIntervalRangeMin;
    public float m_fIntevalRangeMax;
    float m_fSavedTime;

    int m_ObstacleCounter;

    void Update()
    {
       
        // m_fSavedTime starts at zero, so the first spawn waits until Time.time passes the initial
        // interval.
        if (Time.time - m_fSavedTime > m_fMainTimeInterval)
        {
            if(GroundtileGenerator.m_iCounter <= 0 )
            {
                RandomObstacle();
                RandomInterval();
            }
            // The timer restarts even when spawning was held back, so a held-back spawn waits a
            // full interval before the next try.
            m_fSavedTime = Time.time;
        }       

    }

    void RandomInterval()
    {
        // Float Random.Range includes both ends, e.g. min 2 and max 5 gives any interval from 2 to
        // 5 seconds.
        m_fMainTimeInterval = Random.Range(m_fIntervalRangeMin, m_fIntevalRangeMax);
    }

    void RandomObstacle()
    {
        // Integer Random.Range excludes the upper bound, so the index runs from 0 to Count - 1.
        int randomIndex = Random.Range(0, m_ObstacleList.Count);
        GameObject obstacle = m_ObstacleList[randomIndex];
        Instantiate(obstacle, transform.position, obstacle.transform.rotation);
        
        m_ObstacleCounter ++;
        m_ObstacleCounter = 0;
    }
}
