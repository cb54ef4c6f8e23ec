// Stand-in for NGUI's UIInput: a text field holding its value and focus.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string value = "";
	public bool isSelected;
}
