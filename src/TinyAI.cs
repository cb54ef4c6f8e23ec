/*
 * Drives a computer-controlled racer on top of PlayerController. Every frame while it can be
 * controlled, it casts a ray forward and, if it holds an attack power and sees a player or ghost,
 * decides through DetectAndDestroy whether to fire. It also schedules a jump when it is blocked,
 * and picks when to use Super Run, Trap or Shield from random rolls against thresholds in
 * aiVariables. AiCalculate then jumps at level decision points that fall within distance and
 * height windows. After the race it walks to the podium position and plays Win or Lose. Trap use
 * runs through two repeating timers: DropTrap polls for a nearby trap junction, and
 * DetectPlayerBehind casts a ray backward.
 */
using System;
using UnityEngine;

[AddComponentMenu("NinjumpDash/AIController")]
[RequireComponent(typeof(CharacterController))]
public class TinyAI : PlayerController
{
    public Transform m_AiActivate = null;                               // AI activation child object.
    private Vector3 m_vGapSetPoint = Vector3.zero;
    private Vector3 m_vGroundCheckLocalPosition = Vector3.zero;
    public bool m_bJumpDecisionMade = false;                            // Whether decision for jump is made or not.
    public string m_sAILevel;                                           // AI level.
    protected bool m_bResetAiActivate = false;
    public bool m_bpPopulate = false;
    /// <summary>
    /// Set to Time.time in Start.
    /// </summary>
    protected float m_fSaveTimePrivateAi = 0;                           // Time delay for raycasting.
    protected Transform m_ThisTransform;
    protected float m_fSaveTrapTime = 0.0f;
    /// <summary>
    /// Guards trap use so that Update starts a trap decision at most once until DropTrap or
    /// UsedTrapJunction clears it again.
    /// </summary>
    protected bool m_bTrapTimeSet = false;                              // Whether Trap junction time is set or not.
    protected Collider m_RayForwardCollider = null;
    protected Collider m_RayBackwardCollider = null;
    /// <summary>
    /// Seeded in Awake from the current millisecond, so the seed is 0 to 999.
    /// </summary>
    protected System.Random m_RandomObject = null;
    protected bool m_bUsedTrapJunction = false;                         // Whether the Trap junction is already used.
    protected int m_iIgnoreLayer = 0;
    /// <summary>
    /// Unit start - set trap timing, ignore layer and random generator.
    /// </summary>
    protected void Awake()
    {
        // Calls the base Awake first and then sets the AI's trap timing to one second.
        base.Awake();
        this.m_PlayerAttributes.m_fSetTrapTime = 1.0f;
        m_fSaveTrapTime = Time.time;
        m_iIgnoreLayer = LayerMask.NameToLayer("Ground");
        if (m_RandomObject == null)
        {
            m_RandomObject = new System.Random(DateTime.Now.Millisecond);
        }
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    public override void Start()
    {
        // m_AiActivate must be assigned, because its local position is read here without a null
        // check.
        this.BaseStart();
        m_vGroundCheckLocalPosition = m_AiActivate.localPosition;
        m_fRespawnTime = GameManager.Instance.m_fRespawnTime;
        m_fDistanceOnPlatform = GameManager.Instance.m_fDistanceOnPlatform;
        // Minimap listens for this message, so the AI gets a thumb and a rank like any other
        // racer.
        Messenger.Broadcast<GameObject>("RegisterGhost", gameObject);
        //Function calls for AI startup.
        this.jump.doubleJump = this.aiVariables.m_bDoubleJump;
        this.m_fSaveTimePrivateAi = Time.time;
        //Store own transform, so that it's accessible publically.
        m_ThisTransform = transform;
        if (m_GroundHitEffect != null)
        {
            // Detaching the ground-hit effect leaves it in world space, so it does not move with
            // the racer.
            m_GroundHitEffect.transform.parent = null;
        }

        // Shows the opponent's profile picture only when opponents are allowed.
        if (OpponentsManager.OpponentsAllowed)
        {
            m_FacebookPictureSetter.gameObject.SetActive(true);
            ShowFBPic();
        }
    }
    void Update()
    {
        if (this.canControl)
        {
            // A new generator each frame gives m_RandomNo a value from 0 to 99. A threshold of 30
            // in the comparisons below therefore means about a 30% chance of acting at once.
            System.Random rndNo = new System.Random();
            this.m_RandomNo = rndNo.Next(0, 100);
            //Ray cast forward direction and check for valid collider.
            Ray forwardRay = new Ray(m_ThisTransform.position, Vector3.right);
            Physics.Raycast(forwardRay, out this.aiVariables.m_ForwardHit, this.aiVariables.m_fForwardRaycastDistance);
            m_RayForwardCollider = aiVariables.m_ForwardHit.collider;
            if (m_RayForwardCollider != null)
            {
                // Only aimed or targeted powers react to a racer seen ahead. m_bPlayerSpotted
                // keeps DetectAndDestroy from running again on every frame while the target stays
                // in front.
                if (m_CurrentPower.m_PowerType == PowerUpType.Shuriken || m_CurrentPower.m_PowerType == PowerUpType.HomingRocket || m_CurrentPower.m_PowerType == PowerUpType.PortalGun
                    || m_CurrentPower.m_PowerType == PowerUpType.TimeFreeze)
                {
                    if (m_RayForwardCollider.CompareTag("Player") || m_RayForwardCollider.CompareTag("Ghost"))
                    {
                        if (!m_bPlayerSpotted)
                        {
                            m_bPlayerSpotted = true;
                            // Detect destroy function called.
                            DetectAndDestroy();
                        }
                    }
                }

                //Not spotted and colliding with an object, makes it's movement slower, so triggering jump...
                if (movement.velocity.magnitude < 0.1f && this.canControl && aiVariables.m_ForwardHit.distance < 50.0f)
                {
                    Invoke("ObstacleJump", aiVariables.m_fJumpTimer);
                }

                m_bResetAiActivate = true;
            }

            //Deciding on using power ups based on level.
            if (m_CurrentPower.m_PowerType != PowerUpType.None)
            {
                //If Power up is SUPER RUN
                if (m_CurrentPower.m_PowerType == PowerUpType.SuperRun && !m_bSuperRun && !aiVariables.m_bPowerUsed)
                {
                    // Frozen or Deep Freezed
                    if (!m_bTimeFreezed && !m_bFreeze)
                    {
                        if (m_RandomNo < this.aiVariables.m_fSuperRun_NonFatified)
                        {
                            this.PowerUp();
                        }
                        else
                        {
                            Invoke("PowerUp", this.aiVariables.m_fWaitForShootTime);
                        }
                        aiVariables.m_bPowerUsed = true;
                    }
                    else // TIME FREEZE
                    {
                        if (m_RandomNo < this.aiVariables.m_fSuperRun_Fatified)
                        {
                            PowerUp();
                        }
                        else
                        {
                            Invoke("PowerUp", aiVariables.m_fWaitForShootTime);
                        }
                        aiVariables.m_bPowerUsed = true;
                    }
                }

                //if Power up is Trap
                if (m_CurrentPower.m_PowerType == PowerUpType.Trap && !FinishedRace)
                {
                    // On a successful roll, DropTrap is polled every 0.01 s until the AI is near a
                    // trap junction. Otherwise a second roll from 1 to 99 chooses between firing
                    // after 0.5 s and a 10 s fallback fire. With the fallback, a backward scan
                    // also starts and may fire sooner if a racer is seen behind.
                    if (m_RandomNo < this.aiVariables.m_fTrapJunctionUsePercentage && !m_bUsedTrapJunction)
                    {
                        // Drop Trap junction if a place exists.
                        InvokeRepeating("DropTrap", 0.0f, 0.01f);
                        m_bUsedTrapJunction = true;
                    }
                    else
                    {
                        if (!m_bUsedTrapJunction)
                        {
                            int iTrappRndNo = m_RandomObject.Next(1, 100);
                            if (iTrappRndNo < aiVariables.m_fTrapShootImmediatePercentage)
                            {
                                Invoke("PowerUp", 0.5f);
                            }
                            else
                            {
                                Invoke("PowerUp", 10.0f);

                                Util.Log("Detect Player and leave Trap " + m_PlayerInfo.m_sUserName);
                                // Detect player position backwards and use
                                InvokeRepeating("DetectPlayerBehind", 0.0f, 0.01f);
                            }
                            m_bUsedTrapJunction = true;
                        }
                    }
                }

                //if shield is power up
                if (m_CurrentPower.m_PowerType == PowerUpType.Shield && !aiVariables.m_bPowerUsed)
                {
                    // A Shield is used at once with the configured chance, or else after
                    // m_fWaitForShootTime.
                    if (m_RandomNo < aiVariables.m_fShieldUsePercentage)
                    {
                        PowerUp();
                    }
                    else
                    {
                        Invoke("PowerUp", aiVariables.m_fWaitForShootTime);
                    }
                    aiVariables.m_bPowerUsed = true;
                }
            }
            else
            {
                // Cleared while no power is held, so the m_bPowerUsed guards above allow one
                // decision for each new power.
                aiVariables.m_bPowerUsed = false;
            }

            this.AiCalculate();

            // Movement runs only after the engine has started and only while the AI is not heading
            // to the podium, which has its own movement call below.
            if (m_bStartEngine == true && this.m_bMoveToPodium == false)
            {
                this.CalculateMovement();
            }

            // If the AI is pressed against a side collision with almost no forward speed and no
            // Super Run or freeze active, game speed is assigned and the stop is flagged. When the
            // AI moves again it is brought back to the given speed once, and the flag is cleared.
            if (movement.velocity.x < 0.1f && controller.collisionFlags == CollisionFlags.Sides
                && !m_bSuperRun && !m_bFreeze && !m_bTimeFreezed)
            {
                AssignGameSpeed(100);
                m_PlayerStopped = true;
            }
            else
            {
                if (m_PlayerStopped == true)
                {
                    GetToGivenSpeed(1);
                    m_PlayerStopped = false;
                }
            }
        }
        // After the race the AI keeps moving until it reaches the podium x. There it stops, turns
        // off this component, snaps to the podium x and y, and plays Win for rank 1 or Lose for
        // any other rank.
        if (this.m_bMoveToPodium && this.canControl)
        {
            this.CancelRetainSpeed();
            this.m_ShieldEffect.GetComponent<ParticleSystem>().Stop();
            // If game is Win or Lose, AI objects moves closer to see Win/Lose animation.
            if (m_CachedTransform.position.x >= this.m_vPosition.x)
            {
                this.canControl = false;
                this.m_bMoveToPodium = false;
                this.enabled = false;
                m_CachedTransform.position = new Vector3(m_vPosition.x, m_vPosition.y, m_CachedTransform.position.z);
                if (this.m_iPlayerCurrentRank < 2)
                {
                    this.Win();
                }
                else
                {
                    this.Lose();
                }
            }
            else
            {
                this.CalculateMovement();
            }
        }
    }
    /// <summary>
    /// Raises the obstacle jump event.
    /// </summary>
    public virtual void ObstacleJump()
    {
        // Cancelling first removes any other ObstacleJump calls still queued by Update, so a run
        // of blocked frames leads to a single jump.
        this.CancelInvoke("ObstacleJump");
        this.Jump();
    }

    public override void AiCalculate()
    {
        // Jump decisions are made only while the AI is grounded or in water.
        if (controller.isGrounded == false && movement.isInWater == false)
        {
            return;
        }
        // In slow water the AI jumps again once more than 0.7 s has passed since the last
        // slow-water jump.
        if (this.m_IsInsideSlowWater && Time.time - this.jump.lastSlowWaterJumpTime > 0.7f)
        {
            this.Jump();
            return;
        }
        // Swim taps come faster at higher AI levels: the interval is 0.5 / AILevel, so level 2
        // taps every 0.25 s. An AI with IsAiDumb set never taps.
        if (movement.isInWater && this.IsAiDumb == false && Time.time - jump.lastSwimTapTime > (0.5f / m_PlayerInfo.AILevel))
        {
            this.Jump();
            jump.lastSwimTapTime = Time.time;
            return;
        }
        // An AI that has been stuck for more than a second jumps to get free. Each early return
        // ends the decision pass for this frame.
        if (m_bPlayerIsStuck && movement.stuckTime > 1)
        {
            this.Jump();
            return;
        }
        var currentPosition = m_ThisTransform.position;
        for (int i = 0; i < m_LevelDecisionsList.Count; ++i)
        {
            DecisionMakingPoint decisionPoint = m_LevelDecisionsList[i];
            if (decisionPoint.m_AssociatedTransform != null)
            {
                float diffX = decisionPoint.m_AssociatedTransform.position.x - currentPosition.x;
                float diffY = decisionPoint.m_AssociatedTransform.position.y - currentPosition.y;
                float jumpMaxY = jump.originalJumpHeight + controller.height;
                // sign == 1 requires the point to be ahead in x. Every case below also requires
                // diffX to be under the point's m_TargetDistance.
                float sign = Mathf.Sign(diffX);
                switch (decisionPoint.m_ObjectType)
                {
                    case ObjectType.PowerUp:
                        BoxCollider box = (BoxCollider)decisionPoint.m_AssociatedTransform.GetComponent<Collider>();
                        // The AI jumps for a power-up only when the box's bottom edge is at or
                        // above the AI's half height and no more than jump height plus controller
                        // height above it. The power-up must carry a BoxCollider, because the cast
                        // assumes one.
                        if ((decisionPoint.m_AssociatedTransform.position.y - box.size.y * 0.5f) >= (currentPosition.y + controller.height * 0.5f) && diffX < decisionPoint.m_TargetDistance && diffY <= jumpMaxY && sign == 1)
                        {
                            this.Jump();
                        }
                        break;
                    case ObjectType.JumpPoint:
                        // Jump points are used only when no jump is in progress, the jump timeout
                        // has passed and fewer than two jumps have been used.
                        if (jump.lastButtonTime + jump.timeout <= Time.time && !jump.jumping && jump.jumpCount < 2)
                        {
                            float minY = currentPosition.y - controller.height * 2;
                            float maxY = currentPosition.y + controller.height * 1.5f;
                            // The point must lie in a height window from two controller heights
                            // below to 1.5 heights above. Example: height 2 at y 10 gives a window
                            // from 6 up to, but not including, 13.
                            if (decisionPoint.m_AssociatedTransform.position.y >= minY)
                            {
                                if (decisionPoint.m_AssociatedTransform.position.y < maxY && diffX < decisionPoint.m_TargetDistance && sign == 1)
                                {
                                    this.Jump();
                                    JumpDecisionPoint jumpDecision = decisionPoint.m_AssociatedTransform.GetComponent<JumpDecisionPoint>();
                                    if (jumpDecision != null)
                                    {
                                        if (jumpDecision.m_DoubleJump == true && jumpDecision.m_DoubleJumpInterval > 0)
                                        {
                                            // A second jump is queued after the point's interval,
                                            // giving a timed double jump.
                                            Invoke("Jump", jumpDecision.m_DoubleJumpInterval);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case ObjectType.PlatformCheckPoint:
                        if (jump.lastButtonTime + jump.timeout <= Time.time && !jump.jumping && jump.jumpCount < 2)
                        {
                            float minY = currentPosition.y - controller.height * 2;
                            float maxY = currentPosition.y + controller.height * 1.5f;
                            if (decisionPoint.m_AssociatedTransform.position.y >= minY)
                            {
                                if (decisionPoint.m_AssociatedTransform.position.y < maxY && diffX < decisionPoint.m_TargetDistance && sign == 1)
                                {
                                    PlatformCheckPoint checkPoint = decisionPoint.m_AssociatedTransform.GetComponent<PlatformCheckPoint>();
                                    // A checkpoint marked to skip gets neither the jump nor the
                                    // double jump. Otherwise it follows the same rules as a jump
                                    // point.
                                    if (checkPoint != null && checkPoint.m_SkipCheckPoint == false)
                                    {
                                        this.Jump();
                                    }
                                    if (checkPoint != null && checkPoint.m_SkipCheckPoint == false)
                                    {
                                        if (checkPoint.m_DoubleJump == true && checkPoint.m_DoubleJumpInterval > 0)
                                        {
                                            Invoke("Jump", checkPoint.m_DoubleJumpInterval);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case ObjectType.Obstacle:
                    case ObjectType.Trap:
                        // An AI with IsAiDumb set ignores traps but still jumps obstacles.
                        if (decisionPoint.m_ObjectType == ObjectType.Trap)
                        {
                            if (this.IsAiDumb == true)
                            {
                                break;
                            }
                        }

                        // Obstacles and traps use a narrower window of half a controller height
                        // above or below the AI's position, so only hazards at body level trigger
                        // a jump.
                        float minYT = currentPosition.y - controller.height * 0.5f;
                        float maxYT = currentPosition.y + controller.height * 0.5f;
                        if (decisionPoint.m_AssociatedTransform.position.y >= minYT)
                        {
                            if (decisionPoint.m_AssociatedTransform.position.y < maxYT && diffX < decisionPoint.m_TargetDistance && sign == 1)
                            {
                                this.Jump();
                            }
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Detect free junctions and drop trap when the Trap junction is free.
    /// </summary>
    protected void DropTrap()
    {
        // Runs every 0.01 s and stops itself once the race is finished.
        if (this.FinishedRace)
        {
            CancelInvoke("DropTrap");
            return;
        }

        foreach (Transform trapJunction in this.m_TrapJunctionList)
        {
            var distance = Vector3.Distance(m_ThisTransform.position, trapJunction.position);
            // Within 100 units of any trap junction, the AI uses the power, clears both usage
            // flags so a later trap power can be decided again, and stops the polling.
            if (distance < 100)
            {
                PowerUp();
                m_bUsedTrapJunction = false;
                aiVariables.m_bPowerUsed = false;
                CancelInvoke("DropTrap");
            }
        }
    }

    /// <summary>
    /// Detects the player behind, uses m_AiActive backward collider.
    /// </summary>
    protected void DetectPlayerBehind()
    {
        if (this.FinishedRace)
        {
            this.CancelInvoke("DetectPlayerBehind");
            return;
        }

        // Looks left, behind the AI. Unlike the forward check, this one also reacts to racers
        // tagged "AIPlayer".
        Ray backwardRay = new Ray(m_ThisTransform.position, Vector3.left);
        Physics.Raycast(backwardRay, out aiVariables.m_BackwardHit, aiVariables.m_fBackwardRaycastDistance);
        m_RayBackwardCollider = aiVariables.m_BackwardHit.collider;
        if (m_RayBackwardCollider != null)
        {
            if (m_RayBackwardCollider.tag == "Player" || m_RayBackwardCollider.tag == "Ghost" || m_RayBackwardCollider.tag == "AIPlayer")
            {
                this.DetectAndDestroy();
                this.CancelInvoke("DetectPlayerBehind");
            }
        }
        // m_bPowerUsed is cleared on every tick, whether or not a target was found.
        aiVariables.m_bPowerUsed = false;
    }

    /// <summary>
    /// Detects the player comes into cross hair and kill him.
    /// </summary>
    public void DetectAndDestroy()
    {
        // Draws a value from 1 to 9. A band whose min is 0 and max is 5 covers rolls 1 to 5,
        // because the lower bound is exclusive and the upper bound inclusive.
        System.Random powerRndObj = new System.Random(DateTime.Now.Millisecond);
        int percen = powerRndObj.Next(1, 10);
        foreach (PowerDecisonProbability powerup in aiVariables.m_PowerDecisionList)
        {
            if (powerup.m_PowerType == m_CurrentPower.m_PowerType)
            {
                foreach (Power powerDec in powerup.m_PowerList)
                {
                    if (percen > powerDec.m_fMin && percen <= powerDec.m_fMax)
                    {
                        switch (powerDec.m_PowerDec)
                        {
                            case PowerDecision.ShootInstant:
                                PowerUp();
                                this.m_bPlayerSpotted = false;
                                break;
                            case PowerDecision.WaitAndShoot:
                                this.m_bPlayerSpotted = false;
                                Invoke("PowerUp", aiVariables.m_fWaitForShootTime);
                                break;
                            // Retain leaves m_bPlayerSpotted set, so racers seen ahead do not
                            // trigger another decision before the power fires after 10 s.
                            case PowerDecision.Retain:
                                Invoke("PowerUp", 10.0f);
                                break;
                            case PowerDecision.JumpAndShoot:
                                this.Jump();
                                PowerUp();
                                this.m_bPlayerSpotted = false;
                                break;
                            default:
                                break;
                        }
                    }
                }

                // Cleared once a matching power entry has been handled, so the Update guards allow
                // a new decision.
                aiVariables.m_bPowerUsed = false;
            }
        }
    }

    /// <summary>
    /// Sets the bool.
    /// </summary>
    public void UsedTrapJunction()
    {
        // Clearing the flag lets Update start a new trap decision on a later frame.
        this.m_bUsedTrapJunction = false;
    }
}
