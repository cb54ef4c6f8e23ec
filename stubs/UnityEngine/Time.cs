// Stand-in for the Unity engine: UnityEngine.Time (fixed 1/30 s step a frame, scaled by timeScale).
namespace UnityEngine
{
	public static class Time
	{
		internal const float Step = 1f / 30f;
		internal static float s_LevelLoadTime;

		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float deltaTime { get { return Step * timeScale; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float unscaledDeltaTime { get { return Step; } }
		/// <summary>
		/// Unity gives real elapsed time here; this stub returns unscaledTime, one fixed step per
		/// frame.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeSinceLevelLoad { get { return time - s_LevelLoadTime; } }

		internal static void Advance()
		{
			time += deltaTime;
			unscaledTime += Step;
			frameCount++;
		}

		internal static void Reset()
		{
			time = 0f;
			unscaledTime = 0f;
			frameCount = 0;
			timeScale = 1f;
			s_LevelLoadTime = 0f;
		}
	}
}
