/*
 * Extends TweenPosition into a bounce that chains three tweens through its OnFinished callback.
 * PlayAppearAnim drops from the initial from-y to Bottom in 0.2 s. The callback then reverses from
 * Bottom up to Up in 0.2 s, and then goes forward from Up to the initial to-y in 0.1 s. After that
 * final leg it restores the saved from/to.
 */
using UnityEngine;

public class PopupBounceAnimationTween : TweenPosition
{

    public Vector3 Bottom;
    public Vector3 Up;

    private Vector3 m_InitialFrom = Vector3.zero;
    private Vector3 m_InitialTo = Vector3.zero;
    void Start()
    {

        AddOnFinished(() =>
        {
            if (direction == AnimationOrTween.Direction.Forward)
            {
                // A from-y still at its initial value marks the first leg. Any other value means
                // the final leg has ended.
                if (from.y == m_InitialFrom.y)
                {
                    from.y = Up.y;
                    method = UITweener.Method.EaseIn;
                    duration = .2f;
                    PlayReverse();
                }
                else
                {
                    from.y = m_InitialFrom.y;
                    to.y = m_InitialTo.y;
                }
            }
            else
            {
                if (from.y == Up.y)
                {
                    to.y = m_InitialTo.y;
                    method = UITweener.Method.EaseIn;
                    duration = .1f;
                    PlayForward();
                }
                else
                {
                    from.y = m_InitialFrom.y;
                }
            }
        });
    }

    public void PlayAppearAnim()
    {
        // A zero m_InitialFrom means nothing has been captured yet, so a tween whose from is
        // really zero recaptures on every call.
        if(m_InitialFrom == Vector3.zero)
        {
            m_InitialFrom = new Vector3(from.x,from.y,from.z);
            m_InitialTo = new Vector3(to.x, to.y, to.z);
        }
        method = UITweener.Method.EaseIn;
        duration = .2f;
        to.y = Bottom.y;
        PlayForward();
    }

    public void Close()
    {
        from.y = m_InitialFrom.y;
        to.y = m_InitialTo.y;
        duration = .2f;
        ResetToBeginning();
    }


    [ContextMenu("Set 'From' to current value")]
    override public void SetStartToCurrentValue() { from = value; }
    [ContextMenu("Set 'To' to current value")]
    override public void SetEndToCurrentValue() { to = value; Bottom = value; Up = value; }
}
