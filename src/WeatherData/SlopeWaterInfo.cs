using System.Collections.Generic;
using UnityEngine;

namespace WeatherData
{
	/// <summary>
	/// Saved water stream on a slope (SlopeWaterColliderScript) with its particle lifetimes and
	/// jump points.
	/// </summary>
	[System.Serializable]
	public class SlopeWaterInfo
	{
		public string name;
		public Vector3 m_Position;
		public Quaternion m_Rotation = Quaternion.identity;
		public Vector3 m_WaterSize;
		public float m_SpeedIncreaseFactor;
		public float m_SpeedDecreaseFactor;
		public float m_JumpHeightFactor = 1f;
		public bool m_DoubleJumpEnabled = true;
		public float m_Particle1_Life;
		public float m_Particle2_Life;
		public float m_Particle3_Life;
		public List<JumpPointInfo> m_JumpPoints = new List<JumpPointInfo>();
	}
}
