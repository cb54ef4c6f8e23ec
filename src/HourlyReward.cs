using System;
using System.Collections.Generic;

/// <summary>
/// Hourly reward that measures time since the last claim against server time, corrected by the
/// device clock offset taken at construction.
/// </summary>
public class HourlyReward: BaseModel
{
	private const double TIME_TO_CLAIM_IN_HOURS = 1.0;
	private static readonly TimeSpan ONE_HOUR = new TimeSpan(1,0,0);
	private DateTime _LocalTime = DateTime.MinValue;
	private TimeSpan _UtcDiff = TimeSpan.MinValue;

	public HourlyReward(IDictionary<string,object> doc) : base(doc)
	{
		_LocalTime = DateTime.UtcNow;
		// Offset between server and device clock at load, e.g. server 12:00:10 and device 12:00:00
		// gives +10 s.
		_UtcDiff = ServerTime - _LocalTime;
	}

	public string CurrencyType
	{
		get { return GetString("cu"); }
	}

	public int CurrencyValue
	{
		get { return GetInt("val"); }
	}

	public long ServerTimeStamp
	{
		get { return GetLong("sts"); }
	}

	public DateTime ServerTime
	{
		get { return Util.FromUnixTimestamp(ServerTimeStamp); }
	}

	public TimeSpan TimeSinceLastClaimed
	{
		get {
			// MinValue signals that no player is loaded; CanClaim is then false since its hours
			// are hugely negative.
			TimeSpan ret = TimeSpan.MinValue;
			if(NinjumpAPI.Player != null && DateTime.MinValue != _LocalTime)
			{	// Get the current server time according to the device... How much time has passed since the player claimed
				// Device now plus the saved offset approximates the current server time.
				ret = (DateTime.UtcNow.Add(_UtcDiff)) - (NinjumpAPI.Player.LastClaimed);
			}
			return ret;
		}
	}

	public TimeSpan TimeRemainingToClaim
	{
		// With no player the elapsed time is TimeSpan.MinValue, so the full hour is reported.
		get {
			TimeSpan since = TimeSinceLastClaimed;
			if(since == TimeSpan.MinValue)
				return ONE_HOUR;
			return ONE_HOUR - since;
		}
	}

	public bool CanClaim
	{	// Use hours for calculation... seems to be more reliable than TimeRemainingToClaim TimeSpan
		get { return(TimeSinceLastClaimed.TotalHours >= TIME_TO_CLAIM_IN_HOURS); }
	}
}
