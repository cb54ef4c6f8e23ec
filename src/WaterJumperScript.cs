using UnityEngine;

/// <summary>
/// A water spout that throws a swimming runner out of the water with m_fShootForce, to the left
/// when m_bDirectionReversed. m_JumperSize is the size of its trigger.
/// </summary>
public class WaterJumperScript : MonoBehaviour
{
	public GameObject m_JumperParticle;
	public Vector3 m_JumperSize = new Vector3(100f, 300f, 100f);
	public bool m_bDirectionReversed;
	public float m_fShootForce = 600f;

	/// <summary>
	/// Fits the trigger to m_JumperSize, standing on the object's origin.
	/// </summary>
	public void AdjustScale()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (null != box)
		{
			box.size = m_JumperSize;
			box.center = new Vector3(0f, m_JumperSize.y * 0.5f, 0f);
		}
	}

	void OnTriggerEnter(Collider incoming)
	{
		if (incoming.tag == "Player" || incoming.tag == "Ghost" || incoming.tag == "AIPlayer")
		{
			PlayerController player = incoming.GetComponent<PlayerController>();
			player.m_IsInsideWaterJumper = true;
			if (player.ApplyJumperJump(m_fShootForce, m_bDirectionReversed ? Vector3.left : Vector3.right))
				player.jump.waterJumperJump = true;
		}
	}

	void OnTriggerExit(Collider incoming)
	{
		PlayerController player = incoming.GetComponent<PlayerController>();
		if (null != player)
			player.m_IsInsideWaterJumper = false;
	}
}
