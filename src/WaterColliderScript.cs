/*
 * Makes a box trigger act as swimmable water. Tagged runners that enter get this water's level,
 * height, density and jump settings copied onto their PlayerController, switch to swim speed, and
 * cause a splash and a sound. Leaving undoes the swim state and assigns the post-swim speed.
 * Objects tagged Trap are only told whether they are in water. m_WaterLevel and m_WaterHeight are
 * written by WaterPrefabManager.Refresh and are read here for the splash height.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WaterColliderScript : MonoBehaviour 
{
	private 	BoxCollider m_Collider 			= null;
	public		float 		m_WaterLevel 		= 0;
	public 		float 		m_WaterHeight 		= 0;
	public 		float 		m_WaterDensity 		= 1f;
	
	public 		float 		m_JumpHeightFactor 	= 1f;
	public 		bool		m_DoubleJumpEnabled = true;
		
	public AudioClip		m_WaterSplashSound = null;
	private AudioSource 	m_AudioSource = null;
	
	void Start()
	{
		m_AudioSource = GetComponent<AudioSource>();
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.CompareTag("Player") || 
		   collider.CompareTag("Ghost")  || 
		   collider.CompareTag("AIPlayer"))
		{
			PlayerController player = collider.GetComponent<PlayerController>();			
			if( null == player ) return;
		
			player.m_WaterDensity = m_WaterDensity;
			player.m_WaterLevel = m_WaterLevel;
			player.m_WaterHeight = m_WaterHeight;
			// Applies this water's jump height factor to the runner while swimming.
			player.m_WaterJumpHeightFactor = m_JumpHeightFactor;
			player.m_WaterDoubleJumpEnabled = m_DoubleJumpEnabled;
			
			player.movement.isInWater = true;
			// Entry time is recorded here and cleared to 0 on exit.
			player.movement.waterEnteredTime = Time.time;
			player.CancelRetainSpeed();
			
			player.AssignGameSpeed(player.GetSwimSpeed());
				
			GameObject splash = WeatherParticleManager.Instance.GetWaterSplashParticle();
				
			Vector3 pos = player.transform.position;
			// The splash keeps the runner's x and z but sits m_WaterHeight above this object's
			// origin. For a 680-high box that height is 340, which is the top edge when the box is
			// centered on the origin.
			pos.y 		= transform.position.y + m_WaterHeight;
				
			splash.transform.position = pos;
			splash.GetComponent<ParticleSystem>().Play();

			// The audio source is fetched again here in case Start has not run yet or found none.
			if(null == m_AudioSource)
			{
				m_AudioSource = GetComponent<AudioSource>();
			}
				
			if(Settings.IsSoundFxOn)
			{
				m_AudioSource.PlayOneShot(m_WaterSplashSound);
			}
			
			if((GameManager.Instance.m_GameMode == GameMode.Multiplayer) &&
				player.CompareTag("Player") && !player.jump.jumpedFromWater)
			{
				GameManager.Instance.m_HumanStats.fall_into_water++;
			}
		}
		else if(collider.CompareTag("Trap"))
		{
			TrapBase t = collider.GetComponentInChildren<TrapBase>();
			if( null != t)
			{
				t.m_WaterLevel = m_WaterLevel;
				t.m_WaterHeight = m_WaterHeight;
				t.m_IsInWater = true;
				
				// Counted only when the trap was fired by the human player.
				if(GameManager.Instance.m_GameMode == GameMode.Multiplayer && t.m_PlayerFiredThisPower.CompareTag("Player"))
					GameManager.Instance.m_HumanStats.punchbox_water_used++;
			}
		}
	}
	
	void OnTriggerStay(Collider collider)
	{
		if(collider.CompareTag("Player") || 
		   collider.CompareTag("Ghost")  || 
		   collider.CompareTag("AIPlayer"))
		{
			PlayerController player = collider.GetComponent<PlayerController>();
			if( null == player ) return;					
		
			// Each step sets the in-water flag again if something cleared it, unless the runner is
			// held by a water jumper.
			if(!player.movement.isInWater)
			{
				if(!player.m_IsInsideWaterJumper)
				{
					player.movement.isInWater = true;
				}
			}
		}
	}

	void OnTriggerExit(Collider collider)
	{
		if(collider.CompareTag("Player") || 
		   collider.CompareTag("Ghost")  || 
		   collider.CompareTag("AIPlayer"))
		{					
			PlayerController player = collider.GetComponent<PlayerController>();
			if( null == player ) return;					
				
			player.movement.isInWater = false;
			player.movement.waterEnteredTime = 0;
			
			player.m_WaterJumpHeightFactor = 0;
			
			player.movement.swimSpeedFactor = 1f;
			player.RotatePlayer(false);
			player.CancelRetainSpeed();
			
			player.AssignGameSpeed(player.GetSpeedAfterSwim());
			
			// A runner leaving in mid-jump keeps its jump state; any other runner goes straight
			// back to running.
			if(!player.jump.jumping)
			{
				player.mPlayerMotor.playerState = PlayerStates.Run;		
			}

			// The exit splash uses the same surface height as the entry splash.
			GameObject splash = WeatherParticleManager.Instance.GetWaterSplashParticle();

			Vector3 pos = player.transform.position;
			
			pos.y = transform.position.y + m_WaterHeight;
			splash.transform.position = pos;
			splash.GetComponent<ParticleSystem>().Play();
			
			if(null == m_AudioSource)
			{
				m_AudioSource = GetComponent<AudioSource>();
			}
				
			if(Settings.IsSoundFxOn)
			{
				m_AudioSource.PlayOneShot(m_WaterSplashSound);
			}
			
			// A reversed direction stays while the runner is airborne and is only cancelled when
			// it leaves the water on the ground.
			if(player.controller.isGrounded && player.m_bDirectionReversed)
			{		
				Util.Log("Coming out of water. Cancelling reverse direction");	
				player.CancelReverseReaction();
			}	
		}
		else if(collider.CompareTag("Trap"))
		{
			TrapBase t = collider.GetComponentInChildren<TrapBase>();
			if( null != t)
			{
				// activate normal trap
				t.m_IsInWater = false;
			}
		}
	}
}
