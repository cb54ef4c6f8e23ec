/*
 * Holds one spinner tile's sprite, glow, wrap-around predecessor and final-tile flag.
 */
using UnityEngine;

public class RewardSpinnerItem : MonoBehaviour
{
	public UISprite m_ItemSprite;
	public GameObject m_Glow;

	public GameObject m_PreviousObject;
	public bool m_IsFinalTile;
}
