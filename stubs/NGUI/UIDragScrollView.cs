// Stand-in for NGUI's UIDragScrollView: passes presses on an item to its scroll view.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	void OnPress(bool pressed)
	{
		if (scrollView != null)
			scrollView.Press(pressed);
	}
}
