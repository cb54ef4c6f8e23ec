/*
 * Inspector references that one store entry's visuals and its June.StoreItem.
 */
using UnityEngine;

public class StoreItemPrefab : MonoBehaviour
{
	public UILabel Amount;
	public UISprite AmountIcon;
	public UILabel Name;
	public UISprite Icon;
	public UILabel Price;
	public June.StoreItem Item;

	public GameObject ParticleEffect;
}
