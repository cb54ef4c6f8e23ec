using UnityEngine;

/// <summary>
/// The rank label of a leaderboard row.
/// </summary>
public class LeaderboardRank : MonoBehaviour
{
	public UILabel Rank;
}
