/*
 * Holds the icon, count label and count container for a card entry.
 */
using UnityEngine;

public class CardItemPrefab : MonoBehaviour
{
    public UISprite Icon;

    public UILabel Count;

    public GameObject CountObject;
}
