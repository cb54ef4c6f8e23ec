// Stand-in for the community coroutine-job script (a PascalCase port of prime31's JobManager): a Job runs an
// IEnumerator as a coroutine on the player loop through the hidden JobManager MonoBehaviour, then its child jobs
// in the order they were added, and raises OnJobComplete(wasKilled) once at the end. Kill stops it at once.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Job
{
	public event Action<bool> OnJobComplete;

	private IEnumerator m_Coroutine;
	private IEnumerator m_Routine;
	private Queue<Job> m_ChildJobs;
	private bool m_Running;
	private bool m_Paused;
	private bool m_Finished;

	public bool Running { get { return m_Running; } }
	public bool Paused { get { return m_Paused; } }

	public Job(IEnumerator coroutine) : this(coroutine, true)
	{
	}

	public Job(IEnumerator coroutine, bool shouldStart)
	{
		m_Coroutine = coroutine;
		if (shouldStart)
			Start();
	}

	public static Job Create(IEnumerator coroutine)
	{
		return new Job(coroutine, true);
	}

	public static Job Create(IEnumerator coroutine, bool shouldStart)
	{
		return new Job(coroutine, shouldStart);
	}

	public Job CreateAndAddChildJob(IEnumerator coroutine)
	{
		Job child = new Job(coroutine, false);
		if (m_ChildJobs == null)
			m_ChildJobs = new Queue<Job>();
		m_ChildJobs.Enqueue(child);
		return child;
	}

	public void Start()
	{
		if (m_Running || m_Finished)
			return;
		m_Running = true;
		m_Routine = DoWork();
		JobManager.Register(this);
		JobManager.Instance.StartCoroutine(m_Routine);
	}

	public void Pause()
	{
		m_Paused = true;
	}

	public void Unpause()
	{
		m_Paused = false;
	}

	/// <summary>
	/// Stops the job now; OnJobComplete gets true. Does nothing once the job has finished.
	/// </summary>
	public void Kill()
	{
		if (!m_Running)
			return;
		if (m_Routine != null && JobManager.Exists)
			JobManager.Instance.StopCoroutine(m_Routine);
		Complete(true);
	}

	/// <summary>
	/// Kills the job after the given seconds unless it has finished by then.
	/// </summary>
	public void Kill(float delayInSeconds)
	{
		JobManager.Instance.StartCoroutine(KillAfter(delayInSeconds));
	}

	private IEnumerator KillAfter(float delayInSeconds)
	{
		yield return new WaitForSeconds(delayInSeconds);
		Kill();
	}

	private IEnumerator DoWork()
	{
		// Starts on the next frame, as a job made now may still get handlers and children.
		yield return null;
		while (m_Running)
		{
			if (m_Paused)
			{
				yield return null;
			}
			else if (m_Coroutine.MoveNext())
			{
				yield return m_Coroutine.Current;
			}
			else if (m_ChildJobs != null && m_ChildJobs.Count > 0)
			{
				m_Coroutine = m_ChildJobs.Dequeue().m_Coroutine;
			}
			else
			{
				break;
			}
		}
		if (m_Running)
			Complete(false);
	}

	private void Complete(bool wasKilled)
	{
		m_Running = false;
		m_Paused = false;
		m_Finished = true;
		JobManager.Unregister(this);
		if (OnJobComplete != null)
			OnJobComplete(wasKilled);
	}
}
