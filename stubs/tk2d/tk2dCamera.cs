// Stand-in for 2D Toolkit's tk2dCamera: resolution overrides and zoom of the 2D camera (nothing is drawn).
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	private static tk2dCamera s_Instance;

	public tk2dCameraResolutionOverride[] resolutionOverride = new tk2dCameraResolutionOverride[0];
	public float ZoomFactor = 1f;

	public static tk2dCamera Instance
	{
		get
		{
			if (s_Instance == null)
				s_Instance = (tk2dCamera)Object.FindObjectOfType(typeof(tk2dCamera));
			return s_Instance;
		}
	}

	void Awake()
	{
		s_Instance = this;
	}

	// The visible area in world units: the screen divided by the override's scale and the zoom.
	public Rect ScreenExtents
	{
		get
		{
			float scale = (resolutionOverride.Length > 0 && resolutionOverride[0] != null ? resolutionOverride[0].scale : 1f) * ZoomFactor;
			return new Rect(0f, 0f, Screen.width / scale, Screen.height / scale);
		}
	}

	public void UpdateCameraMatrix() { }
}
