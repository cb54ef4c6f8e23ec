/*
 * Moves the tutorial sensei, message and arrow between two tween-defined positions. ResetPosition
 * snaps all three back to their start with the arrow turned 180 degrees, and
 * SetPositionForAddFriends plays them forward with the arrow upright.
 */
using UnityEngine;

public class SenseiTutorialScript : MonoBehaviour {

    public GameObject m_Sensei;
    public GameObject m_Message;
    public GameObject m_Arrow;
    public TweenPosition m_SenseiTween;
    public TweenPosition m_MessageTween;
    public TweenPosition m_ArrowTween;

    public void ResetPosition() 
    {
        m_SenseiTween.ResetToBeginning();
        m_MessageTween.ResetToBeginning();
        m_ArrowTween.ResetToBeginning();
        m_Arrow.transform.localRotation = Quaternion.Euler(0,0,180);
    }

    public void SetPositionForAddFriends()
    {
        m_SenseiTween.PlayForward();
        m_MessageTween.PlayForward();
        m_ArrowTween.PlayForward();
        m_Arrow.transform.localRotation = Quaternion.identity;
    }
}
