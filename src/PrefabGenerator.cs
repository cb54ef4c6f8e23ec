/*
 * Spawns prefabs on a fixed time interval: either the first list entry at a current height, or a
 * random list entry at the generator's own position. When random height is on, InvokeRepeating
 * re-rolls that height after m_fStartDelay seconds and then every m_fRandomHeightCallAfterSeconds,
 * independently of the spawn timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefabGenerator : MonoBehaviour
{

    public List<GameObject> m_GameObjectList;
    public float m_MainTimeInterval;
    public int m_iMaxGap;
    public int m_iMinGap;
   
    public bool m_bNeedRandomHeight;
	public float m_fRandomHeightCallAfterSeconds = 1f;
    public float m_fHeightRandomRange;
    public int m_iHeightChangeForNoOfFrames;

    public bool m_bTakeFromList;

	public float m_fStartDelay = 3f;

    float m_fSavedTime;
    float m_fPreviousTimeInterval;
    bool m_bHeightChanged;
    float m_fHeight;

    // Use this for initialization
    void Start()
    {
        m_fSavedTime = Time.time;
        // The spawn height starts at the generator's own y and stays there until RandomHeight
        // runs.
        m_fHeight = transform.position.y;
		if(m_bNeedRandomHeight)
		{
        	InvokeRepeating("RandomHeight",m_fStartDelay,m_fRandomHeightCallAfterSeconds); // call function RandomHeight repeatedly.
		}
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time - m_fSavedTime > m_MainTimeInterval)
        {
            // Only the first-entry path uses the rolled height; random list spawns always use the
            // generator's position.
            if (!m_bTakeFromList)
            {
                SpawnGameObject(m_fHeight);
            }
            else
            {
                SpawnRandomGameObject();
            }

            // The timer restarts from now, so spawns come about m_MainTimeInterval apart, rounded
            // up to frame times.
            m_fSavedTime = Time.time;
        }

    }
   

    void SpawnGameObject(float height)
    {
        Vector3 pos = transform.position;

        Instantiate(m_GameObjectList[0], new Vector3(pos.x, height, pos.z), m_GameObjectList[0].transform.rotation);
    }

    void RandomHeight()
    {
        Vector3 pos = transform.position;
        // The height is drawn between the generator's y and y plus the range, e.g. y 100 and range
        // 50 give 100 to 150.
        m_fHeight = Random.Range(pos.y, pos.y + m_fHeightRandomRange);
        m_bHeightChanged = true;


    }

    void SpawnRandomGameObject()
    {
        // Integer Random.Range excludes Count, so the index runs from 0 to Count - 1.
        int randomIndex = Mathf.RoundToInt((float)Random.Range(0, m_GameObjectList.Count));
        GameObject go = m_GameObjectList[randomIndex];

        Instantiate(go, transform.position, go.transform.rotation);
    }
}
