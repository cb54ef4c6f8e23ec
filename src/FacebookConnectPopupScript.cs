/*
 * Drives a popup that offers a Facebook login. A connect tap hides the connect and close buttons,
 * shows a loading label, starts a 60-second TimeoutFacebook invoke and, if the user is not logged
 * in, asks FacebookSDK to log in. The login callback either shows the awesome button and publishes
 * completion events, or restores the buttons and alerts. m_BackbuttonPressed is shared between
 * BackButtonPressed and that callback, so a login that finishes after the popup was dismissed
 * resets the buttons instead of showing success.
 */
using System.Collections.Generic;
using UnityEngine;
using June;
using June.Analytics;
using June.Api;

public class FacebookConnectPopupScript : MonoBehaviour
{
    /// <summary>
    /// Scene name sent as the via or VIA attribute with every analytics event this popup publishes.
    /// </summary>
    public string m_ViaScene;

    public GameObject m_ConnectButton;
    public GameObject m_AwesomeButton;
    public GameObject m_CloseButton;
    public UILabel m_Message;

    public UILabel m_LoadingMessage;

    /// <summary>
    /// Set when the popup is dismissed through BackButtonPressed and read by the login callback;
    /// Show clears it each time the popup opens.
    /// </summary>
    private bool m_BackbuttonPressed = false;

// Use this for initialization
    void Start()
    {
        UIEventListener.Get(m_ConnectButton).onClick += ConnectButtonOnTap;
        UIEventListener.Get(m_CloseButton).onClick += CloseButtonOnTap;
        // The awesome button shares the close handler, so after a successful login it only
        // dismisses the popup.
        UIEventListener.Get(m_AwesomeButton).onClick += CloseButtonOnTap;
    }

    public void Show()
    {
        gameObject.SetActive(true);
        m_BackbuttonPressed = false;
        m_Message.text = ScriptLocalization.Get("See your profile pic everywhere and\ncompare scores with your friends");
        var eventAttributes = new Dictionary<string, object>() { { "VIA", m_ViaScene } };
        MessageBroker.Publish(AnalyticsManager.EventSubscribeMessages.Facebook_Popup_Shown, eventAttributes);
    }
    public void BackButtonPressed()
    {
        // A visible loading label means a login request is in flight, so closing asks for
        // confirmation and sets the flag only when the user answers OK.
        if(m_LoadingMessage.gameObject.activeInHierarchy)
        {
            Etcetera.ShowAlert(ScriptLocalization.Get("Facebook"), ScriptLocalization.Get("Waiting for Facebook. Are you sure you want to close this popup?"), "OK", "Cancel", (buttonText) =>
                 {
                     if(buttonText == "OK")
                     {
                         m_BackbuttonPressed = true;
                         CloseButtonOnTap(null);
                     }
                 });
        }else{
            m_BackbuttonPressed = true;
            CloseButtonOnTap(null);
        }
    }

    private void CloseButtonOnTap(GameObject go)
    {
        // Clears the native-popup flag that ConnectButtonOnTap sets, so it does not stay set when
        // the popup closes mid-login.
        Etcetera.m_IsShowingNativePopup = false;
        gameObject.SetActive(false);
    }

    private void ConnectButtonOnTap(GameObject go)
    {
        // Offline taps alert and return before any button, timer or flag changes, leaving the
        // popup as it was.
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            Etcetera.ShowAlert("No Internet", "Please check the internet connection and try again.", "Ok");
            return;
        }
        m_ConnectButton.SetActive(false);
        m_CloseButton.SetActive(false);

        ShowLoadingMesasge("Connecting...");
        // Fallback: unless a successful login cancels it first, TimeoutFacebook hides the label
        // and re-enables the buttons after 60 seconds.
        Invoke("TimeoutFacebook", 60);
        Etcetera.m_IsShowingNativePopup = true;

        if(!FacebookSDK.Instance.IsLoggedIn)
        {
            FacebookSDK.Instance.Login(this.VerifyCallback<bool>((status) =>
                    {
                        Debug.Log("[FACEBOOK] Login Status: " + status);
                        Etcetera.m_IsShowingNativePopup = false;
                        var eventAttributes = new Dictionary<string, object>() { { "via", m_ViaScene } };
                        if(status)
                        {
                            // On success the timeout is cancelled and data is synced even if the
                            // popup was dismissed; in that case the connect and close buttons are
                            // restored for the next Show and no completion events are sent.
                            CancelInvoke("TimeoutFacebook");
                            HideLoading();
                            BraleLiaApi.SyncData();
                            if(m_BackbuttonPressed)
                            {
                                m_ConnectButton.SetActive(true);
                                m_CloseButton.SetActive(true);
                                return;
                            }
                            m_AwesomeButton.SetActive(true);
                            MessageBroker.Publish("//facebook/facebook_connect_complete", eventAttributes);
                            var innereventAttributes = new Dictionary<string, object>() { { "VIA", m_ViaScene } };
                            MessageBroker.Publish(AnalyticsManager.EventSubscribeMessages.Facebook_Connected, innereventAttributes);
                        }
                        else
                        {
                            // A refused or failed login brings back the connect and close buttons
                            // so the user can retry or leave, then explains why.
                            m_ConnectButton.SetActive(true);
                            m_CloseButton.SetActive(true);
                            HideLoading();
                            MessageBroker.Publish("//facebook/facebook_connect_failed", eventAttributes);
                            Etcetera.ShowAlert(ScriptLocalization.Get("Facebook"), ScriptLocalization.Get("You need to allow BraleLia Race on Facebook to enable social features."), "OK");
                        }

                    }));
        }

        // Tap events are published after the login request is issued, whether or not a login was
        // started; the lowercase via key goes to the raw topic and the uppercase VIA key goes to
        // the AnalyticsManager message.
        var eveventAttributes = new Dictionary<string, object>() { { "via", m_ViaScene } };
        MessageBroker.Publish("//facebook/facebook_connect_button_tap", eveventAttributes);
        eveventAttributes.Clear();

        eveventAttributes = new Dictionary<string, object>() { { "VIA", m_ViaScene } };
        MessageBroker.Publish(AnalyticsManager.EventSubscribeMessages.Facebook_Connect_Tap, eveventAttributes);
    }

    private void ShowLoadingMesasge(string message)
    {
        m_LoadingMessage.text = message;
        m_LoadingMessage.gameObject.SetActive(true);
    }

    private void HideLoading()
    {
        m_LoadingMessage.gameObject.SetActive(false);
    }

    private void TimeoutFacebook()
    {
        // Drops any other pending TimeoutFacebook invocation, so the restore runs once per firing.
        CancelInvoke("TimeoutFacebook");
        HideLoading();
        m_ConnectButton.SetActive(true);
        m_CloseButton.SetActive(true);
    }
}
