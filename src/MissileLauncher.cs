/*
 * Each frame casts a ray from the launcher along its local right axis. The first time the ray hits
 * a Player, and only while one-after-other triggering is off, Launch is scheduled to repeat after
 * an initial delay at a fixed interval. Each Launch spawns a missile at the launcher's position
 * and rotation, then sends Launch to an optional next object so launchers can be chained.
 * OnDestroy cancels any pending repeats.
 */
using UnityEngine;

public class MissileLauncher : MonoBehaviour 
{
    public float m_FireInterval = 4f;
    public float m_fInitialDelay = 2f;
    public GameObject m_Missile;

    private Ray m_Ray;
    private RaycastHit m_HitInfo;
	public bool m_bTriggeroneAfterOther = false;
	public GameObject m_NextTriggeringObjects = null;

    bool m_bSpawnDone;

	// Use this for initialization
	void Start () 
    {
	}

    void OnDestroy()
    {
        CancelInvoke("Launch");
    }
	// Update is called once per frame
	void Update () 
    {
        m_Ray.origin = transform.position;
        m_Ray.direction = transform.right;

        Physics.Raycast(m_Ray, out m_HitInfo);

        if (m_HitInfo.collider != null)
        {
            if (m_HitInfo.collider.tag == "Player")
            {
                if (!m_bSpawnDone && m_bTriggeroneAfterOther == false)
                {
                    InvokeRepeating("Launch", m_fInitialDelay, m_FireInterval);
                    // Set once so InvokeRepeating is not scheduled again on every frame the player
                    // stays in the ray.
                    m_bSpawnDone = true;
                }
            }
        }
	}

    public void Launch()
    {
        GameObject temp = GameObject.Instantiate(m_Missile,
            transform.position, 
            transform.rotation) as GameObject;

		if (null != m_NextTriggeringObjects) {
			m_NextTriggeringObjects.SendMessage ("Launch");
		}
    }
}
