using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Effects of the reward spinner.
/// </summary>
public static class GalsaRio
{
	private const float PULL_DURATION = 0.25f;

	/// <summary>
	/// Pulls the spinner's handle down (the handle turns, the ball drops and shrinks) and lets it
	/// spring back; each finished tween is then handed to its callback.
	/// </summary>
	public static IEnumerator AnimateSpinHandle(GameObject ball, GameObject handle, Action<TweenPosition> onPositionDone, Action<TweenScale> onScaleDone, Action<TweenRotation> onRotationDone)
	{
		Vector3 ballPosition = ball.transform.localPosition;
		Vector3 ballScale = ball.transform.localScale;
		TweenPosition position = TweenPosition.Begin(ball, PULL_DURATION, ballPosition + new Vector3(0f, -120f, 0f));
		position.from = ballPosition;
		TweenScale scale = TweenScale.Begin(ball, PULL_DURATION, ballScale * 0.8f);
		scale.from = ballScale;
		TweenRotation rotation = handle.AddComponent<TweenRotation>();
		rotation.from = Vector3.zero;
		rotation.to = new Vector3(60f, 0f, 0f);
		rotation.duration = PULL_DURATION;
		rotation.PlayForward();
		yield return new WaitForSeconds(PULL_DURATION);

		position.PlayReverse();
		scale.PlayReverse();
		rotation.PlayReverse();
		yield return new WaitForSeconds(PULL_DURATION);

		if (onPositionDone != null) onPositionDone(position);
		if (onScaleDone != null) onScaleDone(scale);
		if (onRotationDone != null) onRotationDone(rotation);
	}
}
