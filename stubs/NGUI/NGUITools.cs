// Stand-in for NGUI's NGUITools helpers.
using UnityEngine;

public static class NGUITools
{
	// The camera drawing the given layer: here, a camera on an object of that layer, else the main camera.
	public static Camera FindCameraForLayer(int layer)
	{
		foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
		{
			Camera cam = (Camera)o;
			if (cam.gameObject.layer == layer)
				return cam;
		}
		return Camera.main;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null)
				return comp;
		}
		return null;
	}
}
