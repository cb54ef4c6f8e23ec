/*
 * Works only in edit mode: inspector checkboxes act as one-shot buttons that copy the object's
 * local position, local euler angles or scaled local scale into the from/to values of
 * TweenPosition, TweenRotation and TweenScale, adding any missing tween component first. Each flag
 * clears itself after it fires, so one tick causes one capture. Capturing an end value snaps the
 * object back to its start value so editing resumes from there. The switch flags toggle the object
 * between start and end, and all three tween kinds share one turn counter.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class JuneTweenEdit : MonoBehaviour {



	public bool m_bTranslate;
	public bool m_bRotate;
	public bool m_bScale;

	public bool m_bStartPostion;
	public bool m_bEndPosition;


	public bool m_bStartRotation;
	public bool m_bEndRotation;


	public bool m_bStartScale;
	public bool m_bEndScale;

	public bool m_bSwitchToAndFro_Position;
	public bool m_bSwitchToAndFro_Rotation;
	public bool m_bSwitchToAndFro_Scale;

	public float m_fEndScaleFactor;
	public float m_fStartScaleFactor;

	/// <summary>
	/// Shared by the position, rotation and scale toggles: a position toggle that shows "from" sets
	/// it to 1, so a later rotation toggle shows "to".
	/// </summary>
	int m_iTurn = 0;

	TweenPosition m_Pos;
	TweenRotation m_Rot;
	TweenScale m_Sca;

	void Update ()
	{
		// Skipped in play mode, so running tweens are never overwritten.
		if (Application.isPlaying == false) {
			
			if (m_bTranslate == true) {

				if (GetComponent<TweenPosition> () == null) {
					gameObject.AddComponent<TweenPosition> ();
				}

				m_Pos = GetComponent<TweenPosition> ();

				if (m_bStartPostion == true) {
					GetComponent<TweenPosition> ().from = transform.localPosition;
					m_bStartPostion = false;

				}

				if (m_bEndPosition == true) {
					GetComponent<TweenPosition> ().to = transform.localPosition;
					m_bEndPosition = false;

					gameObject.transform.localPosition = m_Pos.from;
				}




				if (m_bSwitchToAndFro_Position) {

					if (m_iTurn == 0) {
						transform.localPosition = GetComponent<TweenPosition> ().from;
						m_iTurn = 1;
					} else {
						transform.localPosition = GetComponent<TweenPosition> ().to;
						m_iTurn = 0;

					}
					m_bSwitchToAndFro_Position = false;
				}
			}

			if (m_bRotate == true) {

				if (GetComponent<TweenRotation> () == null) {
					gameObject.AddComponent<TweenRotation> ();
				}

				m_Rot = GetComponent<TweenRotation> ();

				if (m_bStartRotation == true) {
					m_Rot.from = transform.localEulerAngles;
					m_bStartRotation = false;

				}

				if (m_bEndRotation == true) {
					m_Rot.to = transform.localEulerAngles;
					m_bEndRotation = false;

					gameObject.transform.localEulerAngles = m_Rot.from;
				}


				if (m_bSwitchToAndFro_Rotation) {

					if (m_iTurn == 0) {
						transform.localEulerAngles = m_Rot.from;
						m_iTurn = 1;
					} else {
						transform.localEulerAngles = m_Rot.to;
						m_iTurn = 0;

					}
					m_bSwitchToAndFro_Rotation = false;
				}
			}



			if (m_bScale == true) {

				if (GetComponent<TweenScale> () == null) {
					gameObject.AddComponent<TweenScale> ();
				}

				m_Sca = GetComponent<TweenScale> ();

				if (m_bStartScale == true) {
					// The start scale is the current scale times the factor, applied at once. For
					// example, scale (2,2,2) with factor 0.5 stores and shows (1,1,1). A factor
					// left at 0 stores a zero scale.
					m_Sca.from = transform.localScale * m_fStartScaleFactor;
					gameObject.transform.localScale = m_Sca.from;
					m_bStartScale = false;

				}

				if (m_bEndScale == true) {
					m_Sca.to = transform.localScale * m_fEndScaleFactor;
					m_bEndScale = false;

					// This resets to the start scale, not the unscaled end value, matching the
					// position and rotation end captures.
					gameObject.transform.localScale = m_Sca.from;
				}


				if (m_bSwitchToAndFro_Scale) {

					if (m_iTurn == 0) {
						transform.localScale = GetComponent<TweenScale> ().from;
						m_iTurn = 1;
					} else {
						transform.localScale = GetComponent<TweenScale> ().to;
						m_iTurn = 0;

					}
					m_bSwitchToAndFro_Scale = false;
				}
			}


		}

	}
}
