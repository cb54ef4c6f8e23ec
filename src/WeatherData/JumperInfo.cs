using UnityEngine;

namespace WeatherData
{
	/// <summary>
	/// Saved jump pad (ShootUp) with its AI decision settings and sprite colour.
	/// </summary>
	[System.Serializable]
	public class JumperInfo
	{
		public Vector3 m_Position;
		public Color m_Color = Color.white;
		public bool m_DoubleJump;
		public float m_DoubleJumpInterval;
		public bool m_bDirectionReversed;
		public bool m_bSkipThisDecision;
		public float m_fDecisionMakingDistance;
		public float m_fShootForce;
	}
}
