/*
 * Scrolls an NGUI scroll view so that this object, or a given transform, ends up at its centre. It
 * converts the target's world position into the scroll view's local space and springs the panel to
 * the negated offset.
 */
using UnityEngine;

public class CenterOnObject : MonoBehaviour
{
    public UIScrollView dragPanel;

    public bool m_bHandleTap;

    private SpringPanel panel;

    private Transform m_MyTransform;

    public bool m_bFindDragablePanel;

    private void Start()
    {
        m_MyTransform = transform;

        if (m_bFindDragablePanel)
        {
            GetDragablePanel();
        }
    }

    public void CenterOnThis()
    {
        Vector3 relative = dragPanel.transform.worldToLocalMatrix.MultiplyPoint3x4(transform.position);

        // For example, a target at local (120, 0, 0) springs the panel toward (-120, 0, 0), at
        // strength 8.
        panel = SpringPanel.Begin(dragPanel.gameObject, -relative, 8);     
    }

    public void CenterOnGivenObject(Transform child)
    {
        Vector3 relative = dragPanel.transform.worldToLocalMatrix.MultiplyPoint3x4(child.position);

        SpringPanel.Begin(dragPanel.gameObject, -relative, 8);
    }

    public void GetDragablePanel()
    {
        Transform pt = m_MyTransform.parent;

        // The search starts at the parent and stops at the first ancestor that has a UIScrollView.
        // The topmost transform is never checked, and the search needs m_MyTransform, which Start
        // sets.
        while (dragPanel == null && pt.parent != null)
        {
            if (pt.GetComponent<UIScrollView>() != null)
            {
                dragPanel = pt.GetComponent<UIScrollView>();
            }
            else
            {
                pt = pt.parent;
            }
        }
    }
}
