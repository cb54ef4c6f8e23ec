/*
 * Rescales and repositions the listed transforms once, in proportion to screen size against a base
 * resolution. Start overrides the inspector base with 1280x800 on Android or 1024x768 on iOS. The
 * first Update in which either widget list is non-empty applies ChangeScale and then
 * ArrangePosition, and the flag stops any later run.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResolutionIndependence : MonoBehaviour
{

    public float m_fBaseWidth;
    public float m_fBaseHeight;
    public List<Transform> m_BgTextureList;
    /// <summary>
    /// Once true, Update does nothing more, so a later screen-size change is not handled.
    /// </summary>
    bool m_bUpdatedPositions = false;
    public List<Transform> m_ScalableWidgetList;
    public List<Transform> m_PositionWidgetList;


	// Use this for initialization
	void Start () {
        if(Application.platform == RuntimePlatform.Android)
        {
            m_fBaseWidth = 1280;
            m_fBaseHeight = 800;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            m_fBaseWidth = 1024;
            m_fBaseHeight= 768;
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (!m_bUpdatedPositions)
        {
         if (m_PositionWidgetList.Count > 0 || m_ScalableWidgetList.Count > 0)
         {
            ChangeScale();
            ArrangePosition();
            m_bUpdatedPositions = true;
         }
        }
	}

    private void ChangeScale()
    {
        foreach (Transform currentWidget in m_ScalableWidgetList)
        {
            Vector3 scale = currentWidget.localScale;
            Vector3 newScale = Vector3.zero;
            // For example, a 1920x1200 Android screen multiplies x by 1920/1280 = 1.5 and y by
            // 1200/800 = 1.5, keeping z.
            newScale.x = scale.x * Screen.width / m_fBaseWidth;
            newScale.y = scale.y * Screen.height / m_fBaseHeight;
            newScale.z = scale.z;
            currentWidget.localScale = newScale;
        }
     }

     private void ArrangePosition()
     {
        foreach (Transform currentWidget in m_PositionWidgetList)
        {
            // Uses world position, so positions are scaled relative to the world origin.
            Vector3 position = currentWidget.position;
            Vector3 newPosition = Vector3.zero;
            newPosition.x = position.x * Screen.width / m_fBaseWidth;
            newPosition.y = position.y * Screen.height /m_fBaseHeight;
            newPosition.z = position.z;
            currentWidget.position = newPosition;
        }
     }
}
