/*
 * Holds inspector-assigned labels and sprites for one league row: rank, name, medals, rewards and
 * icons, with no logic.
 */
using UnityEngine;

public class LeagueItemPrefab : MonoBehaviour {

    public UILabel m_Rank;
    public UILabel m_PlayerName;
    public UILabel m_Medals;
    public UILabel m_Rewards;
    public UISprite m_BG;
    public UISprite m_LeagueIcon;
    public UISprite m_RewardIcon;
    public UISprite m_YouIcon;
    public GameObject m_SelectedIcon;
}
