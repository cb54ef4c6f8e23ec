using UnityEngine;
public class PlatformCheckPoint : MonoBehaviour {

    public bool m_SkipCheckPoint;
	public bool m_DoubleJump;
	public float m_DoubleJumpInterval;

	// Use this for initialization
	void Start () {
	}
}
