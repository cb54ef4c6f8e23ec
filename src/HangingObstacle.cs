/*
 * Knocks back any player who runs into a hanging obstacle, plays a hit sound and plays a dust puff
 * at the player's height.
 */
using UnityEngine;

public class HangingObstacle : MonoBehaviour
{
    public int m_Force;

    public AudioClip m_HitSound;

    public GameObject m_DustParticle;

    // Use this for initialization
    void Start()
    {
    }

    public void OnTriggerEnter(Collider incoming)
    {
        if (incoming.CompareTag("Player") || incoming.CompareTag("Ghost") || incoming.CompareTag("AIPlayer"))
        {
            PlayerController player = incoming.GetComponent<PlayerController>();

            if (Settings.IsSoundFxOn && m_HitSound != null)
            {
                // Stopping the player's audio first keeps the hit sound from overlapping whatever
                // was already playing.
                player._AudioSourceControl.Stop();
                player._AudioSourceControl.PlayOneShot(m_HitSound);
            }

            PlayDustParticleAt(incoming.transform.position);
            // The push is always to the left, with strength m_Force.
            player.ApplyReaction(m_Force, Vector3.left);
        }
    }

    /// <summary>
    /// Moves the dust particle to the hit height and plays it.
    /// </summary>
    /// <param name="playerHitPos">Player hit position.</param>
    void PlayDustParticleAt(Vector3 playerHitPos)
    {
        if (null == m_DustParticle)
        {
            return;
        }

        // Only the height changes: the dust keeps its own x and z and moves up or down to the
        // player's y.
        Vector3 pos = m_DustParticle.transform.position;
        pos.y = playerHitPos.y;
        m_DustParticle.transform.position = pos;
        m_DustParticle.GetComponent<ParticleSystem>().Play();
    }
}
