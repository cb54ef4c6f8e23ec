/*
 * Makes a row inside a JuneDragablePanel clickable and draggable: on Start it optionally hooks its
 * click to OnClickListener, then searches its ancestors for the panel to scroll.
 */
using UnityEngine;
using System;


public class JuneDragablePanelContent : UIDragScrollView
{
    #region Inspector Variables
    public UISprite m_ButtonBg;

    public UISprite m_Tick;

    public bool m_bAddUIEventListener;

    public string m_sMethodToCalled;

    public GameObject m_ListenerObject;

    public System.Action<GameObject> OnClickListener;

    public string m_sContent;

    #endregion Inspector Variables

    #region Unity Methods
    void Start()
    {
        if (m_bAddUIEventListener == true)
        {
            // OnClickListener is read at click time, so it can be assigned after this subscription
            // is made.
            UIEventListener.Get(gameObject).onClick += OnThisClick;
        }
        GetDragablePanel();
    }


    #endregion

    #region Private Methods
    private void OnThisClick(GameObject go)
    {
        if( OnClickListener != null)
        {
            OnClickListener(go);
        }
    }
    #endregion

    #region Public Methods
    
    public void InitObject()
    {
        string[] array = null;
        
        if (array != null && Util.Contains(array, m_sContent))
        {
            m_Tick.enabled = true;
        }
        else
        {
            m_Tick.enabled = false;
        }
        
        // The background is made pixel perfect and then scaled to 0.6 of its resulting size.
        m_ButtonBg.MakePixelPerfect();
        m_ButtonBg.cachedTransform.localScale *= 0.6f;
    }

    /// <summary>
    /// Walks up from the parent until it meets a JuneDragablePanel and stores that panel as the
    /// drag target. An already set scrollView skips the walk, and the walk stops below the topmost
    /// transform, which is never checked.
    /// </summary>
    public void GetDragablePanel()
    {
        Transform parent = transform.parent;
        while (scrollView == null && parent.parent != null)
        {
            if (parent.GetComponent<JuneDragablePanel>() != null)
            {
                scrollView = parent.GetComponent<JuneDragablePanel>();
                if (GetComponent<JuneDragablePanelContent>() != null)
                {
                    GetComponent<JuneDragablePanelContent>().scrollView = parent.GetComponent<JuneDragablePanel>();
                }
            }
            else { parent = parent.parent; }
        }
    }

    #endregion Public Methods

}
