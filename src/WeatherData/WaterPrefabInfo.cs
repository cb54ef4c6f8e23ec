using System.Collections.Generic;
using UnityEngine;

namespace WeatherData
{
	/// <summary>
	/// Saved water pool (WaterPrefabManager or PlatformWaterScript) and its jump points.
	/// </summary>
	[System.Serializable]
	public class WaterPrefabInfo
	{
		public string name;
		public Vector3 m_Position;
		public Vector2 m_Size;
		public float m_SideWidth;
		public float m_Waterdensity = 1f;
		public float m_JumpHeightFactor = 1f;
		public bool m_DoubleJumpEnabled = true;
		public List<JumpPointInfo> m_JumpPoints = new List<JumpPointInfo>();
	}
}
