// Stand-in for the iTween community script: MoveTo/RotateTo set the end value after delay + time on the player loop, then call oncomplete.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeOutCubic,
		easeInOutSine,
	}

	private Hashtable m_Args;
	private bool m_Rotate;
	private float m_Wait;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, false);
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, args, true);
	}

	// Stops (and removes) every tween on target; their oncomplete is not called.
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.enabled = false;
			Destroy(tween);
		}
	}

	// A new tween replaces a running one of the same kind on the object.
	private static void Launch(GameObject target, Hashtable args, bool rotate)
	{
		foreach (iTween old in target.GetComponents<iTween>())
		{
			if (old.m_Rotate == rotate && old.enabled)
			{
				old.enabled = false;
				Destroy(old);
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.m_Args = args;
		tween.m_Rotate = rotate;
		tween.m_Wait = Number(args, "delay", 0f) + Number(args, "time", 1f);
	}

	private static float Number(Hashtable args, string key, float fallback)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	void Update()
	{
		m_Wait -= Time.deltaTime;
		if (m_Wait > 0f)
			return;
		enabled = false;
		Apply();
		Destroy(this);
		if (m_Args.ContainsKey("oncomplete"))
		{
			GameObject receiver = m_Args.ContainsKey("oncompletetarget") ? (GameObject)m_Args["oncompletetarget"] : gameObject;
			string method = (string)m_Args["oncomplete"];
			if (m_Args.ContainsKey("oncompleteparams"))
				receiver.SendMessage(method, m_Args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
			else
				receiver.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		}
	}

	// Sets the end value: "position"/"rotation" (a Vector3 or a Transform) or single "x"/"y"/"z" axes; "islocal" for local space.
	private void Apply()
	{
		string key = m_Rotate ? "rotation" : "position";
		bool local = m_Args.ContainsKey("islocal") && (bool)m_Args["islocal"];
		Vector3 current = m_Rotate ? (local ? transform.localEulerAngles : transform.eulerAngles) : (local ? transform.localPosition : transform.position);
		Vector3 end = current;
		if (m_Args.ContainsKey(key))
		{
			object v = m_Args[key];
			Transform t = v as Transform;
			end = t != null ? (m_Rotate ? t.eulerAngles : t.position) : (Vector3)v;
		}
		end.x = Number(m_Args, "x", end.x);
		end.y = Number(m_Args, "y", end.y);
		end.z = Number(m_Args, "z", end.z);
		if (m_Rotate && local)
			transform.localEulerAngles = end;
		else if (m_Rotate)
			transform.eulerAngles = end;
		else if (local)
			transform.localPosition = end;
		else
			transform.position = end;
	}
}
