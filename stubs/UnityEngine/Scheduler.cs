// Stand-in for the Unity engine: Invoke timers and coroutines, driven by the player loop on scaled game time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Scheduler
	{
		class Invocation
		{
			public MonoBehaviour m_Target;
			public string m_Method;
			public float m_Due;
			public float m_Rate;
		}

		static readonly List<Invocation> s_Invokes = new List<Invocation>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();

		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
		{
			s_Invokes.Add(new Invocation { m_Target = mb, m_Method = method, m_Due = Time.time + time, m_Rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			s_Invokes.RemoveAll(i => ReferenceEquals(i.m_Target, mb) && (method == null || i.m_Method == method));
		}

		internal static bool IsInvoking(MonoBehaviour mb, string method)
		{
			return s_Invokes.Exists(i => ReferenceEquals(i.m_Target, mb) && (method == null || i.m_Method == method));
		}

		internal static void RunInvokes()
		{
			foreach (Invocation i in s_Invokes.ToArray())
			{
				if (i.m_Due > Time.time || !s_Invokes.Contains(i))
					continue;
				if (i.m_Rate > 0f)
					i.m_Due += i.m_Rate;
				else
					s_Invokes.Remove(i);
				if (i.m_Target.m_Destroyed)
				{
					s_Invokes.Remove(i);
					continue;
				}
				bool found;
				Messages.Invoke(i.m_Target, i.m_Method, null, false, out found);
				if (!found)
					Debug.LogError("Trying to Invoke method: " + i.m_Target.GetType().Name + "." + i.m_Method + " couldn't be called.");
			}
		}

		internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (routine == null)
				return null;
			if (mb.m_Destroyed || !mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(mb, routine, name);
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (!co.m_Done)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(co);
					return;
				}
				if (co.m_Done)
					return;
				if (!moved)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0)
						Finish(co);
					continue;
				}
				object y = top.Current;
				co.m_Frame = Engine.s_InFrame ? Time.frameCount : Time.frameCount - 1;
				co.m_Wait = y;
				co.m_EndOfFrame = y is WaitForEndOfFrame;
				if (y is WaitForSeconds)
					co.m_ResumeAt = Time.time + ((WaitForSeconds)y).m_Seconds;
				if (y is IEnumerator && !(y is WWW))
				{
					co.m_Stack.Push((IEnumerator)y);
					continue;
				}
				return;
			}
		}

		static bool Ready(Coroutine co)
		{
			if (co.m_Frame >= Time.frameCount)
				return false;
			object w = co.m_Wait;
			if (w is WaitForSeconds)
				return Time.time >= co.m_ResumeAt;
			if (w is Coroutine)
				return ((Coroutine)w).m_Done;
			if (w is WWW)
				return ((WWW)w).isDone;
			if (w is AsyncOperation)
				return ((AsyncOperation)w).isDone;
			return true;
		}

		internal static void Resume(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done || co.m_EndOfFrame != endOfFrame)
					continue;
				if (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy)
				{
					Finish(co);
					continue;
				}
				if (endOfFrame || Ready(co))
					Advance(co);
			}
		}

		static void Finish(Coroutine co)
		{
			co.m_Done = true;
			s_Coroutines.Remove(co);
		}

		internal static void Stop(MonoBehaviour mb, string name, IEnumerator routine, Coroutine which)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
				if (ReferenceEquals(co.m_Owner, mb) && ((name != null && co.m_Name == name) || (routine != null && co.m_Root == routine) || (which != null && co == which)))
					Finish(co);
		}

		internal static void StopAll(MonoBehaviour mb)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
				if (ReferenceEquals(co.m_Owner, mb))
					Finish(co);
		}

		internal static void Reset()
		{
			s_Invokes.Clear();
			foreach (Coroutine co in s_Coroutines.ToArray())
				Finish(co);
		}
	}
}
