/*
 * Models a daily reward calendar record. Claim status and the seconds until the next claim come
 * from the server, and the remaining time is aged locally from the moment the model was built.
 * Calendar items are built lazily, sorted by day, and keep a reference to this record so each item
 * can judge whether it has been claimed. Local claims are mirrored by flipping CanClaimToday and
 * by advancing the claimed day and the countdown.
 */
using System;
using System.Collections.Generic;
using SimpleJson;

public class DailyReward : BaseModel
{
	DateTime _LocalTime;
	BaseCollectionSorted<DailyRewardItem> _Calendar;
    
	public DailyReward (IDictionary<string, object> doc) : base (doc)
	{
		// The construction time anchors TimeLeftToClaim. Using UTC keeps it unaffected by local
		// time zone or daylight saving changes.
		_LocalTime = DateTime.UtcNow;
	}

	public int LastClaimedDay
	{
		get
		{
			return GetInt ("lc");
		}
		private set
		{
			Set ("lc", value);
		}
	}

	public bool CanClaimToday
	{
		get
		{
			return GetBool ("cc");
		}
		private set
		{
			Set ("cc", value);
		}
	}

	public int TimeLeftFromServer
	{
		get
		{
			return GetInt ("tl");
		}
		private set
		{
			Set ("tl", value);
		}
	}

	public TimeSpan TimeLeftToClaim
	{
		get
		{
			// Seconds since construction are subtracted from the server figure. A server value of
			// 3600 read 600 seconds later gives 3000, and the result goes negative once the
			// deadline passes.
			int delta = Convert.ToInt32 ((DateTime.UtcNow - _LocalTime).TotalSeconds);
			return TimeSpan.FromSeconds (TimeLeftFromServer - delta);
		}
	}

	public BaseCollectionSorted<DailyRewardItem> Calendar
	{
		get
		{
			if(_Calendar == null)
			{
				// Built once from the "cal" array and sorted ascending by Day. Later changes to
				// the record do not rebuild it.
				_Calendar 	= new BaseCollectionSorted<DailyRewardItem> (Get<JsonArray> ("cal"), 
				                                                			doc => new DailyRewardItem (this, doc), 
				                                                            Util.GetComparisonAscending<DailyRewardItem, int>(d=>d.Day));
			}
			return _Calendar;
		}
	}

	public DailyRewardItem CurrentReward
	{
		get
		{
			DailyRewardItem currentReward = null;
			// The next reward is taken by position, not by Day value. With LastClaimedDay 3 it is
			// the fifth sorted item, which needs at least five items; otherwise the result is
			// null.
			if(CanClaimToday && Calendar != null && Calendar.Count > (LastClaimedDay + 1))
			{
				currentReward = Calendar [LastClaimedDay + 1];
			}
			return currentReward;
		}
	}

	public void UpdateCanClaimTodayStatus(bool status)
	{
		CanClaimToday = status;
	}

	public void IncrementLastClaimedDayAndTime()
	{
		LastClaimedDay ++;
		// Day 20 wraps to 0, so the count cycles from 0 to 19.
		if(LastClaimedDay == 20)
		{
			LastClaimedDay = 0;
		}
		// Adds one day of seconds to the countdown. The local age in TimeLeftToClaim still counts
		// from construction.
		TimeLeftFromServer += 86400;
	}

	public override string ToString ()
	{
		return string.Format ("[DailyReward: LastClaimedDay={0}, CanClaimToday={1}, TimeLeftFromServer={2}, TimeLeftToClaim={3}, CurrentReward={4}, Calendar={5}]", LastClaimedDay, CanClaimToday, TimeLeftFromServer, TimeLeftToClaim, CurrentReward, Calendar);
	}
}

public class DailyRewardItem : BaseModel
{
	DailyReward _Parent;
	public DailyRewardItem (DailyReward parent, IDictionary<string, object> doc) : base (doc)
	{
		_Parent = parent;
	}

	public int Day
	{
		get
		{
			return GetInt ("day");
		}
	}

	public bool IsClaimed
	{
		get
		{
			bool claimed = false;
			// An item counts as claimed when the parent's last claimed day is at or past its Day.
			// An item without a parent reads as unclaimed.
			if(_Parent != null && _Parent.LastClaimedDay >= Day)
			{
				claimed = true;
			}
			return claimed;
		}
	}

	public string SmallIcon
	{
		get
		{
			return GetString ("ic");
		}
	}

	public string LargeIcon
	{
		get
		{
			return GetString ("im");
		}
	}

	public string Description
	{
		get
		{
			return GetString ("ds");
		}
	}

	public string Type
	{
		get
		{
			return GetString ("tp");
		}
	}

	public override string ToString ()
	{
		return string.Format ("[DailyRewardItem: Day={0}, IsClaimed={1}, SmallIcon={2}, LargeIcon={3}, Description={4}, Type={5}]", Day, IsClaimed, SmallIcon, LargeIcon, Description, Type);
	}
}
