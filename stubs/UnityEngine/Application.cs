// Stand-in for the Unity engine: UnityEngine.Application (data path, platform, level loading, URLs, log callback).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static LogCallback s_LogCallback;
		internal static string s_LoadedLevelName = string.Empty;
		internal static int s_LoadedLevel;

		/// <summary>Stand-in only: the platform the game believes it runs on (settable by the host).</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		/// <summary>Stand-in only: settable by the host.</summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static string version { get; set; } = "1.0";
		public static string bundleIdentifier { get; set; } = "com.game.app";
		/// <summary>Stand-in only: the last URL given to OpenURL.</summary>
		public static string LastOpenedURL { get; set; }
		/// <summary>Stand-in only: true once Quit was called.</summary>
		public static bool QuitRequested { get; set; }

		public static string persistentDataPath
		{
			get
			{
				// Unity gives a fixed folder for each platform; here the path is the
				// GAME_DATA_PATH environment variable, or else GameData in the system temp folder,
				// and the folder is created on each read.
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Path.GetTempPath(), "GameData");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string temporaryCachePath
		{
			get
			{
				string path = Path.Combine(persistentDataPath, "Cache");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string dataPath
		{
			get { return AppContext.BaseDirectory; }
		}

		public static string streamingAssetsPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
		}

		[Obsolete("use SceneManager")]
		public static string loadedLevelName
		{
			get { return s_LoadedLevelName; }
		}

		[Obsolete("use SceneManager")]
		public static int loadedLevel
		{
			get { return s_LoadedLevel; }
		}

		public static void OpenURL(string url)
		{
			// Unity opens the URL; this only records it.
			LastOpenedURL = url;
		}

		public static void Quit()
		{
			// Unity closes the player; this only sets the flag.
			QuitRequested = true;
		}

		[Obsolete("use logMessageReceived")]
		public static void RegisterLogCallback(LogCallback handler)
		{
			s_LogCallback = handler;
		}

		[Obsolete("use SceneManager.LoadScene")]
		public static void LoadLevel(string name)
		{
			Engine.QueueLevel(new AsyncOperation(name, false));
		}

		[Obsolete("use SceneManager.LoadSceneAsync")]
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation(name, true);
			Engine.QueueLevel(op);
			return op;
		}

		internal static void Reset()
		{
			s_LogCallback = null;
			s_LoadedLevelName = string.Empty;
			s_LoadedLevel = 0;
			LastOpenedURL = null;
			QuitRequested = false;
		}
	}
}
