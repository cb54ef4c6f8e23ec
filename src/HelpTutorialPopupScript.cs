using UnityEngine;

/// <summary>
/// This script is used to show the tutorial popup for Powers and Controls
/// </summary>
public class HelpTutorialPopupScript : MonoBehaviour {

    /// <summary>
    /// The Controls Tutorial
    /// </summary>
    public GameObject m_GameIntroTutorial;

    /// <summary>
    /// The Powers Tutorial
    /// </summary>
    public GameObject m_PowerIntroTutorial;

    /// <summary>
    /// The close button
    /// </summary>
    public GameObject m_CloseButton;

    /// <summary>
    /// The next button
    /// </summary>
    public GameObject m_NextButton;

    /// <summary>
    /// The next button - text label
    /// </summary>
    public UILabel m_ButtonText;

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start () 
    {
        // Set the view to indicate that it is tutorial and not Help 
        if(GameEvents.ViaScreen != "HomeHelpBtn")
            GameEvents.ViaScreen = "Tutorial";

        // The shown count goes up every time the popup starts, including when it is opened from
        // the home Help button.
        PlayerInteractionEvents.IncrementTutorialControlsPopupShownCount();

        //Log an event to indicate that the game control tutorial has been seen or viewed by the user
        GameEvents.LogEvent("Tutorial-Controls-PopUp", "Times", PlayerInteractionEvents.TutorialControlsPopupShownCount.ToString(), false);
       
        // The handlers are added in Start, which runs once per instance, so they are not added
        // twice. The popup destroys itself on close.
        UIEventListener.Get(m_CloseButton).onClick += CloseButtonOnTap;
        UIEventListener.Get(m_NextButton).onClick += NextButtonOnTap;

        //set visible the game control tutorial
        m_GameIntroTutorial.SetActive(true);
        m_PowerIntroTutorial.SetActive(false);

        //Change the button text if the player has not completed Tutorial
        if(!Tutorial.IsComplete)
        {
            // Before the tutorial is complete, the first tap starts the tutorial straight away,
            // and the close button is hidden so the player cannot skip it.
            m_ButtonText.text = ScriptLocalization.Get("PLAY TUTORIAL");
            m_CloseButton.SetActive(false);
        }
        else
        {
            m_ButtonText.text = ScriptLocalization.Get("NEXT");
        }
	}

    /// <summary>
    /// Closes the button on tap.
    /// </summary>
    /// <param name="go">Go.</param>
    public void CloseButtonOnTap(GameObject go)
    {
        // Log an event to capture the tutorial related to game control close action for Analytics
        if(m_GameIntroTutorial.activeInHierarchy)
        {
            // Which page is active decides whether the close counts against the controls page or
            // the powers page.
            PlayerInteractionEvents.IncrementTutorialControlsPopupClosedCount();
            GameEvents.LogEvent("Tutorial-Controls-PopUp-Close", "Times", PlayerInteractionEvents.TutorialControlsPopupClosedCount.ToString(), false); 
        }
        else
        {
            PlayerInteractionEvents.IncrementTutorialPowersPopupClosedCount();
            GameEvents.LogEvent("Tutorial-Powers-PopUp-Close", "Times", PlayerInteractionEvents.TutorialPowersPopupClosedCount.ToString(), false); 
        }
        // This destroys the whole popup, not just hides it, so reopening it needs a fresh
        // instance.
        Destroy(gameObject);
    }

    /// <summary>
    /// Nexts the button on tap.
    /// </summary>
    /// <param name="go">Go.</param>
    void NextButtonOnTap(GameObject go)
    {      
        // The controls page is active in two cases: on the first step when the tutorial is
        // complete, or as the only step when it is not.
        if (m_GameIntroTutorial.activeInHierarchy)
        {
            //Log an event to capture the tutorial related to game control next action for Analytics
            PlayerInteractionEvents.IncrementTutorialControlsPopupNextTappedCount();
            GameEvents.LogEvent("Tutorial-Controls-PopUp-Next", "Times", PlayerInteractionEvents.TutorialControlsPopupNextTappedCount.ToString(), false);

            // hides Game Control tutorial
            // shows Power Up Tutorial
            if (m_ButtonText.text == ScriptLocalization.Get("NEXT"))
            {      
                m_GameIntroTutorial.SetActive(false);
                m_PowerIntroTutorial.SetActive(true);

                PlayerInteractionEvents.IncrementTutorialPowersPopupShownCount();
                GameEvents.LogEvent("Tutorial-Powers-PopUp", "Times", PlayerInteractionEvents.TutorialPowersPopupShownCount.ToString(), false);

                
                // On the powers page the label reads PLAY TUTORIAL. The next tap lands in the
                // outer else, because the controls page is no longer active.
                m_ButtonText.text = ScriptLocalization.Get("PLAY TUTORIAL");
            }
            else
            {
                // start  tutorial
                if(Tutorial.State == TutorialState.Unplayed) {
                    // Only an unplayed tutorial is moved forward. A state that has already
                    // advanced is left as it is.
                    Tutorial.State = TutorialState.Comic1Shown;
                }

                //Tutorial is played for the first time
                PlayerInteractionEvents.IncrementTutorialInitCount();
                GameEvents.LogEvent("Tutorial-Init", "Times", PlayerInteractionEvents.TutorialInitCount.ToString(), false);

                StartSinglePlayerRace();
            }
        }
        else
        {
            //Log an event to capture the tutorial related to power next action for Analytics
            PlayerInteractionEvents.IncrementTutorialPowersPopupNextTappedCount();
            GameEvents.LogEvent("Tutorial-Powers-PopUp-Next", "Times", PlayerInteractionEvents.TutorialPowersPopupNextTappedCount.ToString(), false);

            // Tutorial is played for the first times
            PlayerInteractionEvents.IncrementTutorialQuickrace1InitCount();
            StartSinglePlayerRace();
        }
    }

    private void StartSinglePlayerRace()
    {
        // Race type "t" is set together with single-player mode before the Lobby scene loads.
        GameManager.Instance.m_RaceType = "t";
        GameManager.Instance.m_GameMode = GameMode.SinglePlayer;
        SceneManager.ChangeScene("Lobby", false);
    }

}
