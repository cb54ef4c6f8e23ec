/*
 * Plain data for a coin pack: name, sprite, amount and price.
 */
using UnityEngine;

public class CoinItem
{
    public string Name;

    public string SpriteName;

    public int Amount;

    public float Price;
}
