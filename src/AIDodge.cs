using UnityEngine;

/// <summary>
/// Trigger zone in front of an AI runner: a projectile fired by someone else that enters it makes
/// the runner jump over it, m_fDodgePercentage times in a hundred. The human player's dodger is
/// switched off.
/// </summary>
public class AIDodge : MonoBehaviour
{
	public float m_fDodgePercentage = 50f;

	PlayerController m_Player;

	void Awake()
	{
		if (null != transform.parent)
			m_Player = transform.parent.GetComponent<PlayerController>();
	}

	void OnTriggerEnter(Collider incoming)
	{
		if (!enabled || null == m_Player || m_Player.FinishedRace)
			return;

		BulletBase bullet = incoming.GetComponent<BulletBase>();
		if (null == bullet || bullet.m_PlayerFiredThisPower == m_Player)
			return;

		if (Random.Range(0, 100) < m_fDodgePercentage)
		{
			m_Player.Dodge();
			m_Player.BroadcastMessage("PowerDodge", SendMessageOptions.DontRequireReceiver);
		}
	}
}
