// Stand-in for the community "Advanced C# Messenger" script (Unify wiki), in the modified form the game uses
// (MarkAsPermanent, AssignMessengerHelper): typed listeners by message name, delivered at once by Broadcast.
// Messages not marked permanent lose the listeners of the scene that was left when a level is loaded (through
// MessengerHelper); listeners that the new scene's scripts added in their Awake stay.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one combined delegate per message name in a static table, so every listener of a name must
/// share one delegate type. Add throws when a new listener's type differs from the stored one.
/// Remove deletes the name once its last listener is gone. Broadcast casts the stored delegate to
/// the caller's signature, throws on a mismatch and does nothing when the name has no listeners.
/// </summary>
public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

public static class Messenger
{
	private static readonly Dictionary<string, Delegate> _EventTable = new Dictionary<string, Delegate>();
	private static readonly List<string> _PermanentMessages = new List<string>();
	private static MessengerHelper _Helper;

	public static void AssignMessengerHelper(GameObject go)
	{
		_Helper = go.GetComponent<MessengerHelper>();
		if (_Helper == null)
			_Helper = go.AddComponent<MessengerHelper>();
	}

	public static void MarkAsPermanent(string eventType)
	{
		if (!_PermanentMessages.Contains(eventType))
			_PermanentMessages.Add(eventType);
	}

	/// <summary>
	/// Drops, from every message not marked permanent, the listeners whose objects were destroyed with the old scene.
	/// </summary>
	public static void Cleanup()
	{
		foreach (string eventType in new List<string>(_EventTable.Keys))
		{
			if (_PermanentMessages.Contains(eventType))
				continue;
			foreach (Delegate handler in _EventTable[eventType].GetInvocationList())
			{
				UnityEngine.Object target = handler.Target as UnityEngine.Object;
				if (!ReferenceEquals(target, null) && target == null)
					Remove(eventType, handler);
			}
		}
	}

	private static void Add(string eventType, Delegate handler)
	{
		Delegate d;
		_EventTable.TryGetValue(eventType, out d);
		if (d != null && d.GetType() != handler.GetType())
			throw new InvalidOperationException(string.Format("Listener for \"{0}\" has signature {1}, not {2}", eventType, d.GetType().Name, handler.GetType().Name));
		_EventTable[eventType] = Delegate.Combine(d, handler);
	}

	private static void Remove(string eventType, Delegate handler)
	{
		Delegate d;
		if (!_EventTable.TryGetValue(eventType, out d))
			return;
		d = Delegate.Remove(d, handler);
		if (d == null)
			_EventTable.Remove(eventType);
		else
			_EventTable[eventType] = d;
	}

	private static T Get<T>(string eventType) where T : class
	{
		Delegate d;
		if (!_EventTable.TryGetValue(eventType, out d) || d == null)
			return null;
		T callback = d as T;
		if (callback == null)
			throw new InvalidOperationException(string.Format("Broadcast of \"{0}\" with {1}, but its listeners are {2}", eventType, typeof(T).Name, d.GetType().Name));
		return callback;
	}

	public static void AddListener(string eventType, Callback handler) { Add(eventType, handler); }
	public static void AddListener<T>(string eventType, Callback<T> handler) { Add(eventType, handler); }
	public static void AddListener<T, U>(string eventType, Callback<T, U> handler) { Add(eventType, handler); }
	public static void AddListener<T, U, V>(string eventType, Callback<T, U, V> handler) { Add(eventType, handler); }

	public static void RemoveListener(string eventType, Callback handler) { Remove(eventType, handler); }
	public static void RemoveListener<T>(string eventType, Callback<T> handler) { Remove(eventType, handler); }
	public static void RemoveListener<T, U>(string eventType, Callback<T, U> handler) { Remove(eventType, handler); }
	public static void RemoveListener<T, U, V>(string eventType, Callback<T, U, V> handler) { Remove(eventType, handler); }

	public static void Broadcast(string eventType)
	{
		Callback callback = Get<Callback>(eventType);
		if (callback != null) callback();
	}

	public static void Broadcast<T>(string eventType, T arg1)
	{
		Callback<T> callback = Get<Callback<T>>(eventType);
		if (callback != null) callback(arg1);
	}

	public static void Broadcast<T, U>(string eventType, T arg1, U arg2)
	{
		Callback<T, U> callback = Get<Callback<T, U>>(eventType);
		if (callback != null) callback(arg1, arg2);
	}

	public static void Broadcast<T, U, V>(string eventType, T arg1, U arg2, V arg3)
	{
		Callback<T, U, V> callback = Get<Callback<T, U, V>>(eventType);
		if (callback != null) callback(arg1, arg2, arg3);
	}
}
