/*
 * Trigger volume that, when a collider tagged Player or Ghost enters, asks the in-game tutorial
 * handler, if one exists, to show the configured tutorial for that player.
 */
using UnityEngine;

public class TutorialStepTrigger : MonoBehaviour {
	public InGameTutorialType m_TutorialType;

	// Use this for initialization
	void Start () 
	{
	
	}

	void OnTriggerEnter(Collider incoming)
	{
		if (incoming.tag == "Player" || incoming.tag == "Ghost") 
		{
			PlayerController playerController = incoming.GetComponent<PlayerController>();
			if (null != InGameTutorialMessageHandler.Instance)
			{
				InGameTutorialMessageHandler.Instance.ShowTriggeredTutorial(m_TutorialType, playerController);
			}	
		}
	}
}
