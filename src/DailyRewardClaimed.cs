/*
 * Wraps a list of claimed rewards and, at construction, totals the quantity claimed for each
 * reward type.
 */
using System.Collections.Generic;
using SimpleJson;

public class DailyRewardClaimed : BaseCollection<DailyRewardClaimedItem> 
{
	Dictionary<string, int> _Rewards;
	public DailyRewardClaimed (JsonArray items) : base (items, doc => new DailyRewardClaimedItem (doc))
	{
		CalculateUniqueRewardTypes ();
	}

	Dictionary<string, int> Rewards
	{
		get
		{
			return _Rewards;
		}
	}

	/// <summary>
	/// Quantities for a repeated type are summed, so two items of one type with quantities 5 and 3
	/// give 8. The totals are computed once and not refreshed.
	/// </summary>
	void CalculateUniqueRewardTypes()
	{
		_Rewards = new Dictionary <string, int>();
		foreach(var item in _Items)
		{
			if(!_Rewards.ContainsKey(item.RewardType))
			{
				_Rewards.Add(item.RewardType, 0);
			}
			_Rewards[item.RewardType] += item.Quantity;
		}
	}
}

public class DailyRewardClaimedItem : RewardItem
{
	public DailyRewardClaimedItem (IDictionary<string, object> doc) : base (doc)
	{
	}

	public override string ToString ()
	{
		return string.Format ("[DailyRewardClaimedItem: RewardType={0}, GameElementId={1}, Quantity={2}]", RewardType, GameElementId, Quantity);
	}
}
