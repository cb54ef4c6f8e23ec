/*
 * Marks this checkpoint as passed, once, when the spawned player's x moves past the checkpoint's
 * own x.
 */
using UnityEngine;

public class LvSectionCheckpoint : MonoBehaviour
{
    public bool m_bSpawnDone;
    public Transform m_Player;
    public bool m_PlayerSpawned;

	void Awake()
    {
        Messenger.AddListener<GameObject>("PlayerSpawnComplete", PlayerSpawnComplete);
    }

    // Update is called once per frame
    void Update () {
        // The player transform only arrives with PlayerSpawnComplete, so nothing is checked before
        // that message.
        if (m_PlayerSpawned && !m_bSpawnDone)
        {
            if (transform.position.x < m_Player.position.x)
            {
                m_bSpawnDone = true;
            }
        }
	}

    private void PlayerSpawnComplete(GameObject player)
    {
        m_PlayerSpawned = true;
        m_Player = player.transform;
    }
}
