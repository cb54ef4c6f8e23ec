/*
 * In landing mode the ship descends at 150 units per second with the hover animation. A trigger
 * contact with the Ground layer disables its collider and ends landing. A contact from a
 * Player-tagged collider stamps m_fSavedTime, closes the hood and destroys the player object. In
 * take-off mode the climb is timed from that stamp.
 */
using UnityEngine;

public class SpaceShip : MonoBehaviour 
{

	tk2dSpriteAnimator m_SpaceShipSprite;
	//Landing Mode
	public bool m_bLandingMode;
	RaycastHit m_HitInfo;
	Ray m_Ray;

	[SerializeField]
	Transform m_SpawnPoint;


	//On taking Off mode
	public bool m_bTakeOffMode;
	bool m_TakeoffAtBegining = false;
	public float m_TakeOffTime;
	public float m_fSavedTime;

	// Use this for initialization
	void Start () 
	{
		m_SpaceShipSprite =  GetComponent<tk2dSpriteAnimator>();

		if(m_bLandingMode)
		m_SpaceShipSprite.Play("SpaceShipHover");
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_bLandingMode)
		transform.Translate(Vector3.down * 150 * Time.deltaTime);


		if(m_bTakeOffMode)
		{
			// Climbs at 300 units per second for m_TakeOffTime after the player boards, then
			// broadcasts LevelComplete once.
			if( Time.time - m_fSavedTime < m_TakeOffTime)
			{
				transform.Translate(Vector3.up * 300 * Time.deltaTime);
			}
			else
			{
				// Clearing the mode right after broadcasting ensures LevelComplete is sent only
				// once.
				Messenger.Broadcast<GameObject>("LevelComplete",gameObject);
				m_bTakeOffMode = false;
			}

			
		}

		if(m_TakeoffAtBegining)
		{
			if( Time.time - m_fSavedTime < m_TakeOffTime)
			{
				transform.Translate(Vector3.up * 300 * Time.deltaTime);
			}
		}

	}

	void TakeOffFromPlanet()
	{
		m_SpaceShipSprite.Play("SpaceShipHoodClose");
	}

	void TakeOffFromPlanetAtBegining()
	{
		m_SpaceShipSprite.Play("SpaceShipHoodClose");
	}

	void SpaceShipHover()
	{

	}

	void LandingOnPlanet()
	{
	}

	void OpenHood()
	{
		m_SpaceShipSprite.Play("SpaceShipHoodOpen");
	}

	void CloseHood()
	{
		m_SpaceShipSprite.Play("SpaceShipHoodClose");
	}

	void OnTriggerEnter(Collider incoming)
	{
		if(incoming.tag == "Player" )
		{
			// Both climb timers measure from this stamp. Until a player contact sets it, it keeps
			// its inspector value.
			m_fSavedTime = Time.time;
			TakeOffFromPlanet();
			Destroy(incoming.gameObject);
		}
		
		if(incoming.gameObject.layer == LayerMask.NameToLayer("Ground") && m_bLandingMode)
		{
			// Disabling the collider keeps further ground contacts from repeating the landing
			// step.
			GetComponent<Collider>().enabled = false;
			m_bLandingMode = false;
			LandingOnPlanet();

		}
	
	}

}
