using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs actions handed over from other threads (SDK callbacks) on the main thread, in the order
/// they were queued, during the next Update.
/// </summary>
public class Dispatcher : MonoBehaviour
{
	private static Dispatcher _Instance;
	private readonly Queue<Action> m_Actions = new Queue<Action>();

	public static Dispatcher Instance
	{
		get
		{
			if (_Instance == null)
				Initialize();
			return _Instance;
		}
	}

	/// <summary>
	/// Creates the dispatcher's object, kept across level loads. Call it once from the main thread.
	/// </summary>
	public static void Initialize()
	{
		if (_Instance != null)
			return;
		GameObject go = new GameObject("Dispatcher");
		DontDestroyOnLoad(go);
		_Instance = go.AddComponent<Dispatcher>();
	}

	public void ToMainThread(Action action)
	{
		lock (m_Actions)
		{
			m_Actions.Enqueue(action);
		}
	}

	void Update()
	{
		while (true)
		{
			Action action;
			lock (m_Actions)
			{
				if (m_Actions.Count == 0)
					return;
				action = m_Actions.Dequeue();
			}
			try
			{
				action();
			}
			catch (Exception ex)
			{
				Util.Log(ex);
			}
		}
	}
}
