using UnityEngine;

/// <summary>
/// Small UI effects.
/// </summary>
public static class JuneFX
{
	private const float SLIDE_DURATION = 0.4f;
	private const float SLIDE_DISTANCE = 800f;

	/// <summary>
	/// Shows the object and slides it in from the left to where it stands, after the delay.
	/// </summary>
	public static void SlideAnimation(GameObject go, float delay)
	{
		if (go == null)
			return;
		go.SetActive(true);
		Vector3 target = go.transform.localPosition;
		TweenPosition tween = TweenPosition.Begin(go, SLIDE_DURATION, target);
		tween.from = target + new Vector3(-SLIDE_DISTANCE, 0f, 0f);
		tween.to = target;
		tween.delay = delay;
		tween.method = UITweener.Method.EaseOut;
		tween.ResetToBeginning();
		tween.PlayForward();
	}
}
