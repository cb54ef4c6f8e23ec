/*
 * PortalBase is the MonoBehaviour that Unity drives, and it forwards Start, Update and trigger
 * events to a PortalNormal created in Awake. PortalNormal reads and writes the parent's public
 * fields. The projectile flies along world +x until it hits something. When it hits a Player, or a
 * Ghost before any teleport has completed, it moves that victim to 50 units above
 * m_PlayerPosition, unless a shield absorbs the hit. After a hit the projectile shrinks and is
 * destroyed, and it is always destroyed after m_fDestroyTime anyway.
 */
using UnityEngine;

public class PortalBase : BulletBase
{
    /// <summary>
    /// Set in Awake, which runs before Start, so the forwarding calls below have a target.
    /// </summary>
    public iBullet instance;

    public Vector3 m_PlayerPosition;
    public Vector3 m_DestiantionPortalPosition;
    public Vector3 m_vTeleportedPosition;
    /// <summary>
    /// Set after the first teleport; from then on Ghost colliders no longer trigger, while Player
    /// colliders still do.
    /// </summary>
    public bool m_bTeleportComplete;
    public GameObject m_PortalSprite;

    /// <summary>
    /// Once true, Update stops moving the projectile and shrinks it instead.
    /// </summary>
    public bool m_bHit;
    public float m_CurrentScale = 1f;

    private void Awake()
    {
        // Tag and power type are fixed here, whatever the inspector holds.
        this.tag = "Power";
        m_PowerType = PowerUpType.PortalGun;
        instance = new PortalNormal(this);
    }

    // Use this for initialization
    private void Start()
    {
		// Lifetime cap: the object is removed after m_fDestroyTime seconds even if it never hits
		// anything.
		Destroy(gameObject, m_fDestroyTime);
		// Direction is forced to world +x.
		m_vDirection = Vector3.right;
		m_ThisTransform = this.transform;
		m_AudioSource = this.GetComponent<AudioSource>();
		// Transform and audio references are cached before the strategy starts, because its Update
		// moves m_ThisTransform.
		instance.Start(this.gameObject);
	}
    
	// Update is called once per frame
	private void Update () {
        instance.Update();
    }

    private void OnTriggerEnter(Collider incoming)
    {
        instance.OnTriggerEnter(incoming);
    }
}

public class PortalNormal : iBullet
{
    public PortalBase parent;
    GameObject m_MyGameObject;

    public PortalNormal(PortalBase p)
    {
        parent = p;
    }

    public void Start(GameObject go)
    {
        m_MyGameObject = go;

        // With sound effects off, the projectile's own AudioSource is stopped; this expects one to
        // be attached.
        if (!Settings.IsSoundFxOn)
        {
            AudioSource rtv = parent.GetComponent<AudioSource>();
            rtv.Stop();
        }
    }

    public void Update()
    {
        if (false == parent.m_bHit)
        {
            // Moves m_fMoveSpeed units per second in world space, and normalizing keeps the speed
            // independent of the direction's length.
            parent.m_ThisTransform.Translate(parent.m_vDirection.normalized * parent.m_fMoveSpeed * Time.deltaTime, Space.World);
        }

        if (parent.m_bHit)
        {
            // Each frame the scale moves 40% of the way to zero, so starting from 1 it is 0.6^n.
            // It drops below 0.1 on the fifth frame (0.6^5 ≈ 0.078), and the object is then
            // destroyed.
            parent.m_ThisTransform.localScale = Vector3.Lerp(parent.m_ThisTransform.localScale, Vector3.zero, 0.4f);
            if (parent.m_ThisTransform.localScale.y < 0.1f)
            {
                parent.DestroyGameObject(m_MyGameObject, 0f);
            }
        }
    }

    public void OnTriggerEnter(Collider incoming)
    {
        // A Player always qualifies; a Ghost qualifies only until the first teleport completes.
        if (incoming.tag == "Player" || 
            (incoming.tag == "Ghost" && !parent.m_bTeleportComplete))
        {
            // Expects the collider's object to carry a PlayerController.
            PlayerController tempPlayerController = incoming.GetComponent<PlayerController>();

            // Finished racers are ignored before any message, stat or teleport.
            if (tempPlayerController.FinishedRace)
                return;

            // Requires m_PlayerFiredThisPower; PowerHit goes out even when a shield then absorbs
            // the hit.
            parent.m_PlayerFiredThisPower.BroadcastMessage("PowerHit", parent.m_PowerType, SendMessageOptions.DontRequireReceiver);
            // A shield consumes the hit: it is deactivated, the projectile is removed at once, and
            // no teleport happens.
            if (tempPlayerController.ShieldActive)
            {
                tempPlayerController.ShieldDeactivated(true);
                parent.DestroyGameObject(m_MyGameObject, 0f);

                if (incoming.CompareTag("Player"))
                {
                    GameManager.Instance.m_HumanStats.shield_deflections++;
                }

                return;
            }
            tempPlayerController.AssignGameSpeed(50f);

            tempPlayerController.GetToGivenSpeed(1f);

            tempPlayerController.ResetPlayerState();

            Vector3 currentPosition = parent.m_PlayerPosition;
            // The destination is 50 units above m_PlayerPosition, so (300, 20, 0) gives (300, 70,
            // 0).
            parent.m_DestiantionPortalPosition = new Vector3(currentPosition.x, currentPosition.y + 50f, currentPosition.z);
            parent.m_vTeleportedPosition = parent.m_DestiantionPortalPosition;

            float totalDistanceToTeleportedPosition = Vector3.Distance(
                            incoming.transform.position, 
                            parent.m_DestiantionPortalPosition);
            
            // Distance is reported in hundreds of units: a move of 1250 units shows and is
            // recorded as 12.5.
            totalDistanceToTeleportedPosition /= 100f;
            
            incoming.transform.position = parent.m_DestiantionPortalPosition;

            string txt = string.Empty;

            // The message depends on who is the local Player: the victim, then the firer,
            // otherwise a third-person line naming both.
            if (tempPlayerController.tag == "Player")
            {
                txt = string.Format(Messeges.OPPONENT_SENT_YOU_DISTANCE_BACK_PORTAL, 
                    parent.PlayerName,
                    totalDistanceToTeleportedPosition);
            }
            else if (null != parent.m_PlayerFiredThisPower && parent.m_PlayerFiredThisPower.tag == "Player")
            {
                txt = string.Format(Messeges.YOU_SENT_OPPONENT_DISTANCE_BACK_PORTAL, 
                    tempPlayerController.m_PlayerInfo.m_sUserName,
                    totalDistanceToTeleportedPosition);
            }
            else
            {
                txt = string.Format(Messeges.PLAYER1_SENT_2_DISTANCE_BACK_PORTAL, 
                    parent.PlayerName,
                    tempPlayerController.m_PlayerInfo.m_sUserName,
                    totalDistanceToTeleportedPosition);
            }

            tempPlayerController.m_sPlayerState = "Portalized";

            Messenger.Broadcast<string>("UpdateConsoleWindow", txt);
            
            // Taunts and portal distance stats apply only when the firer is the local Player.
            if (parent.m_PlayerFiredThisPower.tag == "Player")
            {
                TauntInfo taunt = TauntPackManager.GetTauntFor(PlayerProfile.CurrentCharacterName, "Portal");
                if (null != taunt)
                {
                    parent.m_PlayerFiredThisPower.ShowSpeechBubble(taunt.GetCustomTaunt(tempPlayerController.m_PlayerInfo.m_sPlayerName));
                }
                
                // Running total, minimum and maximum teleport distances, all on the same
                // hundred-unit scale.
                GameManager.Instance.m_HumanStats.portal_total_distance += totalDistanceToTeleportedPosition;
                GameManager.Instance.m_HumanStats.portal_min_distance = 
                    Mathf.Min(GameManager.Instance.m_HumanStats.portal_min_distance, totalDistanceToTeleportedPosition);
                GameManager.Instance.m_HumanStats.portal_max_distance =
                    Mathf.Max(GameManager.Instance.m_HumanStats.portal_max_distance, totalDistanceToTeleportedPosition);
            }

            // When the local Player is hit, the hit is counted, a taunt may show, and camera zoom
            // points are switched off if a CameraZoomManager exists.
            if (incoming.tag == "Player")
            {
                GameManager.Instance.m_HumanStats.hit_by_portal++;
                TauntInfo taunt = TauntPackManager.GetTauntFor(PlayerProfile.CurrentCharacterName, "GettingHit");
                if (null != taunt)
                {
                    tempPlayerController.ShowSpeechBubble(
                        taunt.GetCustomTaunt(parent.m_PlayerFiredThisPower.m_PlayerInfo.m_sPlayerName));
                }

                if(null != CameraZoomManager.Instance)
                {
                    CameraZoomManager.Instance.DeactivateZoomPoints();
                }
            }
            
            // m_bHit starts the shrink-and-destroy sequence in Update, and m_bTeleportComplete
            // then blocks Ghost re-triggers.
            parent.m_bHit = true;
            if (Settings.IsSoundFxOn)
            {
                tempPlayerController._AudioSourceControl.PlayOneShot(parent.m_Soundfx);
            }
            parent.m_bTeleportComplete = true;
        }
    }
}
