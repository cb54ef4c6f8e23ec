// Stand-in for NGUI's UIToggle: a checkbox with the widget shown when checked.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public UIWidget activeSprite;
}
