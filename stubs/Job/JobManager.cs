// Stand-in for the job script's hidden runner: a MonoBehaviour on its own GameObject, kept across level loads,
// that runs the jobs' coroutines on the player loop and can kill them all.
using System.Collections.Generic;
using UnityEngine;

public class JobManager : MonoBehaviour
{
	private static JobManager _Instance;
	private static readonly List<Job> _Jobs = new List<Job>();

	public static bool Exists
	{
		get { return _Instance != null; }
	}

	public static JobManager Instance
	{
		get
		{
			if (_Instance == null)
			{
				GameObject go = new GameObject("JobManager");
				DontDestroyOnLoad(go);
				_Instance = go.AddComponent<JobManager>();
			}
			return _Instance;
		}
	}

	internal static void Register(Job job)
	{
		_Jobs.Add(job);
	}

	internal static void Unregister(Job job)
	{
		_Jobs.Remove(job);
	}

	public static void KillAllJobs()
	{
		foreach (Job job in _Jobs.ToArray())
			job.Kill();
	}
}
