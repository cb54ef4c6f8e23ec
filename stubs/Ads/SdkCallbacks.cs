// Stand-in only: hands SDK callbacks to the game on the next frames of the player loop, as native SDKs do.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SdkStandIn
{
	internal class SdkCallbacks : MonoBehaviour
	{
		static SdkCallbacks m_Instance;
		static readonly Queue<Action> m_Queue = new Queue<Action>();

		// Runs the steps in order, one a frame, starting with the next frame.
		internal static void Post(params Action[] steps)
		{
			if (steps.Length == 0)
				return;
			if (m_Instance == null)
			{
				// A pump destroyed by an engine reset takes the old run's pending callbacks with it.
				if ((object)m_Instance != null)
					m_Queue.Clear();
				GameObject go = new GameObject("SdkCallbacks");
				UnityEngine.Object.DontDestroyOnLoad(go);
				m_Instance = go.AddComponent<SdkCallbacks>();
			}
			m_Queue.Enqueue(delegate {
				steps[0]();
				if (steps.Length > 1)
					Post(steps[1..]);
			});
		}

		void Update()
		{
			// What is posted while these run waits for the next frame.
			for (int n = m_Queue.Count; n > 0; n--)
				m_Queue.Dequeue()();
		}
	}
}
