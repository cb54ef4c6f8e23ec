// Stands in for the Google Analytics for Unity plug-in (GoogleAnalyticsV4): keeps the hits it was given in memory.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	static GoogleAnalyticsV4 m_Instance;

	// The plug-in's object is part of the first scene and kept across scenes.
	public static GoogleAnalyticsV4 instance
	{
		get
		{
			if (m_Instance == null)
			{
				GameObject go = new GameObject("GAv4");
				DontDestroyOnLoad(go);
				m_Instance = go.AddComponent<GoogleAnalyticsV4>();
			}
			return m_Instance;
		}
	}

	// Stand-in only: the hits logged so far ("screenview <name>", "event <category>/<action>/<label>/<value>", "session start", "session end"), and the session state.
	public readonly List<string> Hits = new List<string>();
	public bool IsSessionStarted { get; private set; }

	public void LogScreen(string title)
	{
		Hits.Add("screenview " + title);
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Hits.Add("event " + eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value);
	}

	public void StartSession()
	{
		IsSessionStarted = true;
		Hits.Add("session start");
	}

	public void StopSession()
	{
		IsSessionStarted = false;
		Hits.Add("session end");
	}
}
