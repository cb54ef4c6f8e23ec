/*
 * Calls SpawnWindMesh once at start and then every 2 seconds.
 */
using UnityEngine;

public class WindSection : MonoBehaviour
{
    public GameObject m_WindsetionPrefab;

    public bool m_Done;

    void Start()
    {
        InvokeRepeating("SpawnWindMesh", 0f, 2f);
    }

    void Update()
    {

    }

    void SpawnWindMesh()
    {

    }
}
