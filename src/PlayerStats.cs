/// <summary>
/// Totals of the last race for the results screens, kept in GameManager.m_PlayerStats.
/// </summary>
public class PlayerStats
{
	public int m_iCoinsEarned;
	public int m_iMedalsEarned;
	public int m_iTotalCoins;
	public int m_iTotalPointsScored;
	public int m_iTrophiesEarned;
	public int m_iXPEarned;
}
