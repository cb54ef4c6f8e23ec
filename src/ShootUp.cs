/*
 * Launches any player, ghost or AI runner that enters its trigger along the x axis. Start
 * registers a decision point left of the jumper with AIManager. Shoot applies the jump, then plays
 * sound, animation, particles and tutorial feedback.
 */
using UnityEngine;

public class ShootUp : MonoBehaviour
{
    public float m_fShootForce;
    public bool m_bDirectionReversed;
    public bool m_bSkipThisDecision;
    public tk2dSpriteAnimator m_AnimatedSprite;
    public AudioClip m_JumperAudio;
    private Vector3 m_vDecisionPoint;
    public float m_fDecisionMakingDistance;
    public GameObject m_JumperParticle;

    public bool m_DoubleJump;
    public float m_DoubleJumpInterval;

    void Awake()
    {
        Messenger.AddListener<GameObject>("ManagerInitiated", ManagerInitiated);
    }

    void Start()
    {
        // This overrides any animator assigned in the inspector with the one on this object.
        m_AnimatedSprite = GetComponent<tk2dSpriteAnimator>();

        // Example: a jumper at x 1000 with a distance of 50 puts the point at x 950.
        m_vDecisionPoint = transform.position + Vector3.left * m_fDecisionMakingDistance; // player should be always right when approaching jumper

        if (m_bSkipThisDecision == false)
        {
            // Requires AIManager.instance to exist by the time Start runs.
            AIManager.instance.m_ListofDecisionMakingPoints.Add(new DecisionMakingPoint(m_vDecisionPoint, transform, ObjectType.Jumper));
        }
    }

    void OnTriggerEnter(Collider incoming)
    {
        if (incoming.tag == "Player" || incoming.tag == "Ghost" || incoming.tag == "AIPlayer")
        {
            Shoot(incoming);
        }
    }

    void Shoot(Collider incoming)
    {
        if (Settings.IsSoundFxOn)
            GetComponent<AudioSource>().PlayOneShot(m_JumperAudio);

        // Every accepted tag must carry a PlayerController.
        PlayerController incomingPlayer = incoming.GetComponent<PlayerController>();
                    
        bool bJumperApplySuccessfull = false;

        // Reversed jumpers push toward negative x and the rest push toward positive x. The sprite
        // animation only plays when the controller reports that the jump was applied.
        if (m_bDirectionReversed)
        {
            bJumperApplySuccessfull = incomingPlayer.ApplyJumperJump(m_fShootForce, Vector3.left);
        }
        else
        {
            bJumperApplySuccessfull = incomingPlayer.ApplyJumperJump(m_fShootForce, Vector3.right);
        }

        if (bJumperApplySuccessfull == true)
        {
            PlayAnimation();
        }
                    

        if (GameManager.Instance.m_IsPlayingTutorialMap && incoming.tag == "Player" && null !=InGameTutorialMessageHandler.Instance)
        {
            InGameTutorialMessageHandler.Instance.JumperJumpComplete();
        }

        if (null != m_JumperParticle)
        {
            m_JumperParticle.GetComponent<ParticleSystem>().Play();
        }

        // The extra scheduled jump applies only to ghosts and AI runners, never to the human
        // player.
        if (m_DoubleJump)
        {
            if (incoming.tag == "Ghost" || incoming.tag == "AIPlayer")
            {
                incomingPlayer.ScheduleJumpAfter(m_DoubleJumpInterval);
            }
        }
    }

    void PlayAnimation()
    {
        if (m_AnimatedSprite != null)
        {
            m_AnimatedSprite.Play();
        }
    }

    public void ChangeForce(float shootForce)
    {
        m_fShootForce = shootForce;
    }
    
    void ManagerInitiated(GameObject arg1)
    {

    }
}
