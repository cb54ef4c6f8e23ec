using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the pending friendship and race requests shown to the player.
/// </summary>
public class RequestManager : MonoBehaviour
{
	private readonly List<Request> m_Requests = new List<Request>();

	public void RemoveRequestBySignature(string signature)
	{
		m_Requests.RemoveAll(r => r.Signature == signature);
	}

	public void RemoveRequestsBySenderAndType(string sender, string type)
	{
		m_Requests.RemoveAll(r => r.SenderUsername == sender && r.Type == type);
	}
}
