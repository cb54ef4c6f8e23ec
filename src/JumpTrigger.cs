/*
 * When a collider tagged Player enters this trigger, broadcasts ApplyJumperJump carrying the
 * configured force value.
 */
using UnityEngine;

public class JumpTrigger : MonoBehaviour 
{
	public float m_fForceFeedBack;
	// Use this for initialization
	void Start () 
	{
	
	}

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {
            Messenger.Broadcast("ApplyJumperJump", m_fForceFeedBack);
        }
    }
}
