/*
 * Holds a league's players and ranks them by medals gained. Reward slots are read once in the
 * server's original order. Sort then gives each position its rank and that slot's reward.
 */
using System;
using System.Collections.Generic;
using SimpleJson;

public class LeaguePlayerCollection : BaseCollectionSorted<LeaguePlayer>
{
	private List<KeyValuePair<string, int>> _Rewards;

	public LeaguePlayerCollection(League league, JsonArray players)
		: base(players, 
		       (p) =>{ return new LeaguePlayer(league, p); }, 
			null)
	{	// Extract rewards info in case the collection is sorted manually and not through accessing the _Items variable
		ExtractRewardInfo();
	}

	private void ExtractRewardInfo()
	{
		if (_Items != null)
		{
			_Rewards = Util.Select<LeaguePlayer, KeyValuePair<string, int>>(_Items, p => new KeyValuePair<string,int>(p.RewardType, p.RewardValue));
		}
	}

	public LeaguePlayer GetPlayerByUsername(string username)
	{
		foreach (LeaguePlayer p in _Items)
		{
			if (p.Username == username)
			{
				return p;
			}
		}
		return null;
	}

	public override void Sort()
	{
		if (null == _Rewards) { ExtractRewardInfo(); }
		// Orders by medals, with the owner first on ties, then by username.
		Array.Sort(_Items, LeaguePlayerSort);
		if (null != _Rewards)
		{
			for (int i = 0; i < _Items.Length; i++)
			{
				// Rewards belong to positions, not players. The player sorted first takes slot 0's
				// reward and rank 1, whoever first held it.
				_Items[i].UpdateRankAndRewards(i + 1, _Rewards[i].Key, _Rewards[i].Value);
			}
		}
	}
	
	public static int LeaguePlayerSort(LeaguePlayer p1, LeaguePlayer p2)
	{
		int result = p2.Medals.CompareTo(p1.Medals);
		if (result == 0)
		{
			if (p1.IsOwner && p2.IsOwner)
			{	// Probably just refreshing the current owner
				result = 0;
			}
			else if (p1.IsOwner)
			{
				result = -1;
			}
			else if (p2.IsOwner)
			{
				result = 1;
			}
			else
			{
				result = p1.Username.CompareTo(p2.Username);
			}
		}
		return result;
	}

	public override string ToString()
	{
		string output = "League Players\n";
		int i = 0;
		foreach (LeaguePlayer p in this)
		{
			// Numbering starts at 0, so the list does not match the 1-based ranks.
			output += string.Format("{0}. {1}\n", i++, p.ToString());
		}
		return output;
	}
}
