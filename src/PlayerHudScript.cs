using UnityEngine;

/// <summary>
/// The player's card on the home screen: name, level and trophies. Until Facebook is connected it
/// shows the Facebook badge that invites a tap (MainMenu wires the tap).
/// </summary>
public class PlayerHudScript : MonoBehaviour
{
	public UILabel m_PlayerName;
	public UILabel m_Level;
	public UILabel m_Trophies;
	public GameObject m_FacebookBadge;

	public void Refresh()
	{
		m_PlayerName.text = PlayerProfile.FullName;
		m_Level.text = PlayerProfile.Level.ToString();
		m_Trophies.text = PlayerProfile.Trophies.ToString();
		m_FacebookBadge.SetActive(!FacebookSDK.Instance.IsLoggedIn);
	}
}
