using UnityEngine;


/// <summary>
/// A Class represents the Neutralizer object of AI.
/// It just wraps up a player together with a power up type associated with it.
/// </summary>
public class NeutralizerObject {

	/// <summary>
	/// The player this entry is about, paired with the power type it relates to.
	/// </summary>
	public PlayerController m_Player;
	public PowerUpType m_PowerType;
}
