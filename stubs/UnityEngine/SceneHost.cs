// Stand-in for the Unity engine: the host's side (not in Unity): attach scripts as a scene would, run frames, reset.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class SceneHost
	{
		/// <summary>Creates a GameObject with the script, gives its unset serialized fields blank objects (see Fill), then activates it (Awake, OnEnable) unless the scene holds it switched off (active false: it wakes when the game's code activates it).</summary>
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

		/// <summary>Adds the script to an object of the scene or to a prefab (a blank of a ...Prefab field) with its blanks as Attach gives them; an active object goes off and on again, so the script wakes with its fields set.</summary>
		public static T Attach<T>(GameObject go) where T : MonoBehaviour
		{
			bool active = go.activeSelf;
			go.SetActive(false);
			T c = go.AddComponent<T>();
			Fill(c, go, 0);
			go.SetActive(active);
			return c;
		}

		// As a scene file holds a script: every unset serialized engine-object field gets a blank object of its type,
		// and, as Unity's deserialization does, every unset list or array an empty one and every unset [Serializable]
		// object a new one (the game's scripts only; the stand-ins make their own).
		static void Fill(Component c, GameObject owner, int depth)
		{
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || !Cloner.IsSerialized(f))
						continue;
					if (!typeof(Object).IsAssignableFrom(f.FieldType))
					{
						if (f.GetValue(c) == null && t.Assembly != typeof(MonoBehaviour).Assembly)
							f.SetValue(c, Deserialized(f.FieldType, 0));
						continue;
					}
					if ((Object)f.GetValue(c) != null)
						continue;
					Object blank = Blank(f.FieldType, f.Name, c.gameObject, owner, depth);
					if (blank != null)
						f.SetValue(c, blank);
				}
		}

		static object Deserialized(Type type, int depth)
		{
			if (type.IsArray)
				return Array.CreateInstance(type.GetElementType(), 0);
			if (type == typeof(string) || depth > 3 || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
				return null;
			object o = Activator.CreateInstance(type, true);
			if (!type.IsGenericType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsInitOnly && Cloner.IsSerialized(f) && !typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(o) == null)
						f.SetValue(o, Deserialized(f.FieldType, depth + 1));
			return o;
		}

		// A blank script's own references are blank objects too, a few levels deep, as a scene wires them.
		// A widget (a GameObject, a Transform, a UI, sprite or tween component) sits in a container object of its own
		// under the script's object, as a scene nests it; tweens wait switched off until the code plays them. Other
		// blanks (engine components, the game's own scripts) stand apart but go with the script's object on level loads.
		// A field named ...Prefab refers to an asset: outside the scene, never awake; Instantiate makes live copies.
		// A prefab's own blanks are parts of it (in its containers), so that each copy gets its own.
		// A blank of one of the game's own scripts starts switched off, as a scene holds its popups, panels and
		// runtime slots (the race's player in the menu): its Awake, Start and Update run only once the game's
		// code activates it. Scripts that a scene runs from the start are attached by the host itself.
		static Object Blank(Type type, string name, GameObject holder, GameObject owner, int depth)
		{
			if (type.IsAbstract)
				return null;
			bool reference = name.IndexOf("Prefab", StringComparison.OrdinalIgnoreCase) >= 0;
			bool asset = reference || holder.m_IsAsset;
			bool component = typeof(Component).IsAssignableFrom(type);
			if (type == typeof(GameObject) || component)
			{
				bool stub = type.Assembly == typeof(MonoBehaviour).Assembly;
				GameObject go = new GameObject(name, asset);
				go.SetActive(false);
				if (!reference && (holder.m_IsAsset || !component || type == typeof(Transform) || stub && type.Namespace != typeof(Object).Namespace))
				{
					GameObject box = new GameObject(name + "Group", asset);
					box.transform.parent = holder.transform;
					go.transform.parent = box.transform;
				}
				else if (!asset)
					go.m_Owner = owner;
				Object blank = go;
				if (type == typeof(Transform))
					blank = go.transform;
				else if (component)
				{
					Component c = go.AddComponent(type);
					if (depth < 2)
						Fill(c, owner, depth + 1);
					if (c is UITweener)
						((UITweener)c).enabled = false;
					blank = c;
				}
				go.SetActive(asset || !typeof(MonoBehaviour).IsAssignableFrom(type) || stub);
				return blank;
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
