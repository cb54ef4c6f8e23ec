using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class that controls main player actions
/// </summary>
public class PlatformControllerBase : MonoBehaviour
{
    public Boolean                        canControl;
    public Boolean                        m_bIgnoreTimeScale;
    public Guid                     m_iPlayerID;

    public PlatformerControllerMovement   movement;                                                       // The variable to control the movement of the character
    public PlatformerControllerJumping    jump;                                                           // The variable to control the jumping of the character
    public PlayerMotorVariables           mPlayerMotor;                                                   // The variable used for motor speed retaining
    public Vector3                        m_vDeadPosition           = Vector3.zero;                   // The position of the player where it died last
    public float                          m_fDistanceOnPlatform;                                          // DistanceWise player spawn position on the platform(We should have used seperated Y post, but will use this unless needed)
    public float                          m_fRespawnTime;                                                 // Time the player respawn
    public Boolean                        m_HasTrail                = false;                              // Has trail flag

    public GameObject                     m_PlayerTrailEffect;                                            // Takes the trail gameobject
    public GameObject                     m_GroundHitEffect;                                              // Takes the ground hit effect gameobject
    public GameObject                     m_PlayerLandEffect;                                             // Takes the landing effect gameobject
    public GameObject                     m_SpeedRunEffect;                                               // Takes normal speed run effect gameobject
    public GameObject                     m_SuperSpeedRunEffect;                                          // Takes Super speed run effect gameobject
    public GameObject                     m_RocketHitEffect;                                              // Takes rocket hit effect gameobject
    public GameObject                     m_ShieldEffect;                                                 // Takes Shield hit effect gameobject
    public GameObject                     m_DoubleShieldEffect;                                           // Takes double shield hit effect gameobject
    public GameObject                     m_ShieldBreakEffect;                                            // Takes Shield break effect gameobject
    public GameObject                     m_SpeechBubble;                                                 // Takes speech bubble gameobject
    public GameObject                     m_PlayerIndicator;                                              // Takes player indicator gameobject
    public GameObject                     m_TimeFreezeEffect;                                             // Takes time freeze effect gameobject
    public GameObject                     m_ShurikenEffect;                                               // Takes Shuriken effecte gameobject
    public GameObject                     m_WaterBubbles;                                                 // Takes Water bubble effect in cacse it's deactivated in scene

    public PicSetter2dtk                  m_FacebookPictureSetter;

    //Class objects
    public    CharacterController          controller;                                                     // CharacterController
    public    Transform                    m_LastActivePlatform;                                           // The platform where player last jumped

    public Transform                      m_PlatformToSpawn        = null;                                // Platform to spawn player on
    public Int32                          m_iPlayerCurrentRank;                                           //Local variable for rank tracking
    
    protected TrailRenderer m_SpeedTrailRenderer; 
    protected TrailRenderer m_SuperSpeedTrailRenderer; 

    public GameObject m_JaltavanLogo;

    public AudioSource                    _AudioSourceControl;                                            // AudioSource class for playing Sounds
    public AudioClip                      m_SpeedRun;                                                     // Stores the audio AudioClip object for Super speed run player effect
    public AudioClip                      m_EggHit;                                                       // Stores the audio AudioClip object for Shuriken hit player effect
    public AudioClip                      m_EggThrow;                                                     // Stores the audio AudioClip object for Shuriken throw player effect
    public AudioClip                      m_RocketLaunch;                                                 // Stores the audio AudioClip object for rocket launch player effect
    public AudioClip                      m_RocketHit;                                                    // Stores the audio AudioClip object for Rocket hit effect
    public AudioClip                      m_PortalThrow;                                                  // Stores the audio AudioClip object for time portal throw effect
    public AudioClip                      m_TimeFreezeSound;                                              // Stores the audio AudioClip object for Time freeze effect
    public AudioClip                      m_PunchBoxThrow;                                                // Stores the audio AudioClip object for Punch box throw sound effect
    public AudioClip                      m_PunchBoxHit;                                                  // Stores the audio AudioClip object for Punch box hit sound effect
    public AudioClip                      m_ShieldUse;                                                    // Stores the audio AudioClip object for Shield use effect
    public AudioClip                      m_ShieldDeflect;                                                // Stores the audio AudioClip object for Shield deflect effect
    public AudioClip                      m_DeathSound;                                                   // Stores the audio AudioClip object for Death sound object
    public AudioClip                      m_JumpSmallSound;                                               // Stores the audio AudioClip object for Small jump sound object
    public AudioClip                      m_JumpBigSound;                                                 // Stores the audio AudioClip object for Big jump sound object
    public AudioClip                      m_RunningSound;                                                 // Stores the audio AudioClip object for Running sound

    protected Transform activePlatform;
    protected Vector3 activeLocalPlatformPoint;
    protected Vector3 activeGlobalPlatformPoint;
    protected Vector3 lastPlatformVelocity;

    public Transform edgeDetectionTransform;
    protected  RaycastHit   downwardRaycastHit;

    [SerializeField]
    protected List<Transform>             m_PlatformList = new List<Transform>();
    private string                        _SpawnPlatformName = string.Empty;

    protected float m_LowestY = -5000;

    Boolean                               areEmittersOn      = false;

    protected Collision                   m_CollisionInfo;

    //Slope related variables
    protected Boolean                   slopeSpeedAssigned = false;
    protected Vector3                   surfaceNormal;
    protected Vector3                   transformedUp;

    protected Boolean                   slingSpeedAssigned = false;
    
    //Player state flags
    public Boolean                      m_bFreeze;
    protected Boolean                   m_bSlide;
    protected Boolean                   m_bReversePunch;
    protected Single                    m_fSlideSavedTime;
    protected Single                    m_fFreezeSaveTime;
    protected Single                    m_fShieldSaveTime;
    
    public Boolean                      m_bSuperRun;
    protected Single                    m_fAssignedSuperRunSpeed;
    protected Single                    m_fSuperRunActiveTime;
    protected Single                    m_fFreezeTime;

    protected Boolean                   m_bInvisible;
    protected Boolean                   m_bFinishedRace;
    protected Boolean                   m_bForcedFinishRace;
    protected Boolean                   m_bJump;
    public    bool                      m_bTimeFreezed;
    public    bool                      m_bPlayerIsStuck;
    public    bool                      m_bShieldActive;

    protected float                     m_fRetainSpeedFactor;                                                //Retaining player speed factor

    [SerializeField]                                                                
    public Attributes                   m_PlayerAttributes;                                                  // Reference to the scriptable object

    //Local variable for hit ceiling flag
    Boolean                             m_bHitCeiling = false;                                               
    
    //Local variable for reverse movement check
    public Boolean                      m_bDirectionReversed;

    //Distance to check if player hit ceiling
    Single                              m_fCeilingThreshold;
    protected Boolean                   m_bFirstJumpHappened = false;                                       //BUG FIX VARIABLE for second jump being higher than first
    
    //Cached class transform reference
    protected Transform m_CachedTransform;                                                                 

    //Variables to save the player normal gravity and fall speed
    protected float m_fOriginalGravity;
    protected float m_fOriginalFallSpeed;
    protected float m_RealTimeSinceStartUp  = 0;

    protected Int32 m_RandomNo = 0;
    
    //Local sling flag
    Boolean                             m_bOnSling = false;

    //Local slope limit
    Single                              m_SlopLimit;

    public PlayerInfo                   m_PlayerInfo;       // The player information

    protected Boolean                   m_IsSpawning;
    public Boolean                      m_IsOnSlope = false;
    [NonSerialized]
    public Single                       m_PlayerZPos;       //Player Z Value
    Single                              m_ForceFactor;

    [NonSerialized]
    public Single                       m_WaterLevel;        //Water level on swimmer or waterjumper
    [NonSerialized]
    public Single                       m_WaterHeight;       //Water height on swimmer or waterjumper
    [NonSerialized]
    public float                        m_WaterDensity = 1;
    [NonSerialized]
    public float                        m_WaterJumpHeightFactor = 1;
    [NonSerialized]
    public bool                         m_WaterDoubleJumpEnabled = true;
    public Boolean                      m_IsOnWaterSurface;  //Bool flag for on water surface;
    [NonSerialized]
    public Boolean                      m_IsInsideWaterJumper;//Bool for jump player out of waterjumper
    [NonSerialized]
    public Boolean                      m_IsInsideSlowWater;  //Bool for reducing gravity for reducing gravity
    public tk2dTextMesh                 m_SpeedText;

    /// <summary>
    /// Awake method
    /// </summary>
    public virtual void Awake()
    {
        //Cache the transform object
        m_CachedTransform = transform;
        movement.direction = m_CachedTransform.TransformDirection(Vector3.right);
        controller = GetComponent<CharacterController>();
        m_SlopLimit = controller.slopeLimit;

        jump.extraHeight = 0;

        //Find the edge detection transform depending on contrller height minus radius
        edgeDetectionTransform = new GameObject("EdgeDetectionTransform").transform;
        edgeDetectionTransform.parent = m_CachedTransform;
        // Sits at the centre of the controller's bottom sphere. For example, height 60 and radius
        // 15 give −15.
        edgeDetectionTransform.localPosition = Vector3.up * -(controller.height / 2f - controller.radius);

        //Local variable for transformedUp only for Slope(update when need to improve performance)
        transformedUp           = m_CachedTransform.TransformDirection(Vector3.up);
        m_fCeilingThreshold     = controller.height * 0.5f + 20.0f;
        m_fOriginalGravity      = movement.gravity;
        m_fOriginalFallSpeed    = movement.maxFallSpeed;

        AttachEventListeners();
    }

    public void BaseStart()
    {
        CharacterAttribute attributes = m_PlayerInfo.Character.CharacterAttributes;
        mPlayerMotor.InitialSlopeIncreaseSpeedFactor = attributes.DownwardSlopeSpeedFactor;
        mPlayerMotor.slopeSpeedReduceFactor = attributes.UpwardSlopeSpeedFactor;
        m_PlayerAttributes.m_fSuperRunFactor = attributes.SuperRunSpeedFactor;
        mPlayerMotor.playerInitialSpeed = attributes.RunSpeed;
        mPlayerMotor.swimSpeed = attributes.SwimSpeed;

        jump.height = attributes.JumpHeight;
        // Players that are not TinyAI jump 40 lower than the attribute. The original height stays
        // the full attribute value and is restored after bounces and respawns.
        if (!(this is TinyAI))
            jump.height = attributes.JumpHeight - 40.0f;
        jump.originalJumpHeight = attributes.JumpHeight;

        m_PlayerAttributes.m_fSuperRunTime = attributes.SuperRunDuration;
        m_PlayerAttributes.m_ShurikenSpeed = attributes.ShurikenTravelSpeed;
        m_PlayerAttributes.m_PortalSpeed = attributes.PortalTravelSpeed;
        m_PlayerAttributes.m_PunchForce = attributes.PunchBoxPower;
        m_PlayerAttributes.m_PunchResistanceFactor = attributes.PunchBoxResistanceFactor;
        m_PlayerAttributes.m_TimeFreezeTime = attributes.FreezeTimeEffectDuration;
        m_PlayerAttributes.m_fTimeFreezeTimeFactor = attributes.FreezeTimeSpeedReductionFactor;
        m_PlayerAttributes.m_fShieldTime = attributes.ShieldEffectDuration;
        m_PlayerAttributes.m_fShurikenHitEffectTime = attributes.ShurikenHitEffectDuration;
        m_PlayerAttributes.m_fRocketHitEffectTime = attributes.RocketHitEffectDuration;
        mPlayerMotor.playerFreezeSpeed = attributes.HitEffectSpeedReductionFactor * attributes.RunSpeed;
        // In water, the frozen speed is a fifth of the land frozen speed.
        mPlayerMotor.playerFreezeSpeedInWater = mPlayerMotor.playerFreezeSpeed * 0.2f;
        mPlayerMotor.slopeSpeedIncreaseFactor = mPlayerMotor.InitialSlopeIncreaseSpeedFactor;
        mPlayerMotor.swimSpeedTapFactor = attributes.SwimSpeedTapFactor;

        movement.runSpeed       = 0;
        jump.lastButtonTime     = -10;
        mPlayerMotor.animatedSpriteOrginalColor = Color.white;
        mPlayerMotor.retainSpeedFactor = GameManager.Instance.m_fRetainSpeedFactor;
        mPlayerMotor.retainSpeedInvokeInterval = GameManager.Instance.m_fRetainSpeedInvokeInterval;

        m_iPlayerID = System.Guid.NewGuid();

        //Setting the danger zone y value
        CalculateLowestYForLimbo();

        PositionPlayerOnGround();

        //Setting speech bubble position base on player rank
        if(null != m_SpeechBubble)
        {
            Vector3 localPosition = m_SpeechBubble.transform.localPosition;

            if(CompareTag("Player"))
            {
                localPosition.z = -200f;
            }
            else
            {
                // Each rank pushes the bubble 40 further forward in z. For example, rank 3 gives
                // −120, and the human player always uses −200.
                localPosition.z = -40 * m_iPlayerCurrentRank;
            }

            m_SpeechBubble.transform.localPosition = localPosition;
        }
    }

    private void PositionPlayerOnGround()
    {
        RaycastHit hit;
        Physics.Raycast(m_CachedTransform.position, Vector3.down, out hit, controller.height * 10f);
        // Only ground tagged Walkable moves the player. A miss leaves hit.collider null and the
        // position unchanged.
        if(null != hit.collider && hit.collider.CompareTag("Walkable"))
        {
            // Leaves the feet 5 above the hit point. For example, distance 100 and height 60 move
            // the player down by 100 − 30 − 5 = 65.
            float dist = hit.distance - controller.height * 0.5f - 5;
            Vector3 pos = m_CachedTransform.position;
            pos.y -= dist;
            m_CachedTransform.position = pos;
        }
    }

    public void PrintPlayerAttributes()
    {
        string str = string.Format("{0} - AI:{1}" + Environment.NewLine, m_PlayerInfo.m_sCharacterName, this is TinyAI
            );
        str += string.Format("RunSpeed: {0}\n" +
                "SuperRunFactor: {1}\n" +
                "JumpHeight: {2}\n" +
                "DownwardSlope: {3}\n" +
                "UpwardSlope: {4}\n\n" +
                "SuperRunTime: {5}\n" +
                "EggSpeed: {6}\n" +
                "PortalSpeed: {7}\n" +
                "PunchForce: {8}\n\n" +
                "TimeFreezeTime: {9}\n" + 
                "TimeFreezeFactor: {10}\n" + 
                "ShieldTime: {11}\n" +
                "EggTime: {12}\n" +
                "EggFactor: {13}\n",
                mPlayerMotor.playerInitialSpeed,
                m_PlayerAttributes.m_fSuperRunFactor,
                jump.originalJumpHeight,
                mPlayerMotor.InitialSlopeIncreaseSpeedFactor,
                mPlayerMotor.slopeSpeedReduceFactor,
                m_PlayerAttributes.m_fSuperRunTime,
                m_PlayerAttributes.m_ShurikenSpeed, 
                m_PlayerAttributes.m_PortalSpeed,
                m_PlayerAttributes.m_PunchForce,
                m_PlayerAttributes.m_TimeFreezeTime,
                m_PlayerAttributes.m_fTimeFreezeTimeFactor,
                m_PlayerAttributes.m_fShieldTime,
                m_PlayerAttributes.m_fShurikenHitEffectTime,
            mPlayerMotor.playerFreezeSpeed);
        Util.Log(str);
    }

    /// <summary>
    /// Method to handle the player death activity
    /// </summary>
    public virtual void OnDeath()
    {
        // Guards re-entry. LimboDetection and other callers can fire again before Spawn finishes.
        if(m_IsSpawning)
            return;

        m_IsSpawning = true;
        m_vDeadPosition                 = transform.position;

        if (CompareTag("Player") || (GameManager.Instance.PlayAsAI && CompareTag("AIPlayer")))
        {
            Messenger.Broadcast<GameObject>("StopCamera", gameObject);
        }

        // The spawn point is chosen at death time from m_vDeadPosition. It is used after the
        // respawn delay.
        FindClosestPlatformToReSpawn(m_PlatformList);

        if (!m_bTimeFreezed)
        {
            // Speed is set to 200 and recovery aims for the initial speed. This is skipped while
            // time is frozen so the frozen speed stays.
            AssignGameSpeed(200);
            GetToGivenSpeed(1);
        }

		gameObject.SendMessage("ResetPlayerState");

        StartCoroutine("Spawn");

        // The human player cannot jump during the respawn delay. Spawn turns jumping back on.
        if (CompareTag("Player")) //Disable jump button in death, for in case TAPPED button and player fell before correct respawn and player kept jumping in air
            jump.enabled = false;
    }

    /// <summary>
    /// Coroutine for spanning player
    /// </summary>
    /// <returns></returns>
    private IEnumerator Spawn()
    {
        // Every state reset below waits for the respawn delay. m_IsSpawning clears last, so
        // nothing kills the player again mid-reset.
        yield return new WaitForSeconds(m_fRespawnTime);

        if (m_bDirectionReversed)
            m_bDirectionReversed = false;

        canControl                      = true;
        m_PlatformToSpawn               = null;
        movement.verticalSpeed          = 0.0f;
        // The player restarts slowly at 50 and recovers toward the initial speed through
        // RetainSpeed.
        AssignGameSpeed(50);
        GetToGivenSpeed(1);
        transform.position              = mPlayerMotor.spawnPoint;
        jump.height                     = jump.originalJumpHeight;
        jump.lastTime                   = 0.0f;
        jump.jumpCount                  = 0;
        jump.enabled                    = true;

        //Broadcast the message for enabling the camera
        if (CompareTag("Player") || (GameManager.Instance.PlayAsAI && CompareTag("AIPlayer")))
        {
            Messenger.Broadcast<GameObject>("EnableCamera", gameObject);
        }
        m_IsSpawning = false;
    }
   
    public void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Hits made while moving upward are ignored, so bumping into something from below never
        // makes it the active platform.
        if (hit.moveDirection.y > 0.01f)
            return;

        activePlatform = hit.collider.transform;
        m_LastActivePlatform = hit.collider.transform;
    }

    
    void FixedUpdate() 
    {}

    /// <summary>
    /// Player related effects update method
    /// </summary>
    void UpdateEffects() 
    {
        Boolean oldEmittersOn = areEmittersOn;
        
        areEmittersOn = jump.jumping && movement.verticalSpeed > 0.0f ? true : false;

        if (oldEmittersOn != areEmittersOn) 
        {
            Component[] emitters = GetComponentsInChildren(typeof(ParticleEmitter));

            for (int i = 0; i < emitters.Length; i++) 
            {
                ParticleEmitter emitter = (ParticleEmitter)emitters[i];
                emitter.emit =  areEmittersOn;
            }
        }
    }

    /// <summary>
    /// Method for player movement update
    /// </summary>
    public void UpdateSmoothedMovementDirection(float input)
    {
        //write the input to a variable since we might set it to zero
        float tmpInput = input;

        //check if the player should be able to control the character
        if (!canControl)
            tmpInput = 0.0f;

        if(controller == null)
        {
            controller = GetComponent<CharacterController>();
        }

        //Ismoving check
        movement.isMoving = Mathf.Abs(tmpInput) > 0.1f ? true : false;

        if (movement.isMoving)
        {
            //Local reverse flag check to make sure things are right
            if (m_bDirectionReversed && movement.direction.x >= 0)
            {
                Util.LogError("Changing reverse flag since direction is not left: " + movement.direction);
                m_bDirectionReversed = false;
            }

            if (!m_bDirectionReversed)
                movement.direction = Util.UpdateVector3(movement.direction, tmpInput, 0, 0);
        }

        Single smoothness = movement.speedSmoothing * Time.deltaTime;
        Single targetSpeed = Mathf.Min(Mathf.Abs(tmpInput), 1f);

        // Facing right while not moving right gives a target of 100 regardless of input, which
        // kicks the player forward again.
        if (movement.velocity.x <= 0f && movement.direction == Vector3.right)
            targetSpeed = 100f;
        else
            targetSpeed *= movement.runSpeed;

        // The lerp factor is speedSmoothing times deltaTime, so the approach rate depends on frame
        // time and overshoots if the product exceeds 1.
        movement.speed = Mathf.Lerp(movement.speed, targetSpeed, smoothness);

        if (!controller.isGrounded)
        {
            movement.hangTime += Time.deltaTime;
            if (movement.isMoving)
                movement.inAirVelocity += new Vector3(Mathf.Sign(tmpInput), 0f, 0f) * Time.deltaTime * movement.inAirControlAcceleration;
        }
        else
            movement.hangTime = 0f;
    }

    /// <summary>
    /// Method to handle player jumping
    /// </summary>
    public void ApplyJumping()
    {
        //just reject if player cannot control or not tapped
        if (!canControl)
            return;

        if (!jump.jumperJump)
        {
            //check if player has jumped already once before, check for loss of contact and time constraint because of multiple jump button tapping
            if (jump.lastTime + jump.repeatTime > Time.time || jump.lastButtonTime == -10f)
                return;
        }

        // Under water and off the surface, only reactions and jumper launches can raise the
        // player.
        if (movement.isInWater && !m_IsOnWaterSurface && !jump.enemyReaction && !jump.jumperJump)
            return;

        // After one jump out of water with water double jump disabled, the second jump is refused.
        if (jump.jumpCount == 1 && jump.skipDoupleJumpFromWater && !jump.enemyReaction && !jump.jumperJump)
            return;

        //if the player is grounded, means on the floor
        // or in waterjumper then apply jump to getout of waterjump
        //else if still in the air and double jump possible
        if (controller.isGrounded || jump.jumperJump || jump.enemyReaction || (jump.doubleJump && jump.jumpCount < 2))
        {
            //for making a jump a little higher
            if (jump.enabled && jump.jumperJump && jump.lastButtonTime + jump.timeout <= Time.time)
            {
                Util.LogError(String.Format("{0} Pos:{1} m_IsInsideWaterJumper:{2} Reversed: {3}", m_PlayerInfo.m_sPlayerName, m_CachedTransform.position, m_IsInsideWaterJumper, m_bDirectionReversed));
                jump.jumperJump = false;
                m_bDirectionReversed = false;
            }

            //check the timeout for jumping tap
            if (jump.enabled && jump.lastButtonTime + jump.timeout > Time.time)
            {
                // The count goes up before the launch, so with double jump enabled a second jump
                // is allowed while jumpCount is still 1.
                jump.jumpCount += 1;
                //y-Velocity of the jump is set as the given jump height
                movement.verticalSpeed = CalculateJumpVerticalSpeed(jump.height);
                //If jumping from above the parabola of water level
                if (jump.jumperJump || jump.enemyReaction)
                {
                    // Bounce launches are one-shot. The height set by ApplyJumperJump or
                    // ApplyReaction is restored to the normal jump height right away.
                    jump.jumperJump = false;
                    jump.height = jump.originalJumpHeight;
                    if(!m_bFreeze)
                        mPlayerMotor.playerState = PlayerStates.Bounced;
                }
                else
                {
                    if (!m_bFreeze)
                    {
                        mPlayerMotor.playerState = PlayerStates.Jump;

                        //Ground collision effect
                        if(null != m_GroundHitEffect && controller.isGrounded)
                        {
                            Vector3 position = transform.position; position.y = position.y - controller.height * 0.5f;
                            m_GroundHitEffect.transform.position = position;
                            m_GroundHitEffect.GetComponent<ParticleSystem>().Stop();
                            m_GroundHitEffect.GetComponent<ParticleSystem>().Play();
                        }
                    }
                }

                DidJump();
            }
        }
    }

    /// <summary>
    /// Method to apply gravity for player movement
    /// </summary>
    public void ApplyGravity()
    {
        //check if player has reach the apex point
        if (jump.jumping && !jump.reachedApex && movement.verticalSpeed <= 0.0f)
        {
            jump.reachedApex = true;
        }
        else
        {
            if (controller.isGrounded)
                movement.verticalSpeed = -movement.gravity * Time.deltaTime;
            else
                movement.verticalSpeed -= movement.gravity * Time.deltaTime;
        }

        // Downward speed never exceeds maxFallSpeed.
        movement.verticalSpeed = Mathf.Max(movement.verticalSpeed, -movement.maxFallSpeed);
    }

    /// <summary>
    /// Apply float and sinking force for the player while swimming
    /// </summary>
    public void ApplySwimming()
    {
        if(!movement.isInWater)
        {
            m_IsOnWaterSurface = false;
            m_WaterBubbles.SetActive(false);
            movement.swimSpeedFactor = 1;
            return;
        }

        // Below 1.6 water heights under the surface, downward speed is cancelled so the player
        // cannot sink further.
        if(m_CachedTransform.position.y <= m_WaterLevel - m_WaterHeight * 1.6f && movement.verticalSpeed < 0)
        {
            movement.verticalSpeed = 0;
        }

        //Swim upwards with buoyancy force from water
        m_ForceFactor = 1.0f - ((m_CachedTransform.position.y - m_WaterLevel)/m_WaterHeight);
        
        // The surface band is half the controller height on either side of the water level, and
        // counts only while not moving down.
        if(Mathf.Abs(m_WaterLevel - m_CachedTransform.position.y) <= controller.height * 0.5f && movement.velocity.y >= 0)
        {
            // Player is on the water surface
            m_IsOnWaterSurface = true;
            m_WaterBubbles.SetActive(true);
        } 
        else
        {
            m_IsOnWaterSurface = false;
            m_WaterBubbles.SetActive(false);
        }

        // Away from the surface, all jump state is reset, so a jump is possible only from the
        // surface.
        if(!m_IsOnWaterSurface)
        {
            jump.lastTime = 0;
            jump.jumpCount = 0;
            jump.lastButtonTime = -10;
            jump.jumping = false;
        }

        // While resting on the surface, vertical speed is pinned at zero and the swim state is
        // shown. Jumps and jumper launches are excluded so they can leave the water.
        if (m_IsOnWaterSurface && !jump.jumping && movement.velocity.y >= 0 && !jump.jumperJump)
        {
            movement.verticalSpeed = 0;
            mPlayerMotor.playerState = PlayerStates.Swim;
        }
        //Sink in the water while not floating
        else if (m_ForceFactor > 0f && !jump.jumping)
        {
            // Despite the comment, gravity is added here, so vertical speed grows upward in
            // proportion to depth. Water density scales it, except while frozen, when the full
            // factor applies.
            movement.verticalSpeed += movement.gravity * (Time.deltaTime * m_ForceFactor * (m_bFreeze ? 1 : m_WaterDensity));
        }

        if(movement.runSpeed != GetSwimSpeed())
        {
            AssignGameSpeed(GetSwimSpeed());
        }

        //For reversive direction reset player to normal direction
        if (m_bDirectionReversed)
        {
            // Any direction with x below 1, not only straight left, counts as reversed here.
            if (movement.direction.x < Vector3.right.x)
            {
                // The direction is turned back only near the top of the arc (within 50), on the
                // ground, or against a ceiling, so a reaction launch is not cut short.
                if (Mathf.Abs(movement.verticalSpeed) <= 50f || controller.isGrounded || IsTouchingCeiling())
                {
                    Util.LogError("Changing reverse direction to right for " + tag);
                    m_bDirectionReversed = false;
                    movement.direction = Vector3.right;
                    CancelRetainSpeed();
                    AssignGameSpeed(GetSwimSpeed());
                    movement.speed = 100f;
                }
            }
        }

        // Pressed against a wall on the surface for over half a second, the player gets an upward
        // push of 100 to climb out.
        if(m_bPlayerIsStuck && m_IsOnWaterSurface && movement.stuckTime > 0.5f && movement.verticalSpeed < 100f && !jump.jumping)
        {
            movement.verticalSpeed = 100;
        }

        if (IsTouchingCeiling() && mPlayerMotor.playerState != PlayerStates.Swim)
        {
            mPlayerMotor.playerState = PlayerStates.Swim;
        }
    }

    /// <summary>
    /// Method for calculating vertical speed based on jump height
    /// </summary>
    /// <param name="targetJumpHeight"></param>
    /// <returns></returns>
    public Single CalculateJumpVerticalSpeed(float targetJumpHeight)
    {
        // A factor of zero or below is ignored and the height is used unchanged.
        if (m_WaterJumpHeightFactor > 0)
            targetJumpHeight *= m_WaterJumpHeightFactor;
        // From the jump height and gravity we deduce the upwards speed 
        // for the character to reach at the apex.
        return Mathf.Sqrt(2 * targetJumpHeight * movement.gravity);
    }

    /// <summary>
    /// Method to reset the jump early
    /// </summary>
    public void DidJump()
    {
        jump.jumping            = true;
        jump.reachedApex        = false;
        jump.lastStartHeight    = m_CachedTransform.position.y;
        jump.lastTime           = Time.time;
        jump.lastJumpedTime     = Time.time;
        jump.lastSlowWaterJumpTime = Time.time;
        // Resetting the tap to -10 consumes it, so one tap gives exactly one jump.
        jump.lastButtonTime     = -10;

        //Jump Sounds
		if (Settings.IsSoundFxOn && !jump.enemyReaction && CompareTag("Player")) {
            _AudioSourceControl.Stop();
            if(mPlayerMotor.playerState == PlayerStates.Jump)
                _AudioSourceControl.PlayOneShot(m_JumpSmallSound);
            else if(mPlayerMotor.playerState == PlayerStates.Bounced)
                _AudioSourceControl.PlayOneShot(m_JumpBigSound);
        }

        jump.enemyReaction = false;

        if(movement.isInWater)
        {
            jump.jumpedFromWater = true;
            if(jump.jumpCount == 1)
            {
                // Decided at the first jump out of water. DidLand clears it.
                jump.skipDoupleJumpFromWater = !m_WaterDoubleJumpEnabled;
            }
        }
    }

    private void DidLand()
    {
        if (GameManager.Instance.m_IsPlayingTutorialMap && CompareTag("Player") && null != InGameTutorialMessageHandler.Instance)
        {
            InGameTutorialMessageHandler.Instance.SingleJumpComplete();
            if (jump.jumpCount >= 2)
                InGameTutorialMessageHandler.Instance.DoubleJumpComplete();
        }

        // Landing clears all jump, reaction and reverse state, so the next jump starts as a fresh
        // first jump.
        jump.jumpedFromWater        = false;
        jump.skipDoupleJumpFromWater = false;
        jump.jumpCount              = 0;
        jump.jumperJump = false;
        jump.enemyReaction = false;
        m_bDirectionReversed = false;

        if(!m_bFreeze)
            mPlayerMotor.playerState = PlayerStates.Run;

        //Running sound
        if(CompareTag("Player"))
            PlayRunningSound();
    }

    /// <summary>
    /// Method to check if player can slide from steep hill
    /// </summary>
    public void ApplySliding()
    {
        if (movement.isInWater)
            return;

        //check if ground component is inside the not walkable tag
        //if it is then user will slide down overriding the movement
        Physics.Raycast(edgeDetectionTransform.position, Vector3.down, out mPlayerMotor.hitInfo, controller.radius * 4.0f);

        surfaceNormal = mPlayerMotor.hitInfo.normal.normalized;

        float steepness = Vector3.Angle(surfaceNormal, Vector3.up);
        // Only slopes under 80% of the controller slope limit redirect movement. For example, a
        // limit of 45 allows 36 degrees.
        if (steepness < (m_SlopLimit * 0.8f) && mPlayerMotor.hitInfo.collider != null && mPlayerMotor.hitInfo.collider.CompareTag("Walkable"))
        {
            // The double cross product projects the direction onto the ground plane, so the player
            // follows the slope surface.
            Vector3 orthodAxis = Vector3.Cross(mPlayerMotor.hitInfo.normal, movement.direction);
            movement.direction = Vector3.Cross(orthodAxis, mPlayerMotor.hitInfo.normal);
            movement.direction = movement.direction.normalized * movement.direction.magnitude;
        }
    }

    /// <summary>
    /// Method for increasing or decreasing speed based on slopy ground
    /// </summary>
    public void SlopeDetection()
    {
        if (movement.isInWater)
            return;

        // The sign of the direction's up component tells the slope: negative means downhill (speed
        // up), positive means uphill (slow down), and zero means flat, which resets.
        Single dotProduct = Vector3.Dot(transformedUp, movement.direction);
       
        if (!m_bSuperRun && !m_bFreeze && !m_bTimeFreezed && controller.isGrounded)
        {
            if (dotProduct < 0)
            {
                // The speed is assigned once per slope. slopeSpeedAssigned blocks repeats until
                // flat ground is reached.
                if (!m_bFreeze && !m_bTimeFreezed && !slopeSpeedAssigned)
                {
                    AssignGameSpeed(mPlayerMotor.playerInitialSpeed * mPlayerMotor.slopeSpeedIncreaseFactor);
                }
                slopeSpeedAssigned = true;
                m_IsOnSlope = true;
            }
            else if (dotProduct > 0)
            {
                if (!slopeSpeedAssigned)
                {
                    if (!m_bFreeze && !m_bTimeFreezed)
                    {
                        AssignGameSpeed(mPlayerMotor.playerInitialSpeed * mPlayerMotor.slopeSpeedReduceFactor);
                    }
                    slopeSpeedAssigned = true;
                    m_IsOnSlope = true;
                }
            }
            else if (dotProduct == 0 && slopeSpeedAssigned)
            {
                slopeSpeedAssigned = false;
                mPlayerMotor.slopeSpeedIncreaseFactor = mPlayerMotor.InitialSlopeIncreaseSpeedFactor;
                GetToGivenSpeed(1);
                m_IsOnSlope = false;
            }
        }
    }

    /// <summary>
    /// Get player speed when it is freezed
    /// </summary>
    /// <returns></returns>
    public float GetFreezeSpeed()
    {
        return movement.isInWater ? mPlayerMotor.playerFreezeSpeedInWater : mPlayerMotor.playerFreezeSpeed;
    }

    public float GetDeactivateFreezeSpeed()
    {
        return movement.isInWater ? mPlayerMotor.swimSpeed : mPlayerMotor.playerInitialSpeed;
    }

    /// <summary>
    /// Get speed while swimming
    /// </summary>
    /// <returns></returns>
    public float GetSwimSpeed()
    {
        if (m_bFreeze || m_bTimeFreezed)
        {
            return mPlayerMotor.playerFreezeSpeedInWater;
        }

        // Super run swims 1.5 times as fast. swimSpeedFactor scales both cases.
        return m_bSuperRun ? mPlayerMotor.swimSpeed * 1.5f * movement.swimSpeedFactor : mPlayerMotor.swimSpeed * movement.swimSpeedFactor;
    }

    /// <summary>
    /// Get speed to retain after swimming
    /// </summary>
    /// <returns></returns>
    public float GetSpeedAfterSwim()
    {
        if (m_bFreeze || m_bTimeFreezed)
        {
            return mPlayerMotor.playerFreezeSpeed;
        }

        float baseSpeed = m_bSuperRun ? m_fAssignedSuperRunSpeed : mPlayerMotor.playerInitialSpeed;

        // Leaving water never drops the speed below the swim speed.
        return Mathf.Max(baseSpeed, GetSwimSpeed());
    }

    /// <summary>
    /// Returns ther player speed as 10% than current speed until fires goes faster than existing
    /// </summary>
    /// <returns></returns>
    public float GetRocketInAirSpeed()
    {
        float playerSpeed = mPlayerMotor.playerInitialSpeed;

        // The start is the faster of the initial and current speeds, plus 10%, capped at the
        // shuriken speed. For example, 500 and 600 give 660 unless the shuriken speed is lower.
        playerSpeed = playerSpeed > GetSpeed() ? playerSpeed : GetSpeed();

        playerSpeed = playerSpeed * 1.1f;

        playerSpeed = playerSpeed < m_PlayerAttributes.m_ShurikenSpeed ? playerSpeed : m_PlayerAttributes.m_ShurikenSpeed;

        return playerSpeed;
    }

    /// <summary>
    /// As simple as returning the getter
    /// </summary>
    /// <returns></returns>
    public Single GetSpeed()
    {
        return movement.speed;
    }


    public Vector3 GetVelocity()
    {
        return movement.velocity;
    }

    /// <summary>
    /// As simple as returning the getter
    /// </summary>
    /// <returns></returns>
    public Boolean IsMoving()
    {
        return movement.isMoving;
    }

    /// <summary>
    /// As simple as returning the getter
    /// </summary>
    /// <returns></returns>
    public Boolean IsJumping()
    {
        return jump.jumping;
    }

    /// <summary>
    /// To check if the player is touching the ceiling
    /// </summary>
    /// <returns></returns>
    public Boolean IsTouchingCeiling()
    {
        return (movement.collisionFlags & CollisionFlags.Above) != 0;
    }

    /// <summary>
    /// As simple as returning the getter
    /// </summary>
    /// <returns></returns>
    public Vector3 GetDirection()
    {
        return movement.direction;
    }

    /// <summary>
    /// As simple as returning the getter
    /// </summary>
    /// <returns></returns>
    public Single GetHangTime()
    {
        return movement.hangTime;
    }

    /// <summary>
    /// Setter method to set the player control
    /// </summary>
    /// <param name="controllable"></param>
    public void SetControllable(Boolean controllable)
    {
        canControl = controllable;
    }

    /// <summary>
    /// Getter and setter for finish flag
    /// </summary>
    public Boolean FinishedRace
    {
        get
        {
            return m_bFinishedRace;
        }
        set
        {
            m_bFinishedRace = value;
        }
    }

    public Boolean ForcedFinishRace
    {
        get
        {
            return m_bForcedFinishRace;
        }
        set
        {
            m_bForcedFinishRace = value;
        }
    }

    /// <summary>
    /// Getter and Setter for Shield active flag
    /// </summary>
    public Boolean ShieldActive
    {
        get
        {
            return m_bShieldActive;
        }
        set
        {
            m_bShieldActive = value;
        }
    }

    /// <summary>
    /// Combines all movement updates into one method for better management
    /// </summary>
    public void CalculateMovement()
    {
        //Early check for hit ceiling
        m_bHitCeiling = false;
        RaycastHit hit;
        Ray ray = new Ray(m_CachedTransform.position, Vector3.up);
        // The ray length is m_fCeilingThreshold, which is half the controller height plus 20. The
        // check is skipped while respawning so the spawn drop is not reversed.
        if(Physics.Raycast(ray, out hit, m_fCeilingThreshold) && !m_IsSpawning)
        {
            if(hit.collider.CompareTag("Ground") || hit.collider.CompareTag("Walkable"))
            {
                m_bHitCeiling = true;
            }
        }
        // The order matters. Gravity runs before jumping so a new jump's vertical speed replaces
        // this frame's gravity. Swimming runs after the slope checks so water speed overrides
        // slope speed.
        UpdateSmoothedMovementDirection(1.0f); //Smooth direction for horizontal movement
        ApplyGravity(); //Apply gravity if not on ground
        ApplyJumping(); //Apply jump if eligible
        ApplySliding(); //Apply forceful movement on hill slopes
        SlopeDetection(); //Check and apply speed fixer due to slopes
        ApplySwimming(); //Apply floating, sinking and swim speed while in water

        //Moving platform motion
        if (activePlatform != null)
        {
            // The player is carried by how far the platform's stored local point moved since last
            // frame. This keeps the player riding the platform without being parented to it.
            var newGlobalPlatformPoint = activePlatform.TransformPoint(activeLocalPlatformPoint);
            var moveDistance = (newGlobalPlatformPoint - activeGlobalPlatformPoint);
            transform.position = m_CachedTransform.position + moveDistance;
            lastPlatformVelocity = (newGlobalPlatformPoint - activeGlobalPlatformPoint) / Time.deltaTime;
        }
        else
        {
            lastPlatformVelocity = Vector3.zero;
        }

        // Cleared before Move on purpose. OnControllerColliderHit runs inside controller.Move and
        // sets it again only if a platform was touched this frame, so the block after Move records
        // platform points only for a platform still under the player.
        activePlatform = null;

        //Save the current position for further use
        Vector3 oldPosition = m_CachedTransform.position;

        // A ceiling hit found by the upward ray flips a rising vertical speed into an equal
        // falling one. In water, on the surface or inside a water jumper, the player keeps rising
        // instead.
        if (m_bHitCeiling && movement.verticalSpeed > 0 && !movement.isInWater && !m_IsOnWaterSurface && !m_IsInsideWaterJumper)
        {
            movement.verticalSpeed = -movement.verticalSpeed;
            m_bHitCeiling = false;
        }

        //Calculate and apply character movement in particular frame
        var moveDirectionVec = movement.direction * movement.speed + jump.jumpDirection * movement.verticalSpeed + movement.inAirVelocity;
        moveDirectionVec *= Time.deltaTime;
        movement.collisionFlags = controller.Move(moveDirectionVec);

        // Velocity is measured from the position actually reached, including collisions and the
        // platform carry, not from the requested move.
        movement.velocity = (m_CachedTransform.position - oldPosition) / Time.deltaTime;

         // take hand velocity from the platform speed when the movement is settled
        if (activePlatform != null)
        {
            // The player's position is stored both in world and in platform-local space after the
            // move, so the next frame can measure how far the platform carried that point.
            activeGlobalPlatformPoint = m_CachedTransform.position;
            activeLocalPlatformPoint = activePlatform.InverseTransformPoint(m_CachedTransform.position);
        }

        if (controller.isGrounded)
        {
            // Landing is handled only once, on the first grounded frame after a jump or a water
            // exit.
            if (jump.jumping || jump.jumpedFromWater)
            {
                jump.jumpDirection = Vector3.up;
                movement.inAirVelocity = Vector3.zero;
                m_PlayerLandEffect.GetComponent<ParticleSystem>().Play();
                jump.jumping = false;
                DidLand();
                var tempVelocity = movement.direction * movement.speed + movement.inAirVelocity;
                // Very small velocities keep the old direction, so a zero vector is never
                // normalised.
                if (tempVelocity.sqrMagnitude > 0.01f)
                    movement.direction = tempVelocity.normalized;
            }
        }

        if (controller.isGrounded && jump.waterJumperJump)
            jump.waterJumperJump = false;

        //For fixing player position
        Vector3 tempPlayerPos = m_CachedTransform.position; 
        // Locks the player to its lane depth every frame, whatever Move or the platform carry did
        // to z.
        tempPlayerPos.z = m_PlayerZPos; 
        m_CachedTransform.position = tempPlayerPos;

        // Fall-out and stuck checks run last, on the final position of this frame.
        LimboDetection();
        EdgeDetectionHelper();
    }

    /// <summary>
    /// Calculate the lowest Y position for die limbo
    /// </summary>
    private void CalculateLowestYForLimbo()
    {
        UnityEngine.Object[] DeadTriggers = FindObjectsOfType(typeof(DeadTrigger));
        foreach (DeadTrigger trigger in DeadTriggers)
        {
            if (trigger.transform.position.y < m_LowestY)
            {
                m_LowestY = trigger.transform.position.y;
            }
        }
        // Starts at -5000, so only triggers lower than that pull the line down. Subtracting 1500
        // puts the fall-out line at -6500 or lower.
        m_LowestY = m_LowestY - 1500; // give it a buffer
    }

    /// <summary>
    /// Check for lowest Y of the player
    /// </summary>
    private void LimboDetection()
    {
        // Falling below the line acts as a death, in case no DeadTrigger was touched.
        if(m_CachedTransform.position.y < m_LowestY && !m_IsSpawning)
        {
            OnDeath();
        }
    }

    /// <summary>
    /// a helper method to detect edge when player moves
    /// </summary>
    public void EdgeDetectionHelper()
    {
        if ((controller.collisionFlags & CollisionFlags.Sides) != 0)
        {
            // Side contact counts as stuck, and stuckTime builds up until the contact ends.
            m_bPlayerIsStuck = true;
            movement.stuckTime += Time.deltaTime;
        }
        else
        {
            movement.stuckTime = 0;
            m_bPlayerIsStuck = false;
        }
    }

    /// <summary>
    /// The method to handle edge detection manually by checking raycast 
    /// in case the character controller detects an edge in front of it
    /// </summary>
    public void EdgeCorrection()
    {
        RaycastHit frontHit;
        Physics.Raycast(edgeDetectionTransform.position, Vector3.right, out frontHit, controller.radius + 10f);
        RaycastHit downHit;
        Physics.Raycast(edgeDetectionTransform.position, Vector3.down, out downHit, controller.radius + 10f);
        if (downHit.collider == null && frontHit.collider == null)
        {
            Vector3 position = transform.position;
            // With nothing ahead or below within radius plus 10, the player is lifted by radius
            // minus 10 to get over a lip.
            transform.position = new Vector3(position.x, position.y + (controller.radius - 10f), position.z);
        }
    }

    /// <summary>
    /// Just a wrapper function to attach the event listeners
    /// from the event manager
    /// </summary>
    private void AttachEventListeners()
    {
        Messenger.AddListener<float>("AssignGameSpeed", AssignGameSpeed);
        Messenger.AddListener<float>("GetToGivenSpeed", GetToGivenSpeed);
        Messenger.AddListener<float>("ApplyJumperJump", ApplyJumperJump);
        // Permanent messages keep their listeners registered across level cleanup by Messenger.
        Messenger.MarkAsPermanent("GetToGivenSpeed");
        Messenger.MarkAsPermanent("ReducePlayerSpeed");
        Messenger.MarkAsPermanent("AssignGameSpeed");
        Messenger.MarkAsPermanent("StopPlayer");
    }

    /// <summary>
    /// Method to assign player movement RunSpeed
    /// </summary>
    public void AssignGameSpeed(float changeSpeed)
    {
        // Zero or a negative value never writes runSpeed. It only stops speed recovery and raises
        // playerStop, so the current runSpeed stays as it is.
        if (changeSpeed <= 0)
        {
            CancelInvoke("RetainSpeed");
            mPlayerMotor.playerStop = true;
        }
        else {
            movement.runSpeed = changeSpeed;
        }
    }

    /// <summary>
    /// Retaining the speed back to the user after he/she loses it(hill stops during gameplay etc)
    /// </summary>
    public void RetainSpeed()
    {
        if (movement.isMoving)
        {
            if (Mathf.Abs(mPlayerMotor.playerGivenSpeed - movement.runSpeed) > 50)
            {
                // Moves runSpeed a fraction of the way toward playerGivenSpeed on each tick. For
                // example, runSpeed 200, given 600 and retainSpeedFactor 0.2 give 280, then 344,
                // and so on until the gap is 50 or less.
                AssignGameSpeed(Mathf.Lerp(movement.runSpeed, mPlayerMotor.playerGivenSpeed, mPlayerMotor.retainSpeedFactor));
            }
            else
            {
                // Once within 50 of the target it snaps to the target. A pending stop request then
                // takes effect, so the player reaches speed first and only then halts and loses
                // control.
                AssignGameSpeed(mPlayerMotor.playerGivenSpeed);
                if (mPlayerMotor.playerStop)
                {
                    AssignGameSpeed(0.0f);
                    SetControllable(false);
                }

                CancelInvoke("RetainSpeed");
            }
        }
    }

    /// <summary>
    /// Interface method for player speed change
    /// </summary>
    /// <param name="speedChangeFactor"></param>
    public void GetToGivenSpeed(float speedChangeFactor)
    {
        mPlayerMotor.playerGivenSpeed = mPlayerMotor.playerInitialSpeed * speedChangeFactor;
        // A factor of exactly 1 assigns playerInitialSpeed directly rather than the product.
        if (speedChangeFactor == 1f) mPlayerMotor.playerGivenSpeed = mPlayerMotor.playerInitialSpeed;
        if (this != null)
        {
            // InvokeRepeating does not cancel a RetainSpeed schedule that is already running, so
            // every call here adds another repeating invoke. Only CancelInvoke("RetainSpeed"), in
            // AssignGameSpeed(0), RetainSpeed or CancelRetainSpeed, removes all of them.
            InvokeRepeating("RetainSpeed", 0.2f, mPlayerMotor.retainSpeedInvokeInterval);
        }
    }

    public void CancelRetainSpeed()
    {
        CancelInvoke("RetainSpeed");
    }

    /// <summary>
    /// To stop the player movement
    /// </summary>
    /// <param name="val"></param>
    public void PlayerStop(Boolean val)
    {
        mPlayerMotor.playerStop = val;
    }

    /// <summary>
    /// Method to apply player jump if he slides from hill or jumps from jump board
    /// mainly using for jump board which is just a point platform
    /// </summary>
    /// <param name="jumpHeight"></param>
    public void ApplyJumperJump(float jumpHeight)
    {
        jump.lastTime = 0.0f;
        jump.jumpCount = 0;
        jump.lastButtonTime = Time.time;
        jump.height = jumpHeight;
        jump.jumperJump = true;
        jump.enemyReaction = false;
    }

    /// <summary>
    /// Method to apply player jump if he slides from hill or jumps from jump board
    /// mainly using for jump board which is just a point platform
    /// </summary>
    /// <param name="jumpHeight"></param>
    public virtual Boolean ApplyJumperJump(float jumpHeight, Vector3 direction)
    {
        jump.lastTime = 0.0f;
        jump.jumpCount = 0;
        jump.lastButtonTime = Time.time;
        jump.height = jumpHeight;
        jump.jumperJump = true;
        jump.enemyReaction = false;
        movement.direction = direction;
        if (direction == Vector3.left)
        {
            // A leftward launch marks the player reversed and clears horizontal air velocity.
            m_bDirectionReversed = true;
            movement.inAirVelocity = Util.UpdateVector3(movement.inAirVelocity, 0, 0, 0);
        }
        else
        {
            m_bDirectionReversed = false;
        }

        return true;
    }

    /// <summary>
    /// Just a basic method to apply reaction to player for any obstacle
    /// </summary>
    public void ApplyReaction(float jumpHeight, Vector3 direction)
    {
        jump.lastButtonTime = Time.time;
        jump.height = jumpHeight;
        movement.direction = direction;
        // Reactions always mark the player reversed. The given direction and height are consumed
        // on the next ApplyJumping.
        m_bDirectionReversed = true;
        jump.enemyReaction = true;
        AssignGameSpeed(100f);
        GetToGivenSpeed(1);
    }

    //Cancel reverse state of the player
    public void CancelReverseReaction()
    {
        if (!m_bDirectionReversed)
            return;

        m_bDirectionReversed = false;
        movement.direction = Vector3.right;
        // Flags a reaction so the next ApplyJumping may launch even in water or off the ground.
        jump.enemyReaction = true;
    }

    public void FindClosestPlatformToReSpawn(List<Transform> platformList)
    {
        if (m_PlatformToSpawn == null)
        {
            mPlayerMotor.spawnPoint = FindClosestPlatformToReSpawn(platformList, m_vDeadPosition.x, -1, false);
        }
        else
        {
            // A fixed spawn platform puts the player m_fDistanceOnPlatform along it and 300 above
            // it, then drops it.
            mPlayerMotor.spawnPoint = new Vector3(m_PlatformToSpawn.position.x + m_fDistanceOnPlatform, m_PlatformToSpawn.position.y + 300, m_CachedTransform.position.z);
        }

        // The name is that of the last platform chosen by the nearest-x search. It stays unchanged
        // when a fixed spawn platform is used.
        BroadcastMessage("Suicide",_SpawnPlatformName,SendMessageOptions.DontRequireReceiver);
    }

    public Vector3 FindClosestPlatformToReSpawn(List<Transform> platformList, float nearXPosition, float nearYPostion, Boolean findOnlyInvisible)
    {
        Single      distance = Single.MaxValue, yDistance = Single.MaxValue;
        Vector3     platformPos = Vector3.zero;
        // If no platform qualifies, index 0 and the position zero are used. The block search
        // indexes the level platforms with this same index, so both lists must be in the same
        // order.
        Int32       minIndex = 0;

        for (int i = 0; i < platformList.Count; ++i)
        {
            if (platformList[i] != null)
            {
                // With findOnlyInvisible, only platforms that are not currently rendered, and that
                // lie behind nearXPosition, are candidates.
                if (!findOnlyInvisible || (findOnlyInvisible && platformList[i].GetComponent<Renderer>().isVisible == false))
                {
                    if (findOnlyInvisible)
                    {
                        if (platformList[i].position.x < nearXPosition)
                        {
                            Single _dist = Mathf.Abs(platformList[i].position.x - nearXPosition);
                            if (_dist < distance)
                            {
                                distance = _dist;
                                platformPos = platformList[i].position;
                                minIndex = i;

                                _SpawnPlatformName = platformList[i].name;
                            }
                        }
                    }
                    else
                    {
                        Single _dist = Mathf.Abs(platformList[i].position.x - nearXPosition);
                        if (_dist < distance)
                        {
                            distance = _dist;
                            platformPos = platformList[i].position;
                            minIndex = i;

                            _SpawnPlatformName = platformList[i].name;
                        }
                    }
                }
            }
        }

        if (findOnlyInvisible)
        {
            //if x-difference is same find from child
            foreach (var item in GameManager.Instance.m_CurrentLevelPlatforms[minIndex].m_BlockList)
            {
                if (item != null)
                {
                    if (!findOnlyInvisible || (findOnlyInvisible && item.GetComponent<Renderer>().isVisible == false))
                    {
                        if (item.CompareTag("Walkable"))
                        {
                            if (item.transform.position.x < nearXPosition)
                            {
                                Single _dist = Mathf.Abs(item.transform.position.x - nearXPosition);
                                // "<=" lets blocks tie on x with the chosen distance. The y
                                // distance to nearYPostion then decides between them.
                                if (_dist <= distance)
                                {
                                    Single _yDist = Mathf.Abs(item.transform.position.y - nearYPostion);
                                    if (_yDist < yDistance)
                                    {
                                        distance = _dist;
                                        yDistance = _yDist;
                                        platformPos = item.transform.position;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // The spawn point is 300 above the chosen position, offset m_fDistanceOnPlatform in x. The
        // current z is added to the platform's own z.
        return platformPos + new Vector3(m_fDistanceOnPlatform, 300, m_CachedTransform.position.z);
    }



    /// <summary>
    /// Chnage retain interval to change the speed
    /// </summary>
    /// <param name="interval"></param>
    public void ChangeRetainInvokeInterval(float interval)
    {
        mPlayerMotor.retainSpeedInvokeInterval = interval;
    }

    public void ChangeRetainSpeedFactor(float factor)
    {
        mPlayerMotor.retainSpeedFactor = factor;
    }

    /// <summary>
    /// Method to change gravity smoothly(bug fix for jump while normal gravity is thrice that of water)
    /// </summary>
    public void GetToGravitySmooth(float factor)
    {
        if (factor == 1)
        {
            movement.gravity = m_fOriginalGravity;
            return;
        }

        // Factors other than 1 compound. Two calls with 0.5 leave a quarter of the gravity.
        // Passing 1 restores the value saved in Awake.
        movement.gravity *= factor;
    }

    /// <summary>
    /// Method to change gravity smoothly(bug fix for jump while normal gravity is thrice that of water)
    /// </summary>
    public void GetToFallSpeedSmooth(float factor)
    {
        if (factor == 1)
        {
            movement.maxFallSpeed = m_fOriginalFallSpeed;
            return;
        }

        // Compounds in the same way as gravity. A factor of 1 restores the original fall speed.
        movement.maxFallSpeed *= factor;
    }

    /// <summary>
    /// Sound module for playing backgrouhd sound when controlled by player
    /// </summary>
    public void PlayRunningSound()
    {
        if (Settings.IsSoundFxOn)
        {
            _AudioSourceControl.clip = m_RunningSound;
            // Loops on the same AudioSource used for one-shots. DidJump stops it before each jump
            // sound.
            _AudioSourceControl.loop = true;
            _AudioSourceControl.Play();
        }
    }
}
