using UnityEngine;

/// <summary>
/// Serializable so Unity shows and saves the entries as plain data in the inspector; the class has
/// no behaviour of its own.
/// </summary>
[System.Serializable]
public class PlayerNames {

	/// <summary>
	/// The player identifier.
	/// This is the player id, other players will recieve this for respective player.
	/// </summary>
	public int m_PlayerId;

	/// <summary>
	/// Name of the player.
	/// </summary>
	public string m_sPlayerName;

	/// <summary>
	/// A bool for free race/bot.
	/// Tells whether the name has aleady been taken or not
	/// </summary>
	public bool m_bTaken; 

	/// <summary>
	/// Atlas of Associated player icon.
	/// </summary>
	public UIAtlas m_AssociatedAtlas;

	/// <summary>
	/// A bool.
	/// Free Race Only, for bots.
	/// Tells whether this name is locked or open for Bot.
	/// </summary>
	public bool m_bPlayerLocked;

}
