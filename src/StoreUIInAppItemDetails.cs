/*
 * Holds one gem row's item and labels; the store scene reads m_StoreItem on tap.
 */
using June;
using UnityEngine;

public class StoreUIInAppItemDetails : MonoBehaviour
{
	public StoreItem m_StoreItem;

	public UILabel m_HeaderLabel;

	public UISprite m_ItemIconSprite;

	public UILabel m_QuantityLabel;

	public UILabel m_PriceLabel;
}
