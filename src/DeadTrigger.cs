/*
 * Kills players who fall into a trigger volume and sets where they respawn. Start makes the body
 * kinematic, gravity-free and a trigger so it only detects overlaps, and asks the weather manager
 * whether this trigger's ID is disabled.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody), typeof(BoxCollider))]
public class DeadTrigger : MonoBehaviour
{
    public int m_DeadTriggerID;

    public bool m_IsDisabled;

    public Transform m_SpawnPlatform;

    // Use this for initialization
    void Start()
    {
        gameObject.GetComponent<Rigidbody>().isKinematic = true;
        gameObject.GetComponent<Rigidbody>().useGravity = false;
        gameObject.GetComponent<BoxCollider>().isTrigger = true;

        // Without a weather manager the trigger keeps its serialized disabled value.
        if (null != WeatherManager.Instance)
        {
            m_IsDisabled = WeatherManager.Instance.IsDeadTriggerDisabled(m_DeadTriggerID);
        }
    }

    void OnTriggerEnter(Collider incoming)
    {
        if (m_IsDisabled)
        {
            return;
        }

        // Player, Ghost and AIPlayer tags all die here; other colliders are ignored.
        if (incoming.tag == "Player" || incoming.tag == "Ghost" || incoming.tag == "AIPlayer")
        {            
            PlayerController player = incoming.GetComponent<PlayerController>();

            if (Settings.IsSoundFxOn && null != player.m_DeathSound)
            {                
                player._AudioSourceControl.PlayOneShot(player.m_DeathSound);
            }

            // The respawn platform is set before OnDeath is sent, so the death handler can already
            // read it.
            player.m_PlatformToSpawn = m_SpawnPlatform;
            incoming.SendMessage("OnDeath");
        }
    }
}
