using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Hourly Bonus Script 
/// </summary>
public class HourlyBonusScript : MonoBehaviour 
{
    /// <summary>
    /// The hourly bonus popup.
    /// </summary>
    public GameObject m_HourlyBonusPopup;

    /// <summary>
    /// The reward content.
    /// </summary>
    public GameObject m_RewardContent;

    /// <summary>
    /// The timer content.
    /// </summary>
    public GameObject m_TimerContent;

    /// <summary>
    /// The done button.
    /// </summary>
    public GameObject m_DoneButton;

    /// <summary>
    /// The done button text.
    /// </summary>
    public UILabel m_DoneButtonText;

    /// <summary>
    /// The reward text.
    /// </summary>
    public UILabel m_RewardText;

    /// <summary>
    /// The timer text.
    /// </summary>
    public UILabel m_TimerText;

    /// <summary>
    /// The loading text.
    /// </summary>
    public UILabel m_LoadingText;

    /// <summary>
    /// The loader.
    /// </summary>
    public GameObject m_Loader;

    /// <summary>
    /// The main menu instance.
    /// </summary>
    public MainMenu m_Target;

    /// <summary>
    /// The has coins sound.
    /// </summary>
    public AudioClip m_HasCoinsSound;

    /// <summary>
    /// The collect coins sound.
    /// </summary>
    public AudioClip m_CollectCoinsSound;

    /// <summary>
    /// The show timer flag.
    /// </summary>
    bool ShowTimer = false;

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start() 
    {
        
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update() 
    {
        if (ShowTimer)
        {
            // If HourlyReward is null here, the CanClaim check below still reads it, while this
            // line guards only the text.
            if (NinjumpAPI.HourlyReward != null)
            {
                m_TimerText.text = string.Format(ScriptLocalization.Get("{0}m {1}s"), 
                    NinjumpAPI.HourlyReward.TimeRemainingToClaim.Minutes,
                    NinjumpAPI.HourlyReward.TimeRemainingToClaim.Seconds);
            }

            // When the countdown reaches claimable, this switches straight to the reward view.
            // Clearing ShowTimer stops the check from repeating every frame.
            if (NinjumpAPI.HourlyReward.CanClaim)
            {
                ShowTimer = false;
                ShowHourlyReward();
            }
        }
    }

    /// <summary>
    /// Inits the hourly bonus.
    /// </summary>
	public void InitHourlyBonus()
    {
		// Resetting to the loading state hides stale content while the request is running, since
		// InitHourlyBonus is called again after every successful claim.
		ShowTimer = false;
        m_LoadingText.text = ScriptLocalization.Get("Loading...");

        m_Loader.SetActive(true);
        m_LoadingText.gameObject.SetActive(true);
        m_TimerContent.SetActive(false);
        m_RewardContent.SetActive(false);
        m_DoneButton.SetActive(false);
        // Removing the handler before adding it keeps exactly one handler, however many times this
        // runs.
        UIEventListener.Get(m_DoneButton).onClick -= DoneButtonOnTap;
        UIEventListener.Get(m_DoneButton).onClick += DoneButtonOnTap;

        NinjumpAPI.GetHourlyReward
            (
                delegate(HourlyReward hourleyReward)
                {
        		    // The callback argument is ignored, and ShowHourlyReward reads the
        		    // NinjumpAPI.HourlyReward static instead.
        		    ShowHourlyReward();
                }
            );
    }

    /// <summary>
    /// Shows the hourly reward.
    /// </summary>
    private void ShowHourlyReward()
    {
        // The callback can arrive after the popup has been destroyed. Unity's null check on a
        // destroyed object stops work on dead UI.
        if (null == m_DoneButton || null == m_DoneButton.gameObject)
            return;
        
        m_DoneButton.SetActive(true);

		if (NinjumpAPI.HourlyReward != null)
		{
        	if (NinjumpAPI.HourlyReward.CanClaim)
        	{
                m_TimerContent.SetActive(false);
                m_RewardContent.SetActive(true);
        		m_RewardText.text = string.Format(ScriptLocalization.Get("YOU WON {0} COINS"), NinjumpAPI.HourlyReward.CurrencyValue);
                m_DoneButtonText.text = ScriptLocalization.Get("COLLECT");
        	}
        	else
        	{
                m_RewardContent.SetActive(false);
                m_TimerContent.SetActive(true);

        		ShowTimer = true;

                m_DoneButtonText.text = ScriptLocalization.Get("DONE");
        	}

            m_LoadingText.gameObject.SetActive(false);
            m_Loader.SetActive(false);
        }
        else
        {
            // A null reward means the fetch failed. The button is still shown, with whatever label
            // it had last.
            m_LoadingText.text = ScriptLocalization.Get("Unable to fetch\nHourly bonus");
            m_Loader.SetActive(false);
            m_LoadingText.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Claims the bonus.
    /// </summary>
    private void ClaimBonus()
    {
        // The button is hidden while the claim is in progress, so a second tap cannot send a
        // second claim.
        m_DoneButton.SetActive(false);

        NinjumpAPI.ClaimHourlyReward(
            delegate(bool status) 
            {
                m_DoneButton.SetActive(true);

                if (status)
                {
                    // After a success the popup reloads, which brings back the countdown for the
                    // next bonus.
                    InitHourlyBonus();

                    PlayerInteractionEvents.IncrementDailyBonusCollectedCount();
                    // This hourly claim is counted with the DailyBonusCollected counter.
                    GameEvents.LogEvent("HourlyBonus-Collect", new Dictionary<string, string>() { { "Times", PlayerInteractionEvents.DailyBonusCollectedCount.ToString() } }, false);
                }
                else
                {
                    // On failure the label changes to DONE, so the next tap closes the popup
                    // instead of retrying.
                    m_DoneButtonText.text = ScriptLocalization.Get("DONE");
                }
            }
        );
    }

    /// <summary>
    /// Raises the done button on tap event.
    /// </summary>
    /// <param name="go">Go.</param>
    public void DoneButtonOnTap(GameObject go)
    {
        // This compares against the localized DONE label, ignoring case.
        string buttonText = m_DoneButtonText.text.ToLower();
        if (buttonText == ScriptLocalization.Get("DONE").ToLower())
        {
            m_HourlyBonusPopup.SetActive(false);
        }
        else
        {
            ClaimBonus();

			// A null sender means the call came from code, not a tap, so the popup closes at once
			// without waiting for the claim result.
			if (null == go)
			{
				m_HourlyBonusPopup.SetActive(false);
			}
        }
    }
}
