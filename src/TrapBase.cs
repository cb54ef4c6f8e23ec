/*
 * TrapBase is the MonoBehaviour and forwards Start and trigger events to a TrapNormal strategy
 * created in Awake. On Start the strategy registers an AI decision point to the left of the trap.
 * When a Player or Ghost enters, it plays the punch animation and handles shields. It then posts a
 * console message, records stats and taunts, pushes the victim along -x, and stops physics
 * collisions between that victim and both the trap and its parent. While m_IsInWater is set,
 * FixedUpdate applies a damped buoyancy force.
 */
using System;
using UnityEngine;

public class TrapBase : MonoBehaviour
{
    public iBullet instance;

    public Vector3 m_vDecisionPoint;
    public string m_PlayerName;
    public float m_fDecisionMakingDistance;
    public GameObject m_SFX;
    public AudioClip m_Soundfx;

    /// <summary>
    /// Raw value passed through the victim's GetPunchForce before the push along -x.
    /// </summary>
    public float PunchForce = 300;

    /// <summary>
    /// Must be set: OnTriggerEnter broadcasts to it and reads its tag and player name.
    /// </summary>
    public PlayerController m_PlayerFiredThisPower;

    // trap doesnt destroy so that each player can be affected once
    public int[] m_PlayersCollided;

    protected Transform m_CachedTransform;

    /// <summary>
    /// Not serialized, so the 0.002 initializer is always the starting value.
    /// </summary>
    [System.NonSerialized]
    public float m_BounceDamp = 0.002f;
    
    public Rigidbody m_Rigidbody;

    /// <summary>
    /// Water surface y, used with m_WaterHeight by FixedUpdate; m_WaterHeight must be non-zero
    /// before m_IsInWater is set, because it is a divisor.
    /// </summary>
    [System.NonSerialized]
    public float m_WaterLevel;

    [System.NonSerialized]
    public float m_WaterHeight;

    [System.NonSerialized]
    public bool m_IsInWater;

    public SkeletonAnimation m_PunchAnimation;

    public bool m_FiredFromWater;

    float m_ForceFactor;

    private void Awake()
    {
        m_CachedTransform = transform;
        instance = new TrapNormal(this);
    }

    private void Start()
    {
        // Three slots for view ids, all 0 at first; PlayerCollided cannot store ids before this
        // runs.
        m_PlayersCollided = new int[3];
        instance.Start(this.gameObject);
    }

    private void FixedUpdate()
    {
        if(m_IsInWater)
        {
            // The factor is 1 at the water level, falls linearly to 0 at m_WaterHeight above it,
            // and exceeds 1 below it; with level 0, height 10 and y = 4 it is 0.6.
            m_ForceFactor = 1 - ((m_CachedTransform.position.y - m_WaterLevel) / m_WaterHeight);

            // At or above level plus height, no force is applied.
            if (m_ForceFactor > 0f)
            {
                // Force is opposite to gravity, scaled by the factor minus a damping term
                // proportional to vertical velocity; a factor of 0.6 with velocity.y of 50 gives
                // 0.6 − 0.1 = 0.5 of gravity's magnitude.
                Vector3 uplift = -Physics.gravity * (m_ForceFactor - m_Rigidbody.velocity.y * m_BounceDamp);

                m_Rigidbody.AddForceAtPosition(uplift, m_CachedTransform.position);
            }
        }
    }

    public void SetSpriteForCurrentCharacter(string characterName)
    {
    }
    
    private void OnTriggerEnter(Collider incoming)
    {
        instance.OnTriggerEnter(incoming);
    }

    /// <summary>
    /// Needs a Collider on this object and on its parent; both stop colliding with the given
    /// player.
    /// </summary>
    public void IgnorePlayerCollision(PlayerController controller)
    {
        Physics.IgnoreCollision(gameObject.GetComponent<Collider>(), controller.GetComponent<Collider>());
        Physics.IgnoreCollision(transform.parent.GetComponent<Collider>(), controller.GetComponent<Collider>());
    }

    /// <summary>
    /// Restarts track 0 with the clip named animation, non-looping, at normal speed.
    /// </summary>
    public void AnimatePunch()
    {
        m_PunchAnimation.state.SetAnimation(0, "animation", false);
        m_PunchAnimation.state.TimeScale = 1f;
    }
    
    void AnimationCompleteDelegate(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
    }

    /// <summary>
    /// Stores the id in the first slot still holding 0. Once all three slots are full, further ids
    /// are dropped, and a repeated id takes another slot.
    /// </summary>
    public void PlayerCollided(int playersViewId)
    {
        for(int i=0; i<m_PlayersCollided.Length; ++i)
        {
            if(m_PlayersCollided[i] == 0)
            {
                m_PlayersCollided[i] = playersViewId;
                break;
            }
        }
    }
}

public class TrapNormal : iBullet
{
    TrapBase parent;
    GameObject m_MyGameObject;

    public TrapNormal(TrapBase p)
    {
        parent = p;
    }

    public void Start(GameObject go)
    {
        m_MyGameObject = go;
        // The decision point lies m_fDecisionMakingDistance to the left; a trap at x = 900 with
        // 200 gives x = 700, broadcast as an Obstacle.
        parent.m_vDecisionPoint = m_MyGameObject.transform.position + Vector3.left * parent.m_fDecisionMakingDistance;
        Messenger.Broadcast<DecisionMakingPoint>("AddDecisionPoint", 
            new DecisionMakingPoint(parent.m_vDecisionPoint,
            m_MyGameObject.transform,
            ObjectType.Obstacle));

        // With sound off, the AudioSource on the trap's parent is stopped, so the trap needs a
        // parent that carries one.
        if (!Settings.IsSoundFxOn)
        {
            AudioSource rtv = parent.transform.parent.GetComponent<AudioSource>();
            rtv.Stop();
        }
    }

    public void OnTriggerEnter(Collider incoming)
    {
        if (incoming.tag == "Player" || incoming.tag == "Ghost")
        {
            PlayerController tempPlayerController = incoming.GetComponent<PlayerController>();
            // The hit sound plays before the water check, so submerged victims still trigger it.
            if(Settings.IsSoundFxOn)
            {
                tempPlayerController._AudioSourceControl.PlayOneShot(tempPlayerController.m_PunchBoxHit);
            }

			// A victim in water but not at its surface gets no punch at all.
			if (tempPlayerController.movement.isInWater && !tempPlayerController.m_IsOnWaterSurface)
			{
				return;
			}

            // Turns the punch animation so its right axis lines up with world +x before it plays.
            parent.m_PunchAnimation.transform.rotation = Quaternion.FromToRotation(
                parent.m_PunchAnimation.transform.right, Vector3.right);

            parent.AnimatePunch();

            // Finished racers still see the animation but get no effect, message or stat.
            if (tempPlayerController.FinishedRace)
                return;

            parent.m_PlayerFiredThisPower.BroadcastMessage("PowerHit", PowerUpType.Trap, SendMessageOptions.DontRequireReceiver);
            // Collisions with this victim are ignored from here on, shield or not; the later calls
            // repeat the same setting.
            parent.IgnorePlayerCollision(tempPlayerController);

            if (tempPlayerController.ShieldActive)
            {
                tempPlayerController.ShieldDeactivated(true);
                parent.IgnorePlayerCollision(tempPlayerController);

                if (incoming.CompareTag("Player"))
                {
                    GameManager.Instance.m_HumanStats.shield_deflections++;
                }
                return;
            }

            string txt = string.Empty;
            // Three message cases chosen by tag: the victim is the local Player, the firer is, or
            // neither.
            if (tempPlayerController.tag == "Player")
            {
                txt = string.Format(Messeges.YOU_PUNCHED_OPPONENT_AWAY, 
                    parent.m_PlayerName);
            }
            else if (null != parent.m_PlayerFiredThisPower && parent.m_PlayerFiredThisPower.tag == "Player")
            {
                txt = string.Format(Messeges.YOU_PUNCHED_OPPONENT_AWAY, 
                    tempPlayerController.m_PlayerInfo.m_sUserName);
            }
            else
            {
                txt = string.Format(Messeges.PLAYER1_PUNCHED_2_AWAY, 
                    parent.m_PlayerName,
                    tempPlayerController.m_PlayerInfo.m_sUserName);
            }

            Messenger.Broadcast<string>("UpdateConsoleWindow", txt);

            Util.Log("[punchbox] - " + tempPlayerController.m_PlayerInfo.m_sUserName);
				
			// Per-player stats are indexed by the victim's user name; a local Player victim is
			// also counted in the human stats below.
			GameManager.Instance.m_GameStats[tempPlayerController.m_PlayerInfo.m_sUserName].hit_by_punchbox++;
            if(parent.m_PlayerFiredThisPower.tag == "Player")
            {
                TauntInfo taunt = TauntPackManager.GetTauntFor(PlayerProfile.CurrentCharacterName, "PunchBox");
                if(null != taunt)
                {
                    parent.m_PlayerFiredThisPower.ShowSpeechBubble(taunt.GetCustomTaunt(tempPlayerController.m_PlayerInfo.m_sPlayerName));
                }
            }

            if(incoming.tag == "Player")
            {
                TauntInfo taunt = TauntPackManager.GetTauntFor(PlayerProfile.CurrentCharacterName, "GettingHit");
                if (null != taunt)
                {
                    tempPlayerController.ShowSpeechBubble(taunt.GetCustomTaunt(parent.m_PlayerFiredThisPower.m_PlayerInfo.m_sPlayerName));
                }

                GameManager.Instance.m_HumanStats.hit_by_punchbox++;
            }

            // Pushes the victim along -x with the force GetPunchForce derives from PunchForce.
            tempPlayerController.ApplyReaction(
                tempPlayerController.GetPunchForce(parent.PunchForce), -Vector3.right);

            parent.IgnorePlayerCollision(tempPlayerController);

            // Hits on the local Player from a floating trap are counted separately.
            if(parent.m_IsInWater)
            {
                if(incoming.CompareTag("Player"))
                {
                    GameManager.Instance.m_HumanStats.floating_punchbox_hit++;
                }
            }
        }
    }

    public void Update()
    {
    }
}
