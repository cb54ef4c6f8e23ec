// Stand-in for the Messenger script's helper MonoBehaviour: it survives level loads and, when a level has been
// loaded, clears the listeners of the messages that are not marked permanent.
using UnityEngine;

public class MessengerHelper : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void OnLevelWasLoaded(int level)
	{
		Messenger.Cleanup();
	}
}
