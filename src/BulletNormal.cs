/*
 * Runs a bullet's behaviour for the BulletBase that creates it, keeping all shared state
 * (direction, target, hit flag, path point) on that parent. The constructor resets the wandering
 * path point and in-air time, and Start stores the bullet's game object and seeds the path point.
 * Update then moves the bullet each frame, and OnTriggerEnter resolves hits. Update writes
 * m_bCanHit, and both the parent and OnTriggerEnter check it before any hit is processed.
 */
using UnityEngine;


public class BulletNormal : iBullet
{
	public BulletBase parent;
	private GameObject m_MyGameObject;

	public BulletNormal(BulletBase p)
	{
		parent = p;
		
		parent.m_RandomPathPoint = Vector3.zero;
		parent.m_InAirTime = 0;
	}
	
    /// <summary>
    /// set things up
    /// </summary>
	public void Start(GameObject go)
	{
		// Stored so hit handling destroys this bullet's own game object, not whatever object the
		// collider belongs to.
		m_MyGameObject = go;

        if (!Settings.IsSoundFxOn)
        {
            parent.GetComponent<AudioSource>().Stop();//hackfor z
        }

		// Seeding the path point with the current position means the first GenerateRandomPathPoint
		// call measures a real distance from where the bullet starts.
		parent.m_RandomPathPoint = parent.m_ThisTransform.position;
	}

	public void OnTriggerEnter(Collider incoming)
	{

		// Only Ghost and Player tags count here, so any other collider passes through without
		// destroying the bullet.
		if (incoming.CompareTag("Ghost") || incoming.CompareTag("Player"))
		{
			if (!parent.m_bCanHit)
				return;

			// A homing rocket that has a target ignores every other player it touches and keeps
			// flying.
			if (parent.m_PowerType == PowerUpType.HomingRocket && parent.m_Target != null && incoming.gameObject != parent.m_Target)
				return;

			PlayerController player = incoming.GetComponent<PlayerController>();
			
			// A finished player is not hit and the bullet is not destroyed; clearing the target
			// sends Update to its straight, Self-space movement branch.
			if (player.FinishedRace)
			{
				parent.m_Target = null;
				return;
			}

			// A shield absorbs the hit: the shield goes down and the bullet is removed before any
			// hit effects or messages run.
			if (player.ShieldActive == true)
			{
				player.ShieldDeactivated(true);
				parent.DestroyGameObject(m_MyGameObject, 0f);

				if (incoming.CompareTag("Player"))
				{
					GameManager.Instance.m_HumanStats.shield_deflections++;
				}
				return;
			}

			// The victim records which power hit it before the hit effects run.
			player.m_GotHitWithPower = parent.m_PowerType;

			if (parent.m_PowerType == PowerUpType.HomingRocket)
			{
				player.PlayRocketHitAnimation();
			}
			else
			{
				parent.SpecialEffect();
			}

			// DontRequireReceiver lets the firer lack a PowerHit handler without Unity logging an
			// error.
			parent.m_PlayerFiredThisPower.BroadcastMessage("PowerHit", parent.m_PowerType, SendMessageOptions.DontRequireReceiver);

			// Only shurikens and homing rockets go on to fattify the victim, log a console line,
			// taunt and count stats; other power types skip to destruction.
			if (parent.m_PowerType == PowerUpType.Shuriken || parent.m_PowerType == PowerUpType.HomingRocket)
			{
				player.Fattify();
				
				string sMessage = string.Empty;
				// Shuriken hits use the HIT verb and rockets use SHOT, so one message template
				// covers both powers.
				string pType = parent.m_PowerType == PowerUpType.Shuriken ? Messeges.HIT : Messeges.SHOT;
				// The message is chosen by who is human: the victim, then the firer, otherwise
				// both are AI.
				if (incoming.CompareTag("Player") == true)
				{
					sMessage = string.Format(Messeges.OPPONENT_VERB_YOU, parent.m_PlayerName, pType);
				}

				else if (parent.m_PlayerFiredThisPower != null && parent.m_PlayerFiredThisPower.CompareTag("Player"))
				{
					sMessage = string.Format(Messeges.YOU_VERB_OPPONENT, pType, player.m_PlayerInfo.m_sUserName);
				}
				else
				{
					// Snip ! AI hit AI.
					sMessage = string.Format(Messeges.PLAYER_VERB_PLAYER, parent.m_PlayerName, pType, player.m_PlayerInfo.m_sPlayerName);
				}

				// Show Message on Console window.
				Messenger.Broadcast<string>("UpdateConsoleWindow", sMessage);

				// Taunts and the firer-side stats apply only when the firer is the human player.
				if (parent.m_PlayerFiredThisPower.CompareTag("Player"))
				{
					// what ever might be the content
					//localcharacter saying from local characters clas for showing we have hit other guy
					
					string tauntName = parent.m_PowerType == PowerUpType.Shuriken ? "LaddoHit" : "Rocket";

					TauntInfo taunt = TauntPackManager.GetTauntFor(PlayerProfile.CurrentCharacterName, tauntName);
					if (null != taunt)
					{
						parent.m_PlayerFiredThisPower.ShowSpeechBubble(taunt.GetCustomTaunt(player.m_PlayerInfo.m_sPlayerName));
					}
					
					if (parent.m_FiredFromWater == true)
					{   
						if (parent.m_PowerType == PowerUpType.Shuriken)						
						{
							GameManager.Instance.m_HumanStats.water_shuriken_hits++;
						}
						else if (parent.m_PowerType == PowerUpType.HomingRocket)
						{
							GameManager.Instance.m_HumanStats.water_rocket_hits++;
						}
					}
					
					// This counter needs both the shot from water and the victim currently in
					// water, so it rises only alongside or after the water hit counters above.
					if (parent.m_FiredFromWater == true && player.movement.isInWater == true)
					{
						if (parent.m_PowerType == PowerUpType.Shuriken)
						{
							GameManager.Instance.m_HumanStats.shuriken_shoot_water_to_water++;
						}
						else if (parent.m_PowerType == PowerUpType.HomingRocket)
						{
							GameManager.Instance.m_HumanStats.rocket_shoot_water_to_water++;
						}
					}
					
				}
				
				// The victim-side taunt and stats apply only when the human player was hit.
				if (incoming.CompareTag("Player"))
				{
					// mine, when i get hit
					TauntInfo taunt = TauntPackManager.GetTauntFor(PlayerProfile.CurrentCharacterName, "GettingHit");
					if (null != taunt)
					{
						player.ShowSpeechBubble(taunt.GetCustomTaunt(parent.m_PlayerFiredThisPower.m_PlayerInfo.m_sPlayerName));
					}
					
					// do stats here
					if (parent.m_PowerType == PowerUpType.Shuriken)
					{
						GameManager.Instance.m_HumanStats.hit_by_shuriken++;
					}
					else if (parent.m_PowerType == PowerUpType.HomingRocket)
					{
						GameManager.Instance.m_HumanStats.hit_by_rocket++;
					}
					
					if (player.movement.isInWater == true)
					{
						if (parent.m_PowerType == PowerUpType.Shuriken)
						{
							GameManager.Instance.m_HumanStats.water_get_hit_by_shuriken++;
						}
						else if (parent.m_PowerType == PowerUpType.HomingRocket)
						{
							GameManager.Instance.m_HumanStats.water_get_hit_by_rocket++;
						}
					}
				}

				if (Settings.IsSoundFxOn)
				{
					// The sound plays on the victim's audio source, so it is heard at the hit
					// position after the bullet is destroyed.
					player._AudioSourceControl.PlayOneShot(parent.m_Soundfx);//for Z
				}	
			}
			// Every hit that gets past the shield check destroys the bullet, whatever its power
			// type.
			parent.DestroyGameObject(m_MyGameObject, 0f);
		}
	}
	
	public void Update()
	{
		// A homing rocket first flies in the air until Time.time passes m_InAirTime, wandering
		// between random path points and unable to hit; for example, at speed 1200 and a 0.016 s
		// frame it moves 19.2 units.
		if (parent.m_PowerType == PowerUpType.HomingRocket)
		{	
			if(Time.time < parent.m_InAirTime)
			{
				parent.GenerateRandomPathPoint(parent.m_vDirection);
				parent.SetRotationForTarget(parent.m_RandomPathPoint);
				
				Vector3 change = parent.m_vDirection * parent.m_InAirSpeed * Time.deltaTime;
				parent.m_ThisTransform.Translate(change, Space.World);
				parent.m_bCanHit = false;
				
				return;
			}
		}

		// Once any in-air phase is over, the bullet can hit again.
		parent.m_bCanHit = true;
		//move straight ahead or towards target
		if (parent.m_Target != null)
		{			
			Vector3 targetPosition = parent.m_Target.transform.position;
				
			float dist = Mathf.Abs(Vector3.Distance(targetPosition, parent.transform.position));
			
			// Steering stops within 200 units, so the rocket keeps its last direction for the
			// final approach instead of turning sharply at close range.
			if (dist > 200)
				parent.SetRotationForTarget(targetPosition);
			
			parent.m_ThisTransform.Translate(parent.m_vDirection * parent.m_fMoveSpeed * Time.deltaTime, Space.World);
		}
		else
		{
			// With no target it moves in its own local space, so the default right direction
			// follows whatever rotation the bullet already has.
			parent.m_ThisTransform.Translate(parent.m_vDirection * parent.m_fMoveSpeed * Time.deltaTime, Space.Self);
		}
	}

}
