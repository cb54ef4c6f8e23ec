/*
 * Drives one racer in a side-scrolling race on top of PlatformControllerBase. The same class runs
 * the human (tag "Player") and computer racers ("Ghost" and other tags), with tag checks deciding
 * input, HUD and AI setup. Awake claims player info and subscribes to the "StartRace" and
 * "ManagerInitiated" messages. StartEngine gives control, Update then reads keys and touches and
 * calls Jump, PowerUp and CalculateMovement. Timed effects (super run, fattify, time freeze,
 * shield) share the flags m_bSuperRun, m_bFreeze, m_bTimeFreezed and m_bShieldActive, and each
 * ends through an Invoke by method name that is cancelled and restarted on re-entry.
 * SetPodiumPosition ends the race, and Update then walks the racer to m_vPosition and plays Win or
 * Lose.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Prime31;

/// <summary>
/// Unity adds a CharacterController whenever this component is attached, so the grounding and
/// side-collision checks below always have one to read.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class PlayerController : PlatformControllerBase {
	//GameObject Related Variables
	public GameObject 			m_Body;
	/// <summary>
	/// Its Id picks the attack animation, and WeaponManager reads it to scale the current power's
	/// effect.
	/// </summary>
	public Weapon 				m_CurrentWeapon;
	/// <summary>
	/// The held power. PowerUp does nothing while its m_PowerType is None, and replaces it with a
	/// new Power after each use.
	/// </summary>
	public Power				m_CurrentPower;
	public GameObject			m_RocketPrefab;
	public GameObject			m_PortalPrefab;
	public GameObject			m_TrapPrefab;
	public GameObject			m_FreezeBulletPrefab;
	public GameObject			m_Dodger;
	public EventsTracker 		m_EventTracker;
	public Transform			m_BulletSpawnPoint;
	/// <summary>
	/// Set by StartEngine. Update only calls CalculateMovement once this is true.
	/// </summary>
	public bool					m_bStartEngine;
	public bool					m_bRemotePlayerFinishedRace;
	/// <summary>
	/// Starts as a random value in 0.1–0.2. StopPlayerGradually re-rolls it in 0.2–0.5 and passes
	/// it on as the retain interval.
	/// </summary>
	protected float				m_fDecelerationFactor;
	/// <summary>
	/// True while Update holds speed at 100 because the racer is pressed against a wall, so that
	/// speed is restored exactly once after it is free.
	/// </summary>
	protected bool				m_PlayerStopped;
	/// <summary>
	/// Podium target from SetPodiumPosition. Update stops the racer once its x reaches this x.
	/// </summary>
	public Vector3				m_vPosition;
	public PodiumData 			m_PodiumData;
	public int 					m_iPointsCollected;
	private bool				m_StartTextMeshAnimation;
	/// <summary>
	/// Text label of the latest effect: "SuperRun", "Fatified", "TimeFreezed", "ShieldActive" or
	/// "Normal".
	/// </summary>
	public string				m_sPlayerState;
	public string				m_sPlayerType;
	public bool					m_bMoveToPodium;
	/// <summary>
	/// Chooses which hit duration GetPowerHitEffectDuration returns, so set it before calling
	/// Fattify.
	/// </summary>
	public PowerUpType			m_GotHitWithPower;
	/// <summary>
	/// Loaded in Awake only for racers not tagged "Player". ManagerInitialized reads its decision
	/// lists.
	/// </summary>
	public AiVariables			aiVariables;
	/// <summary>
	/// Cleared after firing a shuriken, rocket or portal and after a time freeze.
	/// </summary>
	protected bool				m_bPlayerSpotted;
	[SerializeField]
	protected List<Transform> 	m_TrapJunctionList;
	/// <summary>
	/// Shield hits left. More than one shows the double-shield effect, and ShieldDeactivated counts
	/// it down.
	/// </summary>
	public int 					_ShieldHits = 0;
	private SkeletonAnimationControl m_Skeleton;
	private GameObject				m_PlayerPositionsMarkerContainer;
	private GameObject				m_PlayerPositionsMarker;
	/// <summary>
	/// One-shot flag: the next position marker is labelled "Jump", and then the flag clears.
	/// </summary>
	private bool					m_ShowJumpMarker = false;

    /// <summary>
    /// Gates CreatePositionMarker. When false, the marker chain stops at its next run.
    /// </summary>
    public bool                     m_ShowPlayerPathTrace;
	public bool						m_DisableUserInputs;
	
	/// <summary>
	/// Slot 0 is the bubble's own renderer and slot 1 is its first child's renderer. It stays null
	/// when there is no speech bubble, and the show and hide methods then do nothing.
	/// </summary>
	private Renderer[]				m_speechRenderer;
	private tk2dTextMesh			m_SpeechLabel;
	private tk2dBaseSprite			m_SpeechBubbleSprite;
	/// <summary>
	/// Holds this racer's own copies of decision points, each already decided by a DecisionManager.
	/// </summary>
	public List<DecisionMakingPoint> m_LevelDecisionsList = new List<DecisionMakingPoint>();
	/// <summary>
	/// Stays null until ManagerInitialized runs. Until then AddDecisionPoint drops every point.
	/// </summary>
	private Dictionary<ObjectType, DecisionManager>	decisionManagers;

    public FinishPodiumTransform    m_PodiumTransform;

	/// <summary>
	/// Positive while the racer is behind the winning point along x. For example, a winning point
	/// at 5000 and a racer at 4200 give 800.
	/// </summary>
	public float DistanceFromWinningPoint{
		get{
			return WinningPoint.instance.transform.position.x - transform.position.x;
		}
	}
	/// <summary>
	/// The human uses the profile's avatar, and every other racer uses the URL in its assigned
	/// player info.
	/// </summary>
	public string GetAvatarURL {
		get {
			if(this.CompareTag("Player"))
			{
				return PlayerProfile.AvatarPictureURL;
			}
			else
			{
				return m_PlayerInfo.m_AvatarURL;
			}
		}	
	}
	
	/// <summary>
	/// HomingRocket returns the rocket hit time. Every other type, Shuriken included, returns the
	/// shuriken hit time.
	/// </summary>
	public float GetPowerHitEffectDuration {
		get {
			if(m_GotHitWithPower == PowerUpType.HomingRocket)
			{
				return m_PlayerAttributes.m_fRocketHitEffectTime;
			}
			else if(m_GotHitWithPower == PowerUpType.Shuriken)
			{
				return m_PlayerAttributes.m_fShurikenHitEffectTime;
			}
			else{
				return m_PlayerAttributes.m_fShurikenHitEffectTime;	//No race will be having freeze time so not form vs time
			}
		}
	}
	
	/// <summary>
	/// A resistance factor above 1 leaves the force unchanged. Otherwise the force is scaled by (1
	/// - factor): force 10 with factor 0.3 gives 7, and factor exactly 1 gives 0.
	/// </summary>
	public float GetPunchForce(float punchForceValue)
	{
		if(m_PlayerAttributes.m_PunchResistanceFactor > 1)
		{
			return punchForceValue;
		}
		else{
			return (punchForceValue * (1f - m_PlayerAttributes.m_PunchResistanceFactor));
		}
	}
	
	/// <summary>
	/// The base Awake runs first. Player info is claimed from AIManager, with the "Ghost" tag
	/// passed along, before anything reads m_PlayerInfo.
	/// </summary>
	public void Awake()
	{
		base.Awake ();
		
		m_PlayerInfo = AIManager.instance.GetUnAssignedPlayerInfo(this.CompareTag("Ghost"));
		
		// Only non-human racers listen for new decision points and load AI tuning.
		if(!this.CompareTag("Player"))
		{
			Messenger.AddListener<DecisionMakingPoint>("AddDecisionPoint", AddDecisionPoint);

			// Defaults to level 1. Only single-player races outside the tutorial, with player info
			// present, use the assigned level, so AILevel 3 loads "AI_Level_3".
			string aiLevelResource = "AI_Level_1";
			if(m_PlayerInfo != null && GameManager.Instance.m_GameMode == GameMode.SinglePlayer && !GameManager.Instance.m_IsPlayingTutorialMap)
			{
				aiLevelResource = string.Format("AI_Level_{0}", m_PlayerInfo.AILevel);
			}
			aiVariables = Util.DeSerializeFromResource<AiVariables>(aiLevelResource);
			// Hands the loaded power decision list to GenericAiInterface.
			GenericAiInterface.PowerDecisionList(aiVariables.m_PowerDecisionList);
		}
		
		// Every racer listens for race start and manager setup. OnDestroy removes these two
		// listeners.
		Messenger.AddListener<GameObject> ("StartRace", StartEngine);
		Messenger.AddListener<GameObject> ("ManagerInitiated", ManagerInitialized);

		m_Skeleton = GetComponent<SkeletonAnimationControl>();
		
		// Both trails start hidden. SuperRun turns on one of them and DeactivateSuperRun hides
		// both.
		m_SpeedTrailRenderer = m_SpeedRunEffect.GetComponent<TrailRenderer>();
		
		m_SuperSpeedTrailRenderer = m_SuperSpeedRunEffect.GetComponent<TrailRenderer>();
		m_SpeedTrailRenderer.enabled = false;
		m_SuperSpeedTrailRenderer.enabled = false;
		
		// Caches the bubble and text renderers so ShowSpeechBubble and HideSpeechBubble can toggle
		// both together.
		if(null != m_SpeechBubble)
		{
			m_speechRenderer = new Renderer[2];
			
			//Get a reference to the renderer and set it to false
			m_speechRenderer[0] = m_SpeechBubble.GetComponent<Renderer>();
			
			//Get a reference to the text in child object and set that renderer to false as well
			m_speechRenderer[1] = m_SpeechBubble.transform.GetChild(0).gameObject.GetComponent<Renderer>();
		}
	}

	/// <summary>
	/// BaseStart runs first. Then human-only setup: double jump, the spawn broadcast and username
	/// in single player, or a disabled dodger and a visible indicator in other modes.
	/// </summary>
	public virtual void Start()
	{
		BaseStart();
		if(this.CompareTag("Player"))
		{
			jump.doubleJump = true;

			if(GameManager.Instance.m_GameMode == GameMode.SinglePlayer)
			{
				Messenger.Broadcast<GameObject>("PlayerSpawnComplete", this.gameObject);
				m_PlayerInfo.m_sUserName = PlayerProfile.Username;
			}
			else{
				m_Dodger.GetComponent<AIDodge>().enabled = false;
				m_PlayerIndicator.SetActive(true);
			}
			
			// The HUD rank is only pushed if a rank above 0 has already been assigned.
			if(null != HUDManager.Instance && m_iPlayerCurrentRank > 0){
				HUDManager.Instance.UpdatePlayerRank(m_iPlayerCurrentRank);
			}
		}
		
		m_fRespawnTime = GameManager.Instance.m_fRespawnTime;
		m_fDistanceOnPlatform = GameManager.Instance.m_fDistanceOnPlatform;
		
		m_PlatformList = GameManager.Instance.m_CurrentLevelPlatformTransformList;
		// A per-racer random value, so racers do not all slow down in step.
		m_fDecelerationFactor = UnityEngine.Random.Range(0.1f, 0.2f);

		_AudioSourceControl = GetComponent<AudioSource>();

        // The avatar picture is shown only when opponents are allowed.
        if (OpponentsManager.OpponentsAllowed)
		{
			m_FacebookPictureSetter.gameObject.SetActive(true);
			ShowFBPic();
		}
	}

	/// <summary>
	/// Binds the speech bubble to the picture setter before showing the avatar image.
	/// </summary>
	public void ShowFBPic()
	{
		if (null != m_FacebookPictureSetter)
		{
			string avatarURL = GetAvatarURL;
			m_FacebookPictureSetter.SetSpeechBubble(m_SpeechBubble);
			m_FacebookPictureSetter.gameObject.SetActive(true);
			m_FacebookPictureSetter.DisplayImage(avatarURL);
		}
	}
	
	private void OnDestroy()
	{
		Messenger.RemoveListener<GameObject> ("StartRace", StartEngine);
		Messenger.RemoveListener<GameObject> ("ManagerInitiated", ManagerInitialized);
	}
	
	/// <summary>
	/// Called through the "StartRace" message. It sets a fixed starting speed of 100, then asks the
	/// base to move toward the 1.0 speed target.
	/// </summary>
	public virtual void StartEngine(GameObject arg1)
	{
		AssignGameSpeed(100f);
		GetToGivenSpeed(1.0f);
		
		m_bStartEngine = true;

		// Unity's overloaded equality makes a destroyed component compare equal to null, so the
		// tag-specific work is skipped for a destroyed instance.
		if(this != null)
		{
			if(this.CompareTag("Player"))
			{
				// Switches the human's indicator sprite to the one named "arrow".
				int index = m_PlayerIndicator.GetComponent<tk2dSprite>().GetSpriteIdByName("arrow");
				m_PlayerIndicator.GetComponent<tk2dSprite>().spriteId = index;
				PlayRunningSound();
			}
			else{
				//This is just and additional check if the ActivateObstacleJump function is not available then also it should not throw an error
				this.SendMessage("ActivateObstacleJump", SendMessageOptions.DontRequireReceiver);
			}
		}
		// Control and the Run state are set after the speed, so the first Update already moves
		// with the new speed.
		canControl = true;
		mPlayerMotor.playerState = PlayerStates.Run;
		if(m_PlayerTrailEffect != null)
		{
			EnablePlayerTrail(true);
		}

		if(m_GroundHitEffect != null)
		{
			// Unparents the ground hit effect so it stays where it was spawned in the world
			// instead of following the racer.
			m_GroundHitEffect.transform.parent = null;
		}
	}

	void Update()
	{
		if( canControl )
		{
			// Space jumps only while the race is not finished.
			if(Input.GetKeyDown(KeyCode.Space) && canControl && !m_bFinishedRace)
			{
				Jump();
			}
			
			// Any of these four keys fires the held power.
			if(Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.LeftCommand) || 
			   Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightShift))
			{
				PowerUp();
			}
			
			if(!m_bFinishedRace)
			{
				// Only touches that begin this frame count. Touches in the top 20% of the screen,
				// or while paused, are ignored.
				for(int i=0; i<Input.touchCount; i++)
				{
					if(Input.GetTouch(i).phase == TouchPhase.Began)
					{
						int m_sTouchId = Input.GetTouch(i).fingerId;
						if(Input.GetTouch(i).position.y < (Screen.height * 0.80f) && 
						   GameManager.Instance.m_GameState != GameState.Pause)
						{
							// Right of 55% of the width jumps and left of 45% fires a power. On a
							// 1000-pixel-wide screen, x 600 jumps, x 400 fires, and x 500 in the
							// middle band does nothing.
							if(Input.GetTouch(i).position.x > (Screen.width * 0.55f) )
							{
								Jump();
							}
							
							if(Input.GetTouch(i).position.x < (Screen.width * 0.45f) )
							{
								PowerUp();
							}
						}
					}
				}

				// Detects a racer stuck against a wall: almost no forward velocity plus a side
				// collision, with no speed effect active and speed not already 100. Speed is then
				// held at 100 and flagged, and the first frame without the stall restores the
				// target with GetToGivenSpeed.
				if(movement.velocity.x < 0.1f && controller.collisionFlags == CollisionFlags.Sides && 
				   !m_bSuperRun && !m_bFreeze && !m_bTimeFreezed && movement.runSpeed != 100f)
				{
					AssignGameSpeed(100f);
					m_PlayerStopped = true;
				}
				else if(m_PlayerStopped)
				{
					GetToGivenSpeed(1.0f);
					m_PlayerStopped = false;
				}
				
				// The swim button and tutorial follow whether the racer is in water. Each is only
				// toggled when its HUD flag differs, so repeated frames make no repeated calls.
				if (null != HUDManager.Instance) {
					if(movement.isInWater)
					{
						if(!HUDManager.Instance.m_IsShowingSwimButton) {
							HUDManager.Instance.ShowSwimButton(true);
						}
						if(!HUDManager.Instance.m_IsShowingSwimTutorial && movement.swimSpeedFactor <= 1.0f) {
							//Allow showing of tap for swim for first 10 times player falls into water
							//OR show only after 2 seconds of getting into the water
							if(PlayerProfile.SwimTutorialShownCount <= 10 || Time.time - movement.waterEnteredTime >= 2) {
								HUDManager.Instance.ShowSwimTutorial(true);
							}
						}
					}
					else if(!movement.isInWater){
						if(HUDManager.Instance.m_IsShowingSwimButton) {
							HUDManager.Instance.ShowSwimButton(false);
						}
						if(HUDManager.Instance.m_IsShowingSwimTutorial) {
							HUDManager.Instance.ShowSwimTutorial(false);
						}
					}
				}	
			}
			
			//Game has started and player is ready to move, start calculating movement
			if(m_bStartEngine && !m_bMoveToPodium)
			{
				CalculateMovement();
			}
		}
		
		//User is free and is going towards podium
		if(m_bMoveToPodium && canControl)
		{
			CancelRetainSpeed();
			m_ShieldEffect.GetComponent<ParticleSystem>().Stop();
			// On reaching the podium x, control and this component are turned off so Update stops.
			// The racer snaps to the target x and y and keeps its own z. A rank below 2 wins and
			// any other rank loses.
			if(m_CachedTransform.position.x >= m_vPosition.x)
			{
				canControl = false;
				m_bMoveToPodium = false;
				this.enabled = false;
				_AudioSourceControl.Stop();
				m_CachedTransform.position = new Vector3(m_vPosition.x, m_vPosition.y, m_CachedTransform.position.z);
				
				//Check the rank of the player and show the winning animation
				if(m_iPlayerCurrentRank < 2)
				{
					Win();
				}
				else{
					Lose();
				}
			}
			else{
				CalculateMovement();
			}
		}
	}
	
	/// <summary>
	/// A self-rescheduling marker trail, repeating every 0.1 s. The leading CancelInvoke keeps only
	/// one chain pending, and turning off m_ShowPlayerPathTrace ends the chain.
	/// </summary>
	private void CreatePositionMarker()
	{
		CancelInvoke("CreatePositionMarker");
        if (!m_ShowPlayerPathTrace)
        {
            return;
        }

        //If the player is in the air the wait for 0.1 sec and then create marker
		if(!canControl)
		{
			Invoke("CreatePositionMarker", 0.1f);
			return;
		}
		
		//If the player is on the ground then just create the marker
		GameObject marker = Instantiate(m_PlayerPositionsMarker, m_CachedTransform.position, Quaternion.identity) as GameObject;
		marker.transform.parent = m_PlayerPositionsMarkerContainer.transform;
		
		if(m_ShowJumpMarker)
		{
			m_ShowJumpMarker = false;
			marker.GetComponentInChildren<tk2dTextMesh>().text = ScriptLocalization.Get("Jump");
		}
		Invoke("CreatePositionMarker", 0.1f);
	}

	/// <summary>
	/// Not swimming faster and tilted: the body tweens back to z 0 over 0.4 s. Swimming faster
	/// while the swim animation plays: it tilts to -30 over 0.2 s.
	/// </summary>
	public void RotatePlayer(bool isSwimmingFaster) {
		Vector3 playerRotation = m_Body.transform.localRotation.eulerAngles;

		//Player have just started swimming and needs to be rotate to normal position
		if(!isSwimmingFaster && (playerRotation.z) != 0) {
			playerRotation.z = 0;

			iTween.RotateTo(m_Body, iTween.Hash("rotation", playerRotation, "easetype", iTween.EaseType.easeInOutSine, "time", 0.4f));
		}//check if the player is swimming faster and it is not at the correct angle then rotate 
		else if(isSwimmingFaster && m_Skeleton.m_CurrentlyPlayingAnimation == PlayerStates.Swim) {
			playerRotation.z = -30;
			
			iTween.RotateTo(m_Body, iTween.Hash("rotation", playerRotation, "easetype", iTween.EaseType.easeInOutSine, "time", 0.2f));
		}
	}
	
	/// <summary>
	/// Cancels any jump queued by ScheduleJumpAfter, so a direct call replaces the pending one.
	/// This method moves nothing itself: it only sets swim values or jump fields for later movement
	/// code.
	/// </summary>
	public virtual void Jump()
	{
		CancelInvoke("Jump");
		
		if(m_bDirectionReversed)
			return;
		
		// When the weather forbids jumping in water, a press is a swim stroke. The swim factor
		// rises by 0.6 up to the motor's tap factor, and the decay timer restarts 0.2 s later.
		if(movement.isInWater && WeatherManager.Instance.m_DisableJumpInWater)
		{
			movement.swimSpeedFactor = Mathf.Min(movement.swimSpeedFactor + 0.6f, mPlayerMotor.swimSpeedTapFactor);
			CancelInvoke("ReduceSwimSpeedFactor");
			InvokeRepeating("ReduceSwimSpeedFactor", 0.2f, 0.2f);
			
			// Maps the swim factor to animation speed, with 1 at factor 1. For example, a tap
			// factor of 3 and a swim factor of 2.2 give 1 + 1.2 × 1.5 / 3 = 1.6.
			m_Skeleton.SetSwimAnimationSpeed(1f + (movement.swimSpeedFactor - 1f) * 1.5f / mPlayerMotor.swimSpeedTapFactor);
			
			RotatePlayer(true);

			if(this.CompareTag("Player"))
			{
				//Player is pressing jump key so do what is needed
				HUDManager.Instance.JumpButtonClicked(0);
				
				//if 
				//1) all the conditions are satisfied
				//2) player has swim tutorial opened
				//3) player has pressed jump 2 times need to hide tutorial, User has used the button to swim faster
				if(HUDManager.Instance.m_IsShowingSwimTutorial && movement.swimSpeedFactor >= 2.0f) {	
					HUDManager.Instance.ShowSwimTutorial(false);
				}
			}
			return;
		}
		
		if(jump.jumperJump || jump.waterJumperJump)
			return;

		// With double jump on and fewer than two jumps used, jump.lastTime is zeroed so another
		// jump is allowed.
		if(jump.doubleJump && jump.jumpCount < 2)
		{		
			jump.lastTime = 0;
		}
		
		jump.lastButtonTime = Time.time;
		
		if(CompareTag("Player"))
		{
			// The HUD is given the jump count as it stands before any movement code has processed
			// this press.
			HUDManager.Instance.JumpButtonClicked(jump.jumpCount);
		}
	}
	
	/// <summary>
	/// Uses Invoke by name, so any later call to Jump cancels this pending one.
	/// </summary>
	public void ScheduleJumpAfter(float time)
	{
		Invoke("Jump", time);
	}
	
	/// <summary>
	/// Runs every 0.2 s while strokes decay. The factor drops 0.6 per tick with a floor of 1: 1.5
	/// becomes 1, the repeat stops and the animation returns to normal speed.
	/// </summary>
	private void ReduceSwimSpeedFactor() {
		movement.swimSpeedFactor = Mathf.Max(movement.swimSpeedFactor - 0.6f, 1);
		if (movement.swimSpeedFactor == 1) {
			CancelInvoke("ReduceSwimSpeedFactor");
			
			m_Skeleton.SetSwimAnimationSpeed(1f);
		} else {
			m_Skeleton.SetSwimAnimationSpeed(1f + (movement.swimSpeedFactor - 1f) * 1.5f / mPlayerMotor.swimSpeedTapFactor);
		}
		
		RotatePlayer(false);
	}
	
	/// <summary>
	/// The default speed is the motor's initial speed times the attribute's super-run factor.
	/// </summary>
	public virtual void SuperRun(float superRunTime)
	{
		float superRunSpeed = mPlayerMotor.playerInitialSpeed * m_PlayerAttributes.m_fSuperRunFactor;
		SuperRun(superRunSpeed, superRunTime);
	}
	
	/// <summary>
	/// While not frozen this starts or restarts a super run. Inside a direction-reversed zone it
	/// only cancels the reverse reaction and returns.
	/// </summary>
	public virtual void SuperRun(float superRunSpeed, float superRunTime)
	{
		if(!m_bFreeze && !m_bTimeFreezed)
		{
			// Player is pretty much inside the direction reverse zone and cannot be super run to make him finish early
			if(m_bDirectionReversed) {
				CancelReverseReaction();
				return;
			}

			// Restarts the end timer, so a second boost extends rather than stacks.
			CancelInvoke("DeactivateSuperRun");
			
			m_sPlayerState = "SuperRun";
			
			//If the player was about to loose some speed, then retain it back to it's normal state
			CancelRetainSpeed();
			if(Settings.IsSoundFxOn)
			{
				_AudioSourceControl.PlayOneShot(m_SpeedRun);
			}

			AssignGameSpeed(superRunSpeed);
			m_fAssignedSuperRunSpeed = superRunSpeed;
			
			m_bSuperRun = true;
			// Only the exact default duration uses the normal speed trail. Any other duration,
			// such as the halved time from a weapon boost, shows the super-speed trail.
			if(superRunTime == m_PlayerAttributes.m_fSuperRunTime)
			{
				m_SpeedTrailRenderer.enabled = true;
			}
			else{
				m_SuperSpeedTrailRenderer.enabled = true;
			}
			mPlayerMotor.playerState = PlayerStates.Run;
			
			Invoke("DeactivateSuperRun", superRunTime);
			
			if(GameManager.Instance.m_GameMode == GameMode.Multiplayer && CompareTag("Player") && movement.isInWater)
			{
				GameManager.Instance.m_HumanStats.speedrun_used_water++;
			}
		}
		else if(m_bFreeze || m_bTimeFreezed){//Freeze time is less then Super run so if user get super parts then reset the freeze props
			CancelInvoke ("DeactivateSuperRun");
			//Message player/AI that freeze time is off
			if(tag == "Player")
			{
				//Check if Time Freeze is active then deactivate it because superspeed would eb activated
				if(m_bTimeFreezed)
				{
					DeactivateTimeFreeze();
				}
				else if(GameManager.Instance.m_TimeFreezeEffectActive)
				{
					Messenger.Broadcast<bool> ("TimeSlowEffect", false);
				}
			}

			// Player is pretty much inside the direction reverse zone and cannot be super run to make him finish early
			if(m_bDirectionReversed) {
				CancelReverseReaction();
				return;
			}
			
			m_bFreeze = false;
			m_bTimeFreezed = false;
			m_sPlayerState = "Normal";
			AssignGameSpeed(mPlayerMotor.playerFreezeSpeed);
			GetToGivenSpeed(1.0f);
			mPlayerMotor.playerState = PlayerStates.Run;
		}
	}
	
	/// <summary>
	/// The super-run trails are hidden and the speed target is set back to 1.0.
	/// </summary>
	public virtual void DeactivateSuperRun()
	{
		CancelInvoke("DeactivateSuperRun");

		m_sPlayerState = "Normal";

		m_bSuperRun = false;
		GetToGivenSpeed(1.0f);

		mPlayerMotor.playerState = PlayerStates.Run;
		m_SuperSpeedTrailRenderer.enabled = false;
		m_SpeedTrailRenderer.enabled = false;
	}
	
	/// <summary>
	/// Slows the racer for GetPowerHitEffectDuration seconds and cancels any super run. Audio pitch
	/// drops to 0.5 only when sound is on, and DeactivateFattify always restores it.
	/// </summary>
	public virtual void Fattify()
	{
		CancelInvoke("DeactivateFattify");

		m_sPlayerState = "Fatified";

		if(Settings.IsSoundFxOn)
		{
			_AudioSourceControl.PlayOneShot(m_EggHit);
			_AudioSourceControl.pitch = 0.5f;
		}

		PlayShurikenHitAnimation();
		
		//If the player was about to loose some speed, then retain it back to it's normal state
		CancelRetainSpeed();
		
		m_fFreezeSaveTime = Time.time;
		m_bFreeze = true;
		m_fFreezeTime = GetPowerHitEffectDuration;
		m_SpeedTrailRenderer.enabled = false;
		m_SuperSpeedTrailRenderer.enabled = false;
		
		AssignGameSpeed(GetFreezeSpeed());
		
		// On the water surface, the racer is pushed under at four times the original jump height
		// downward, and the swim boost is cleared.
		if(movement.isInWater && m_IsOnWaterSurface)
		{
			movement.verticalSpeed = -jump.originalJumpHeight * 4f;
			movement.velocity.y = Mathf.Min(movement.velocity.y, movement.verticalSpeed);
			movement.swimSpeedFactor = 1;
		}

		if(m_bSuperRun)
		{
			m_bSuperRun = false;
		}
		
		mPlayerMotor.playerState = PlayerStates.Freeze;
		
		Invoke("DeactivateFattify", m_fFreezeTime);
	}
	
	/// <summary>
	/// Speed is restored only if no time freeze is active. DeactivateTimeFreeze has the mirror
	/// check, so whichever effect ends last restores the speed.
	/// </summary>
	public virtual void DeactivateFattify()
	{
		CancelInvoke("DeactivateFattify");
		m_bFreeze = false;

		m_sPlayerState = "Normal";

		if(!m_bTimeFreezed)
		{
			AssignGameSpeed(GetDeactivateFreezeSpeed());
		}
		
		mPlayerMotor.playerState = PlayerStates.Run;
		_AudioSourceControl.pitch = 1.0f;
	}
	
	/// <summary>
	/// Sets the same jump fields as Jump but runs CalculateMovement at once, without Jump's water,
	/// reverse or jumper checks.
	/// </summary>
	public virtual void Dodge()
	{
		if(jump.doubleJump && jump.jumpCount < 2)
		{
			jump.lastTime = 0;
		}
		
		jump.lastButtonTime = Time.time;
		CalculateMovement();
	}
	
	/// <summary>
	/// Records the slide start, applies a jumper jump of 100 and asks for speed 0.1.
	/// </summary>
	public void Slide()
	{
		m_fSlideSavedTime = Time.time;
		m_bSlide = true;
		ApplyJumperJump(100f);
		GetToGivenSpeed(0.1f);
	}

	/// <summary>
	/// A lower rank number is a better place. PositionChanged is broadcast only on improvement, for
	/// example 3 to 2, with the player type, old rank, new rank and character name.
	/// </summary>
	public virtual void SetPlayerRank(int rank)
	{
		if(rank < m_iPlayerCurrentRank) {
			BroadcastMessage("PositionChanged", new object[]{m_sPlayerType, m_iPlayerCurrentRank, rank,
				m_PlayerInfo.m_sCharacterName }, SendMessageOptions.DontRequireReceiver);
		}

		m_iPlayerCurrentRank = rank;
		if(tag == "Player" && !FinishedRace){
			HUDManager.Instance.UpdatePlayerRank(rank);
		}
	}
	
	/// <summary>
	/// Ignored after finishing or for a non-positive duration. Only TimeFreeze acts, and only when
	/// not already time-frozen.
	/// </summary>
	public void Neutralize(PowerUpType type, float timeFreezeDuration)
	{
		//If the player has reached its goal then no power up should affect him
		if(m_bFinishedRace || timeFreezeDuration <= 0)
			return;

		if(controller != null && type == PowerUpType.TimeFreeze && !m_bTimeFreezed)
		{
			// An active shield takes the hit instead. One shield hit is spent, a human's
			// deflection stat is counted, and no freeze is applied.
			if(m_bShieldActive)
			{
				ShieldDeactivated(true);
				
				if(CompareTag("Player") && GameManager.Instance.m_HumanStats != null)
					GameManager.Instance.m_HumanStats.shield_deflections++;
				
				return;
			}
			m_sPlayerState = "TimeFreezed";
			_AudioSourceControl.pitch = 0.5f;
			m_bTimeFreezed = true;
			
			m_TimeFreezeEffect.SetActive(true);

			if(CompareTag("Player") && null != m_PlayerIndicator)
			{
				m_PlayerIndicator.active = false;
			}
			AssignGameSpeed(GetFreezeSpeed());
			movement.swimSpeedFactor = 1;
			
			// Restarts the timer, so the freeze lasts the given duration from this call.
			CancelInvoke("DeactivateTimeFreeze");
			Invoke("DeactivateTimeFreeze", timeFreezeDuration);
		}
	}
	
	/// <summary>
	/// Ends the time freeze and returns control. The human's indicator comes back only while the
	/// speech bubble is hidden.
	/// </summary>
	public virtual void DeactivateTimeFreeze()
	{
		CancelInvoke("DeactivateTimeFreeze");
		m_TimeFreezeEffect.SetActive(false);
		
		//Do not enable the indicator is speech bubble is on screen
		if(CompareTag("Player") && null != m_PlayerIndicator && !m_speechRenderer[0].enabled)
		{
			m_PlayerIndicator.active = true;
		}

		m_sPlayerState = "Normal";
		
		m_bTimeFreezed = false;
		
		canControl = true;
		_AudioSourceControl.pitch = 1.0F;
		
		//Check if the Fatify is still running
		if(!m_bFreeze) {
			AssignGameSpeed(GetDeactivateFreezeSpeed());
		}
	}
	
	public virtual void ShieldActivated()
	{
		ShieldActivated(1, m_PlayerAttributes.m_fShieldTime);
	}
	
	/// <summary>
	/// The shield ends after shieldProtectionTime even if hits remain. A hit count above 1 shows
	/// the double effect.
	/// </summary>
	public virtual void ShieldActivated(int numOfHits, float shieldProtectionTime)
	{
		CancelInvoke("ShieldDestroy");
		
		_ShieldHits = numOfHits;
		
		m_fShieldSaveTime = shieldProtectionTime;
		
		m_bShieldActive = true;
		
		if(_ShieldHits > 1)
		{
			m_DoubleShieldEffect.SetActive(true);
		}
		else{
			m_ShieldEffect.SetActive(true);
		}
		
		Invoke("ShieldDestroy", shieldProtectionTime);

		m_sPlayerState = "ShieldActive";
	}
	
	/// <summary>
	/// Clears every shield effect and the hit count. The deflect sound plays on any end, including
	/// a timeout.
	/// </summary>
	public virtual void ShieldDestroy()
	{
		CancelInvoke("ShieldDestroy");
		
		m_bShieldActive = false;

		m_sPlayerState = "Normal";

		m_ShieldEffect.SetActive(false);
		m_DoubleShieldEffect.SetActive(false);
		_ShieldHits = 0;
		
		if(Settings.IsSoundFxOn)
		{
			_AudioSourceControl.PlayOneShot(m_ShieldDeflect);
		}
	}
	
	/// <summary>
	/// Spends one hit. At zero the shield is destroyed, and the break effect plays if a hit caused
	/// it. Otherwise a double shield drops to the single effect, for example 2 hits down to 1.
	/// </summary>
	public virtual void ShieldDeactivated(bool gotHit)
	{
		_ShieldHits--;
		
		if(_ShieldHits <= 0)
		{
			ShieldDestroy();
			
			if(gotHit)
			{
				m_ShieldBreakEffect.SetActive(true);
			}
		}
		else{
			m_DoubleShieldEffect.SetActive(false);
			m_ShieldEffect.SetActive(true);
		}
	}
	
	public virtual void ChangeState(PlayerStates state)
	{
		mPlayerMotor.playerState = state;
	}
	
	public virtual void ApplySpeedBoost()
	{
		SuperRun(m_PlayerAttributes.m_fSuperRunTime);
	}
	
	/// <summary>
	/// Returns the unfinished other racer with the smallest positive x gap, or null if none is
	/// ahead. Gaps of +300, +120 and -50 pick +120. A closestDist of 0 means nothing has been found
	/// yet.
	/// </summary>
	private GameObject GetFirstPlayerAheadOfMe()
	{
		GameObject firstAheadPlayer = null;
		float closestDist = 0;
		if(null != GameManager.Instance){
			for(int i = 0; i < GameManager.Instance.m_InGamePlayers.Count; i++)
			{
				if(GameManager.Instance.m_InGamePlayers[i] != null && this != GameManager.Instance.m_InGamePlayers[i] && !GameManager.Instance.m_InGamePlayers[i].FinishedRace)
				{
					float distanceDifferenceWithPlayer = GameManager.Instance.m_InGamePlayers[i].transform.position.x - m_CachedTransform.position.x;
					
					if(distanceDifferenceWithPlayer > 0)
					{
						if(closestDist == 0 || distanceDifferenceWithPlayer < closestDist)
						{
							closestDist = distanceDifferenceWithPlayer;
							firstAheadPlayer = GameManager.Instance.m_InGamePlayers[i].gameObject;
						}
					}	
				}
			}
		}

		return firstAheadPlayer;
	}
	
	/// <summary>
	/// Collects every unfinished other racer whose rank number is at most this racer's, so those
	/// ahead or tied.
	/// </summary>
	private List<GameObject> GetAllNearByPlayers()
	{
		float xDist = 0f;
		List<GameObject> allNearByPlayerList = new List<GameObject>();
		if(null != GameManager.Instance){
			for(int i = 0; i < GameManager.Instance.m_InGamePlayers.Count; i++)
			{
				PlayerController go = GameManager.Instance.m_InGamePlayers[i];
				if(go != null && this != go && !go.FinishedRace)
				{
					if(go.m_iPlayerCurrentRank <= m_iPlayerCurrentRank)
					{
						allNearByPlayerList.Add(go.gameObject);
					}
					else if(xDist > 0)
					{
						float distanceFromPlayer = Vector3.Distance(m_CachedTransform.position, go.transform.position);
						if(Mathf.Abs(distanceFromPlayer) < xDist)
						{
							allNearByPlayerList.Add(go.gameObject);
						}
					}
				}
			}
		}
		
		return allNearByPlayerList;
	}
	
	/// <summary>
	/// Draws 0–9. With two players, 0–4 picks the first. With three, 0–3 picks the first (40%), 4–6
	/// the second (30%) and 7–9 the third (30%). One player, or more than three, always gives the
	/// first.
	/// </summary>
	private GameObject	SelectTarget(List<GameObject> allPlayers)
	{
		if(null == allPlayers || allPlayers.Count == 0)
		{
			return null;
		}
		
		int randomNum = UnityEngine.Random.Range(0,10);
		GameObject target = null;
		switch(allPlayers.Count)
		{
			case 1:
				target = allPlayers[0];
			break;
			
			case 2:
			if(randomNum < 5)
				target = allPlayers[0];
			else
				target = allPlayers[1];
			break;
			
			case 3:
			if(randomNum <= 3)
				target = allPlayers[0];
			else if(randomNum > 3 && randomNum < 7)
				target = allPlayers[1];
			else
				target = allPlayers[2];
			break;
			
			default:
				target = allPlayers[0];
			break;
		}
		
		return target;
	}
	
	/// <summary>
	/// In the tutorial, the tutorial handler's flags can block the human or the ghost from using a
	/// power.
	/// </summary>
	public virtual void PowerUp()
	{
		if (GameManager.Instance.m_IsPlayingTutorialMap)
		{
			if (tag == "Player")
			{
				if(!InGameTutorialMessageHandler.Instance.m_EnablePlayerPowerUpUse)
					return;
			}
			else if (CompareTag("Ghost"))
			{
				if(!InGameTutorialMessageHandler.Instance.m_EnableAIPowerUpUse)
					return;
			}
		}
		if(m_CurrentPower.m_PowerType == PowerUpType.None) {
			return;
		}

		// May be null. Each branch then uses 1 as its value, meaning a single projectile or an
		// unscaled effect.
		WeaponAttribute wAttribute = WeaponManager.GetWeaponAttributeForPower(m_CurrentPower.m_PowerType, m_CurrentWeapon);
		//SuperRun
		if(m_CurrentPower.m_PowerType == PowerUpType.SuperRun)
		{
			//Check if the weapon has different super-speed time
			float powerValueBoost = wAttribute == null ? 1 : wAttribute.Value;

			// The value scales speed. For example, initial speed 10, factor 2 and value 1.5 give
			// 30, and any value other than 1 halves the duration.
			float superRunSpeed = mPlayerMotor.playerInitialSpeed * m_PlayerAttributes.m_fSuperRunFactor * powerValueBoost;
			float superRunTime = powerValueBoost == 1 ? m_PlayerAttributes.m_fSuperRunTime : m_PlayerAttributes.m_fSuperRunTime / 2;
			SuperRun(superRunSpeed, superRunTime);

			if (tag == "Player")
			{
				TauntInfo tInfo = TauntPackManager.GetTauntFor(PlayerProfile.CurrentCharacterName, "SpeedRun");
				ShowSpeechBubble(tInfo.GetCustomTaunt(m_PlayerInfo.m_sPlayerName));
			}
		}
		else if(m_CurrentPower.m_PowerType == PowerUpType.Shuriken)
		{
			//Check for the no of shurikens
			int shurikenCount = wAttribute == null ? 1 : Convert.ToInt32(wAttribute.Value);
			BulletBase projectile = null;
			for(int i = 0; i < shurikenCount; i++)
			{
				projectile = CreateShuriken();
				Vector3 position = projectile.transform.position;
				position.y = position.y + (i * 200f);
				
				projectile.transform.position = position;
			}
			
			if(Settings.IsSoundFxOn)
			{
				_AudioSourceControl.PlayOneShot(m_EggThrow);
			}
			
			m_bPlayerSpotted = false;

			// A weapon with this Id plays Attack2, and every other weapon plays Attack1.
			if(m_CurrentWeapon.Id == "IGW-022")
			{
				mPlayerMotor.playerState = PlayerStates.Attack2;
			}
			else{
				mPlayerMotor.playerState = PlayerStates.Attack1;
			}
		}
		else if(m_CurrentPower.m_PowerType == PowerUpType.HomingRocket)
		{
			//Check for the no of rockets
			int rocketCount = wAttribute == null ? 1 : Convert.ToInt32(wAttribute.Value);
			
			BulletBase projectile = null;
			GameObject firstAheadPlayer = null;
			List<GameObject> allNearByPlayers = null;

			for(int i = 0; i < rocketCount; i++)
			{
				projectile = CreateRocket();
				
				// A single rocket chases the nearest racer ahead. With several rockets, targets
				// are drawn from the nearby list and removed once picked, so no target repeats. A
				// rocket with no target left flies along the movement direction, so 3 rockets with
				// 2 candidates leave the third unaimed.
				if(rocketCount == 1)
				{
					firstAheadPlayer = GetFirstPlayerAheadOfMe();
				}
				else{
					if(null == allNearByPlayers)
					{
						allNearByPlayers = GetAllNearByPlayers();
					}
					
					firstAheadPlayer = SelectTarget(allNearByPlayers);
					if(null != firstAheadPlayer){
						allNearByPlayers.Remove(firstAheadPlayer);
					}
				}
				
				if(null != firstAheadPlayer) {
					projectile.m_Target = firstAheadPlayer;
					projectile.m_vDirection = (projectile.m_Target.transform.position - m_CachedTransform.position).normalized;
				}
				else {
					projectile.m_vDirection = movement.direction;
				}
				
				//Assign unique Y postion to each rocket if there is more then 1 rocket
				//Else if there is only one then no change will be applied
				Vector3 position = projectile.transform.position;
				// Each extra rocket starts 100 units higher than the one before.
				position.y = position.y + (i * 100f);
				
				projectile.transform.position = position;
			}
			
			if(Settings.IsSoundFxOn)
			{
				_AudioSourceControl.PlayOneShot(m_RocketLaunch);
			}
			
			m_bPlayerSpotted = false;
			
			//We will trigger the attack action for player
			if(m_CurrentWeapon.Id == "IGW-022")
			{
				mPlayerMotor.playerState = PlayerStates.Attack2;
			}
			else{ 
				mPlayerMotor.playerState = PlayerStates.Attack1;
			}
		}
		else if(m_CurrentPower.m_PowerType == PowerUpType.PortalGun)
		{
			//Check for the no of portals
			int portalCount = wAttribute == null ? 1 : Convert.ToInt32(wAttribute.Value);
			PortalBase projectile = null;
			for(int i = 0; i < portalCount; i++)
			{
				projectile = CreatePortal();
				Vector3 position = projectile.transform.position;
				position.y = position.y + (i * 200f);
				
				projectile.transform.position = position;
			}
			
			if(Settings.IsSoundFxOn)
			{
				_AudioSourceControl.PlayOneShot(m_PortalThrow);
			}

			m_bPlayerSpotted = false;

			if(m_CurrentWeapon.Id == "IGW-022")
			{
				mPlayerMotor.playerState = PlayerStates.Attack2;
			}
			else{
				mPlayerMotor.playerState = PlayerStates.Attack1;
			}
		}
		else if(m_CurrentPower.m_PowerType == PowerUpType.Shield)
		{
			//Check for the no of shields
			int numberOfShield = wAttribute == null ? 1 : Convert.ToInt32(wAttribute.Value);
			float shieldTime = m_PlayerAttributes.m_fShieldTime;
			if(numberOfShield > 1)
			{
				shieldTime = shieldTime / 2;
			}

			ShieldActivated(numberOfShield, shieldTime);
			
			if(Settings.IsSoundFxOn)
			{
				_AudioSourceControl.PlayOneShot(m_ShieldUse);
			}
		}
		else if(m_CurrentPower.m_PowerType == PowerUpType.Trap)
		{
			//Check if the weapon has different trap size
			float powerValueBoost = wAttribute == null ? 1 : wAttribute.Value;

			GameObject item = (GameObject)Instantiate(m_TrapPrefab, m_BulletSpawnPoint.position, m_BulletSpawnPoint.rotation);
			Util.UpdateVector3(item.transform.position,item.transform.position.x,item.transform.position.y,0.0f);

			TrapBase punchBoxScript = item.GetComponentInChildren<TrapBase>();
			
			//Consider only the nearest jump point
			gameObject.SendMessage("UsedTrapJunction", SendMessageOptions.DontRequireReceiver);
			punchBoxScript.m_PlayerName = m_PlayerInfo.m_sPlayerName;
			punchBoxScript.m_PlayerFiredThisPower = this;
			punchBoxScript.PunchForce = m_PlayerAttributes.m_PunchForce;
			punchBoxScript.SetSpriteForCurrentCharacter(m_PlayerInfo.m_sCharacterAtlas);
			// Lets every script on the trap know which racer to ignore for collisions.
			item.BroadcastMessage("IgnorePlayerCollision", 
			          gameObject.GetComponent<PlayerController>(), SendMessageOptions.DontRequireReceiver);

			//Change the size of the trap box if the weapon has inherent trap resize property
			Vector3 trapScale = item.transform.localScale;
			trapScale *= powerValueBoost;
			item.transform.localScale = trapScale;

			if(Settings.IsSoundFxOn)
			{
				_AudioSourceControl.PlayOneShot(m_PunchBoxThrow);
			}
		}
		else if(m_CurrentPower.m_PowerType == PowerUpType.TimeFreeze)
		{
			
			// Sends the freeze to GameManager with this racer as its source and marks this racer
			// to ignore the time scale.
			NeutralizerObject neutralizer = new NeutralizerObject();
			neutralizer.m_Player = this;
			m_bIgnoreTimeScale = true;

			neutralizer.m_PowerType = PowerUpType.TimeFreeze;
			GameManager.Instance.Neutralizer(neutralizer);

			//Play Time Effect Animation
			if(null != HUDManager.Instance)
			{
				HUDManager.Instance.PlayTimeFreezeEffect();
			}
			
			CameraControl.instance.PlaySoundEffect(m_TimeFreezeSound);
			
			if (tag == "Player")
			{
				TauntInfo tInfo = TauntPackManager.GetTauntFor(PlayerProfile.CurrentCharacterName, "TimeFreeze");
				ShowSpeechBubble(tInfo.GetCustomTaunt(m_PlayerInfo.m_sPlayerName));
			}
			
			m_bPlayerSpotted = false;
		}


		//Increment the power used for stat
		m_EventTracker.PowerUsed(m_CurrentPower.m_PowerType);
		// Cancels any power use queued with Invoke.
		CancelInvoke("PowerUp");

		//To correctly show the tap animation for power up button
		if(tag == "Player" && m_CurrentPower.m_PowerType != PowerUpType.None)
		{
			HUDManager.Instance.PlayPowerTapAnim();
		}
		
		// The power is consumed: the slot gets a new default Power, and the human's HUD is updated
		// to match.
		m_CurrentPower = new Power();
		
		if(tag == "Player")
		{
			HUDManager.Instance.PowerChanged(m_CurrentPower.m_PowerType);
		}
	}
	
	/// <summary>
	/// Flies along the movement direction at three times the shuriken speed plus the current speed,
	/// and never collides with its owner.
	/// </summary>
	private BulletBase CreateShuriken()
	{
		GameObject item = (GameObject) Instantiate(m_FreezeBulletPrefab, 
		                                           m_BulletSpawnPoint.position, m_BulletSpawnPoint.rotation);
		
		Physics.IgnoreCollision(item.GetComponent<Collider>(), gameObject.GetComponent<Collider>());

		BulletBase bulletScript = item.GetComponent<BulletBase>();
		
		bulletScript.PlayerName = m_PlayerInfo.m_sPlayerName;
		bulletScript.m_PowerType = PowerUpType.Shuriken;
		
		bulletScript.m_vDirection = movement.direction;
		
		bulletScript.m_fMoveSpeed = m_PlayerAttributes.m_ShurikenSpeed * 3.0f + GetSpeed();
		bulletScript.m_PlayerFiredThisPower = this;
		
		return bulletScript;
	}
	
	/// <summary>
	/// Speed is the shuriken speed plus the current speed. The caller sets the direction and
	/// target.
	/// </summary>
	private BulletBase CreateRocket()
	{
		GameObject item = (GameObject) Instantiate(m_RocketPrefab, 
		                                           m_BulletSpawnPoint.position, m_BulletSpawnPoint.rotation);
		
		Physics.IgnoreCollision(item.GetComponent<Collider>(), gameObject.GetComponent<Collider>());

		BulletBase bulletScript = item.GetComponent<BulletBase>();
		
		bulletScript.PlayerName = m_PlayerInfo.m_sPlayerName;
		bulletScript.m_PowerType = PowerUpType.HomingRocket;
		
		bulletScript.m_fMoveSpeed = m_PlayerAttributes.m_ShurikenSpeed + GetSpeed();
		bulletScript.m_InAirSpeed = GetRocketInAirSpeed();
		bulletScript.m_PlayerFiredThisPower = this;
		bulletScript.SetSpriteForCurrentCharacter(m_PlayerInfo.m_sCharacterAtlas);

		return bulletScript;
	}
	 
	/// <summary>
	/// Records where it was fired and is given a destroy time of 6.
	/// </summary>
	private PortalBase CreatePortal()
	{
		GameObject item = (GameObject) Instantiate(m_PortalPrefab, 
		                                           m_BulletSpawnPoint.position, m_BulletSpawnPoint.rotation);
		
		Physics.IgnoreCollision(item.GetComponent<Collider>(), gameObject.GetComponent<Collider>());

		PortalBase bulletScript = item.GetComponent<PortalBase>();
		bulletScript.PlayerName = m_PlayerInfo.m_sPlayerName;
		bulletScript.m_PlayerPosition = transform.position;
		bulletScript.m_vDirection = movement.direction;
		bulletScript.m_fMoveSpeed = m_PlayerAttributes.m_PortalSpeed;
		bulletScript.m_fDestroyTime = 6;
		bulletScript.m_PlayerFiredThisPower = this;
		
		return bulletScript;
	}
	
	/// <summary>
	/// Stats are keyed by m_sUserName, so that name must already be a key in m_GameStats or the
	/// dictionary lookup throws.
	/// </summary>
	public virtual void AssignNewPower(Power power)
	{
		m_CurrentPower = power;
		if(tag == "Player") {
			if(power != null && null != HUDManager.Instance)
			{
				HUDManager.Instance.PowerChanged(power.m_PowerType);
			}
		}
		
		GameStats playerStat = GameManager.Instance.m_GameStats[m_PlayerInfo.m_sUserName];
		playerStat.total_powers_collected++;
		switch(power.m_PowerType)
		{
		case PowerUpType.HomingRocket:
			playerStat.rocket_collected++;
			break;
			
		case PowerUpType.Shuriken:
			playerStat.shuriken_collected++;
			break;
			
		case PowerUpType.PortalGun:
			playerStat.portal_collected++;
			break;
			
		case PowerUpType.Shield:
			playerStat.shield_collected++;
			break;
			
		case PowerUpType.SuperRun:
			playerStat.speedrun_collected++;
			break;
			
		case PowerUpType.TimeFreeze:
			playerStat.time_freeze_collected++;
			break;
			
		case PowerUpType.Trap:
			playerStat.punchbox_collected++;
			break;
			
		default:
			break;
		}
	}
	
	/// <summary>
	/// Clears super run, freeze and shield flags and returns to Run. It leaves m_bTimeFreezed alone
	/// and cancels no pending timers.
	/// </summary>
	public void ResetPlayerState()
	{
		if(m_bSuperRun)
		{
			m_bSuperRun = false;
		}
		
		if(m_bFreeze)
		{
			m_bFreeze = false;
		}
		
		if(m_bShieldActive)
		{
			m_bShieldActive = false;
			m_ShieldEffect.GetComponent<ParticleSystem>().Stop();
		}
		
		mPlayerMotor.playerState = PlayerStates.Run;
		
		StopPlayerBlinking();
	}
	
	public void SetData(PodiumData data)
	{
		m_PodiumData = data;
	}
	
	/// <summary>
	/// Sets the end state, shows the race-finish pictures when opponents are allowed, asks for a
	/// post-race taunt and turns off the trail. RunnerUp and Lose do the same with their own
	/// states.
	/// </summary>
	public void Win()
	{
		mPlayerMotor.playerState = PlayerStates.Won;
        if (OpponentsManager.OpponentsAllowed)
		{
			m_FacebookPictureSetter.ShowProfilePicsOnRaceFinish(m_SpeechBubble);
		}

		GameManager.Instance.ShowPostRaceTaunt(this);
		if(null != m_PlayerTrailEffect) {
			EnablePlayerTrail(false);
		}
	}
	
	public void RunnerUp()
	{
		mPlayerMotor.playerState = PlayerStates.RunnerUp;
        if (OpponentsManager.OpponentsAllowed)
		{
			m_FacebookPictureSetter.ShowProfilePicsOnRaceFinish(m_SpeechBubble);
		}
		GameManager.Instance.ShowPostRaceTaunt(this);
		if(null != m_PlayerTrailEffect) {
			EnablePlayerTrail(false);
		}
	}
	
	public void Lose()
	{
		mPlayerMotor.playerState = PlayerStates.Lost;
        if (OpponentsManager.OpponentsAllowed)
		{
			m_FacebookPictureSetter.ShowProfilePicsOnRaceFinish(m_SpeechBubble);
		}
		GameManager.Instance.ShowPostRaceTaunt(this);
		if(null != m_PlayerTrailEffect) {
			EnablePlayerTrail(false);
		}
	}
	
	private void ResetPrefab()
	{
		if(m_Body == null)
		{
			return;
		}

		//Modify the position of Indicator if ath user
		if(CompareTag("Player") && null != m_PlayerIndicator) {
			m_PlayerIndicator.SetActive(true);
			
			Vector3 tempPictureVect = m_FacebookPictureSetter.transform.localPosition;
			tempPictureVect.y = m_PlayerIndicator.transform.localPosition.y + 73;
			m_FacebookPictureSetter.transform.localPosition = tempPictureVect;
			
			Vector3 speechBubblePos = m_SpeechBubble.transform.localPosition;
			speechBubblePos.y = m_FacebookPictureSetter.transform.localPosition.y + 50;
			m_SpeechBubble.transform.localPosition = speechBubblePos;
			
			m_PlayerIndicator.transform.parent = null;
		}
		else if(null != m_FacebookPictureSetter) {
			//Do sam adjustment for the pic and speech bubble
			Vector3 temoPictureVect = m_FacebookPictureSetter.transform.localPosition;
			temoPictureVect.y = 187;
			m_FacebookPictureSetter.transform.localPosition = temoPictureVect;
			
			temoPictureVect = m_SpeechBubble.transform.localPosition;
			temoPictureVect.y = 271;
			m_SpeechBubble.transform.localPosition = temoPictureVect;
		}

		m_Body.transform.parent = null;
		m_SpeechBubble.transform.parent = null;
		m_FacebookPictureSetter.transform.parent = null;
		m_FacebookPictureSetter.ShowProfilePicsOnRaceFinish(m_SpeechBubble);
	}
	
	/// <summary>
	/// Blinks only before finishing, and only if not already blinking.
	/// </summary>
	public void MakePlayerBlink() {
		if(!FinishedRace && !m_Skeleton.m_IsBlinking)
		{
			m_Skeleton.BlinkPlayer();
		}
	}
	
	public void StopPlayerBlinking() {
		if(m_Skeleton.m_IsBlinking)
		{
			m_Skeleton.RemoveBlinking();
		}
	}
	
	/// <summary>
	/// Slows racers more the lower they place: factor 1 - (rank - 1) / 4, so rank 1 keeps full
	/// speed, rank 3 keeps half and rank 5 drops to 0, before easing toward 0.
	/// </summary>
	public void StopPlayerGradually()
	{
		float factor = 1 - (m_iPlayerCurrentRank - 1) / 4f;
		AssignGameSpeed(mPlayerMotor.playerInitialSpeed * factor);
		m_fDecelerationFactor = UnityEngine.Random.Range(0.2f, 0.5f);
		ChangeRetainInvokeInterval(m_fDecelerationFactor);
		
		GetToGivenSpeed(0.0f);
	}
	
	/// <summary>
	/// Empty or null messages are ignored. Otherwise the bubble is shown for 2 seconds.
	/// </summary>
	public void ShowSpeechBubble(string message)
	{
		if(string.IsNullOrEmpty(message)) {
			return;
		}

		ShowSpeechBubble(message, 2.0f);
	}
	
	public void ShowSpeechBubble(string message, float duration)
	{
		// Any missing bubble part makes this a no-op.
		if(string.IsNullOrEmpty(message) || null == m_SpeechBubble || m_speechRenderer == null || m_speechRenderer.Length < 2 || null == m_speechRenderer[0] || null == m_speechRenderer[1]) {
			return;
		}
		
		m_speechRenderer[0].enabled = true;
		m_speechRenderer[1].enabled = true;
		// The human's indicator is hidden while the bubble shows, unless the picture setter is
		// active.
		if(CompareTag("Player") && null != m_PlayerIndicator)
		{
			if(null == m_FacebookPictureSetter || !m_FacebookPictureSetter.gameObject.activeInHierarchy) {
				m_PlayerIndicator.active = false;
			}
		}
		
		if(null == m_SpeechLabel)
		{
			m_SpeechLabel = m_SpeechBubble.GetComponentInChildren<tk2dTextMesh>();
		}
		
		if(null == m_SpeechBubbleSprite)
		{
			m_SpeechBubbleSprite = m_SpeechBubble.GetComponent<tk2dBaseSprite>();
		}
		
		//Scale the text to fit the speech bubble before assigning the string
		if(null != m_SpeechLabel)
		{
			// The text starts at scale 0.5 and shrinks by 0.01 until its top fits inside the
			// bubble's top, stopping at 0.01.
			Vector3 scale = m_SpeechLabel.scale;
			scale.x = scale.y = 0.5f;
			m_SpeechLabel.scale = scale;
			m_SpeechLabel.text = message;
			m_SpeechLabel.Commit();
			
			//bounds.max is in pixels
			while(m_SpeechLabel.GetComponent<Renderer>().bounds.max.y > m_SpeechBubbleSprite.GetComponent<Renderer>().bounds.max.y)
			{
				scale.x = scale.y = scale.x - 0.01f;
				m_SpeechLabel.scale = scale;
				m_SpeechLabel.Commit();
				
				if(scale.x <= 0.01f)
					break;
			}
		}
		
		// A new message restarts the hide timer, so the latest message gets the full duration.
		CancelInvoke("HideSpeechBubble");
		Invoke("HideSpeechBubble", duration);
	}
	
	public void HideSpeechBubble()
	{
		CancelInvoke("HideSpeechBubble");
		if(m_speechRenderer == null || m_speechRenderer.Length < 2 || null == m_speechRenderer[0] || null == m_speechRenderer[1]) {
			return;
		}
		
		m_speechRenderer[0].enabled = false;
		m_speechRenderer[1].enabled = false;
		// Hiding the bubble brings the human's indicator back.
		if(tag == "Player" && null != m_PlayerIndicator)
		{
			m_PlayerIndicator.active = true;
		}
	}
	
	/// <summary>
	/// Drops to the motor's freeze speed and marks the racer as frozen.
	/// </summary>
	public void MoveToPodium()
	{
		AssignGameSpeed(mPlayerMotor.playerFreezeSpeed);
		m_bFreeze = true;
	}
	
	private void SetPostRaceTaunt()
	{
	}
	
	/// <summary>
	/// Finishes the race and starts the walk to the podium, which Update completes. Humans and
	/// "AIPlayer" racers also end any global time slow, record points and stop the camera once
	/// grounded. Ghosts are instead forced to face right and leave any reversed state.
	/// </summary>
	[RPC]
	public void SetPodiumPosition(float x, float y, float z)
	{
		//Only set the position if it is a player
		if(tag == "Player" || tag == "AIPlayer")
		{
			m_vPosition = new Vector3(x, y, m_CachedTransform.position.x);
			PlayerStates tempPlayerState = mPlayerMotor.playerState;
			
			ResetPlayerState();

			FinishedRace = true;
			m_bMoveToPodium = true;
			AssignGameSpeed(mPlayerMotor.playerFreezeSpeed * 2);
			m_bFreeze = true;
			m_TimeFreezeEffect.SetActive(false);
			
			//If player is currently Time Freeze then remove it
			if(m_bTimeFreezed || GameManager.Instance.m_TimeFreezeEffectActive)
			{
				Messenger.Broadcast<bool> ("TimeSlowEffect", false);
			}
			
			m_CurrentPower.m_PowerType = PowerUpType.None;
			CancelInvoke("PowerUp");
			
			GameManager.m_PlayerStats.m_iTotalPointsScored = m_iPointsCollected;
			StopCameraAfterRaceOver();
		}
		else if(tag == "Ghost")
		{
			m_vPosition = new Vector3(x, y, z);
			
			ResetPlayerState();

			FinishedRace = true;
			m_bMoveToPodium = true;
			movement.direction = Vector3.right;
			// A button time far in the past keeps an earlier press from counting as a new jump.
			jump.lastButtonTime = -10;
			m_bDirectionReversed = false;
			AssignGameSpeed(mPlayerMotor.playerFreezeSpeed * 2);
			
			m_bFreeze = true;
			m_TimeFreezeEffect.SetActive(false);
			m_CurrentPower.m_PowerType = PowerUpType.None;
			CancelInvoke("PowerUp");
		}
	}

	/// <summary>
	/// Polls every 0.2 s until the racer is grounded, then flags the camera that the race is over.
	/// </summary>
	private void StopCameraAfterRaceOver()
	{
		CancelInvoke("StopCameraAfterRaceOver");
		// if player is still in air wait for him to land
		if(!controller.isGrounded) {
			Invoke("StopCameraAfterRaceOver", 0.2f);
		}
		else {
			CameraControl.instance.m_RaceFinished = true;
		}
	}

	/// <summary>
	/// Runs once, guarded by ForcedFinishRace. It teleports the racer to the finish at its own z,
	/// stops the Spawn coroutine, leaves any reversed state and clears the held power.
	/// </summary>
	public void MovePlayerToFinishLine(Vector3 finishPoint)
	{
		if(ForcedFinishRace){
			return;
		}

		ForcedFinishRace = true;
		finishPoint.z = m_CachedTransform.position.z;
		StopCoroutine("Spawn");
		if(m_bDirectionReversed)
		{
			m_bDirectionReversed = false;
		}
		canControl = true;
		movement.verticalSpeed = 0;
		m_CurrentPower.m_PowerType = PowerUpType.None;
		
		Vector3 difference = finishPoint - m_CachedTransform.position;
		m_CachedTransform.position = finishPoint;

		//Used a different camera because the reverse reaction will need to be halted
		if(CompareTag("Player"))
		{
			Vector3 tempPosition = CameraControl.instance.m_ThisTransform.position;
			// The camera is placed half a screen width to the left of the finish x, at the finish
			// height.
			tempPosition.x = finishPoint.x - Screen.width * 0.5f;
			tempPosition.y = finishPoint.y;
			CameraControl.instance.m_ThisTransform.position = tempPosition;
		}
		
		ResetPlayerState();
		AssignGameSpeed(mPlayerMotor.playerFreezeSpeed * 2);
		
		if(CompareTag("Player"))
		{
			// The parallax background moves by the same offset the racer jumped.
			CameraControl.instance.MoveParallaxBGToFinishLine(difference);
		}
	}

	public void EnablePlayerTrail(bool isEnabled) {
		if(m_PlayerTrailEffect != null) {
			m_PlayerTrailEffect.SetActive(isEnabled);
		}
	}
	
	public virtual void OnMapLoad()
	{
	}
	
	public void PowerUpCollected()
	{
		Invoke("ResetVootAnimation",1.0f);
	}
	
	private void ResetVootAnimation()
	{
	}

	#region AI
	public virtual void AiCalculate()
	{
	}
	
	/// <summary>
	/// Called through "ManagerInitiated". Obstacles, jump points and platform checkpoints all use
	/// the gap decision list, and power-ups use AIManager's shared list. AddDecisionPoint needs
	/// these managers before it accepts points.
	/// </summary>
	public virtual void ManagerInitialized(GameObject go)
	{
		m_PlatformList = GameManager.Instance.m_CurrentLevelPlatformTransformList;
		
		//Populdate the decision Manager
		decisionManagers = new Dictionary<ObjectType, DecisionManager>
		{
			{ObjectType.Obstacle, 				new DecisionManager(aiVariables.m_GapDecisionList)},
			{ObjectType.PowerUp,				new DecisionManager(AIManager.instance.m_PowerUpsDecision)},
			{ObjectType.Jumper,					new DecisionManager(aiVariables.m_JumperDecisionList)},
			{ObjectType.JumpPoint,				new DecisionManager(aiVariables.m_GapDecisionList)},
			{ObjectType.PlatformCheckPoint,  	new DecisionManager(aiVariables.m_GapDecisionList)},
			{ObjectType.Trap,  					new DecisionManager(aiVariables.m_TrapDecisionList)},
		};
		PopulateDecisionList(gameObject);
		m_TrapJunctionList = AIManager.instance.m_TrapJunction;
	}
	
	private void PopulateDecisionList(GameObject go)
	{
		m_PlatformList = GameManager.Instance.m_CurrentLevelPlatformTransformList;
		
		// Feeds every point AIManager already knows through AddDecisionPoint. Later points arrive
		// through the "AddDecisionPoint" message.
		AIManager.instance.m_ListofDecisionMakingPoints.ForEach(AddDecisionPoint);
	}
	
	/// <summary>
	/// Each racer stores its own copy of the point, so one racer's decision never changes
	/// another's. Point types without a manager are dropped.
	/// </summary>
	public void AddDecisionPoint(DecisionMakingPoint point) 
	{
		if(decisionManagers != null && decisionManagers.ContainsKey(point.m_ObjectType))
		{
			DecisionMakingPoint p = new DecisionMakingPoint(point.m_GlobalPosition, point.m_AssociatedTransform, point.m_ObjectType);
			decisionManagers[p.m_ObjectType].TakeDecision(p);
			m_LevelDecisionsList.Add(p);
		}
	}
	#endregion

	public void PlayRocketHitAnimation()
	{
		if(Settings.IsSoundFxOn)
		{
			_AudioSourceControl.PlayOneShot(m_RocketHit);
		}
		
		// Deactivating first makes activation restart the effect even while it is still showing.
		if(m_RocketHitEffect.active){
			m_RocketHitEffect.active = false;
		}
		m_RocketHitEffect.active = true;
	}
	
	public void PlayShurikenHitAnimation()
	{
		if(m_ShurikenEffect.active){
			m_ShurikenEffect.active = false;
		}
		m_ShurikenEffect.active = true;
	}

	/// <summary>
	/// Turns jumping off at once, then polls every 0.1 s until grounded before removing control.
	/// For the human it also allows tutorial power-ups and restores the default time scale.
	/// </summary>
	public void StopPlayerMovement() {
		CancelInvoke("StopPlayerMovement");
		jump.enabled = false;
		if(!controller.isGrounded) {
			Invoke("StopPlayerMovement", 0.1f);
		}
		else 
		{
			canControl = false;
			CancelRetainSpeed();
			if(CompareTag("Player")){
				InGameTutorialMessageHandler.Instance.m_EnablePlayerPowerUpUse = true;
				Time.timeScale = GameManager.m_fDefaultTimeScale;
			}
		}
	}

	/// <summary>
	/// True only with player info present and an AI level of 2 or less.
	/// </summary>
	public bool IsAiDumb{
		get{
			return m_PlayerInfo != null && m_PlayerInfo.AILevel <= 2;
		}
	}
}
