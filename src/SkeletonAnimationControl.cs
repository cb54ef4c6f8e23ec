/*
 * Each frame, maps the player motor's state to a Spine animation on the player body, and starts a
 * new animation only when the chosen logical state changes. It also offers color tints and a timed
 * blink. Won and Lost are final. When the skeleton has a SpeedRun animation and super run is on,
 * SuperRun replaces the run, bounce and jump animations. Attack animations play once, and
 * OnAnimationComplete writes the pre-attack state back to the motor. PlayAnimationForState clears
 * the tint before each animation, so hit tints are applied after the animation is set.
 */
using UnityEngine;

public class SkeletonAnimationControl : MonoBehaviour
{
    /// <summary>
    /// The state last passed to PlayAnimationForState. It can differ from m_CurrentAnimationState:
    /// Freeze plays RocketHit or ShurikenHit, and Jump plays JumpingUp, DoubleJumping or
    /// JumpingDown.
    /// </summary>
    public PlayerStates m_CurrentlyPlayingAnimation;

    PlayerController m_PlayerController;
    SkeletonAnimation m_SkeletonAnimation;
    PlayerStates m_PlayerState;
    /// <summary>
    /// The logical state that was last chosen. Comparing against it stops an animation restarting
    /// every frame.
    /// </summary>
    PlayerStates m_CurrentAnimationState;

    /// <summary>
    /// Jump phase flags. They make each jump sub-animation fire once per phase while the logical
    /// state stays Jump.
    /// </summary>
    bool m_bJumpingUp;
    bool m_bJumpingDown;
    bool m_bDoubleJumping;
    bool m_bFalling;

    int m_BlinkCount = 0;
    public bool m_IsBlinking = false;
    Color m_InitialColor;
    Color m_BlinkColor;
    GameMode m_GameMode;
    bool m_IsGhost;
    bool m_HasSpeedRunAnimation;
    /// <summary>
    /// The animation state in effect before an attack began. OnAnimationComplete restores it.
    /// </summary>
    PlayerStates m_PreviousState;
    // Use this for initialization
    void Start()
    {
        m_PlayerController = GetComponent<PlayerController>();
        m_SkeletonAnimation = m_PlayerController.m_Body.GetComponent<SkeletonAnimation>();
        m_PlayerState = m_PlayerController.mPlayerMotor.playerState;

        m_CurrentAnimationState = PlayerStates.None;
        m_CurrentlyPlayingAnimation = PlayerStates.None;

        // The tint when play starts. RemoveColor and blinking return to it.
        m_InitialColor = new Color(m_SkeletonAnimation.skeleton.r, m_SkeletonAnimation.skeleton.g, m_SkeletonAnimation.skeleton.b, m_SkeletonAnimation.skeleton.a);
        m_BlinkColor = new Color(1, 1, 1, 0.2f);

        m_GameMode = GameManager.Instance.m_GameMode;
        m_IsGhost = (tag == "Ghost");

        // Without a SpeedRun animation in the skeleton data, CheckIfSuperRunActive always returns
        // false.
        m_HasSpeedRunAnimation = (m_SkeletonAnimation.skeletonDataAsset.GetSkeletonData(true).FindAnimation("SpeedRun") != null);

    }

    void Update()
    {
        // A ghost in multiplayer keeps its animation untouched until its race is finished.
        if (m_PlayerController == null || (m_GameMode == GameMode.Multiplayer && m_IsGhost && m_PlayerController.FinishedRace == false))
        {
            return;
        }
        
        if (m_PlayerController != null)
        {
            m_PlayerState = m_PlayerController.mPlayerMotor.playerState;
        }

        // Once Won or Lost has played, no later state changes the animation.
        if (m_CurrentAnimationState == PlayerStates.Lost || m_CurrentAnimationState == PlayerStates.Won)
        {
            return;
        }

        if (m_PlayerState == PlayerStates.Idle)
        {
            if (m_CurrentAnimationState != PlayerStates.Idle)
            {
                m_CurrentAnimationState = PlayerStates.Idle;
                PlayAnimationForState(m_CurrentAnimationState);
            }
        }

        if (m_PlayerState == PlayerStates.Swim)
        {
            if (m_CurrentAnimationState != PlayerStates.Swim)
            {
                m_CurrentAnimationState = PlayerStates.Swim;
                PlayAnimationForState(m_CurrentAnimationState);
            }
        }

		if (m_PlayerState == PlayerStates.Run)
		{
			// CheckIfSuperRunActive also starts SuperRun as a side effect, so this call is both a
			// test and a transition.
			if (!CheckIfSuperRunActive()) {
				
				if (CheckIfPichkariPowerActive()) {
					if (m_CurrentAnimationState != PlayerStates.AttackReady) {
						m_CurrentAnimationState = PlayerStates.AttackReady;
						PlayAnimationForState (m_CurrentAnimationState);
					}
				} else {
					// In the air, the run switches to JumpingDown only after more than 0.25 s of
					// hang time, so short drops keep the run animation.
					if (m_PlayerController.controller.isGrounded) {
						if (m_CurrentAnimationState != PlayerStates.Run) {
							m_CurrentAnimationState = PlayerStates.Run;
							PlayAnimationForState (m_CurrentAnimationState);
						}
					} else {

						if (m_PlayerController.GetHangTime () > 0.25f) {
							if (m_CurrentAnimationState != PlayerStates.JumpingDown) {
								m_CurrentAnimationState = PlayerStates.JumpingDown;
								PlayAnimationForState (m_CurrentAnimationState);
							}

						}
					}
				}
			}
		}


        if (m_PlayerState == PlayerStates.Freeze)
        {
            if (m_CurrentAnimationState != PlayerStates.Freeze)
            {
                m_CurrentAnimationState = PlayerStates.Freeze;
                // The logical state becomes Freeze, but the played animation and tint depend on
                // the power that hit the player: rocket gives black, anything else gives red.
                if (m_PlayerController.m_GotHitWithPower == PowerUpType.HomingRocket)
                {
                    PlayAnimationForState(PlayerStates.RocketHit);
                }
                else
                {
                    PlayAnimationForState(PlayerStates.ShurikenHit);
                }
            }
        }


        if (m_PlayerState == PlayerStates.Won)
        {
            if (m_CurrentAnimationState != PlayerStates.Won)
            {
                m_CurrentAnimationState = PlayerStates.Won;
                PlayAnimationForState(m_CurrentAnimationState);
            }
        }

        if (m_PlayerState == PlayerStates.Lost)
        {
            if (m_CurrentAnimationState != PlayerStates.Lost)
            {
                m_CurrentAnimationState = PlayerStates.Lost;
                PlayAnimationForState(m_CurrentAnimationState);
            }
        }

		if (m_PlayerState == PlayerStates.Bounced) {
			if (m_CurrentAnimationState != PlayerStates.Bounced) {
				if (!CheckIfSuperRunActive ()) {
					m_CurrentAnimationState = PlayerStates.Bounced;
					PlayAnimationForState (m_CurrentAnimationState);
				}
			}
		}

        // The current state is not checked here, so Jump is set every frame and the phase flags
        // gate playback. Rising for the first frame plays JumpingUp. If jumpCount then exceeds 1
        // while still rising, DoubleJumping plays once. When vertical speed reaches 0 or below,
        // the fall plays DoubleJumping after a double jump and JumpingDown otherwise.
        if (m_PlayerState == PlayerStates.Jump)
        {
            if (!CheckIfSuperRunActive())
            {

                m_CurrentAnimationState = PlayerStates.Jump;
                if (m_PlayerController.movement.verticalSpeed > 0)
                {
                    if (m_bJumpingUp == false)
                    {
                        m_bJumpingDown = false;
                        m_bDoubleJumping = false;
                        m_bJumpingUp = true;
                        PlayAnimationForState(PlayerStates.JumpingUp);
                    }
                    else if (m_PlayerController.movement.verticalSpeed > 0 && m_bJumpingUp == true && m_PlayerController.jump.jumpCount > 1 && !m_bDoubleJumping)
                    {
                        m_bJumpingDown = false;
                        m_bJumpingUp = true;
                        m_bDoubleJumping = true;
                        PlayAnimationForState(PlayerStates.DoubleJumping);
                    }
                }
                else
                {
                    // This needs m_bJumpingUp, so a Jump state entered while already falling plays
                    // no jump animation.
                    if (m_PlayerController.movement.verticalSpeed <= 0 && !m_bJumpingDown && m_bJumpingUp)
                    {
                        m_bJumpingDown = true;
                        m_bJumpingUp = false;
                        if (m_bDoubleJumping)
                        {
                            PlayAnimationForState(PlayerStates.DoubleJumping);
                        }
                        else
                        {
                            PlayAnimationForState(PlayerStates.JumpingDown);
                        }
                        m_bDoubleJumping = false;
                    }

                }
            }

        }

        if (m_PlayerState == PlayerStates.Attack1)
        {
            if (m_CurrentAnimationState != PlayerStates.Attack1)
            {
                // An attack never interrupts the freeze hit animation, and it records the state to
                // return to.
                if (m_CurrentAnimationState != PlayerStates.Freeze)
                {
                    m_PreviousState = m_CurrentAnimationState;
                    m_CurrentAnimationState = m_PlayerState;
                    PlayAnimationForState(m_PlayerState);
                }  
            }
        }
        if (m_PlayerState == PlayerStates.Attack2)
        {
            if (m_CurrentAnimationState != PlayerStates.Attack2)
            {
                if (m_CurrentAnimationState != PlayerStates.Freeze)
                {
                    m_PreviousState = m_CurrentAnimationState;
                    m_CurrentAnimationState = m_PlayerState;
                    PlayAnimationForState(m_PlayerState);
                }
            }
        }

        // Leaving the logical Jump state clears the phase flags, so the next jump starts again
        // with JumpingUp.
        if (m_CurrentAnimationState != PlayerStates.Jump)
        {
            m_bJumpingUp = false;
            m_bJumpingDown = false;

        }

    }

    /// <summary>
    /// True only when the current weapon's Id equals that exact string and the current power is
    /// Shuriken, HomingRocket or PortalGun. Run then shows the ready pose.
    /// </summary>
    bool CheckIfPichkariPowerActive()
    {
        return ((m_PlayerController.m_CurrentWeapon.Id == "IGW-022") && (m_PlayerController.m_CurrentPower.m_PowerType == PowerUpType.Shuriken
        || m_PlayerController.m_CurrentPower.m_PowerType == PowerUpType.HomingRocket
		|| m_PlayerController.m_CurrentPower.m_PowerType == PowerUpType.PortalGun));
    }

    bool CheckIfSuperRunActive()
    {
        if (m_PlayerController.m_bSuperRun && m_HasSpeedRunAnimation)
        {
            if (m_CurrentAnimationState != PlayerStates.SuperRun)
            {
                m_CurrentAnimationState = PlayerStates.SuperRun;
                PlayAnimationForState(m_CurrentAnimationState);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reschedules itself every 0.3 s and alternates between the initial tint and translucent
    /// white. Starting from a count of 0, calls 1 to 10 toggle the tint. The 11th call, about 3 s
    /// in, stops and restores the tint. The exact alpha comparison tells which tint is showing.
    /// </summary>
    public void BlinkPlayer()
    {
        if (m_BlinkCount >= 10)
        {
            RemoveBlinking();
        }
        else
        {
            Invoke("BlinkPlayer", 0.3f);
            m_IsBlinking = true;
            float tempSpriteAlpha = m_SkeletonAnimation.skeleton.a;
            if (m_SkeletonAnimation.skeleton.a == m_BlinkColor.a)
            {

                m_SkeletonAnimation.skeleton.r = m_InitialColor.r;
                m_SkeletonAnimation.skeleton.g = m_InitialColor.g;
                m_SkeletonAnimation.skeleton.b = m_InitialColor.b;
                m_SkeletonAnimation.skeleton.a = m_InitialColor.a;
            }
            else
            {
                m_SkeletonAnimation.skeleton.r = m_BlinkColor.r;
                m_SkeletonAnimation.skeleton.g = m_BlinkColor.g;
                m_SkeletonAnimation.skeleton.b = m_BlinkColor.b;
                m_SkeletonAnimation.skeleton.a = m_BlinkColor.a;
            }
            m_BlinkCount++;
        }
    }

    /// <summary>
    /// Resetting the count lets the next BlinkPlayer run a full cycle again. CancelInvoke drops any
    /// pending toggle.
    /// </summary>
    public void RemoveBlinking()
    {
        m_BlinkCount = 0;
        m_IsBlinking = false;
        RemoveColor();
        CancelInvoke("BlinkPlayer");
    }

    public void RemoveColor()
    {
        m_SkeletonAnimation.skeleton.r = m_InitialColor.r;
        m_SkeletonAnimation.skeleton.g = m_InitialColor.g;
        m_SkeletonAnimation.skeleton.b = m_InitialColor.b;
        m_SkeletonAnimation.skeleton.a = m_InitialColor.a;
    }

    /// <summary>
    /// Keeps the original alpha, so a red or black tint applied during a blink keeps the opaque
    /// alpha.
    /// </summary>
    public void ChangeColorToRed()
    {
        m_SkeletonAnimation.skeleton.r = 244.0f / 255.0f;
        m_SkeletonAnimation.skeleton.g = 23.0f / 255.0f;
        m_SkeletonAnimation.skeleton.b = 23.0f / 255.0f;
        m_SkeletonAnimation.skeleton.a = m_InitialColor.a;
    }

    public void ChangeColorToBlack()
    {

        m_SkeletonAnimation.skeleton.r = 0.0f;
        m_SkeletonAnimation.skeleton.g = 0.0f;
        m_SkeletonAnimation.skeleton.b = 0.0f;
        m_SkeletonAnimation.skeleton.a = m_InitialColor.a;
    }

    /// <summary>
    /// Plays on track 0 and loops every animation except the attacks. States without a case, such
    /// as Freeze, Jump or None, only record the state and clear the tint.
    /// </summary>
    public void PlayAnimationForState(PlayerStates playerState)
    {

        m_CurrentlyPlayingAnimation = playerState;
        RemoveColor();

        switch (playerState)
        {
            case PlayerStates.Idle:

                m_SkeletonAnimation.state.SetAnimation(0, "Idle", true);
                m_SkeletonAnimation.state.TimeScale = 1;
                break;

            case PlayerStates.Run:

                m_SkeletonAnimation.state.SetAnimation(0, "Run", true);
                m_SkeletonAnimation.state.TimeScale = 0.9f;
                break;
            case PlayerStates.AttackReady:

                m_SkeletonAnimation.state.SetAnimation(0, "ReadyPichkari", true);
                m_SkeletonAnimation.state.TimeScale = 0.9f;
                break;
            case PlayerStates.SuperRun:

                m_SkeletonAnimation.state.SetAnimation(0, "SpeedRun", true);
                m_SkeletonAnimation.state.TimeScale = 0.9f;
                break;
            case PlayerStates.RocketHit:

                m_SkeletonAnimation.state.SetAnimation(0, "BloodRun", true);
                m_SkeletonAnimation.state.TimeScale = 0.5f;

                ChangeColorToBlack();
                break;
            case PlayerStates.ShurikenHit:

                m_SkeletonAnimation.state.SetAnimation(0, "BloodRun", true);
                m_SkeletonAnimation.state.TimeScale = 0.5f;

                ChangeColorToRed();
                break;
            case PlayerStates.Won:

                m_SkeletonAnimation.state.SetAnimation(0, "Win", true);
                m_SkeletonAnimation.state.TimeScale = 1f;
                break;
            case PlayerStates.Lost:

                m_SkeletonAnimation.state.SetAnimation(0, "Sad", true);
                m_SkeletonAnimation.state.TimeScale = 1f;
                break;
            case PlayerStates.Bounced:

                m_SkeletonAnimation.state.SetAnimation(0, "Roll", true);
                m_SkeletonAnimation.state.TimeScale = 1.0f;
                break;
            case PlayerStates.JumpingUp:

                m_SkeletonAnimation.state.SetAnimation(0, "JumpUp", true);
                m_SkeletonAnimation.state.TimeScale = 1f;
                break;
            case PlayerStates.DoubleJumping:

                m_SkeletonAnimation.state.SetAnimation(0, "Roll", true);
                m_SkeletonAnimation.state.TimeScale = 1f;
                break;
            case PlayerStates.JumpingDown:

                m_SkeletonAnimation.state.SetAnimation(0, "JumpDown", true);
                m_SkeletonAnimation.state.TimeScale = 1f;
                break;
            case PlayerStates.Swim:

                m_SkeletonAnimation.state.SetAnimation(0, "Swimming", true);
                m_SkeletonAnimation.state.TimeScale = 1f;
                break;
            case PlayerStates.Attack1:

                m_SkeletonAnimation.state.SetAnimation(0, "Attack1", false);
                m_SkeletonAnimation.state.TimeScale = 1f;
                // A Complete handler is added each time an attack plays. It is removed only when
                // OnAnimationComplete runs while the state is still an attack.
                m_SkeletonAnimation.state.Complete += OnAnimationComplete;
                break;
            case PlayerStates.Attack2:

                m_SkeletonAnimation.state.SetAnimation(0, "Attack1Pichkari", false);
                m_SkeletonAnimation.state.TimeScale = 1f;
                m_SkeletonAnimation.state.Complete += OnAnimationComplete;
                break;

        }
    }

    /// <summary>
    /// Runs for any completion on the state while subscribed. AttackReady maps back to Run, which
    /// the next Update turns into AttackReady again if the power is still active. The motor is not
    /// written when the previous state was Idle or None. The local m_PlayerState is overwritten
    /// from the motor on the next Update.
    /// </summary>
    void OnAnimationComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (m_PlayerState == PlayerStates.Attack1 || m_PlayerState == PlayerStates.Attack2)
        {
            PlayerStates state1 = m_PreviousState == PlayerStates.AttackReady ? PlayerStates.Run : m_PreviousState;
            m_PlayerState = state1;
            m_SkeletonAnimation.state.Complete -= OnAnimationComplete;
            if (m_PreviousState != PlayerStates.Idle && m_PreviousState != PlayerStates.None)
            {
                m_PlayerController.mPlayerMotor.playerState = state1;
            }
        }
    }


    /// <summary>
    /// Zero is ignored, and so is any call made while not swimming. Otherwise the value becomes the
    /// Spine time scale directly.
    /// </summary>
    public void SetSwimAnimationSpeed(float speed)
    {
        if(speed == 0 || m_CurrentlyPlayingAnimation != PlayerStates.Swim)
        {
            return;
        }
        m_SkeletonAnimation.state.TimeScale = speed;
    }

    /// <summary>
    /// Only when a slot with the given name exists, this clears the attachment of the slot named
    /// Lathi.
    /// </summary>
    public void HideSlot(string name, string charName)
    {
        Spine.Slot slot = m_SkeletonAnimation.skeleton.FindSlot(name);
        
        if (slot != null)
        {
            m_SkeletonAnimation.skeleton.SetAttachment("Lathi",null);
        }
        
    }
}
