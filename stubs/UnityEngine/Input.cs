// Stand-in for the Unity engine: UnityEngine.Input, fed by the host (key downs and touches last one frame).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		static readonly HashSet<int> s_MouseDown = new HashSet<int>();
		static readonly HashSet<int> s_MouseHeld = new HashSet<int>();
		static readonly HashSet<int> s_MouseUp = new HashSet<int>();
		static Touch[] s_Touches = new Touch[0];

		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return s_MouseDown.Contains(button); }
		public static bool GetMouseButton(int button) { return s_MouseHeld.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return s_MouseUp.Contains(button); }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static Vector3 mousePosition { get; set; }
		public static bool anyKeyDown { get { return s_Down.Count > 0 || s_MouseDown.Count > 0; } }
		public static Vector3 acceleration { get; set; }

		/// <summary>Stand-in only: the key goes down for the next frame (and is held until SetKeyUp).</summary>
		public static void SetKeyDown(KeyCode key)
		{
			s_Down.Add(key);
			s_Held.Add(key);
		}

		/// <summary>Stand-in only: the key is released for the next frame.</summary>
		public static void SetKeyUp(KeyCode key)
		{
			s_Held.Remove(key);
			s_Up.Add(key);
		}

		/// <summary>Stand-in only: the mouse button goes down for the next frame (held until SetMouseButtonUp).</summary>
		public static void SetMouseButtonDown(int button)
		{
			s_MouseDown.Add(button);
			s_MouseHeld.Add(button);
		}

		/// <summary>Stand-in only: the mouse button is released for the next frame.</summary>
		public static void SetMouseButtonUp(int button)
		{
			s_MouseHeld.Remove(button);
			s_MouseUp.Add(button);
		}

		/// <summary>Stand-in only: the touches of the next frame.</summary>
		public static void SetTouches(params Touch[] touches)
		{
			s_Touches = touches ?? new Touch[0];
		}

		internal static void EndFrame()
		{
			s_Down.Clear();
			s_Up.Clear();
			s_MouseDown.Clear();
			s_MouseUp.Clear();
			s_Touches = new Touch[0];
		}

		internal static void Reset()
		{
			EndFrame();
			s_Held.Clear();
			s_MouseHeld.Clear();
			mousePosition = Vector3.zero;
		}
	}
}
