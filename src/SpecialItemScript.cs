/*
 * Holds inspector references to a store item, its icon and its value label.
 */
using UnityEngine;

public class SpecialItemScript : MonoBehaviour
{
    public June.StoreItem m_Item;
    public UISprite m_ItemIcon;
    public UILabel m_Value;
  
}
