using UnityEngine;

namespace WeatherData
{
	/// <summary>
	/// Saved state of one scene Platform in a weather layout, matched by m_PlatformID.
	/// </summary>
	[System.Serializable]
	public class PlatformInfo
	{
		public int m_PlatformID;
		public Vector3 m_Position;
		public bool m_IsDisabled;
	}
}
