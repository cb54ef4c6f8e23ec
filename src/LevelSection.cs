/*
 * Belongs to one level section. In the editor it keeps the next section placed at this section's
 * end marker, and during play it listens for GameSpeedChanged on Messenger.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class LevelSection : MonoBehaviour
{
    public float m_fCheckInterval = 1.0f;
    public SortedList<float, GameObject> m_PlatformList = new SortedList<float, GameObject>();

    public GameObject m_EndOfSection;
    public GameObject m_CheckPoint;

    public bool m_bGetFromPool;
    public bool m_bIsPrefab;
    public GameObject m_NextSectionGameObject;

    float m_fMoveSpeed;
    float m_fSavedCheckTime;

    bool m_bSpawnNextPrefab;

    float m_fDelayOffset;

    void Start () {
        Messenger.AddListener<float>("GameSpeedChanged", GameSpeedChanged);
        Messenger.MarkAsPermanent("GameSpeedChanged");
    }

    void OnEnable()
    {
        m_fSavedCheckTime = Time.time;
    }

    void Update () {
    
        if (!Application.isPlaying)
        {
            if (m_NextSectionGameObject != null)
            {
                // m_EndOfSection must be assigned whenever a next section is set.
                m_NextSectionGameObject.transform.position = m_EndOfSection.transform.position;
            }
        }
    }

    /// <summary>
    /// A viewport x below 0 means the end marker has passed the left edge of the camera view, so
    /// the whole section is destroyed; the saved check time is then reset.
    /// </summary>
    void ScreenPointCheck()
    {
        if (Camera.main.WorldToViewportPoint(m_EndOfSection.transform.position).x < 0)
        {
            Destroy(gameObject);
        }

        m_fSavedCheckTime = Time.time;
    }

    void GameSpeedChanged(float speedChange)
    {

    }

    void SpawnNextPrefab()
    {
    }
}
