using System;
using System.Collections.Generic;
using June;
using June.Analytics;
using UnityEngine;

using June.Ads;

using AnalyticsManager = June.Analytics.AnalyticsManager;


/// <summary>
/// Popup for selling the item for rent
/// </summary>
public class RentPopupScript : MonoBehaviour
{
    /// <summary>
    /// Gets or sets the content GameObject.
    /// </summary>
    /// <value>
    /// The content.
    /// </value>
    public GameObject m_Content;

    /// <summary>
    /// Gets or sets the title1.
    /// </summary>
    /// <value>
    /// The title1.
    /// </value>
    public UILabel m_Title1;

    /// <summary>
    /// Gets or sets the title2.
    /// </summary>
    /// <value>
    /// The title2.
    /// </value>
    public UILabel m_Title2;

    /// <summary>
    /// Gets or sets the name of the item.
    /// </summary>
    /// <value>
    /// The name of the item.
    /// </value>
    public UILabel m_ItemName;

    /// <summary>
    /// Gets or sets the character icon.
    /// </summary>
    /// <value>
    /// The character icon.
    /// </value>
    public UISprite m_CharacterIcon;

    /// <summary>
    /// Gets or sets the weapon icon.
    /// </summary>
    /// <value>
    /// The weapon icon.
    /// </value>
    public UISprite m_WeaponIcon;

    /// <summary>
    /// Gets or sets the races labels.
    /// </summary>
    /// <value>
    /// The races labels.
    /// </value>
    public UILabel m_RacesLabel;

    /// <summary>
    /// Gets or sets the message.
    /// </summary>
    /// <value>
    /// The message.
    /// </value>
    public UILabel m_Message;

    /// <summary>
    /// Gets or sets the character description.
    /// </summary>
    /// <value>
    /// The character description.
    /// </value>
    public UILabel m_CharacterDescription;

    /// <summary>
    /// Gets or sets the special powers.
    /// </summary>
    /// <value>
    /// The special powers.
    /// </value>
    public GameObject m_SpecialPowers;

    /// <summary>
    /// Rows for up to three weapon special powers, filled in order by Show.
    /// </summary>
    public GameObject m_WeaponSPRow1;

    public GameObject m_WeaponSPRow2;

    public GameObject m_WeaponSPRow3;
    /// <summary>
    /// Gets the weapons icons pool.
    /// </summary>
    /// <value>
    /// The weapons icons pool.
    /// </value>
    public List<GameObject> m_WeaponSPIconsPool = new List<GameObject>();

    /// <summary>
    /// Gets or sets the power icon atlas.
    /// </summary>
    /// <value>
    /// The power icon atlas.
    /// </value>
    public UIAtlas m_PowerIconAtlas;

    /// <summary>
    /// Gets or sets the try button.
    /// </summary>
    /// <value>
    /// The try button.
    /// </value>
    public GameObject m_TryButton;

    /// <summary>
    /// Gets or sets the video price panel.
    /// </summary>
    /// <value>
    /// The video price panel.
    /// </value>
    public GameObject m_VideoPricePanel;

    /// <summary>
    /// Gets or sets the coin price panel.
    /// </summary>
    /// <value>
    /// The coin price panel.
    /// </value>
    public GameObject m_CoinPricePanel;

    /// <summary>
    /// Gets or sets the close button.
    /// </summary>
    /// <value>
    /// The close button.
    /// </value>
    public GameObject m_CloseButton;

    /// <summary>
    /// Gets or sets the store item.
    /// </summary>
    /// <value>
    /// The store item.
    /// </value>
    public StoreItem m_StoreItem;

    /// <summary>
    /// Gets or sets the rented callback.
    /// </summary>
    /// <value>
    /// The rented callback.
    /// </value>
    public Action<bool, string> m_RentedCallback;

    /// <summary>
    /// Gets or sets the close callback.
    /// </summary>
    /// <value>
    /// The close callback.
    /// </value>
    public Action m_CloseCallback;

    /// <summary>
    /// Sent as "via" in every rent analytics event.
    /// </summary>
    public string m_Via = "RentPopup";

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        // Listeners are added once in Start; adding them again would fire each tap handler twice.
        this.AddEventListeners();
    }

    /// <summary>
    /// Adds the event listeners.
    /// </summary>
    private void AddEventListeners()
    {
        UIEventListener.Get(this.m_TryButton).onClick += this.TryButtonOnTap;
        UIEventListener.Get(this.m_CloseButton).onClick += this.CloseButtonOnTap;
    }

    /// <summary>
    /// Handles the onclick event of the try button
    /// </summary>
    /// <param name="go">The GameObject the Click Event originated from</param>
    private void TryButtonOnTap(GameObject go)
    {
        // The visible price panel decides the payment path: video panel means watch an ad,
        // otherwise pay coins.
        if (this.m_VideoPricePanel.activeInHierarchy)
        {
            // If no ad is ready the tap does nothing and the popup stays open.
            if (AdManager.Video.IsReady)
            {
                string videoProvider = AdManager.Video.FirstReadyProvider;

                Dictionary<string,object> parameters = new Dictionary<string, object>
                {
                    {"VIA","TRIAL_POPUP"},
                    {"PROV",videoProvider},
                    {"curr_runs",(PlayerProfile.RacesTotal + 1).ToString()},
                    {"curr_missions",PlayerProfile.RacesPlayedForCurrentMission.ToString()}
                };
                MessageBroker.Publish(AnalyticsManager.EventSubscribeMessages.Video_Started, parameters);
                AdManager.Video.ShowAd(
                            delegate(bool status)
                            {
                                Util.Log("[MainMenu] VideoAdManager.Show Callback hasCompleted:" + status);
                                if(status)
                                {
                                    // Renting happens only after the ad reports completion; a
                                    // skipped video publishes rent_fail and shows an alert
                                    // instead.
                                    bool success = Store.Rent(this.m_StoreItem);

                                    if (this.m_RentedCallback != null)
                                    {
                                        this.m_RentedCallback(
                                            success,
                                            this.m_StoreItem.ItemType);
                                    }


                                    // The popup is hidden after the rented callback runs, so the
                                    // callback sees it still active.
                                    gameObject.SetActive(false);

                                    parameters.Clear();
                                    parameters = new Dictionary<string, object>
                                                                     {
                                                                            {"via" ,this.m_Via},
                                                                             {
                                                                                 "item",
                                                                                 this.m_StoreItem != null
                                                                                     ? this.m_StoreItem.Name
                                                                                     : "null"
                                                                             },
                                                                             {
                                                                                 "Type",    "Video"
                                                                             }
                                                                     };
                                    MessageBroker.Publish("//rent/rent_success", parameters);

                                    parameters.Clear();

                                    parameters = new Dictionary<string,object>
                                    {
                                        {"VIA","TRIAL_POPUP"},
                                        {"PROV",videoProvider},
                                        {"curr_runs",(PlayerProfile.RacesTotal + 1).ToString()},
                                        {"curr_missions",PlayerProfile.RacesPlayedForCurrentMission.ToString()}
                                    };
                                    MessageBroker.Publish(AnalyticsManager.EventSubscribeMessages.Video_Watched, parameters);
                                }
                                else
                                {
                                    parameters.Clear();
                                    parameters = new Dictionary<string, object>
                                                                     {
                                                                            {"via" ,this.m_Via},
                                                                             {
                                                                                 "item",
                                                                                 this.m_StoreItem != null
                                                                                     ? this.m_StoreItem.Name
                                                                                     : "null"
                                                                             },
                                                                             {
                                                                                 "Type",    "Video"
                                                                             }
                                                                     };
                                    MessageBroker.Publish("//rent/rent_fail", parameters);
                                    Etcetera.ShowAlert(
                                        ScriptLocalization.Get("Rent"),
                                        ScriptLocalization.Get(
                                            "You need to watch the entire video to rent the item."),
                                        "OK");
                                }
                            });
            }    
        }
        else
        {
            // RentCost is converted to int each time; coins are taken before Store.Rent, and are
            // given back here if renting returns false.
            int price = Convert.ToInt32(this.m_StoreItem.RentCost);
            
            PlayerProfile.UpdateCoins(price * -1);
            PlayerProfile.Save();

            bool success = Store.Rent(this.m_StoreItem);
            if (!success)
            {
                PlayerProfile.UpdateCoins(price);
                PlayerProfile.Save();
            }
            if (this.m_RentedCallback != null)
            {
                this.m_RentedCallback(success, this.m_StoreItem.ItemType);
            }

            this.gameObject.SetActive(false);
            Dictionary<string, object> parameters = new Dictionary<string, object>
                                                                     {
                                                                             {"via" , this.m_Via},
                                                                             {
                                                                                 "item",
                                                                                 this.m_StoreItem != null
                                                                                     ? this.m_StoreItem.Name
                                                                                     : "null"
                                                                             },
                                                                             {
                                                                                 "Type",
                                                                                 "Coin"
                                                                             }
                                                                     };
            MessageBroker.Publish("//rent/rent_success", parameters);
        }
    }

    /// <summary>
    /// Handles the onclick event of the close button
    /// </summary>
    /// <param name="go">The GameObject the Click Event originated from</param>
    private void CloseButtonOnTap(GameObject go)
    {
        if (this.m_CloseCallback != null)
        {
            this.m_CloseCallback();
        }

        this.gameObject.SetActive(false);

        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { "via", this.m_Via },
            { "item", this.m_StoreItem != null ? this.m_StoreItem.Name : "null" }
        };
        MessageBroker.Publish("//rent/rent_popup_closed", parameters);
    }

    /// <summary>
    /// Shows this popup instance.
    /// </summary>
    public void Show()
    {
        // Plain Show treats the item as not expired.
        this.Show(false);
    }

    /// <summary>
    /// Shows this popup instance.
    /// </summary>
    /// <param name="hasExpired">set to true if the corresponding item has expired</param>
    public void Show(bool hasExpired)
    {
        this.gameObject.SetActive(true);
        this.m_TryButton.SetActive(true);
        this.m_VideoPricePanel.SetActive(true);
        this.m_CoinPricePanel.SetActive(false);
    
        // With no ad ready the coin price is shown if affordable; otherwise the try button is
        // hidden, and for a non-expired item the whole popup closes again, while an expired item
        // stays shown as a notice.
        if (!AdManager.Video.IsReady)
        {
            int price = Convert.ToInt32(this.m_StoreItem.RentCost);
            if (PlayerProfile.Coins >= price)
            {
                this.m_VideoPricePanel.SetActive(false);
                this.m_CoinPricePanel.SetActive(true);
                this.m_CoinPricePanel.GetComponentInChildren<UILabel>().text = price.ToString();
            }
            else
            {
                this.m_TryButton.SetActive(false);
                if (!hasExpired)
                {
                    gameObject.SetActive(false);
                }
            }
        }

        if (hasExpired)
        {
            // Both title labels get the same text.
            this.m_Title2.text = this.m_Title1.text = "Trial Expired";
            this.m_RacesLabel.gameObject.SetActive(false);
        }
        else
        {
            this.m_Title2.text = this.m_Title1.text = "Free Trial";
            this.m_RacesLabel.gameObject.SetActive(true);
            // Singular wording for exactly one race, e.g. 1 gives "* Lasts 1 Race", 3 gives "*
            // Lasts 3 Races".
            string nameWithPropertyValue = this.m_StoreItem.RentPropertyValue == 1 ? "* Lasts {0} Race" : "* Lasts {0} Races";
            this.m_RacesLabel.text = string.Format(
                nameWithPropertyValue,
                this.m_StoreItem.RentPropertyValue);
        }

        if (this.m_StoreItem.ItemType == "weapon")
        {
            this.m_CharacterDescription.gameObject.SetActive(false);
            this.m_SpecialPowers.SetActive(true);

            Weapon weapon = WeaponManager.GetWeaponById(this.m_StoreItem.Id);

            this.m_ItemName.text = weapon.Name;
            this.m_WeaponIcon.gameObject.SetActive(true);
            this.m_CharacterIcon.gameObject.SetActive(false);
            this.m_WeaponIcon.spriteName = weapon.TextureName;
            this.m_WeaponIcon.MakePixelPerfect();
            this.m_WeaponIcon.transform.localScale = Vector3.one * 1.5f;
            this.m_Message.text = hasExpired ? this.m_StoreItem.RentExpiryMessage : this.m_StoreItem.RentMessage;

            //set SP icons
            foreach (GameObject oldIcon in this.m_WeaponSPIconsPool)
            {
                Destroy(oldIcon);
            }
            this.m_WeaponSPIconsPool.Clear();
            int currentSPRow = 0;
            // Only three rows exist, so a weapon with more than three special powers would index
            // past the array.
            GameObject[] spRows = { m_WeaponSPRow1,m_WeaponSPRow2 ,m_WeaponSPRow3};
            foreach (SpecialPower specialPower in weapon.SpecialPowers)
            {
                int count = 0;
                foreach (JTransform spTransform in specialPower.Transforms)
                {
                    // Icons are created each time Show runs and added to the pool; earlier ones
                    // are destroyed before this loop.
                    GameObject temp = new GameObject("Icon" + (count + 1));
                    temp.transform.parent = spRows[currentSPRow].transform;

                    UISprite sprite = temp.AddComponent<UISprite>();
                    sprite.atlas = this.m_PowerIconAtlas;
                    sprite.spriteName = specialPower.Image;
                    // Depth rises with each icon so later icons draw over earlier ones.
                    sprite.depth = 3 + count;
                    sprite.MakePixelPerfect();

                    temp.transform.localPosition = specialPower.Transforms[count].Position;
                    temp.transform.localEulerAngles = specialPower.Transforms[count].Rotation;
                    temp.transform.localScale = specialPower.Transforms[count].Scale;

                    count++;
                    this.m_WeaponSPIconsPool.Add(temp);
                }

                //set the description
                spRows[currentSPRow].GetComponentInChildren<UILabel>().text = specialPower.Description;
                currentSPRow++;
            }          
            
            // After the loop currentSPRow is the count of used rows; decrementing makes it the
            // last used index (-1 with no powers).
            currentSPRow--;
            //set the alpha for remaining rows
            for(int i = 0; i<spRows.Length; i++)
            {
                // Unused rows are dimmed to 0.3 alpha; used rows are set back to full so a reused
                // popup is restored.
                if(i > currentSPRow) 
                {
                    spRows[i].GetComponentInChildren<AnimatedAlpha>().alpha = 0.3f;
                } 
                else
                {
                    spRows[i].GetComponentInChildren<AnimatedAlpha>().alpha = 1.0f;
                }   
            }

        }
        else
        {
            Character character = CharacterManager.GetCharacterById(this.m_StoreItem.Id);

            this.m_ItemName.text = character.Name;
            this.m_WeaponIcon.gameObject.SetActive(false);
            this.m_CharacterIcon.gameObject.SetActive(true);
            this.m_CharacterIcon.spriteName = string.Format("{0}_pose", character.CharacterAtlas);
            this.m_CharacterIcon.MakePixelPerfect();
            this.m_CharacterIcon.transform.localScale = Vector3.one * 1.5f;
            this.m_CharacterDescription.gameObject.SetActive(true);
            this.m_SpecialPowers.SetActive(false);

            this.m_CharacterDescription.text = character.Description;

            this.m_Message.text = hasExpired ? this.m_StoreItem.RentExpiryMessage : this.m_StoreItem.RentMessage;
        }
        Dictionary<string, object> parameters = new Dictionary<string, object>
                                                                     {
                                                                             {"via" , this.m_Via},
                                                                             {
                                                                                 "item",
                                                                                 this.m_StoreItem != null
                                                                                     ? this.m_StoreItem.Name
                                                                                     : "null"
                                                                             }
                                                                     };
        // Published even when Show closed the popup for lack of ad and coins.
        MessageBroker.Publish("//rent/rent_popup_shown", parameters);
    }
}
