using System;
using System.Collections.Generic;
using SimpleJson;

/// <summary>
/// Timed league whose players are ranked by medals gained; timing uses the server timestamp
/// adjusted by the device clock.
/// </summary>
public class League : BaseModel
{
	private LeaguePlayerCollection _Players;
	private DateTime _DeviceUTCTimeStamp = DateTime.MinValue;

	public League(IDictionary<string, object> leagueJSON) : base(leagueJSON)
	{
		if (leagueJSON.ContainsKey("sts"))
		{
			// Device time is captured only when the server sent a timestamp; otherwise
			// TimeRemaining falls back to raw device time.
			_DeviceUTCTimeStamp = DateTime.UtcNow;
		}
		// Reading OwnerRank builds the player collection, so "p" must be present at construction.
		PreviousOwnerRank = OwnerRank;
		Util.Log("device: " + _DeviceUTCTimeStamp.ToString());
		Util.Log("server: " + ServerTimeStamp.ToString());
		Util.Log("end: " + EndTimeStamp.ToString());
	}
	public string Id { get { return GetString("id"); } }
	public string OwnerUsername { get { return GetString("o"); } }
    public string Type { get { return GetString("t"); } }
    public DateTime StartTimeStamp { get { return Util.FromUnixTimestamp(GetLong("c")); } }
	public DateTime EndTimeStamp { get { return Util.FromUnixTimestamp(GetLong("e")); } }
    public bool HasExpired 
	{
		get { return GetBool("ex"); }
		private set { this.Set("ex", value); } // This should only be set this way if we delete a league or cancel it
	}
	public LeaguePlayerCollection Players
	{
		get 
		{
			if (_Players == null)
			{
				_Players = new LeaguePlayerCollection(this, (JsonArray)this["p"]);
			}
			return _Players; 
		}
	}
	public LeaguePlayer Owner
	{
		get
		{
			for(int i = 0; i < Players.Count; i++)
			{
				if (Players[i].IsOwner)
				{
					return Players[i];
				}
			}
			// With no owner entry the last player is used; an empty player list throws here.
			return Players[Players.Count - 1];
		}
	}
	public int OwnerRank { get { return Owner.Rank; } }
	private long _ServerUTCTimeStamp { get { return GetLong("sts"); } } // Server UTC timestamp when this league data record was generated
	public DateTime ServerTimeStamp { get { return Util.FromUnixTimestamp(_ServerUTCTimeStamp); } }
	public TimeSpan TimeRemaining
	{
		get 
		{
			TimeSpan retval = (EndTimeStamp - DateTime.UtcNow);
			if(DateTime.MinValue != _DeviceUTCTimeStamp)
			{	// Check to see how much time has passed since this model was created
				TimeSpan diffTime = ServerTimeStamp - _DeviceUTCTimeStamp; // Get UTC TimeSpan at the time of model creation
				// Example: server 10:00, device 09:58 at load gives +2 min, so end minus (device
				// now + 2 min).
				retval = EndTimeStamp - DateTime.UtcNow.Add(diffTime);
			}

			
			// If the time of this league has run out... then the league has expired and you need to either
			// compete in a league in order to join a new one or you've ended a league and you need a new one.
			if (retval.TotalSeconds <= 0)
			{
				// Reading this property flips the expired flag once time runs out; it is never
				// cleared here.
				HasExpired = true;
			}
		
			return retval;
		}
	}
    public string NextLeagueType { get { return GetString("nlt"); } }
    public bool IsLateLogin { get { return GetBool("ll"); } }

	public int PreviousOwnerRank { get; private set; }

	/// <summary>
	/// The usernames argument is ignored; ranks come only from re-sorting by medals.
	/// </summary>
	public int UpdatedMedalsAndGetRank(IEnumerable<string> usernamesByRank)
	{
		Players.Sort();
		return OwnerRank;
	}

	public void UpdateOwnerStats(PlayerStat stats)
	{
		// Rank is recorded before the update so callers can compare old and new positions.
		PreviousOwnerRank = OwnerRank;
		Owner.UpdateStats(stats);
		Players.Sort();
	}

	public void UpdateOwnerMedals(int totalMedals)
	{
		PreviousOwnerRank = OwnerRank;
		Owner.PlayerStat.Medals = totalMedals;
		Owner.UpdateCurrentMedals(totalMedals);
		Players.Sort();
	}

	public bool SetReminderFor(double minutesBeforeExpiration)
	{
		bool retVal = false;
		// Seconds until the reminder moment, e.g. 30 min left with a 10 min lead gives 1200.
		int secondsLeft = System.Convert.ToInt32(this.TimeRemaining.Subtract(TimeSpan.FromMinutes(minutesBeforeExpiration)).TotalSeconds);
		Util.Log("[League] Time for Reminder " + secondsLeft);
		// Only set a local notification if within the time constraints.
		if (secondsLeft > 0)
		{
			Util.Log("[League] CancelAllNotifications");
			Util.Log("[League] Setting League Reminder in seconds " + secondsLeft);
			retVal = true;
		}
		return retVal;
	}

	public override string ToString ()
	{
		return string.Format ("[League: OwnerUsername={0}, Type={1}, StartTimeStamp={2}, EndTimeStamp={3}, HasExpired={4}, Players={5}, Owner={6}, OwnerRank={7}, ServerTimeStamp={8}, TimeRemaining={9}, NextLeagueType={10}, IsLateLogin={11}]", OwnerUsername, Type, StartTimeStamp, EndTimeStamp, HasExpired, Players, Owner, OwnerRank, ServerTimeStamp, TimeRemaining, NextLeagueType, IsLateLogin);
	}

	public static League GetLeagueFromJSON(IDictionary<string, object> leagueJSON)
	{
		return (null == leagueJSON || 0 == leagueJSON.Count) ? null : new League(leagueJSON);
	}
	
}
