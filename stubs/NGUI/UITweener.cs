// Stand-in for NGUI's UITweener: a tween that runs on the player loop and fires its finish callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;
using AnimationOrTween;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		BounceIn,
		BounceOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public GameObject eventReceiver;
	public string callWhenFinished;

	private float m_Factor = 0f;
	private float m_Sign = 1f;
	private bool m_Started = false;
	private float m_DelayLeft = 0f;

	public Direction direction
	{
		get { return m_Sign < 0f ? Direction.Reverse : Direction.Forward; }
	}

	public float tweenFactor
	{
		get { return m_Factor; }
	}

	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;

		if (!m_Started)
		{
			m_Started = true;
			m_DelayLeft = delay;
		}
		if (m_DelayLeft > 0f)
		{
			m_DelayLeft -= delta;
			if (m_DelayLeft > 0f)
				return;
			delta = -m_DelayLeft;
			m_DelayLeft = 0f;
		}

		m_Factor += (duration > 0f ? 1f / duration : 1000f) * m_Sign * delta;

		if (style == Style.Loop)
		{
			if (m_Factor > 1f)
				m_Factor -= Mathf.Floor(m_Factor);
		}
		else if (style == Style.PingPong)
		{
			if (m_Factor > 1f)
			{
				m_Factor = 1f - (m_Factor - Mathf.Floor(m_Factor));
				m_Sign = -m_Sign;
			}
			else if (m_Factor < 0f)
			{
				m_Factor = -m_Factor;
				m_Factor -= Mathf.Floor(m_Factor);
				m_Sign = -m_Sign;
			}
		}

		if (style == Style.Once && (duration == 0f || m_Factor > 1f || m_Factor < 0f))
		{
			m_Factor = Mathf.Clamp(m_Factor, 0f, 1f);
			Sample(m_Factor, true);
			// Disabled before the callbacks, so a callback may play the tween again.
			enabled = false;
			EventDelegate.Execute(onFinished);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			Sample(m_Factor, false);
		}
	}

	public void AddOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Add(onFinished, del);
	}

	public void SetOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Set(onFinished, del);
	}

	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Ease(Mathf.Clamp(factor, 0f, 1f)), isFinished);
	}

	/// <summary>
	/// NGUI can steepen these curves through its steeperCurves option and then passes the result
	/// through the tweener's animationCurve; this stub has neither and returns the eased value as
	/// it is.
	/// </summary>
	private float Ease(float val)
	{
		switch (method)
		{
			case Method.EaseIn:
				return 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
			case Method.EaseOut:
				return Mathf.Sin(0.5f * Mathf.PI * val);
			case Method.EaseInOut:
				return val - Mathf.Sin(2f * Mathf.PI * val) / (2f * Mathf.PI);
			case Method.BounceIn:
				return 1f - Bounce(1f - val);
			case Method.BounceOut:
				return Bounce(val);
		}
		return val;
	}

	// Bounce easing: parabolic arcs of shrinking height ending at 1.
	private static float Bounce(float t)
	{
		if (t < 1f / 2.75f)
			return 7.5625f * t * t;
		if (t < 2f / 2.75f)
		{
			t -= 1.5f / 2.75f;
			return 7.5625f * t * t + 0.75f;
		}
		if (t < 2.5f / 2.75f)
		{
			t -= 2.25f / 2.75f;
			return 7.5625f * t * t + 0.9375f;
		}
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}

	public void Play()
	{
		Play(true);
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	// A stopped tween starts over its delay; a running one just turns.
	public void Play(bool forward)
	{
		m_Sign = forward ? 1f : -1f;
		if (!enabled)
		{
			m_Started = false;
			enabled = true;
		}
	}

	public void ResetToBeginning()
	{
		m_Started = false;
		m_Factor = m_Sign < 0f ? 1f : 0f;
		Sample(m_Factor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public virtual void SetStartToCurrentValue() { }

	public virtual void SetEndToCurrentValue() { }

	// Gets (or adds) the tween of type T on go and starts it forward from the beginning.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
			comp = go.AddComponent<T>();
		comp.m_Started = false;
		comp.m_Factor = 0f;
		comp.m_Sign = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.enabled = true;
		return comp;
	}
}
