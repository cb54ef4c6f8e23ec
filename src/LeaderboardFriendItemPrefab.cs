using UnityEngine;

/// <summary>
/// This holds the UI references and the player of one friends-leaderboard row. It has no behaviour
/// of its own.
/// </summary>
public class LeaderboardFriendItemPrefab : MonoBehaviour
{
	public UILabel Rank;
	public UILabel Name;
	public UILabel Trophies;
	public UISprite BG;
	public UISprite LeagueIcon;
	public PlayerStat PlayerStats;
	public GameObject m_SelectedIcon;
	public UISprite m_YouIcon;
}
