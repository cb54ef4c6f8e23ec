// Stand-in for 2D Toolkit's tk2dCameraResolutionOverride: the scale used at a screen resolution.
public class tk2dCameraResolutionOverride
{
	public int width;
	public int height;
	public float scale = 1f;
}
