/*
 * Shows a special offer panel. Compose copies an Offer's price line and up to three optional items
 * — a character, a card and a taunt — into labels and sprites, and stores the offer. Update then
 * drives the timer panel each frame from that stored offer. A live countdown shows minutes and
 * seconds. A time-limited offer without a live timer shows a fixed string. When the countdown ends
 * on a store page, the timer stops and an alert hides the panel once dismissed. UpdateTimer is the
 * shared switch between these paths.
 */
using System;
using UnityEngine;

public class ComposableOfferScript : MonoBehaviour
{
    public UILabel m_SpecialOfferTime;

    public GameObject m_SpecialOfferTimePanel;

    public UILabel m_SpecialOfferDiscount;

    public GameObject m_SpecialOfferItem1;

    public GameObject m_SpecialOfferItem2;

    public GameObject m_SpecialOfferItem3;

    public UISprite m_SpecialOfferItem1Icon;

    public UISprite m_SpecialOfferItem2Icon;

    public UISprite m_SpecialOfferItem3Icon;

    public UILabel m_SpecialOfferItem3IconText;

    public UILabel m_SpecialOfferItem1Text;

    public UILabel m_SpecialOfferItem2Text;

    public UILabel m_SpecialOfferItem3Text;

    public UILabel m_SpecialOfferItem1Price;

    public UILabel m_SpecialOfferItem2Price;

    public UILabel m_SpecialOfferItem3Price;

    public UISprite m_SpecialOfferItem1PriceIcon;

    public UISprite m_SpecialOfferItem2PriceIcon;

    public UISprite m_SpecialOfferItem3PriceIcon;

    public UILabel m_SpecialOfferItemPriceBefore;

    public UILabel m_SpecialOfferItemPriceAfter;

    public UISprite m_SpecialOfferItemPriceIcon;

    public Offer m_OfferItem;

    public bool IsHomeOffer;

    public bool UpdateTimer;

    public StoreScene m_TargetStore;

    private void Start()
    {
        // This overrides any inspector value, so the timer always starts enabled.
        UpdateTimer = true;
    }

    private void Update()
    {
        if (m_OfferItem != null && UpdateTimer)
        {
            if (m_OfferItem.IsShowTimer)
            {
                m_SpecialOfferTimePanel.SetActive(true);

                var offerTimestamp = m_OfferItem.GetOfferTimestamp();

                // When there is no m_TargetStore, "Time Over" is simply rewritten each frame. When
                // there is one, UpdateTimer is cleared so the alert fires only once.
                if (offerTimestamp.RemainingTime.TotalSeconds <= 0)
                {

                    m_SpecialOfferTime.text = "Time Over";
                    if (m_TargetStore != null)
                    {
                        UpdateTimer = false;
                        Etcetera.ShowAlert("Special Offer", "Offer - '" + this.m_OfferItem.Title + "' has expired!", "Ok", (string status) => {

                            this.gameObject.SetActive(false);
                        });
                    }
                }
                else
                {
                    if (offerTimestamp.RemainingTime.TotalMinutes > 0)
                    {
                        // Minutes and Seconds are TimeSpan components, not totals. For example, 90
                        // seconds shows "1m 30s", 45 seconds shows "0m 45s", and 1 h 5 m 3 s shows
                        // "5m 3s".
                        m_SpecialOfferTime.text = string.Format("{0}m {1}s", offerTimestamp.RemainingTime.Minutes, offerTimestamp.RemainingTime.Seconds);
                    }

                    if (offerTimestamp.RemainingTime.TotalMinutes < 0)
                    {
                        if (offerTimestamp.RemainingTime.TotalSeconds > 0)
                        {
                            m_SpecialOfferTime.text = string.Format("{0}s", offerTimestamp.RemainingTime.Seconds);
                        }
                    }
                }
            }
            else
            {
                // Offers without a live countdown either show a fixed time string or hide the
                // panel.
                if (m_OfferItem.IsTimeLimited)
                {
                    m_SpecialOfferTimePanel.SetActive(true);
                    m_SpecialOfferTime.text = m_OfferItem.TimeString;
                }
                else
                {
                    m_SpecialOfferTimePanel.SetActive(false);
                }
            }
        }
        else
        {
            // This branch also runs once UpdateTimer is cleared after expiry, so the time panel is
            // hidden on later frames.
            m_SpecialOfferTimePanel.SetActive(false);
        }
    }

    public void Compose(Offer offer)
    {
        // Storing the offer here is what lets Update begin driving the timer.
        m_OfferItem = offer;

        m_SpecialOfferDiscount.text = offer.TemplateDetail.PriceDetails.Discount;

        // The two labels read as a conversion, for example "4.99 = " followed by "500", with the
        // currency icon beside them.
        m_SpecialOfferItemPriceBefore.text = offer.TemplateDetail.PriceDetails.PriceInDollar + " = ";
        m_SpecialOfferItemPriceAfter.text = offer.TemplateDetail.PriceDetails.InGameValue;
        m_SpecialOfferItemPriceIcon.spriteName = offer.TemplateDetail.PriceDetails.InGameCurrency;

        // Every currency icon is first made pixel-perfect and then shrunk to 0.6 scale. Item icons
        // are scaled up to 1.4 instead.
        m_SpecialOfferItemPriceIcon.MakePixelPerfect();
        m_SpecialOfferItemPriceIcon.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);

        // Each of the three item slots is shown or hidden by its IsVisible flag. A hidden slot
        // keeps whatever labels it had before.
        if (offer.TemplateDetail.CharacterItem.IsVisible)
        {
            m_SpecialOfferItem1.SetActive(true);

            m_SpecialOfferItem1Icon.spriteName = GetSprite(offer.TemplateDetail.CharacterItem.Icon);

            m_SpecialOfferItem1Icon.MakePixelPerfect();
            m_SpecialOfferItem1Icon.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);

            m_SpecialOfferItem1Text.text = offer.TemplateDetail.CharacterItem.Label;

            m_SpecialOfferItem1PriceIcon.spriteName = GetSprite(offer.TemplateDetail.CharacterItem.Currency);

            m_SpecialOfferItem1PriceIcon.MakePixelPerfect();
            m_SpecialOfferItem1PriceIcon.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);

            m_SpecialOfferItem1Price.text = offer.TemplateDetail.CharacterItem.Value;
        }
        else
        {
            m_SpecialOfferItem1.SetActive(false);
        }

        if (offer.TemplateDetail.CardItem.IsVisible)
        {
            m_SpecialOfferItem2.SetActive(true);

            m_SpecialOfferItem2Icon.spriteName = GetSprite(offer.TemplateDetail.CardItem.Icon);

            m_SpecialOfferItem2Icon.MakePixelPerfect();
            m_SpecialOfferItem2Icon.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);

            m_SpecialOfferItem2Text.text = offer.TemplateDetail.CardItem.Label;

            m_SpecialOfferItem2PriceIcon.spriteName = GetSprite(offer.TemplateDetail.CardItem.Currency);

            m_SpecialOfferItem2PriceIcon.MakePixelPerfect();
            m_SpecialOfferItem2PriceIcon.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);

            m_SpecialOfferItem2Price.text = offer.TemplateDetail.CardItem.Value;
        }
        else
        {
            m_SpecialOfferItem2.SetActive(false);
        }

        if (offer.TemplateDetail.TauntItem.IsVisible)
        {
            m_SpecialOfferItem3.SetActive(true);

            // The taunt icon is not resized. Its icon text is written only when it is non-empty,
            // so text from an earlier Compose stays otherwise.
            m_SpecialOfferItem3Icon.spriteName = GetSprite(offer.TemplateDetail.TauntItem.Icon);

            if (!String.IsNullOrEmpty(offer.TemplateDetail.TauntItem.IconText))
            {
                m_SpecialOfferItem3IconText.text = offer.TemplateDetail.TauntItem.IconText;
            }

            m_SpecialOfferItem3Text.text = offer.TemplateDetail.TauntItem.Label;

            m_SpecialOfferItem3PriceIcon.spriteName = GetSprite(offer.TemplateDetail.TauntItem.Currency);

            m_SpecialOfferItem3PriceIcon.MakePixelPerfect();
            m_SpecialOfferItem3PriceIcon.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);

            m_SpecialOfferItem3Price.text = offer.TemplateDetail.TauntItem.Value;
        }
        else
        {
            m_SpecialOfferItem3.SetActive(false);
        }
    }

    /// <summary>
    /// Every branch returns the input unchanged, so a type such as "jade" is used directly as the
    /// sprite name.
    /// </summary>
    private string GetSprite(string type)
    {
        switch (type)
        {
            case "coin":
                return "coin";
            case "jade":
                return "jade";
            default:
                return type;
        }
    }
}
