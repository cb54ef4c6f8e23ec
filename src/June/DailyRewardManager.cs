/*
 * Loads the daily reward items from the "DailyRewards" resource under the "rewards" key, sorted by
 * day. Claim progress is kept in LocalStorage as "dr_start", a Unix timestamp, and "dr_last", the
 * count of days claimed. IsRewardAvailable compares today with start plus claimed days,
 * CurrentReward picks the next day's item, and ClaimReward grants it and advances the counter.
 * After day MAX_DAYS the counter becomes NO_REWARDS_FLAG, which stops further rewards.
 */
using System;
using System.Collections.Generic;

namespace June
{
	public class DailyRewardManager : BaseConfig<DailyRewardManager, DailyRewardItem>
	{
		/// <summary>
		/// Seeds the tracker only when no start key exists yet, so existing progress is kept across
		/// runs.
		/// </summary>
		static DailyRewardManager()
		{
			if (!LocalStorage.Instance.HasKey("dr_start"))
				InitDailyRewardManager();
		}

		public DailyRewardManager()
		{

		}

		public override System.Func<IDictionary<string, object>, DailyRewardItem> ItemConverter
		{
			get
			{
				return (doc) => new DailyRewardItem(doc);
			}
		}

		public override string ResourceName
		{
			get
			{
				return "DailyRewards";
			}
		}
		
		public override string RootKey
		{
			get
			{
				return "rewards";
			}
		}

		public const int MAX_DAYS = 7;
		public const int NO_REWARDS_FLAG = -1;

		/// <summary>
		/// Saving does nothing here; claim progress lives only in the LocalStorage keys.
		/// </summary>
		public override void Save()
		{

		}

		protected override void PostLoad()
		{
			if (null != Items)
			{
				Items.Sort( Util.GetComparisonAscending<DailyRewardItem, int>( (dr) => dr.Day ) );
			}
		}

		private static void InitDailyRewardManager()
		{
			// The start is set to yesterday's midnight with 0 claimed, so start plus 0 days is one
			// day before today and day 1 is claimable at once.
			LocalStorage.Instance.SetInt("dr_start", (int) Util.ToUnixTimestamp(DateTime.Now.AddDays(-1).Date));
			LocalStorage.Instance.SetInt("dr_last", 0);
		}

		public static bool AllRewardsClaimed
		{
			get
			{
				return (LastClaimedDay == NO_REWARDS_FLAG);
			}
		}

		public static DateTime StartDate
		{
			get
			{
				return Util.FromUnixTimestamp(LocalStorage.Instance.GetIntOrDefault("dr_start"));
			}
		}

		public static int LastClaimedDay
		{
			get
			{
				return LocalStorage.Instance.GetIntOrDefault("dr_last");
			}
		}

		public static DailyRewardItem CurrentReward
		{
			get
			{
				if (IsRewardAvailable)
				{
					return Util.FirstOrDefault<DailyRewardItem>(Instance.Items, (i) => i.Day == (LastClaimedDay + 1));
				}
				return null;
			}
		}

		public static bool IsRewardAvailable
		{
			get
			{
				if (LastClaimedDay == NO_REWARDS_FLAG) return false;

				DateTime start = StartDate;
				DateTime lastptr = start.AddDays(LastClaimedDay).Date;
				// Worked example: with 2 days claimed, lastptr is start plus 2. If today is start
				// plus 3, diff is 1 and a reward is available. If today is start plus 2, diff is 0
				// and none is available. If today is start plus 5, diff is 3, which resets the
				// tracker so day 1 becomes available. Reading this property can therefore rewrite
				// storage.
				int diff = Convert.ToInt32((DateTime.Now.Date - lastptr.Date).TotalDays);
				if (diff > 1) { 
					// reset the tracker
					InitDailyRewardManager();
					diff = 1;
				}

				return (1 == diff);
			}
		}

		// Rewards are given on a new day, or next day
		// day difference since last removal = 1 day
		public static bool ClaimReward()
		{
			if (IsRewardAvailable && (null != CurrentReward))
			{
				string rewardId = CurrentReward.RewardId;
				int rewardQ = CurrentReward.RewardQuantity;
				string rewardType = CurrentReward.RewardType;
				if (!string.IsNullOrEmpty(rewardId))
				{
					if (rewardType == "coin")
					{
						GameElement coin = GameElementManager.GetGameElementById(rewardId);
						// A coin quantity of 1 means "use the coin element's Value"; any other
						// quantity is granted as-is.
						PlayerProfile.UpdateCoins( (rewardQ == 1) ? coin.Value : rewardQ );
					}
					else if (rewardType == "character")
					{
						PlayerProfile.AddCharacterToInventory (CharacterManager.GetCharacterById (rewardId));
					}
					else if (rewardType == "weapon")
					{
						PlayerProfile.AddWeaponToInventory (WeaponManager.GetWeaponById (rewardId));
					}
				}

				// Claiming day MAX_DAYS stores -1, which makes IsRewardAvailable false from then
				// on; earlier days just increment the count.
				if (CurrentReward.Day == MAX_DAYS) LocalStorage.Instance.SetInt("dr_last", NO_REWARDS_FLAG);
				else LocalStorage.Instance.Increment("dr_last");

				return true;
			}
			return false;
		}

		public override string ToString ()
		{
			string desc = "[DailtRewardManager] Items:" + ((null != Items) ? Items.Count : 0);
			if (null != Items)
			{
				desc += string.Join(Environment.NewLine, Items.ConvertAll<string>( (i) => i.ToString() ).ToArray() );
			}
			return desc;
		}
	}
}
