/*
 * Turns a trigger volume into slow water for colliders tagged Player, Ghost or AIPlayer that carry
 * a PlayerController; other colliders are ignored. On entry it cancels retained speed, marks the
 * player as inside slow water, applies this volume's jump factor and the motor's swim speed, and
 * plays a splash at the water surface, with sound if effects are on. While the player stays, it
 * holds the run speed at the initial speed divided by m_WaterDensity and sets the double-jump skip
 * flag. On exit it clears the jump factor and flag, restores the initial speed and splashes again.
 */
using UnityEngine;






[ExecuteInEditMode]
public class PlatformWaterColliderScript : MonoBehaviour {
    public float m_WaterHeight;
    public float m_WaterDensity = 2.0f; //-- 2x slower slow motion
    public float m_JumpHeightFactor = 1.0f; //-- controls the height of the players jumps for this environment
    public bool m_DoubleJumpEnabled = true; //-- allows the player to double jump within this environment
    /// <summary>
    /// Declared but not assigned or read here.
    /// </summary>
    BoxCollider m_Collider;

    public AudioClip m_WaterSplashSound;
    AudioSource m_AudioSource;

    /// <summary>
    /// Holds the last speed computed in OnTriggerStay.
    /// </summary>
    float m_PlayerSpeed;

    // Use this for initialization
    void Start () {
        m_AudioSource = GetComponent<AudioSource>();
	}

    void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player") || collider.CompareTag("Ghost") || collider.CompareTag("AIPlayer"))
        {
            PlayerController player = collider.GetComponent<PlayerController>();
            if (null == player)
                return;
            
            player.CancelRetainSpeed();
            player.m_WaterJumpHeightFactor = m_JumpHeightFactor;
            player.m_IsInsideSlowWater = true;
            // This speed lasts only until the first OnTriggerStay, which replaces it with the
            // density-based speed.
            player.AssignGameSpeed(player.mPlayerMotor.swimSpeed);

            GameObject splashParticle = WeatherParticleManager.Instance.GetWaterSplashParticle();
            Vector3 pos = player.transform.position;
            // The splash keeps the player's horizontal position but takes this object's height
            // plus m_WaterHeight, so it appears on the water surface.
            pos.y = transform.position.y + m_WaterHeight;
            splashParticle.transform.position = pos;
            splashParticle.GetComponent<ParticleSystem>().Play();
            // Fetched again here in case Start has not filled the field yet.
            if (null == m_AudioSource)
            {
                m_AudioSource = GetComponent<AudioSource>();
            }

            if (Settings.IsSoundFxOn)
            {
                m_AudioSource.PlayOneShot(m_WaterSplashSound);
            }
        }
    }

    void OnTriggerStay(Collider collider)
    {
        if (collider.CompareTag("Player") || collider.CompareTag("Ghost") || collider.CompareTag("AIPlayer"))
        {
            PlayerController player = collider.GetComponent<PlayerController>();
            if (null == player)
                return;

            // The skip flag changes only while no jump is under way, leaving a jump already in
            // progress unaffected.
            if (player.jump.jumpCount == 0)
            {
				player.jump.skipDoupleJumpFromWater = !m_DoubleJumpEnabled;
            }

            // Example: an initial speed of 10 with density 2 gives 5. Reassigning only when the
            // run speed differs avoids calling AssignGameSpeed on every physics step.
            m_PlayerSpeed = player.mPlayerMotor.playerInitialSpeed / m_WaterDensity;
            if (player.movement.runSpeed != m_PlayerSpeed)
            {
                player.AssignGameSpeed(m_PlayerSpeed);
            }
        }
    }    

    void OnTriggerExit(Collider collider)
    {
        if (collider.CompareTag("Player")|| collider.CompareTag("Ghost") || collider.CompareTag("AIPlayer"))
        {
            PlayerController player = collider.GetComponent<PlayerController>();
            if (null == player)
                return;
        
            // Zero is written here, not the 1.0 default of m_JumpHeightFactor.
            player.m_WaterJumpHeightFactor = 0.0f;
            player.m_IsInsideSlowWater = false;
            player.AssignGameSpeed(player.mPlayerMotor.playerInitialSpeed);

            //-- splash exit water
            GameObject splashParticle = WeatherParticleManager.Instance.GetWaterSplashParticle();
            Vector3 pos = player.transform.position;
            pos.y = transform.position.y + m_WaterHeight;
            splashParticle.transform.position = pos;
            splashParticle.GetComponent<ParticleSystem>().Play();

            if (null == m_AudioSource)
            {
                m_AudioSource = GetComponent<AudioSource>();
            }
            if (Settings.IsSoundFxOn)
            {
                m_AudioSource.PlayOneShot(m_WaterSplashSound);
            }
        }
    }

    // Update is called once per frame
    void Update () {

    }
}
