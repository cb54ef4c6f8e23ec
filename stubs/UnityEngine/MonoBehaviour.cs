// Stand-in for the Unity engine: UnityEngine.MonoBehaviour (Invoke family, coroutines; messages come from the player loop).
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// Hands the Invoke, coroutine and stop calls to Scheduler under this behaviour, and starts a
	/// coroutine named by a string by calling that method through Messages.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool m_EngineAwoken;
		internal bool m_EngineStarted;

		public bool useGUILayout = true;

		public void Invoke(string methodName, float time)
		{
			Scheduler.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Scheduler.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			Scheduler.CancelInvoke(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			Scheduler.CancelInvoke(this, methodName);
		}

		public bool IsInvoking()
		{
			return Scheduler.IsInvoking(this, null);
		}

		public bool IsInvoking(string methodName)
		{
			return Scheduler.IsInvoking(this, methodName);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Scheduler.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			object r = Messages.Invoke(this, methodName, value, value != null);
			IEnumerator e = r as IEnumerator;
			if (e == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Scheduler.Start(this, e, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Scheduler.Stop(this, methodName, null, null);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Scheduler.Stop(this, null, routine, null);
		}

		public void StopCoroutine(Coroutine routine)
		{
			Scheduler.Stop(this, null, null, routine);
		}

		public void StopAllCoroutines()
		{
			Scheduler.StopAll(this);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
