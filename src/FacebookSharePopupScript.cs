/*
 * Drives a popup that rewards a Facebook share with a character. The connect handler logs in
 * through FacebookSDK when needed, then opens the share dialog, and OnShareComplete either unlocks
 * the character, saves the profile and shows the awesome button, or restores the connect and close
 * buttons and alerts. A 60-second TimeoutFacebook invoke guards the wait; it is restarted after
 * login so the share stage gets its own window, and it is cancelled in OnShareComplete.
 * m_BackbuttonPressed links BackButtonPressed to the login callback so that a login finishing
 * after dismissal opens no share dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using June;
using June.Analytics;
using June.Api;

public class FacebookSharePopupScript : MonoBehaviour
{
    public string m_ViaScene;

	public GameObject m_BheemCharacter;

	public GameObject m_ConnectButton;
	public GameObject m_AwesomeButton;
	public GameObject m_CloseButton;
	public UILabel m_Message;

    /// <summary>
    /// Optional receiver of FacebookSharePopupOnClose when the popup closes; if it is left null,
    /// nothing is notified.
    /// </summary>
    public GameObject m_Target = null;

	public UILabel m_CharacterPrice;

    public UILabel m_LoadingMessage;

    /// <summary>
    /// Set when the popup is dismissed through BackButtonPressed and checked after login; Show
    /// clears it on every open.
    /// </summary>
    private bool m_BackbuttonPressed = false;

	// Use this for initialization
	void Start () 
	{
		// Raises the character renderer's sort order to 10 so it draws above renderers with a
		// lower order on its sorting layer.
		m_BheemCharacter.GetComponent<Renderer>().sortingOrder = 10;

        UIEventListener.Get(m_ConnectButton).onClick += ConnectButtonOnTap;
        UIEventListener.Get(m_CloseButton).onClick += CloseButtonOnTap;
        UIEventListener.Get(m_AwesomeButton).onClick += AwesomeButtonOnTap;
    }

    public void Show()
    {
        gameObject.SetActive(true);
        m_BackbuttonPressed = false;

        // Every button and label is reset on each Show, since an earlier open may have left the
        // awesome button, the loading label or hidden buttons in place.
        HideLoading();
        m_AwesomeButton.SetActive(false);
        m_ConnectButton.SetActive(true);
        m_CloseButton.SetActive(true);

        m_Message.text = ScriptLocalization.Get("Get Bheem for free");
        Character bheemCharacter = CharacterManager.GetCharacterById(CharacterManager.BheemCharacterID);
        // The price is shown only when the character has a store item; the #.## format drops
        // trailing and leading zeros, so 2.50 shows as 2.5 and 0.99 as .99.
        if (null != bheemCharacter.StoreItem)
        {
            m_CharacterPrice.gameObject.SetActive(true);
            m_CharacterPrice.text = string.Format("{0} {1}", bheemCharacter.StoreItem.CurrencySymbol, bheemCharacter.StoreItem.CurrentPrice.ToString("#.##"));
        }
        else
        {
            m_CharacterPrice.gameObject.SetActive(false);
        }
        var eventAttributes = new Dictionary<string, object>() { { "VIA", m_ViaScene } };
        MessageBroker.Publish(AnalyticsManager.EventSubscribeMessages.Facebook_Share_Popup_Shown, eventAttributes);
    }

    public void BackButtonPressed()
    {
        // A visible loading label means a login or share is pending, so closing asks first and
        // sets the flag only on OK.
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

	private void ConnectButtonOnTap(GameObject go)
	{
        // Offline taps alert and return before any button, timer or flag changes.
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            Etcetera.ShowAlert("No Internet", "Please check the internet connection and try again.", "Ok");
            return;
        }
        m_ConnectButton.SetActive(false);
        m_CloseButton.SetActive(false);

        ShowLoadingMesasge("Connecting...");
        // Fallback that re-enables the buttons and hides the label if nothing cancels it within 60
        // seconds.
        Invoke("TimeoutFacebook", 60);
        Etcetera.m_IsShowingNativePopup = true;

        if(!FacebookSDK.Instance.IsLoggedIn)
        {
            FacebookSDK.Instance.Login(this.VerifyCallback<bool>((status) =>
                    {
                        Debug.Log("[FACEBOOK] Login Status: " + status);
                        if(status)
                        {
                            // Login succeeded, so the first timeout is replaced by a fresh 60
                            // seconds for the share stage. If the popup was dismissed in the
                            // meantime, only the label is hidden and no share dialog opens; the
                            // restarted timeout later restores the buttons.
                            CancelInvoke("TimeoutFacebook");
                            Invoke("TimeoutFacebook", 60);
                            if(m_BackbuttonPressed)
                            {
                                HideLoading();
                                return;
                            }
                            var eveventAttributes = new Dictionary<string, object>() { { "VIA", m_ViaScene } };
                            MessageBroker.Publish(AnalyticsManager.EventSubscribeMessages.Facebook_Connected, eveventAttributes);
                            ShowLoadingMesasge("Sharing...");
                            FacebookSDK.Instance.ShowShareDialog(this.VerifyCallback<bool>((sts) =>
                                        {
                                            // On the login path the native-popup flag is cleared
                                            // only when the share dialog reports back, so it stays
                                            // set through both login and share.
                                            Etcetera.m_IsShowingNativePopup = false;
                                            Debug.Log("[FACEBOOK] ShowShare Status: " + sts);
                                            OnShareComplete(sts);
                                        }));
                        }
                        else
                        {
                            // A refused or failed login clears the flag, restores the buttons for
                            // a retry and alerts that the reward needs Facebook.
                            Etcetera.m_IsShowingNativePopup = false;
                            m_ConnectButton.SetActive(true);
                            m_CloseButton.SetActive(true);
                            HideLoading();
                            Etcetera.ShowAlert(ScriptLocalization.Get("Facebook"), ScriptLocalization.Get("You need to allow BraleLia Race on Facebook to get your reward."), "OK");
                        }

                    }));
        }else{
            // Already logged in: the share dialog opens at once, covered by the first 60-second
            // timeout.
            FacebookSDK.Instance.ShowShareDialog(this.VerifyCallback<bool>((status) =>
            {
                Etcetera.m_IsShowingNativePopup = false;
                Debug.Log("[FACEBOOK] ShowShare Status: " + status);
                OnShareComplete(status);
            }));
        }

        // Tap events are published right after login or sharing is requested, not after it
        // completes, under both the lowercase via and uppercase VIA keys.
        var eventAttributes = new Dictionary<string, object>() { { "via", m_ViaScene } };
        MessageBroker.Publish("//facebook/facebook_share_button_tap", eventAttributes);
        eventAttributes.Clear();

        eventAttributes = new Dictionary<string, object>() { { "VIA", m_ViaScene } };
        MessageBroker.Publish(AnalyticsManager.EventSubscribeMessages.Facebook_Share_Tap, eventAttributes);
	}

    /// <summary>
    /// Common end of both share paths: the timeout is cancelled and the loading label hidden before
    /// either outcome is shown.
    /// </summary>
    private void OnShareComplete(bool status)
    {
        CancelInvoke("TimeoutFacebook");
        HideLoading();

        if(status)
        {
            // A successful share adds the character to the inventory and saves the profile before
            // syncing data, then leaves only the awesome button visible.
            Character bheemCharacter = CharacterManager.GetCharacterById(CharacterManager.BheemCharacterID);
            PlayerProfile.AddCharacterToInventory(bheemCharacter);
            PlayerProfile.Save();
            m_Message.text = ScriptLocalization.Get("Bheem Unlocked");
            m_ConnectButton.SetActive(false);
            m_CloseButton.SetActive(false);
            m_AwesomeButton.SetActive(true);
            var eveventAttributes = new Dictionary<string, object>() { { "via", m_ViaScene } };
            MessageBroker.Publish("//facebook/facebook_share_complete", eveventAttributes);
            eveventAttributes.Clear();

            eveventAttributes = new Dictionary<string, object>() { { "VIA", m_ViaScene } };
            MessageBroker.Publish(AnalyticsManager.EventSubscribeMessages.Facebook_Share_Complete, eveventAttributes);
            BraleLiaApi.SyncData();
        }
        else
        {
            // A failed or cancelled share restores the buttons so the user can try again,
            // publishes the failure events and explains that sharing is required.
            m_ConnectButton.SetActive(true);
            m_CloseButton.SetActive(true);
            var eveventAttributes = new Dictionary<string, object>() { { "via", m_ViaScene } };
            MessageBroker.Publish("//facebook/facebook_share_failed", eveventAttributes);
            eveventAttributes.Clear();

            eveventAttributes = new Dictionary<string, object>() { { "VIA", m_ViaScene } };
            MessageBroker.Publish(AnalyticsManager.EventSubscribeMessages.Facebook_Share_Failed, eveventAttributes);
            Etcetera.ShowAlert(ScriptLocalization.Get("Facebook"), ScriptLocalization.Get("You need to share on facebook to get your reward."), "OK");
        }
    }

    private void AwesomeButtonOnTap(GameObject go)
    {
        // Each key is removed before Add so that a value left from an earlier navigation is
        // replaced; the store then opens on the character section with this character selected.
        SceneManager.VIA_SCENE = "FacebookReward";
        SceneManager.SceneAttributes.Remove("sceneSection");
        SceneManager.SceneAttributes.Add("sceneSection", "character");
        SceneManager.SceneAttributes.Remove("itemName");
        SceneManager.SceneAttributes.Add("itemName", CharacterManager.BheemCharacterID);
        SceneManager.PopSceneTo("Store", false);
    }

	private void CloseButtonOnTap(GameObject go)
	{
        // Also hides the loading label, so that a popup closed mid-request does not keep it.
        // SendMessage with DontRequireReceiver lets m_Target lack a FacebookSharePopupOnClose
        // handler.
        Etcetera.m_IsShowingNativePopup = false;
        HideLoading();
        gameObject.SetActive(false);

        if (null != m_Target)
        {
            m_Target.SendMessage("FacebookSharePopupOnClose", SendMessageOptions.DontRequireReceiver);
        }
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
        // Drops any other pending TimeoutFacebook invocation, then hides the label and re-enables
        // the buttons.
        CancelInvoke("TimeoutFacebook");
        HideLoading();
        m_ConnectButton.SetActive(true);
        m_CloseButton.SetActive(true);
    }
}
