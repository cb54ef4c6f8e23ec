/*
 * Holds inspector references for one taunt pack entry: button sprite, name label and pack data.
 */
using UnityEngine;

public class TauntPackItemPrefab : MonoBehaviour {
	public UISprite Button;
	public UILabel Name;
	public TauntPackInfo TauntPack;
}
