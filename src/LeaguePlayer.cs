using System.Collections.Generic;

/// <summary>
/// A player in a league; medals count only those gained since the league started.
/// </summary>
public class LeaguePlayer : BaseModel
{
	private PlayerStat _PlayerStat;
	
	public LeaguePlayer(League league, IDictionary<string,object> leaguePlayer) : base(leaguePlayer)
	{
		this.League = league;
	}

    public League League { get; private set; }
    public string Username { get { return GetString("u"); } }
	/// <summary>
	/// Owner is matched by username against the league owner; no league means not owner.
	/// </summary>
	public bool IsOwner { get { return null != League ? League.OwnerUsername == Username : false; } }
    public int StartingMedals { get { return GetInt("s"); }  // Medals at the start of the league
	}
    public int CurrentMedals { 	// The current amount of medals this player has in the league
		get { return GetInt("t"); }	
		private set { this.Set("t", value); }
	}
	// The player stats for this player participating in the league. We need authenticity that the player did infact not cheat
	// Player stats will be requested when you click on a player in the league... till then we'll show a placeholder
	public PlayerStat PlayerStat
	{
		get
		{
			// Built once from "p" if present, otherwise a default PlayerStat stands in until real
			// stats arrive.
			if (null == _PlayerStat && _Record.ContainsKey("p"))
			{
				_PlayerStat = new PlayerStat(_Record["p"] as IDictionary<string,object>);
			}
			if (null == _PlayerStat) { _PlayerStat = new PlayerStat(); }
			return _PlayerStat;
		}
	}
	public int Medals
	{
		// Example: started with 40, now 55, gives 15 medals in this league.
		get { return CurrentMedals - StartingMedals; }
	}
    public int Rank { get { return GetInt("pos"); } }
    public string RewardType { get { return GetString("rt"); } }
    public int RewardValue { get { return GetInt("rv"); } }

	public void UpdateStats(PlayerStat stats)
	{
		// Sets the running total, not the league gain; Medals subtracts StartingMedals from it.
		CurrentMedals = stats.Medals;
		_PlayerStat = stats;
	}

	public void UpdateCurrentMedals(int totalMedals)
	{
		CurrentMedals = totalMedals;
	}

	public void UpdateRankAndRewards(int rank, string rewardType, int rewardValue)
	{
		Set("pos", rank);
		Set("rt", rewardType);
		Set("rv", rewardValue);
	}

	public override string ToString()
	{
		return string.Format("[LeaguePlayer: Username={0}, IsOwner={1}, StartingMedals={2}, CurrentMedals={3}, Medals={4}, Rank={5}, RewardType={6}, RewardValue={7}]",  Username, IsOwner, StartingMedals, CurrentMedals, Medals, Rank, RewardType, RewardValue);
	}
}
