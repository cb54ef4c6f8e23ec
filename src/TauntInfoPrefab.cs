/*
 * Holds inspector references for one taunt row: its data, its label and its checked marker.
 */
using UnityEngine;

public class TauntInfoPrefab : MonoBehaviour {
	public TauntInfo Taunt;
	public UILabel TauntLabel;
	public GameObject Checked;
}
