using UnityEngine;

namespace WeatherData
{
	/// <summary>
	/// Saved AI jump point (JumpDecisionPoint), local to the water or block it belongs to.
	/// </summary>
	[System.Serializable]
	public class JumpPointInfo
	{
		public Vector3 m_Position;
		public float m_decisionMakingDistance;
		public bool m_DoubleJump;
		public float m_DoubleJumpInterval;
	}
}
