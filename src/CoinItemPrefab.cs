/*
 * Holds the icon, labels and particle effect for a coin pack entry.
 */
using UnityEngine;

public class CoinItemPrefab : MonoBehaviour
{
    public UISprite Icon;

    public UILabel Name;

    public UILabel Amount;

    public UILabel Price;

    public GameObject ParticleEffect;
}
