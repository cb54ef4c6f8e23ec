// Stand-in for the Unity engine: UnityEngine.Debug (console and the registered log callback).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write(object message, LogType type)
		{
			Write(message == null ? "Null" : message.ToString(), type == LogType.Error ? Environment.StackTrace : string.Empty, type);
		}

		static void Write(string text, string stack, LogType type)
		{
			Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
			Application.LogCallback cb = Application.s_LogCallback;
			if (cb != null)
				cb(text, stack, type);
		}

		public static void Log(object message) { Write(message, LogType.Log); }
		/// <summary>
		/// The context object is ignored here, while Unity uses it to select that object when the
		/// console entry is clicked.
		/// </summary>
		public static void Log(object message, Object context) { Write(message, LogType.Log); }
		public static void LogWarning(object message) { Write(message, LogType.Warning); }
		public static void LogWarning(object message, Object context) { Write(message, LogType.Warning); }
		public static void LogError(object message) { Write(message, LogType.Error); }
		public static void LogError(object message, Object context) { Write(message, LogType.Error); }
		public static void LogException(Exception exception)
		{
			SceneHost.LastException = exception;
			Write(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty, LogType.Exception);
			Console.WriteLine(exception.StackTrace);
		}
		public static void LogFormat(string format, params object[] args) { Write(string.Format(format, args), LogType.Log); }
		public static void LogErrorFormat(string format, params object[] args) { Write(string.Format(format, args), LogType.Error); }
		public static void LogWarningFormat(string format, params object[] args) { Write(string.Format(format, args), LogType.Warning); }
		/// <summary>
		/// DrawLine and DrawRay do nothing here; Unity draws these lines in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
