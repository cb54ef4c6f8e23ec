/*
 * Runs the popup shown when the in-game tutorial ends. After a 0.2 second delay it slides the
 * popup in, and the popup's scale tween follows the direction of that slide. The Next button
 * switches to the menu state, pops scenes back to the main menu and clears the static
 * tutorial-handler and HUD references.
 */
using UnityEngine;

public class InGameTutorialEndPopupScript : MonoBehaviour
{
    public GameObject m_NextButton;

    public TweenScale m_scaleAnim;
    public TweenPosition m_MoveAnimation;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(m_NextButton).onClick += NextButtonOnTap;

        m_scaleAnim.method = UITweener.Method.EaseOut;

        // Chains the scale tween to the slide: a finished forward slide scales the popup up, and a
        // finished reverse slide scales it down.
        m_MoveAnimation.AddOnFinished(delegate
        {
            if (m_MoveAnimation.direction == AnimationOrTween.Direction.Forward)
            {
                m_scaleAnim.PlayForward();
            }
            else
            {
                m_scaleAnim.PlayReverse();
            }
        });

        Invoke("PlayPopupAppearAnimation", 0.2f);
    }

    void PlayPopupAppearAnimation()
    {
        CancelInvoke("PlayPopupAppearAnimation");

        m_MoveAnimation.PlayForward();
    }

    void NextButtonOnTap(GameObject go)
    {
        GameManager.Instance.ChangeGameState(GameState.Menu);

        SceneManager.PopSceneTo("MainMenu", true);
        InGameTutorialMessageHandler.Instance = null;
        HUDManager.Instance = null;
    }

    void StartPracticeRace()
    {
        GameManager.Instance.m_RaceType = "t";
        GameManager.Instance.m_GameMode = GameMode.SinglePlayer;
        GameManager.Instance.ChangeGameState(GameState.GamePlay);
        GameManager.Instance.ChangeLevel(PlayerProfile.RacesTotal == 0 ? 8 : 9);
    }
}
