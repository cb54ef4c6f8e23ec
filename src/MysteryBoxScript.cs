/*
 * Passes a box-open event to the optional target as OnMysteryBoxOpen, which doesn't require a
 * receiver.
 */
using UnityEngine;

public class MysteryBoxScript : MonoBehaviour {

	public GameObject m_Target;
	// Use this for initialization
	void Start () {
	
	}
	
	private void OnBoxOpen() {
		if (m_Target != null) {
			m_Target.SendMessage("OnMysteryBoxOpen", SendMessageOptions.DontRequireReceiver);
		}
	}
}
