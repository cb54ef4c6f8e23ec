/*
 * Drives a step-by-step in-race tutorial from a serialized list of steps, each with a type, a
 * localization key, a delay before the next step and a wait-for-trigger flag. ShowNextTutorialStep
 * advances an index and either shows the step through ShowMessage or holds on it until gameplay
 * calls ShowTriggeredTutorial. Gameplay callbacks such as SingleJumpComplete report the player's
 * actions to MarkTaskComplete, which lights one or two tick marks. When every mark is lit, it
 * schedules hiding the panel and moving to the next step. The shoot step slows time and freezes
 * every player, and Update waits for the power input before resuming them. Timed work goes through
 * Invoke by method name, so renaming these methods silently breaks the calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One entry in the tutorial list, editable in the Inspector. m_NextStepDelay is the number of
/// seconds passed to Invoke before advancing once the step's tasks are done. m_WaitForTrigger holds
/// the step back until ShowTriggeredTutorial shows it and clears the flag.
/// </summary>
[Serializable]
public class TutorialStep
{
    public string name;
    public InGameTutorialType m_TutorialType;
    public string m_Message;
    public float m_NextStepDelay;
    public bool m_WaitForTrigger;
}

public class InGameTutorialMessageHandler : MonoBehaviour
{
    public GameObject m_Content;
    public UILabel m_MessageLabel;
    public UISprite m_TickMark_01;
    public UISprite m_TickMark_02;
    public List<TutorialStep> m_TutorialSteps = new List<TutorialStep>();

    /// <summary>
    /// Number of ticks the current message needs, set by ShowMessage: 1 for collect-power, shoot
    /// and jumper-jump, and 2 for every other type.
    /// </summary>
    int m_TotalTaskCount;
    /// <summary>
    /// Reset to 0 by ShowMessage and raised by MarkTaskComplete; the message is finished when this
    /// equals m_TotalTaskCount.
    /// </summary>
    int m_CompltedTaskCount;
    /// <summary>
    /// Index into m_TutorialSteps. It starts at -1 so the first ShowNextTutorialStep shows entry 0,
    /// and any value at or past Count ends the sequence.
    /// </summary>
    int m_CurrentTutorialStep = -1;
    /// <summary>
    /// Decides which completion callback counts and whether Update listens for the power input; it
    /// is set to NONE once the shoot input has been handled.
    /// </summary>
    public InGameTutorialType m_CurrentTutorialType;

    TweenScale m_TickMark_01_ScaleAnim;
    TweenScale m_TickMark_02_ScaleAnim;

    TweenPosition m_ContentMovementTween;
    TutorialStep m_CurrentStep;

    /// <summary>
    /// Static handle set in Awake; the end popup sets it back to null when returning to the main
    /// menu.
    /// </summary>
    public static InGameTutorialMessageHandler Instance = null;

    public bool m_EnablePlayerPowerUpUse = false;
    public bool m_EnableAIPowerUpUse = false;
    /// <summary>
    /// True while ghost-tagged players are frozen by a stop-AI trigger; cleared when the
    /// collect-power trigger releases them.
    /// </summary>
    bool m_AIStopped = false;
    /// <summary>
    /// Cleared for good by the collect-power trigger, after which stop-AI triggers neither freeze
    /// ghosts nor disable jumping.
    /// </summary>
    bool m_NeedToStopAI = true;

    /// <summary>
    /// Limits the speed-run boost given to non-player controllers to one for the whole tutorial.
    /// </summary>
    int m_SpeedRunAssignedCount = 0;

    // Use this for initialization
    void Awake()
    {
        // Awake runs before any Start in the same scene load, so other components can reach the
        // handler from their own Start.
        Instance = this;
    }

    void Start()
    {
        m_ContentMovementTween = m_Content.GetComponent<TweenPosition>();
        m_ContentMovementTween.method = UITweener.Method.EaseIn;

        m_TickMark_01_ScaleAnim = m_TickMark_01.GetComponent<TweenScale>();
        m_TickMark_02_ScaleAnim = m_TickMark_02.GetComponent<TweenScale>();
        // When a tick's scale tween finishes growing, it plays back, so each marked task gives the
        // tick a single pulse.
        m_TickMark_01_ScaleAnim.AddOnFinished(delegate
        {
            if (m_TickMark_01_ScaleAnim.direction == AnimationOrTween.Direction.Forward)
            {
                m_TickMark_01_ScaleAnim.PlayReverse();
            }
        });

        m_TickMark_02_ScaleAnim.AddOnFinished(delegate
        {
            if (m_TickMark_02_ScaleAnim.direction == AnimationOrTween.Direction.Forward)
            {
                m_TickMark_02_ScaleAnim.PlayReverse();
            }
        });

        // The first step is shown only after the tween references are cached, because ShowMessage
        // and MarkTaskComplete use them.
        ShowNextTutorialStep();
    }

    void Update()
    {
        // Listens only while the shoot message is active and player power-up use is enabled.
        // Setting the type to NONE on success keeps the input from counting again on later frames.
        if (m_CurrentTutorialType == InGameTutorialType.TUTORIAL_TYPE_SHOOT && m_EnablePlayerPowerUpUse)
        {
            if (Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.LeftCommand) || Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightShift))
            {
                m_CurrentTutorialType = InGameTutorialType.TUTORIAL_TYPE_NONE;

                // Restores normal speed, fires the power, cancels the freeze if it is still
                // pending from ShowMessage, and resumes everyone one second later.
                Time.timeScale = GameManager.m_fDefaultTimeScale;

                GameManager.Instance.m_IngameHumanPlayer.PowerUp();

                HUDManager.Instance.m_PowerTutorial.SetActive(false);


                CancelInvoke("StopPlayerMovement");

                Invoke("ResumePlayerMovement", 1.0f);

                MarkTaskComplete();
            }
            else
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (Input.GetTouch(i).phase == TouchPhase.Began)
                    {
                        int id = Input.GetTouch(i).fingerId;

                        // Touch y counts from the bottom of the screen. Taps are accepted below
                        // the top 20% and within the left 45% of the width, and never while
                        // paused. For a 1920×1080 screen, that means y < 864 and x < 864.
                        if (Input.GetTouch(i).position.y < Screen.height * 0.8f && GameManager.Instance.m_GameState != GameState.Pause)
                        {
                            if (Input.GetTouch(i).position.x < Screen.width * 0.45f)
                            {
                                m_CurrentTutorialType = InGameTutorialType.TUTORIAL_TYPE_NONE;

                                Time.timeScale = GameManager.m_fDefaultTimeScale;

                                GameManager.Instance.m_IngameHumanPlayer.PowerUp();

                                HUDManager.Instance.m_PowerTutorial.SetActive(false);

                                CancelInvoke("StopPlayerMovement");

                                Invoke("ResumePlayerMovement", 1.0f);

                                MarkTaskComplete();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Invoked 0.7 seconds after the shoot message; stops every in-game player until
    /// ResumePlayerMovement runs.
    /// </summary>
    void StopPlayerMovement()
    {
        CancelInvoke("StopPlayerMovement");

        foreach (PlayerController plController in GameManager.Instance.m_InGamePlayers)
        {
            plController.StopPlayerMovement();
        }
    }

    /// <summary>
    /// Runs one second after the shoot input, resumes every player and from then on lets AI use
    /// power-ups.
    /// </summary>
    void ResumePlayerMovement()
    {
        CancelInvoke("ResumePlayerMovement");

        foreach (PlayerController plController in GameManager.Instance.m_InGamePlayers)
        {
            ResumePlayer(plController);
        }

        m_EnableAIPowerUpUse = true;
    }

    /// <summary>
    /// Re-enables control and jumping for one player, assigns the human's playerFreezeSpeed as game
    /// speed, and ramps it with GetToGivenSpeed. A ghost-tagged player first gets 70% of the
    /// human's initial speed for both its initial and run speed; for example, a human initial speed
    /// of 10 gives the ghost 7. A pending StopPlayerMovement on the controller is cancelled so it
    /// cannot refreeze the player.
    /// </summary>
    void ResumePlayer(PlayerController plController)
    {
        plController.CancelInvoke("StopPlayerMovement");

        plController.canControl = true;

        if (plController.CompareTag("Ghost"))
        {
            plController.mPlayerMotor.playerInitialSpeed = GameManager.Instance.m_IngameHumanPlayer.mPlayerMotor.playerInitialSpeed * 0.7f;

            plController.movement.runSpeed = GameManager.Instance.m_IngameHumanPlayer.mPlayerMotor.playerInitialSpeed  * 0.7f;
        }

        plController.jump.enabled = true;

        plController.AssignGameSpeed(GameManager.Instance.m_IngameHumanPlayer.mPlayerMotor.playerFreezeSpeed);

        plController.GetToGivenSpeed(1.0f);
    }

    /// <summary>
    /// Resets the tick panel for a new message, applies per-type setup and slides the panel in
    /// again. MarkTaskComplete later reads m_CurrentStep's delay, so that field must already point
    /// at the step being shown.
    /// </summary>
    public void ShowMessage(string message, InGameTutorialType tutorialType)
    {
        m_CompltedTaskCount = 0;
        m_CurrentTutorialType = tutorialType;
        m_MessageLabel.text = ScriptLocalization.Get(message);
        m_TickMark_01.gameObject.SetActive(true);
        m_TickMark_02.gameObject.SetActive(true);

        m_TickMark_01.spriteName = "TickMarkDisabled";
        m_TickMark_02.spriteName = "TickMarkDisabled";

        // Single-task types hide the second tick and centre the first at x = 0. Two-task types
        // mirror the first tick to the opposite side of the second; for example, a second tick at
        // x = 40 puts the first at x = -40.
        if (tutorialType == InGameTutorialType.TUTORIAL_TYPE_COLLECT_POWER || tutorialType == InGameTutorialType.TUTORIAL_TYPE_SHOOT || tutorialType == InGameTutorialType.TUTORIAL_TYPE_JUMPER_JUMP)
        {
            m_TotalTaskCount = 1;
            m_TickMark_02.gameObject.SetActive(false);

            Vector3 pos = m_TickMark_01.cachedTransform.localPosition;
            pos.x = 0.0f;

            m_TickMark_01.cachedTransform.localPosition = pos;
        }
        else
        {
            m_TotalTaskCount = 2;

            Vector3 pos = m_TickMark_01.cachedTransform.localPosition;
            pos.x = m_TickMark_02.cachedTransform.localPosition.x * -1.0f;

            m_TickMark_01.cachedTransform.localPosition = pos;
        }

        // The shoot message slows time to 0.4, enables power-up input for Update, disables the
        // human's jump and freezes all players after 0.7 seconds.
        if (tutorialType == InGameTutorialType.TUTORIAL_TYPE_SHOOT)
        {
            HUDManager.Instance.m_PowerTutorial.SetActive(true);

            PlayerController plController = GameManager.Instance.m_IngameHumanPlayer;

            m_EnablePlayerPowerUpUse = true;

            plController.jump.enabled = false;

            Time.timeScale = 0.4f;

            Invoke("StopPlayerMovement", 0.7f);
        }

        if (tutorialType == InGameTutorialType.TUTORIAL_TYPE_JUMP || tutorialType == InGameTutorialType.TUTORIAL_TYPE_DOUBLE_JUMP)
        {
            HUDManager.Instance.m_JumpTutorial.SetActive(true);
        }

        Util.Log("ShowMessage: " + message);

        // Snaps the content back to the tween's from position, so each message slides in from the
        // start rather than from wherever the last tween left it.
        m_ContentMovementTween.StopAllCoroutines();

        m_Content.transform.localPosition = m_ContentMovementTween.from;
        m_ContentMovementTween.PlayForward();
    }

    /// <summary>
    /// Cancels every pending Invoke on this component and moves the index past the end of the list.
    /// A later ShowNextTutorialStep then returns at once, and the handler is deactivated.
    /// </summary>
    public void StopTutorial()
    {
        CancelInvoke();
        m_CurrentTutorialStep = m_TutorialSteps.Count + 1;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Example with two tasks: the first call makes the count 1 and lights and pulses tick 1. The
    /// second makes it 2, lights both ticks and pulses tick 2. Because 2 matches the total, it
    /// hides the panel after one second and schedules the next step after the step's delay. Calls
    /// past the total schedule nothing more.
    /// </summary>
    void MarkTaskComplete()
    {
        m_CompltedTaskCount++;

        if (m_CompltedTaskCount == 1)
        {
            m_TickMark_01.spriteName = "TickMarkEnabled";
            m_TickMark_02.spriteName = "TickMarkDisabled";

            m_TickMark_01_ScaleAnim.PlayForward();
        }
        else if (m_CompltedTaskCount == 2)
        {
            m_TickMark_01.spriteName = "TickMarkEnabled";
            m_TickMark_02.spriteName = "TickMarkEnabled";

            m_TickMark_02_ScaleAnim.PlayForward();
        }

        if (m_CompltedTaskCount == m_TotalTaskCount)
        {
            Invoke("HideTutorialMessage", 1.0f);

            Invoke("ShowNextTutorialStep", m_CurrentStep.m_NextStepDelay);
        }
    }

    /// <summary>
    /// Counts a single jump only while the jump message is shown. The jump hint stays until the
    /// second jump is counted, because that message needs two ticks.
    /// </summary>
    public void SingleJumpComplete()
    {
        if (m_CurrentTutorialType == InGameTutorialType.TUTORIAL_TYPE_JUMP)
        {
            MarkTaskComplete();

            if (m_CompltedTaskCount > 1)
            {
                HUDManager.Instance.m_JumpTutorial.SetActive(false);
            }
        }
    }

    public void DoubleJumpComplete()
    {
        if (m_CurrentTutorialType == InGameTutorialType.TUTORIAL_TYPE_DOUBLE_JUMP)
        {
            MarkTaskComplete();

            if (m_CompltedTaskCount > 1)
            {
                HUDManager.Instance.m_JumpTutorial.SetActive(false);
            }
        }
    }

    public void PowerCollectionComplete()
    {
        if (m_CurrentTutorialType == InGameTutorialType.TUTORIAL_TYPE_COLLECT_POWER)
        {
            MarkTaskComplete();
        }
    }

    /// <summary>
    /// Unlike the other callbacks, this one also resumes every player that has not finished and
    /// cannot be controlled, whatever the current tutorial type.
    /// </summary>
    public void JumperJumpComplete()
    {
        if (m_CurrentTutorialType == InGameTutorialType.TUTORIAL_TYPE_JUMPER_JUMP)
        {
            MarkTaskComplete();
        }

        foreach (PlayerController plController in GameManager.Instance.m_InGamePlayers)
        {
            if (!plController.FinishedRace && !plController.canControl)
            {
                Util.Log("Resuming player: " + plController.m_PlayerInfo.m_sPlayerName);

                ResumePlayer(plController);
            }
        }

    }

    void HideTutorialMessage()
    {
        CancelInvoke("HideTutorialMessage");

        m_ContentMovementTween.PlayReverse();
    }

    /// <summary>
    /// A step flagged m_WaitForTrigger becomes m_CurrentStep, but nothing is shown until
    /// ShowTriggeredTutorial brings it up. Past the end of the list, nothing happens and the index
    /// keeps growing on further calls.
    /// </summary>
    void ShowNextTutorialStep()
    {
        CancelInvoke("ShowNextTutorialStep");

        ++m_CurrentTutorialStep;

        if (m_CurrentTutorialStep >= m_TutorialSteps.Count)
        {
            return;
        }

        m_CurrentStep = m_TutorialSteps[m_CurrentTutorialStep];

        if (m_CurrentStep.m_WaitForTrigger)
        {
            return;
        }

        ShowMessage(m_CurrentStep.m_Message, m_CurrentStep.m_TutorialType);

        if (m_CurrentStep.m_TutorialType == InGameTutorialType.TUTORIAL_TYPE_COLLECT_POWER)
        {
            HUDManager.Instance.m_PowerButtonContainer.SetActive(true);
        }
    }

    /// <summary>
    /// Jumps straight to entry 4 and shows it, so the next ShowNextTutorialStep continues from
    /// entry 5; the list must hold at least five entries.
    /// </summary>
    public void ShowPowerShootTutorial()
    {
        m_CurrentTutorialStep = 4; //Power showing index

        m_CurrentStep = m_TutorialSteps[m_CurrentTutorialStep];

        ShowMessage(m_CurrentStep.m_Message, m_CurrentStep.m_TutorialType);
    }

    /// <summary>
    /// Called with the controller whose trigger fired. The Player-tagged controller brings up the
    /// matching step, while any other controller only receives the speed-run and stop-AI effects.
    /// </summary>
    public void ShowTriggeredTutorial(InGameTutorialType tutorialType, PlayerController plController)
    {
        if(plController.CompareTag("Player"))
        {
            // Enum values above 5 never show a message for the player.
            if((int)tutorialType > 5)
            {
                return;
            }

            // Collecting power ends AI stopping for good and, if ghosts were frozen, releases each
            // frozen one.
            if (tutorialType == InGameTutorialType.TUTORIAL_TYPE_COLLECT_POWER)
            {
                m_NeedToStopAI = false;

                if (m_AIStopped)
                {
                    m_AIStopped = false;

                    foreach (PlayerController plAIController in GameManager.Instance.m_InGamePlayers)
                    {
                        if(plAIController.CompareTag("Ghost"))
                        {
                            if (!plAIController.canControl)
                            {
                                plAIController.canControl = true;

                                plAIController.jump.enabled = true;

                                // The speed is cut twice: the initial speed becomes 0.4 of itself,
                                // and the run speed becomes 0.4 of that new value. For example, an
                                // initial speed of 10 becomes 4, with a run speed of 1.6.
                                plAIController.mPlayerMotor.playerInitialSpeed = plAIController.mPlayerMotor.playerInitialSpeed * 0.4f;

                                plAIController.movement.runSpeed = plAIController.mPlayerMotor.playerInitialSpeed * 0.4f;

                                plAIController.AssignGameSpeed(plAIController.mPlayerMotor.playerInitialSpeed);

                                plAIController.GetToGivenSpeed(1.0f);
                            }
                        }
                    }
                }
            }

            // When the trigger's type differs from the current step, the first step with that type
            // is taken. If none matches, the index ends at Count and m_CurrentStep is kept.
            if (tutorialType != m_CurrentStep.m_TutorialType)
            {
                int i = 0;

                foreach (TutorialStep step in m_TutorialSteps)
                {
                    if (step.m_TutorialType == tutorialType)
                    {
                        m_CurrentStep = step;
                        break;
                    }

                    i++;
                }

                m_CurrentTutorialStep = i;
            }

            // Cancels a pending automatic advance so it cannot replace this message. It also
            // clears the wait flag on the list entry itself, so later passes over that entry show
            // it directly.
            CancelInvoke("ShowNextTutorialStep");

            m_CurrentStep.m_WaitForTrigger = false;

            ShowMessage(m_CurrentStep.m_Message, m_CurrentStep.m_TutorialType);

            if (m_CurrentStep.m_TutorialType == InGameTutorialType.TUTORIAL_TYPE_COLLECT_POWER)
            {
                HUDManager.Instance.m_PowerButtonContainer.SetActive(true);
            }
        }
        else
        {

            // The first speed-run trigger from a non-player controller gives it a SuperRun power
            // and fires it at once. AI power-up use is enabled only around the PowerUp call.
            if (tutorialType == InGameTutorialType.TUTORIAL_TYPE_SPEED_RUN && m_SpeedRunAssignedCount < 1)
            {
                m_SpeedRunAssignedCount++;

                Power pl = new Power();
                pl.m_PowerType = PowerUpType.SuperRun;

                plController.AssignNewPower(pl);

                m_EnableAIPowerUpUse = true;
                plController.PowerUp();
                m_EnableAIPowerUpUse = false;
            }
            else if (tutorialType == InGameTutorialType.TUTORIAL_TYPE_STOP_AI)
            {
                // Freezes all ghost-tagged players once, and only until collect power has been
                // triggered.
                if (m_NeedToStopAI)
                {
                    if (!m_AIStopped)
                    {
                        m_AIStopped = true;

                        foreach (PlayerController plAIController in GameManager.Instance.m_InGamePlayers)
                        {
                            if (plAIController.CompareTag("Ghost"))
                            {
                                plAIController.canControl = false;
                                plAIController.CancelRetainSpeed();

                                plAIController.jump.enabled = true;
                            }
                        }
                    }
                }
            }

            // While AI stopping is still active, each stop-AI trigger also disables the triggering
            // controller's jump.
            if (tutorialType == InGameTutorialType.TUTORIAL_TYPE_STOP_AI)
            {
                if (m_NeedToStopAI)
                {
                    plController.jump.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Loads the end popup from Resources and places it as a sibling under this panel's parent.
    /// Reparenting keeps the world transform, so local position and scale are reset afterwards. The
    /// message label and both ticks are then hidden.
    /// </summary>
    public void ShowTutorialEndPopup()
    {
        GameObject InAppTutEndPopup = (GameObject)Resources.Load("Prefabs/InGameTutorialEndPopup");
        GameObject DisplayInAppTutEndPopup = GameObject.Instantiate(InAppTutEndPopup, Vector3.zero, Quaternion.identity) as GameObject;
        DisplayInAppTutEndPopup.transform.parent = gameObject.transform.parent;
        DisplayInAppTutEndPopup.transform.localPosition = Vector3.zero;
        DisplayInAppTutEndPopup.transform.localScale = Vector3.one;

        m_MessageLabel.gameObject.SetActive(false);
        m_TickMark_01.gameObject.SetActive(false);
        m_TickMark_02.gameObject.SetActive(false);
    }
}
