/*
 * Changes the run speed of tagged runners while they are inside this box trigger. Sloped water
 * (local z angle 0 to 90 degrees) multiplies the runner's initial speed by the decrease factor;
 * other water uses the increase factor. Enter, stay and exit each check the tag and the
 * PlayerController again, so the speed is set on entry, held every physics step while inside, and
 * restored to the initial speed on exit. AdjustScale sizes the box from m_WaterSize and stretches
 * particle lifetimes in proportion to the width. In play mode, Start calls it and switches the
 * listed particles on.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class SlopeWaterColliderScript : MonoBehaviour 
{
	public List<SlopeWaterParticle> m_Particles;
	public bool	m_AddJumpPoint = false;
	public GameObject m_JumpPointPrefab = null;
	
	private BoxCollider m_Collider = null;

	public AudioClip	m_WaterSplashSound = null;
	private AudioSource m_AudioSource = null;
	
	private float		m_PlayerSpeed = 0;
	
	/// <summary>
	/// Width that the m_Life values in m_Particles are tuned for; AdjustScale divides the real
	/// width by it.
	/// </summary>
	private const float BASE_WIDTH = 1100f;
	
	public float		m_SlopeSpeedIncreaseFactor  = 1.8f;
	public float		m_SlopeSpeedDecreaseFactor  = 0.5f;
	public float 		m_JumpHeightFactor 			= 1f;
	public bool			m_DoubleJumpEnabled = true;
	
	public Vector3 		m_WaterSize = new Vector3(1100f, 60f, 0f);
	
	/// <summary>
	/// True when the local z angle is within 0 to 90 degrees. Unity reports that angle in the 0 to
	/// 360 range, so a tilt of -30 reads as 330 and counts as not inclined.
	/// </summary>
	public bool IsInclined
	{
		get
		{
			if ((transform.localEulerAngles.z >= 0) && (transform.localEulerAngles.z <= 90))
			{
				return true;
			}		
			
			return false;
		}
	}
	
	public float SpeedChangeFactor
	{
		get
		{
			return (IsInclined) ? (m_SlopeSpeedDecreaseFactor) : (m_SlopeSpeedIncreaseFactor);
		}
	}
	
	void Start()
	{
		m_AudioSource = GetComponent<AudioSource>();
			
		if(Application.isPlaying)
		{
			AdjustScale();
			
			// Make all particles active
			if( m_Particles!= null )
			{
				foreach( var sp in m_Particles )
				{
					sp.m_Particle.gameObject.SetActive(true);
				}
			}
		}
	}

	void OnTriggerEnter(Collider collider)
	{
		if(collider.CompareTag("Player") || 
		   collider.CompareTag("Ghost")  || 
		   collider.CompareTag("AIPlayer"))
		{
			// A factor of zero or less turns this water off, and the runner keeps its speed and
			// jump settings.
			if(SpeedChangeFactor <= 0) return;
			
			PlayerController player = collider.GetComponent<PlayerController>();
			if( null == player ) return;
			
			player.CancelRetainSpeed();
							
			player.m_WaterJumpHeightFactor = m_JumpHeightFactor;
		
			player.m_IsInsideSlowWater = IsInclined;
			player.AssignGameSpeed(player.mPlayerMotor.playerInitialSpeed * SpeedChangeFactor);
		}
	}

	void OnTriggerStay(Collider collider)
	{
		if(collider.CompareTag("Player") || 
		   collider.CompareTag("Ghost")  || 
		   collider.CompareTag("AIPlayer"))
		{
			if(SpeedChangeFactor <= 0) return;
			
			PlayerController player = collider.GetComponent<PlayerController>();			
			if( null == player ) return;
		
			// Updated only while no jump has been made, so a jump already under way keeps the
			// double-jump rule it started with.
			if(player.jump.jumpCount == 0)
			{
				player.jump.skipDoupleJumpFromWater = !m_DoubleJumpEnabled;
			}
				
			// Recomputed every step; for example, initial speed 10 on an inclined slope with
			// factor 0.5 gives 5. AssignGameSpeed runs only when the runner's speed differs from
			// that value.
			m_PlayerSpeed = player.mPlayerMotor.playerInitialSpeed * SpeedChangeFactor;	
			if(player.movement.runSpeed != m_PlayerSpeed)
			{				
				player.AssignGameSpeed(m_PlayerSpeed);			
			}
			
		}
	}

	void OnTriggerExit(Collider collider)
	{
		if(collider.CompareTag("Player") || 
		   collider.CompareTag("Ghost")  || 
		   collider.CompareTag("AIPlayer"))
		{
			if(SpeedChangeFactor <= 0) return;
			
			PlayerController player = collider.GetComponent<PlayerController>();
			if( null == player ) return;					
	
			player.m_WaterJumpHeightFactor = 0;
			player.m_IsInsideSlowWater = false;
			// Exit always restores the plain initial speed, whichever factor applied inside.
			player.AssignGameSpeed(player.mPlayerMotor.playerInitialSpeed);
		}
	}

	public void AdjustScale()
	{
		m_Collider = GetComponent<BoxCollider>();
		
        m_Collider.size   = m_WaterSize;
        // A center at minus half the width makes the box span from -width to 0 in local x, so it
        // extends to the left of the object's origin.
        m_Collider.center = new Vector3(-(m_WaterSize.x * 0.5f), 0f, 0f);
				
		// Example: a width of 2200 gives 2, so a particle with m_Life 1.5 gets a start lifetime of
		// 3 seconds.
		float adjustmentFactor = m_WaterSize.x / BASE_WIDTH;
		if( m_Particles!= null )
		{
			foreach( var sp in m_Particles )
			{
				sp.m_Particle.startLifetime = sp.m_Life * adjustmentFactor;
			}
		}
				
	}
}

[System.Serializable]
public class SlopeWaterParticle
{
	public float m_Life = 0;
	public ParticleSystem m_Particle = null;
}
