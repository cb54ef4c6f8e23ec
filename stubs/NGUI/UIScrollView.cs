// Stand-in for NGUI's UIScrollView with the maker's juneOnDragFinished: moves its content and reports the end of a drag.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public OnDragNotification onDragFinished;
	// The maker's addition to NGUI: called with onDragFinished.
	public OnDragNotification juneOnDragFinished;

	private bool m_Dragging;

	public UIPanel panel
	{
		get { return GetComponent<UIPanel>(); }
	}

	public bool isDragging
	{
		get { return m_Dragging; }
	}

	// Moves the content; the clipping offset follows so the visible area stays put.
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition = transform.localPosition + relative;
		UIPanel p = panel;
		if (p != null)
			p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
	}

	// Touch down/up on the view (forwarded by UIDragScrollView); letting go ends the drag.
	public void Press(bool pressed)
	{
		m_Dragging = pressed;
		if (!pressed)
		{
			if (onDragFinished != null)
				onDragFinished();
			if (juneOnDragFinished != null)
				juneOnDragFinished();
		}
	}
}
