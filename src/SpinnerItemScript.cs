/*
 * Holds a spinner tile's sprites, label, price icon and item text, plus whether it is the final
 * tile and a link to the previous tile.
 */
using UnityEngine;

public class SpinnerItemScript : MonoBehaviour
{
    public UISprite m_ItemSprite;
    public UILabel m_ItemLabel;
    public GameObject m_ItemPriceIcon;

    public bool m_IsFinalTile;
    public GameObject m_PreviousObject;

    public string m_ItemType;
    public string m_ItemName;
    public string m_ItemDescription;

    public UISprite m_ItemBG;
    public UISprite m_ItemPriceBG;
}
