/*
 * On screens at most 480 pixels high and at most 166 dpi, Start turns off the effect on every
 * UILabel found at that moment.
 */
using UnityEngine;

public class Styles : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		if (Screen.height <= 480 && Screen.dpi <= 166)
		{
			UILabel[] allLabels = FindObjectsOfType<UILabel> ();
			
			foreach (var label in allLabels) 
			{
				label.effectStyle = UILabel.Effect.None;
			}
		}
	}
}
