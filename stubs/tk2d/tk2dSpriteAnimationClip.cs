// Stand-in for 2D Toolkit's tk2dSpriteAnimationClip: a named clip of frames played at fps.
public class tk2dSpriteAnimationClip
{
	public enum WrapMode
	{
		Loop,
		Once,
	}

	public string name;
	public int frameCount = 1;
	public float fps = 30f;
	public WrapMode wrapMode = WrapMode.Loop;
}
