// Stand-in for the Unity engine: the scene bookkeeping and player loop behind GameObject, Destroy and level loads.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> s_GameObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> s_PendingDestroys = new List<KeyValuePair<Object, float>>();
		static readonly List<AsyncOperation> s_PendingLoads = new List<AsyncOperation>();
		static readonly Dictionary<string, int> s_LevelIndexes = new Dictionary<string, int>();
		internal static Action<string> s_SceneBuilder;
		internal static bool s_InFrame;

		internal static Component AddComponent(GameObject go, Type type, bool messages)
		{
			if (type == typeof(Transform))
				return go.transform;
			if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
			{
				Debug.LogError("AddComponent: cannot add " + type.Name);
				return null;
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && go.GetComponent(t) == null)
						AddComponent(go, t, messages);
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(go, c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && messages && go.activeInHierarchy)
				Wake(mb);
			return c;
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.m_GameObject = go;
			go.m_Components.Add(c);
			if (c is MonoBehaviour)
				s_Behaviours.Add((MonoBehaviour)c);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.m_EngineAwoken)
			{
				mb.m_EngineAwoken = true;
				Messages.Call(mb, "Awake");
			}
			if (mb.m_Enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
				Messages.Call(mb, "OnEnable");
		}

		internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed || go.activeInHierarchy != nowActive)
					continue;
				if (nowActive)
					Wake(mb);
				else
				{
					if (mb.m_Enabled && mb.m_EngineAwoken)
						Messages.Call(mb, "OnDisable");
					Scheduler.StopAll(mb);
				}
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
				if (child.gameObject.m_ActiveSelf)
					HierarchyActiveChanged(child.gameObject, nowActive);
		}

		internal static void Subtree(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.transform.m_Children)
				Subtree(child.gameObject, into);
		}

		internal static List<Component> Collect(GameObject go, Type type, bool recursive, bool includeInactive, bool firstOnly)
		{
			List<Component> found = new List<Component>();
			List<GameObject> gos = new List<GameObject>();
			if (recursive)
				Subtree(go, gos);
			else
				gos.Add(go);
			foreach (GameObject g in gos)
			{
				if (recursive && !includeInactive && !g.activeInHierarchy)
					continue;
				foreach (Component c in g.m_Components)
					if (type.IsInstanceOfType(c) && !c.m_Destroyed)
					{
						found.Add(c);
						if (firstOnly)
							return found;
					}
			}
			return found;
		}

		internal static T[] Cast<T>(List<Component> list)
		{
			T[] arr = new T[list.Count];
			for (int i = 0; i < arr.Length; i++)
				arr[i] = (T)(object)list[i];
			return arr;
		}

		internal static List<Object> FindActive(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in s_GameObjects)
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.m_Components)
					if (type.IsInstanceOfType(c) && !c.m_Destroyed)
						found.Add(c);
			}
			return found;
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			s_PendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
				return;
			if (obj is GameObject)
				DestroyGameObject((GameObject)obj);
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not allowed.");
			else if (obj is Component)
				DestroyComponent((Component)obj);
			else
				obj.m_Destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			foreach (Transform child in go.transform.m_Children.ToArray())
				DestroyGameObject(child.gameObject);
			foreach (Component c in go.m_Components.ToArray())
				if (!(c is Transform))
					DestroyComponent(c);
			go.transform.DetachSilently();
			go.transform.m_Destroyed = true;
			go.m_Destroyed = true;
			s_GameObjects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.m_EngineAwoken && mb.m_Enabled && mb.gameObject.activeInHierarchy)
					Messages.Call(mb, "OnDisable");
				if (mb.m_EngineAwoken)
					Messages.Call(mb, "OnDestroy");
				Scheduler.StopAll(mb);
				Scheduler.CancelInvoke(mb, null);
				s_Behaviours.Remove(mb);
			}
			c.gameObject.m_Components.Remove(c);
			c.m_Destroyed = true;
		}

		internal static void QueueLevel(AsyncOperation op)
		{
			s_PendingLoads.Add(op);
		}

		static void LoadLevelNow(string name)
		{
			foreach (GameObject go in s_GameObjects.ToArray())
				if (!go.m_Destroyed && go.transform.parent == null && !Survives(go))
					DestroyNow(go);
			int index;
			// Level indexes are handed out in order of first load, while Unity takes them from the
			// build settings scene list.
			if (!s_LevelIndexes.TryGetValue(name, out index))
				s_LevelIndexes[name] = index = s_LevelIndexes.Count;
			Application.s_LoadedLevelName = name;
			Application.s_LoadedLevel = index;
			Time.s_LevelLoadTime = Time.time;
			if (s_SceneBuilder != null)
				s_SceneBuilder(name);
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Destroyed && mb.gameObject.activeInHierarchy)
					Messages.Invoke(mb, "OnLevelWasLoaded", index, true);
		}

		static bool Survives(GameObject root)
		{
			if (root.m_DontDestroyOnLoad)
				return true;
			GameObject owner = root.m_Owner;
			return owner != null && !owner.m_Destroyed && owner != root && Survives(owner.transform.root.gameObject);
		}

		internal static void SendAll(string message, object arg, bool hasArg)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Destroyed && mb.gameObject.activeInHierarchy)
					Messages.Invoke(mb, message, arg, hasArg);
		}

		static void Loop(string message, bool needStarted)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Destroyed && mb.m_Enabled && (mb.m_EngineStarted || !needStarted) && mb.gameObject.activeInHierarchy)
					Messages.Call(mb, message);
		}

		internal static void Frame()
		{
			s_InFrame = true;
			try
			{
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
					if (!mb.m_EngineStarted && mb.m_EngineAwoken && !mb.m_Destroyed && mb.m_Enabled && mb.gameObject.activeInHierarchy)
					{
						mb.m_EngineStarted = true;
						Messages.Call(mb, "Start");
					}
				// FixedUpdate runs once per frame here, whereas Unity runs it zero or more times a
				// frame on a fixed timestep.
				Loop("FixedUpdate", true);
				Loop("Update", true);
				WWW.WaitInFlight();
				Scheduler.RunInvokes();
				Scheduler.Resume(false);
				Loop("LateUpdate", true);
				Scheduler.Resume(true);
				foreach (KeyValuePair<Object, float> d in s_PendingDestroys.ToArray())
					if (d.Value <= Time.time)
					{
						s_PendingDestroys.Remove(d);
						if (d.Key)
							DestroyNow(d.Key);
					}
				foreach (AsyncOperation op in s_PendingLoads.ToArray())
				{
					if (op.m_Frame >= Time.frameCount && op.m_Async)
						continue;
					if (!op.allowSceneActivation)
					{
						op.progress = 0.9f;
						continue;
					}
					s_PendingLoads.Remove(op);
					LoadLevelNow(op.m_Level);
					op.progress = 1f;
					op.isDone = true;
				}
			}
			finally
			{
				s_InFrame = false;
			}
			Time.Advance();
			Input.EndFrame();
		}

		internal static void Reset()
		{
			foreach (GameObject go in s_GameObjects.ToArray())
				if (!go.m_Destroyed && go.transform.parent == null)
					DestroyNow(go);
			s_GameObjects.Clear();
			s_Behaviours.Clear();
			s_PendingDestroys.Clear();
			s_PendingLoads.Clear();
			s_LevelIndexes.Clear();
			s_SceneBuilder = null;
			Scheduler.Reset();
		}
	}
}
