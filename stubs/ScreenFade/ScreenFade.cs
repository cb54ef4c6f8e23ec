// Stand-in for the ScreenFade helper: a full-screen colour fade; nothing is drawn, the last fade asked for is kept.
using UnityEngine;

public static class ScreenFade
{
	public static Color color;
	public static float fromAlpha;
	public static float toAlpha;

	public static void Fade(Color fadeColor, float from, float to, float duration, float delay)
	{
		Fade(fadeColor, from, to, duration, delay, false);
	}

	public static void Fade(Color fadeColor, float from, float to, float duration, float delay, bool ignoreTimeScale)
	{
		color = fadeColor;
		fromAlpha = from;
		toAlpha = to;
	}
}
