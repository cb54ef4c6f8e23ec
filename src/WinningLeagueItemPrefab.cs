/*
 * Holds inspector references for one league standings row: rank, name, medals, reward, league
 * icon, background, player data and the m_YouIcon object.
 */
using UnityEngine;

public class WinningLeagueItemPrefab : MonoBehaviour
{
	public UILabel m_Rank;
	public UILabel m_PlayerName;
	public UILabel m_Medals;
	public UISprite m_RewardsIcon;
	public UILabel m_Rewards;

	public UISprite m_LeagueIcon;
	public UISprite m_BG;

	public LeaguePlayer m_LeaguePlayer;

	public GameObject m_YouIcon;
}
