// Stand-in for the EZParallax asset-store script (with the game's additions): holds its camera and player (no scrolling is drawn).
using UnityEngine;

public class EZParallax : MonoBehaviour
{
	public GameObject m_mainCamera;
	public GameObject m_playerObj;
	public bool m_StopUpdate;
	public Vector3 m_previousCameraPosition;

	public void AssignCamera(GameObject cam, bool isPlaying)
	{
		m_mainCamera = cam;
		if (cam != null)
			m_previousCameraPosition = cam.transform.position;
	}

	public void AssignPlayer(GameObject player, bool isPlaying)
	{
		m_playerObj = player;
	}

	public void MoveBGToPosition(Vector3 pos)
	{
		m_previousCameraPosition = pos;
	}
}
