/*
 * Runs the settings popup. Start wires the click handlers and a broker subscription. Taps toggle
 * sound and music, open the credits and language popups while hiding this one, and drive a
 * two-step name change that checks the input, asks the server whether the name is free and then
 * updates it. Popup open states are recorded on m_Target. During server calls a 30-second
 * TimeoutLoading invoke guards the loading overlay, and the server callbacks cancel it before
 * hiding the overlay. Most taps also publish a broker event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using June;

public class SettingsScript : MonoBehaviour
{
    public GameObject m_CloseButton;
    public UILabel m_PlayerName;
    public UIInput m_PlayerInput;
    public GameObject m_NameChangeButton;
    public GameObject m_LanguageButton;
    public GameObject m_SoundButton;
    public GameObject m_SoundOffIcon;
    public GameObject m_MusicButton;
    public GameObject m_MusicOffIcon;
    public GameObject m_LanguagePopup;
    public UILabel m_Version;
    public GameObject m_ContactUsButton;
    public GameObject m_RateUsButton;
    public GameObject m_CreditsButton;
    public GameObject m_RemoveAdsButton;
    public GameObject m_RestorePurchaseButton;
    public GameObject m_CreditsPanel;
    public GameObject m_CreditsCloseButton;
    public UIPanel m_CreditsDragablePanel;
    public UILabel m_CreditsLabel;
    public UIScrollView m_CreditsScroll;
    public GameObject m_Loading;
    public UILabel m_LoadingMessage;
    public MainMenu m_Target;
    public GameObject m_MaharajTutorialPrefab;
    private GameObject m_TutorialGameObject;
    public GameObject m_NameSection;
    
    private void Start()
    {
        m_RestorePurchaseButton.SetActive(true);

        AddEventListeners();
        m_PlayerName.text = PlayerProfile.FullName;
        m_Version.text = string.Format("V {0}#{1}", "2.3", 78);
        m_SoundOffIcon.SetActive(!Settings.IsSoundFxOn);
        m_MusicOffIcon.SetActive(!Settings.IsBackgroundMusicOn);
    }

    /// <summary>
    /// Removes the subscription made in AddEventListeners, so the broker holds no callback into a
    /// destroyed object.
    /// </summary>
    void OnDestroy()
    {
        June.MessageBroker.UnSubscribe("//app/player_registered", RefreshMessageCallback);
    }

    /// <summary>
    /// Fires once the player is registered, refreshing the shown name from the profile.
    /// </summary>
    private void RefreshMessageCallback(string message, IDictionary<string, object> dictionary)
    {
        m_PlayerName.text = PlayerProfile.FullName;
    }

    /// <summary>
    /// A null or empty message falls back to a generic "Updating..." text.
    /// </summary>
    private void ShowLoading(string message = null)
    {
        m_Loading.SetActive(true);
        if (!string.IsNullOrEmpty(message))
        {
            m_LoadingMessage.text = message;
        }
        else
        {
            m_LoadingMessage.text = "Updating...";
        }
    }

    private void HideLoading()
    {
        m_Loading.SetActive(false);
    }

    private void AddEventListeners()
    {
        UIEventListener.Get(m_NameChangeButton).onClick += NameChangeButtonOnTap;
        UIEventListener.Get(m_LanguageButton).onClick += LanguageButtonOnTap;
        UIEventListener.Get(m_CloseButton).onClick += new UIEventListener.VoidDelegate(CloseButtonOnTap);
        UIEventListener.Get(m_SoundButton).onClick += SoundButtonOnTap;
        UIEventListener.Get(m_MusicButton).onClick += MusicButtonOnTap;
        UIEventListener.Get(m_ContactUsButton).onClick += ContactUsButtonOnTap;
        UIEventListener.Get(m_RateUsButton).onClick += RateUsButtonOnTap;
        UIEventListener.Get(m_CreditsButton).onClick += CreditsButtonOnTap;
        UIEventListener.Get(m_CreditsCloseButton).onClick += CreditsCloseButtonOnTap;
        UIEventListener.Get(m_RestorePurchaseButton).onClick += RestorePurchasesButtonOnTap;
        June.MessageBroker.Subscribe("//app/player_registered", RefreshMessageCallback);        
    }

    private void ContactUsButtonOnTap(GameObject go)
    {
        Etcetera.SendSupportRequest();
        June.MessageBroker.Publish("//settings/contact_us_tap");
    }

    private void RateUsButtonOnTap(GameObject go)
    {
        Etcetera.ShowRateUs();
        June.MessageBroker.Publish("//settings/rate_us_tap");
    }

    /// <summary>
    /// Hides settings, shows the credits panel and sizes the label's collider to the label height
    /// plus 50. The collider is centred half that height down: a 400-high label gives a 450
    /// collider centred at y -225, spanning 0 to -450. Auto-scroll starts after 1 s and repeats
    /// every 0.01 s.
    /// </summary>
    private void CreditsButtonOnTap(GameObject go)
    {
        m_Target.CreditsPopupShown = true;
        gameObject.SetActive(false);
        m_CreditsPanel.SetActive(true);

        float height = m_CreditsLabel.height + 50;
        BoxCollider boxcollider = m_CreditsLabel.GetComponent<BoxCollider>();
        Vector3 size = boxcollider.size;
        size.y = height;
        boxcollider.size = size;
        boxcollider.center = new Vector3(0, -1 * (height / 2), 0);       

        InvokeRepeating("ScrollCredits", 1f, 0.01f);
        
        June.MessageBroker.Publish("//settings/credits_tap");
    }

    private void CreditsCloseButtonOnTap(GameObject go)
    {
        HideCredits();
    }

    /// <summary>
    /// Reverses CreditsButtonOnTap: settings shown again, credits hidden and auto-scroll stopped.
    /// </summary>
    public void HideCredits()
    {
        m_Target.CreditsPopupShown = false;
        gameObject.SetActive(true);
        m_CreditsPanel.SetActive(false);

        CancelInvoke("ScrollCredits");
    }

    /// <summary>
    /// Two-step handler. While the button reads "Change", a tap switches to edit mode. While it
    /// reads "Ok", the typed name is checked and sent. With no connection it only alerts. Otherwise
    /// the name-change tutorial is marked as shown and hidden on every tap.
    /// </summary>
    private void NameChangeButtonOnTap(GameObject go)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Etcetera.ShowAlert(Messeges.No_Internet_Header, Messeges.NO_INTERNET_MESSAGE, "Ok");
            return;
        }
    
        Tutorial.NameChangeTutorialShown = true;
        HideTutorial();

        

        June.MessageBroker.Publish("//settings/name_change_tap");

        // The button label doubles as the mode state; ToggleChangeButton is what writes "Change"
        // or "Ok" there.
        if (m_NameChangeButton.GetComponentInChildren<UILabel>().text == "Change")
        {
            ToggleChangeButton(false);
        }
        else
        {
            string name = m_PlayerInput.value;
            // Checks run in order: empty, shorter than 3 characters, then equal to the current
            // PlayerName. For example, "Al" fails the length check while "Ali" passes it.
            if (string.IsNullOrEmpty(name))
            {
                Etcetera.ShowAlert("Name Change", "Please enter a name!", "Ok");
            }
            else if (name.Length < 3)
            {
                Etcetera.ShowAlert("Name Change", "Name must be more than 3 characters!", "Ok");
            }
            else if (name == PlayerProfile.PlayerName)
            {
                Etcetera.ShowAlert("Name Change", "Cannot use previously used name!", "Ok");
            }
            else
            {
                ShowLoading();
                // If no reply arrives within 30 s, TimeoutLoading hides the overlay; the callback
                // cancels this invoke.
                Invoke("TimeoutLoading", 30);
                // A non-empty error wins over everything. status true means the name is free.
                // Otherwise a registered player is offered newName, and "Yes" still calls
                // UpdateName with the typed name. An unregistered player gets the profile name
                // back and leaves edit mode.
                June.Api.BraleLiaApi.PlayerCheckName(name, delegate(bool status, string newName, string error)
                {
                    CancelInvoke("TimeoutLoading");
                    HideLoading();
    
                    if (!string.IsNullOrEmpty(error))
                    {
                        Etcetera.ShowAlert("Banned Name", error, "Ok", delegate(string buttonText) { });
                    }
                    else if (status)
                    {
                        UpdateName(name);
                    }
                    else if (June.Api.BraleLiaApi.IsRegistered)
                    {
                        Etcetera.ShowAlert("Name Change",
                            name + " is already taken. You will be called " + 
                            newName + ". Do you wish to continue?",
                            "Yes",
                            "No",
                            delegate(string buttonText)
                            {
                                if (buttonText == "Yes")
                                {
                                    UpdateName(name);
                                }
                            });
                    }
                    else
                    {
                        Etcetera.ShowAlert("Not registered", "Your player is not registered. Please check your internet and try again later.", "Ok", delegate(string buttonText)
                        {
                            m_PlayerName.text = PlayerProfile.FullName;
                            ToggleChangeButton(true);
                        });
                    }
                });
            }
        }
    }

    /// <summary>
    /// Sends the name. On success the label is refreshed from the profile, the coins HUD is told to
    /// refresh, and the button returns to display mode. On failure, a null error or one containing
    /// "JSON" is replaced by a connection message.
    /// </summary>
    private void UpdateName(string name)
    {
        June.Api.BraleLiaApi.PlayerUpdateName(name, delegate(bool status, string error)
        {
            CancelInvoke("TimeoutLoading");
            HideLoading();

            if (status)
            {
                m_PlayerName.text = PlayerProfile.FullName;
                MessageBroker.Publish("//app/coins_hud_refresh");
                ToggleChangeButton(true);

                Etcetera.ShowAlert("Name Change", "Name changed successfully!", "Awesome");
            }
            else
            {
                if (error == null || error.Contains("JSON"))
                {
                    error = "There was an error while updating. Please check internet connection";
                }
                Etcetera.ShowAlert("Change Name", error, "Ok");
            }
        });
    }

    /// <summary>
    /// true shows the name label and sets the button to "Change". false shows the input field with
    /// focus and sets the button to "Ok", which NameChangeButtonOnTap reads as the submit step.
    /// </summary>
    private void ToggleChangeButton(bool isChange)
    {
        if (isChange)
        {
            m_PlayerName.gameObject.SetActive(true);
            m_PlayerInput.gameObject.SetActive(false);
            
            m_NameChangeButton.GetComponentInChildren<UILabel>().text = "Change";
            m_PlayerInput.isSelected = false;
        }
        else
        {
            m_PlayerName.gameObject.SetActive(false);
            m_PlayerInput.gameObject.SetActive(true);
            
            m_NameChangeButton.GetComponentInChildren<UILabel>().text = "Ok";
            m_PlayerInput.isSelected = true;
        }
        
    }

    /// <summary>
    /// Hides settings while the language popup is open and records that on m_Target.
    /// </summary>
    private void LanguageButtonOnTap(GameObject go)
    {
        m_Target.ChangeLanguagePopupShown = true;
        m_LanguagePopup.SetActive(true);
        gameObject.SetActive(false);
        
        June.MessageBroker.Publish("//settings/language_tap");
    }

    /// <summary>
    /// Closing is left to LanguagePopupScript.Close.
    /// </summary>
    public void HideLanguagePopup()
    {
        m_LanguagePopup.GetComponent<LanguagePopupScript>().Close();        
    }

    /// <summary>
    /// Resets to display mode so the popup always reopens showing the name rather than the input.
    /// </summary>
    public void CloseButtonOnTap(GameObject go)
    {
        m_Target.SettingsPopupShown = false;
        ToggleChangeButton(true);  
        
        June.MessageBroker.Publish("//settings/close_tap");
        gameObject.SetActive(false);
    }

    private void SoundButtonOnTap(GameObject go)
    {
        // The off icon is shown whenever the setting is off.
        Settings.IsSoundFxOn = !Settings.IsSoundFxOn;
        m_SoundOffIcon.SetActive(!Settings.IsSoundFxOn);
        June.MessageBroker.Publish("//settings/sound_tap");
    }

    private void MusicButtonOnTap(GameObject go)
    {
        Settings.IsBackgroundMusicOn = !Settings.IsBackgroundMusicOn;
        m_MusicOffIcon.SetActive(!Settings.IsBackgroundMusicOn);
        // Music starts or stops at once instead of waiting for the next menu load.
        if (Settings.IsBackgroundMusicOn)
        {
            GameManager.Instance.StartMenuMusic();
        }
        else
        {
            GameManager.Instance.StopMenuMusic();
        }
        
        June.MessageBroker.Publish("//settings/music_tap");
    }

    /// <summary>
    /// Moves the credits up 1 unit per call. Scrolling stops once the user drags or the scroll view
    /// reaches y 900. CancelInvoke does not return, so the current call still moves once more.
    /// </summary>
    private void ScrollCredits()
    {
        if (m_CreditsScroll.isDragging)
        {
            CancelInvoke("ScrollCredits");
        }

        if (m_CreditsScroll.transform.localPosition.y >= 900)
        {
            CancelInvoke("ScrollCredits");
        }

        m_CreditsScroll.MoveRelative(new Vector3(0, 1, 0));
    }

    /// <summary>
    /// Offline taps only alert. Otherwise an event is published, the completion alert is shown at
    /// once with the native-popup flag set, and the 30 s timeout is started.
    /// </summary>
    private void RestorePurchasesButtonOnTap(GameObject go)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Etcetera.ShowAlert(Messeges.No_Internet_Header, Messeges.NO_INTERNET_MESSAGE, "Ok");
            return;
        }
    
    
        June.MessageBroker.Publish("//settings/restore_purchase_tap");
        Etcetera.ShowAlert("Restore Purchases", "Restore purchase completed.", "OK", NativeAlertPopupCallback);
        Etcetera.m_IsShowingNativePopup = true;
        Invoke("TimeoutLoading", 30);
    }

    /// <summary>
    /// Hides the overlay when no callback arrived in time, and cancels any other pending
    /// TimeoutLoading invokes.
    /// </summary>
    private void TimeoutLoading()
    {
        CancelInvoke("TimeoutLoading");
        HideLoading();
    }

    /// <summary>
    /// Per-item restore result. The in-app purchase flag and the timeout are cleared first.
    /// Cancelled just hides the overlay, and a failure or an empty receipt shows a failure alert.
    /// Otherwise productID is matched case-insensitively against the coin doubler and remove-ads
    /// product IDs. The matching feature is added to the inventory, and remove-ads also hides its
    /// button. Any other ID is ignored.
    /// </summary>
    private void RestorePurchaseItemCallback(PurchaseStatus purchaseStatus, string receipt, string productID)
    {
        Util.Log("[MainMenu] RestorePurchaseItemCallback: " + purchaseStatus + " Product ID: " + productID);

        GameManager.Instance.m_IsDoingInAppPurchase = false;
      
        CancelInvoke("TimeoutLoading");

        if (purchaseStatus == PurchaseStatus.Cancelled)
        {
            HideLoading();
            return;
        }

        if (purchaseStatus == PurchaseStatus.Failure || string.IsNullOrEmpty(receipt))
        {
            HideLoading();
            Etcetera.m_IsShowingNativePopup = true;
            Etcetera.ShowAlert(Messeges.PURCHASE_FAILED_HEADER, "Restore purchase failed.", "OK", NativeAlertPopupCallback);
            return;
        }

        HideLoading();
          
        string coinID_V1 = Store.GetCoinDoublerItem().ProductId;
        string removeAdsID = Store.GetRemoveAdsItem().ProductId;

        if (string.Compare(coinID_V1, productID, true) == 0)
        {
            PlayerProfile.AddFeatureToInventory(Store.CoinDoubler);
        }
        else if (string.Compare(removeAdsID, productID, true) == 0)
        {
            Util.Log("[MainMenu] onSuccess: " + productID);

            PlayerProfile.AddFeatureToInventory(Store.RemoveAds);
            HideLoading();

            if (m_RemoveAdsButton.activeInHierarchy)
            {
                m_RemoveAdsButton.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Summary result: cancelled shows nothing, success logs an event, and both success and failure
    /// show an alert and set the native-popup flag.
    /// </summary>
    private void RestorePurchaseCompleteCallback(PurchaseStatus status)
    {
        CancelInvoke("TimeoutLoading");
        HideLoading();

        if (status == PurchaseStatus.Cancelled)
        {
            return;
        }

        string message = string.Empty;
        if (status == PurchaseStatus.Success)
        {
            GameEvents.LogEvent("SettingsRestorePurchasesTap", false);
            message = "Restore purchase completed.";
        }
        else
        {
            message = "Restore purchase failed.";
        }

        Etcetera.ShowAlert("Restore Purchases", message, "OK", NativeAlertPopupCallback);
        Etcetera.m_IsShowingNativePopup = true;
    }

    /// <summary>
    /// Clears the native-popup flag set whenever one of these alerts is shown.
    /// </summary>
    private void NativeAlertPopupCallback(string pressedButton)
    {
        Etcetera.m_IsShowingNativePopup = false;
    }

    /// <summary>
    /// Parents the tutorial prefab under this object and sets its panel one depth above the
    /// settings panel. It then adds a UIPanel to the name section one depth above the tutorial, so
    /// the name row draws over the overlay. For example, settings at 5 gives tutorial 6 and name
    /// section 7.
    /// </summary>
    public void ShowNameChangeTutorial()
    {
        GameObject go = Instantiate(m_MaharajTutorialPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        go.transform.parent = gameObject.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.SetActive(true);

        m_TutorialGameObject = go;

        MaharajaTutorialPopupScript tutorialPopupScript = go.GetComponent<MaharajaTutorialPopupScript>();
        tutorialPopupScript.m_Target = gameObject;

        UIPanel baseUIPanel = GetComponent<UIPanel>();

        if (null != baseUIPanel)
        {
            tutorialPopupScript.m_Panel.depth = baseUIPanel.depth + 1;
        }

        UIPanel nameSectionUIPanel = m_NameSection.AddComponent<UIPanel>();
        nameSectionUIPanel.depth = tutorialPopupScript.m_Panel.depth + 1;

        tutorialPopupScript.ShowMessage(ScriptLocalization.Get("Change your name at any\ntime from Settings"), true);

        Tutorial.NameChangeTutorialShown = true;
    }

    /// <summary>
    /// Destroys the extra UIPanel so the name section returns to the settings depth. The tutorial
    /// object is deactivated, not destroyed.
    /// </summary>
    private void HideTutorial()
    {
        UIPanel nameSectionUIPanel = m_NameSection.GetComponent<UIPanel>();

        if (null != nameSectionUIPanel)
        {
            Destroy(nameSectionUIPanel);
        }

        if (null != m_TutorialGameObject)
        {
            m_TutorialGameObject.SetActive(false);
        }
    }
    
    
}
