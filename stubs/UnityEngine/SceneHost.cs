// Stand-in for the Unity engine: the host's side (not in Unity): attach scripts as a scene would, run frames, reset.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class SceneHost
	{
		/// <summary>Creates a GameObject with the script, gives its unset serialized engine-object fields blank objects, then activates it (Awake, OnEnable) unless the scene holds it switched off (active false: it wakes when the game's code activates it).</summary>
		public static T Attach<T>(string name = null, bool active = true) where T : MonoBehaviour
		{
			return (T)Attach(typeof(T), name, active);
		}

		public static Component Attach(Type type, string name = null, bool active = true)
		{
			GameObject go = new GameObject(name ?? type.Name);
			go.SetActive(false);
			Component c = go.AddComponent(type);
			Fill(c, go, 0);
			go.SetActive(active);
			return c;
		}

		static void Fill(Component c, GameObject owner, int depth)
		{
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || !typeof(Object).IsAssignableFrom(f.FieldType) || !Cloner.IsSerialized(f))
						continue;
					if ((Object)f.GetValue(c) != null)
						continue;
					Object blank = Blank(f.FieldType, f.Name, owner, depth);
					if (blank == null)
						continue;
					GameObject go = blank as GameObject ?? (blank is Component ? ((Component)blank).gameObject : null);
					if (go != null)
						go.m_Owner = owner;
					f.SetValue(c, blank);
				}
		}

		// A blank script's own references are blank objects too, a few levels deep, as a scene wires them.
		// A field named ...Prefab refers to an asset: outside the scene, never awake; Instantiate makes live copies.
		// A blank of one of the game's own scripts starts switched off, as a scene holds its popups, panels and
		// runtime slots (the race's player in the menu): its Awake, Start and Update run only once the game's
		// code activates it. Scripts that a scene runs from the start are attached by the host itself.
		static Object Blank(Type type, string name, GameObject owner, int depth)
		{
			if (type.IsAbstract)
				return null;
			bool asset = name.IndexOf("Prefab", StringComparison.OrdinalIgnoreCase) >= 0;
			if (type == typeof(GameObject))
				return new GameObject(name, asset);
			if (type == typeof(Transform))
				return new GameObject(name, asset).transform;
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = new GameObject(name, asset);
				go.SetActive(false);
				Component c = go.AddComponent(type);
				if (depth < 2)
					Fill(c, owner, depth + 1);
				go.SetActive(asset || !typeof(MonoBehaviour).IsAssignableFrom(type) || type.Assembly == typeof(MonoBehaviour).Assembly);
				return c;
			}
			Object o;
			if (typeof(ScriptableObject).IsAssignableFrom(type))
				o = ScriptableObject.CreateInstance(type);
			else if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				o = (Object)Activator.CreateInstance(type, true);
			else
				return null;
			o.name = name;
			return o;
		}

		/// <summary>The last exception the engine caught from a script (Debug.LogException); null after Reset.</summary>
		public static Exception LastException { get; set; }

		/// <summary>The builder gets the scene name on every level load and creates that scene's objects.</summary>
		public static void RegisterSceneBuilder(Action<string> builder)
		{
			Engine.s_SceneBuilder = builder;
		}

		/// <summary>Runs whole frames: Start, FixedUpdate, Update, invokes and coroutines, LateUpdate, end-of-frame coroutines, destroys and level loads, then time advances.</summary>
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
				Engine.Frame();
		}

		/// <summary>Steps until done() holds (checked before each frame); false if maxFrames passed first.</summary>
		public static bool RunUntil(Func<bool> done, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (done())
					return true;
				Engine.Frame();
			}
			return done();
		}

		/// <summary>Destroys every object and resets time, level, invokes, coroutines, input, log callback and the scene builder.</summary>
		public static void Reset()
		{
			Engine.Reset();
			Time.Reset();
			Input.Reset();
			Application.Reset();
			LastException = null;
		}

		public static void Pause(bool paused)
		{
			Engine.SendAll("OnApplicationPause", paused, true);
		}

		public static void Quit()
		{
			Engine.SendAll("OnApplicationQuit", null, false);
		}
	}
}
