using UnityEngine;

/// <summary>
/// This holds the UI references for one row of the race results. It has no behaviour of its own.
/// </summary>
public class PlayerResultItem : MonoBehaviour
{
	public UILabel m_PlayerName;
	public UILabel m_PlayerTime;
	public UISprite m_CardUsed_01;
	public UISprite m_CardUsed_02;
	public UISprite m_CardUsed_03;
}
