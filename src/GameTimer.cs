using UnityEngine;
using System;

/// <summary>
/// Game timer class that manages the Player's game progress and time
/// </summary>
public class GameTimer : MonoBehaviour 
{
	/// <summary>
	/// The amount of seconds since the class was awoken
	/// </summary>
	float m_fStartTime;
	/// <summary>
	/// The value that counts the second for math
	/// </summary>
	float m_fRestSeconds;
	/// <summary>
	/// Set to true once the timer has been started
	/// </summary>
	bool m_bStartCountDown = false;
	/// <summary>
	/// The count down seconds.
	/// </summary>
	float countDownSeconds;
	/// <summary>
	/// my instance of the game timer class
	/// </summary>
	public static GameTimer instance;
	/// <summary>
	/// The decimal value of the time.
	/// </summary>
	public float m_fDecimalValue;
	/// <summary>
	/// The player current time.
	/// </summary>
	public float m_fPlayerTime;
	/// <summary>
	/// The first counter value.
	/// </summary>
	int n = 2;
	/// <summary>
	/// The second counter value.
	/// </summary>
	int m = 3;
	/// <summary>
	/// The m_s current time string.
	/// </summary>
	string m_sCurrentTimeString = "00:00";


	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() 
	{
        // Race time is measured from this moment, so any time spent before StartTimer fires is
        // subtracted later through countDownSeconds.
        m_fStartTime = Time.time;
		instance = this;
        m_fPlayerTime = 0;

        //listener for after the game has begun.
        Messenger.AddListener<GameObject>("StartTimer", StartTimer);
	}

	/// <summary>
	/// Fixeds the update.
	/// </summary>
	void FixedUpdate()
	{
		if (m_bStartCountDown == true)
		{
			// Elapsed time since Awake minus the time elapsed at StartTimer gives race seconds.
			// For example, Awake at 2.0, StartTimer at 5.0 and now 12.5 gives 12.5 - 2.0 - 3.0 =
			// 7.5.
			float t = Time.time - m_fStartTime;
			m_fRestSeconds = t - countDownSeconds;
		}
	}

	/// <summary>
	/// Gets the current time string.
	/// </summary>
	/// <returns>The current time string.</returns>
	public string GetCurrentTimeString()
	{
		return string.Format ("{0:0.00}", Math.Round(m_fRestSeconds, 2)); //2 decimal places
	}

	/// <summary>
	/// Gets the player time.
	/// </summary>
	/// <returns>The player time.</returns>
	public float GetPlayerTime()
	{
		// Zero means no snapshot has been taken yet, so the first call freezes the current race
		// time and later calls return that same value.
		if (m_fPlayerTime == 0)
		{
			m_fPlayerTime = m_fRestSeconds; 
		}
		return m_fPlayerTime;
	}

	/// <summary>
	/// Gets the current race time.
	/// </summary>
	/// <returns>The current race time.</returns>
	public float GetCurrentRaceTime()
	{
		return m_fRestSeconds;
	}

	/// <summary>
	/// Starts the timer.
	/// </summary>
	/// <param name="go">Go.</param>
	public void StartTimer(GameObject go) 
	{ 
		m_bStartCountDown = true;
		// Until StartTimer runs, m_fRestSeconds stays at zero because FixedUpdate skips the
		// calculation.
		countDownSeconds = Time.time - m_fStartTime; 
	}

	/// <summary>
	/// Takes the player time snap shot.
	/// </summary>
	public void TakePlayeTimeSnapShot()
	{
		m_fPlayerTime = m_fRestSeconds;
	}

	/// <summary>
	/// Gets the player time string.
	/// </summary>
	/// <returns>The player time string.</returns>
	public string GetPlayerTimeString()
	{
		// Unlike GetCurrentTimeString, this uses no fixed format, so 7.5 prints as "7.5" rather
		// than "7.50".
		return string.Format("{0}", Math.Round(m_fPlayerTime, 2));
	}

	/// <summary>
	/// Adds to race time.
	/// </summary>
	/// <param name="seconds">Seconds.</param>
	public void AddToRaceTime(double seconds)
	{
		// Moving the start time back makes every later reading larger by this amount, for example
		// a penalty of 2 turns 7.5 into 9.5. A negative value reduces the time instead.
		m_fStartTime -= (float)seconds;
	}
}
