/*
 * Moves the object up in world space at m_SkyMoveSpeed units per second. PlayerSpawnComplete
 * stores the player, its controller and the speed it had at that moment.
 */
using UnityEngine;

public class Sky : MonoBehaviour {

	public float m_SkyMoveSpeed;
	GameObject m_Player;
    PlatformControllerBase m_PlayerController;
	public float m_fCachedGameSpeed;

	void Start () {
	
	}

	void Update () 
	{
		transform.Translate( Vector3.up * m_SkyMoveSpeed * Time.deltaTime, Space.World);
	}

	void PlayerSpawnComplete(GameObject go)
	{
		m_Player = go;
		m_PlayerController = go.GetComponent<PlatformControllerBase>();
		m_fCachedGameSpeed = m_PlayerController.GetSpeed();
	}
}
