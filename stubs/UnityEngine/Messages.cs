// Stand-in for the Unity engine: calls script methods by name (Unity messages, SendMessage, Invoke), private ones too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Finds methods by name through reflection and caches the result per type and name, stopping
	/// at the first class up the hierarchy that declares a match and keeping only methods with at
	/// most one parameter. Exceptions thrown by the called method are logged and give null.
	/// </summary>
	internal static class Messages
	{
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> s_Cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static MethodInfo[] Find(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo[] found;
			if (s_Cache.TryGetValue(key, out found))
				return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(object) && list.Count == 0; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Flags))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
						list.Add(m);
			found = list.ToArray();
			s_Cache[key] = found;
			return found;
		}

		internal static bool Has(object target, string name)
		{
			return Find(target.GetType(), name).Length > 0;
		}

		/// <summary>Unity message without argument; a coroutine-returning message is started as a coroutine.</summary>
		internal static void Call(MonoBehaviour target, string name)
		{
			if (Find(target.GetType(), name).Length == 0)
				return;
			IEnumerator e = Invoke(target, name, null, false) as IEnumerator;
			if (e != null && !target.m_Destroyed)
				target.StartCoroutine(e);
		}

		internal static object Invoke(object target, string name, object arg, bool hasArg)
		{
			bool found;
			return Invoke(target, name, arg, hasArg, out found);
		}

		internal static object Invoke(object target, string name, object arg, bool hasArg, out bool found)
		{
			MethodInfo[] methods = Find(target.GetType(), name);
			found = methods.Length > 0;
			if (!found)
				return null;
			MethodInfo pick = null;
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (hasArg && ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
				{
					pick = m;
					break;
				}
				if (ps.Length == 0 && (pick == null || !hasArg))
					pick = m;
			}
			if (pick == null)
				pick = methods[0];
			ParameterInfo[] pars = pick.GetParameters();
			object[] args = null;
			if (pars.Length == 1)
			{
				Type pt = pars[0].ParameterType;
				args = new object[] { arg != null && pt.IsInstanceOfType(arg) ? arg : (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try
			{
				return pick.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static void Send(GameObject[] targets, string name, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (GameObject go in targets)
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.m_Components.ToArray())
				{
					if (!(c is MonoBehaviour) || c.m_Destroyed)
						continue;
					bool found;
					Invoke(c, name, value, value != null, out found);
					any |= found;
				}
			}
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}
	}
}
