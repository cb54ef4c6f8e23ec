/*
 * Plain data for one card: its sprite, name and count.
 */
using UnityEngine;

public class CardItem : MonoBehaviour
{
    public string SpriteName;

    public string Name;

    public int Count;
}
