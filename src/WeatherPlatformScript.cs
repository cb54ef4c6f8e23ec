using UnityEngine;

/// <summary>
/// A water block laid on a platform in rainy weather, m_Width by m_Height world units, its top
/// edge at the object's origin, optionally with a jump point for the AI.
/// </summary>
public class WeatherPlatformScript : MonoBehaviour
{
	public int m_Width = 400;
	public int m_Height = 100;
	public GameObject m_JumpPoint;

	/// <summary>
	/// Fits the collider and the sliced sprite to the current size.
	/// </summary>
	public void Refresh()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (null != box)
		{
			Vector3 size = box.size;
			size.x = m_Width;
			size.y = m_Height;
			box.size = size;
			box.center = new Vector3(m_Width * 0.5f, -m_Height * 0.5f, box.center.z);
		}

		tk2dSlicedSprite sprite = GetComponent<tk2dSlicedSprite>();
		if (null != sprite)
		{
			sprite.dimensions = new Vector2(m_Width, m_Height);
		}
	}
}
