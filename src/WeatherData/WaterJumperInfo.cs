using UnityEngine;

namespace WeatherData
{
	/// <summary>
	/// Saved water spout (WaterJumperScript).
	/// </summary>
	[System.Serializable]
	public class WaterJumperInfo
	{
		public Vector3 m_Position;
		public Vector3 m_ParticlePosition;
		public Vector3 m_Size;
		public bool m_Reversed;
		public float m_fShootForce;
	}
}
