using UnityEngine;

public class TrapJunction : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Registers on Start, so AIManager.instance must already exist by then.
        AIManager.instance.m_TrapJunction.Add(transform);
	}
}
