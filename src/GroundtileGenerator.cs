using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Spawns a random tile wherever a checkpoint is crossed.
/// </summary>
public class GroundtileGenerator : MonoBehaviour
{

    public List<GameObject> m_GameObjectList;
    public float m_fMainTimeInterval;
    public float m_GapGenerationIntervalMin;
    public float m_GapGenerationIntervalMax;
    public float m_GapInterval;

    public int m_iMinBlockGap;
    public int m_iMaxBlockGap;
    public float m_fGapRepeatRate; // repeat gap after x seconds
  
   
    float m_fSavedTime;
    float m_fSavedTimeForGap;
   
   /// <summary>
   /// Static and shared with ObstacleGenerator, which only spawns while this is zero or below;
   /// Awake resets it for each scene.
   /// </summary>
   public static int m_iCounter;
    // Use this for initialization

    void Awake()
    {
        m_iCounter = 0;
        m_fSavedTime = Time.time;
        m_fSavedTimeForGap = Time.time;
        // Listener is added in Awake so it is in place before any checkpoint can be crossed.
        Messenger.AddListener<GameObject>("CheckpointCrossed" , RandomTileGenerator );
    }

    /// <summary>
    /// Spawns a random tile at the position of the given object.
    /// </summary>
    /// <param name="go">Go.</param>
    void RandomTileGenerator(GameObject go)
    {
        // Random.Range with int bounds excludes the upper bound, so the index stays in 0..Count-1;
        // an empty list throws.
        int randomIndex = Mathf.RoundToInt((float)Random.Range(0, m_GameObjectList.Count));
        GameObject tile = m_GameObjectList[randomIndex];
        // Spawned at the checkpoint's position but with the prefab's own rotation.
        Instantiate(tile, go.transform.position, tile.transform.rotation);
    }

   
}
