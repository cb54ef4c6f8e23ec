// Stand-in for NGUI's EventDelegate: a callback kept in a list (tween onFinished) and run by Execute.
using System;
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	public Callback callback;
	public bool oneShot;

	public EventDelegate(Callback call)
	{
		callback = call;
	}

	public void Execute()
	{
		if (callback != null)
			callback();
	}

	// Adds the callback unless the list already holds it.
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot = false)
	{
		foreach (EventDelegate d in list)
		{
			if (d.callback != null && d.callback.Equals(callback))
				return d;
		}
		EventDelegate ed = new EventDelegate(callback);
		ed.oneShot = oneShot;
		list.Add(ed);
		return ed;
	}

	// Removes the entries that hold the callback; true when one was there.
	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		return list.RemoveAll(d => d.callback != null && d.callback.Equals(callback)) > 0;
	}

	public static void Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		list.Add(new EventDelegate(callback));
	}

	// Runs a copy of the list, so callbacks may add or remove entries; one-shot entries are removed.
	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray())
		{
			if (d.oneShot)
				list.Remove(d);
			d.Execute();
		}
	}
}
