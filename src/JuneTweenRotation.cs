/*
 * Works only in edit mode: the two checkboxes act as one-shot buttons that copy the current local
 * euler angles into the required TweenRotation's from or to value, then clear themselves.
 */
using UnityEngine;


[ExecuteInEditMode]
[RequireComponent (typeof(TweenRotation))]
public class JuneTweenRotation : MonoBehaviour {

	public bool m_bStartRotation;
	public bool m_bEndRotation;

	void Start () {

	}

	void Update () {

		if (Application.isPlaying == false) {

			if (GetComponent<TweenRotation> () != null) {
				TweenRotation TweenRota = GetComponent<TweenRotation> ();

				if (m_bStartRotation == true) {
					TweenRota.from = transform.localEulerAngles;
					m_bStartRotation = false;

				}

				if (m_bEndRotation == true) {
					TweenRota.to = transform.localEulerAngles;
					m_bEndRotation = false;
				
				}


			}

		}

	}
}
