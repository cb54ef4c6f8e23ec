/*
 * While m_Scrolling is on, sets the texture offset to elapsed game time times each axis speed, so
 * the offset is absolute and never accumulates.
 */
using UnityEngine;

public class MaterialOffsetMovementScript : MonoBehaviour {

	public float m_xSpeed;
	public float m_ySpeed;
	public bool m_Scrolling = true;

	void LateUpdate () 
	{
		if(m_Scrolling)
		{
			Vector2 offset = GetComponent<Renderer>().material.mainTextureOffset;
			offset.x = Time.time * m_xSpeed;
			offset.y = Time.time * m_ySpeed;
			GetComponent<Renderer>().material.mainTextureOffset = offset;
		}
	}
}
