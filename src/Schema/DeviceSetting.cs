namespace Schema
{
	/// <summary>
	/// Keys of a device setting ({"k": key, "v": value}) and the setting keys the server sends.
	/// </summary>
	public class DeviceSetting
	{
		public const string Key = "k";
		public const string Value = "v";

		public class SettingKeys
		{
			public const string MatchMakingStatus = "mm_status";
			public const string MatchMakingRangeMin = "mm_range_min";
			public const string MatchMakingRangeMax = "mm_range_max";
			public const string MatchMakingLevel = "mm_level";
			public const string BotsWaitTime = "bots_wait_time";
			public const string GameElementVersion = "ge_version";
			public const string PlayerLevelVersion = "pl_version";
			public const string AdColonyAppId = "adcolony_app_id";
			public const string AdColonyZoneId = "adcolony_zone_id";
			public const string DefaultCharacterTrialTime = "trial_time";
		}
	}
}
