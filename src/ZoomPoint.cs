using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A camera zoom marker on the track. CameraZoomManager zooms to m_ZoomFactor and shifts the
/// camera by m_CameraOffset when the player nears it; a Cluster point stands for the nearest of
/// its m_ZoomPointCluster.
/// </summary>
public class ZoomPoint : MonoBehaviour
{
	public enum ZoomPointType
	{
		Single,
		Cluster
	}

	public ZoomPointType m_Type;
	public bool m_Active;
	public float m_ZoomFactor = 1f;
	public float m_ZoomSmoothing;
	public Vector3 m_CameraOffset;
	public float m_OffsetTransitionTime;
	public List<ZoomPoint> m_ZoomPointCluster = new List<ZoomPoint>();
}
