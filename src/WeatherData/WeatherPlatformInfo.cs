using UnityEngine;

namespace WeatherData
{
	/// <summary>
	/// Saved water block on a platform (WeatherPlatformScript); m_Size is width and height, and a
	/// null m_JumpPointInfo means no jump point.
	/// </summary>
	[System.Serializable]
	public class WeatherPlatformInfo
	{
		public string name;
		public Vector3 m_Position;
		public Vector2 m_Size;
		public Vector3 m_JumpPointPosition;
		public JumpPointInfo m_JumpPointInfo;
	}
}
