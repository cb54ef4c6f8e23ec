/*
 * Fills an offer card and updates its timer panel every frame. A countdown offer shows minutes and
 * seconds from its seen timestamp. A time-limited offer shows its fixed time string. Otherwise the
 * panel is hidden. SetCharacter puts the offer's Spine character on the card and can tint it.
 */
using UnityEngine;

public class SpecialOfferItemPrefab : MonoBehaviour
{
    public UITexture OfferThumbnail;
    public UILabel OfferPrice;
    public UISprite OfferPriceIcon;
    public UISprite OfferIcon1;
    public UISprite OfferIcon2;

    public Offer OfferItem;

    public UILabel OfferTitle;
    public UILabel OfferDiscount;
    public UILabel OfferTime;
    public GameObject OfferTimePanel;       
    public SkeletonAnimation OfferCharacter;

    public GameObject ComposableContent;

    public StoreScene m_Target;
    /// <summary>
    /// Set true in Start and cleared when the countdown expires. While it is false, UpdateTime
    /// hides the panel.
    /// </summary>
    public bool UpdateTimer;

    void Start ()
    {
        UpdateTimer = true;
    }


    void Update()
    {
        UpdateTime();
    }

    void UpdateTime()
    {
        // The panel is hidden when there is no offer.
        if (OfferItem != null && this.UpdateTimer)
        {
            if (OfferItem.IsShowTimer)
            {
                OfferTimePanel.SetActive(true);
                OfferSeenTimestamp timestamp = OfferItem.GetOfferTimestamp();
                // On expiry with a target set, the flag is cleared, so the alert appears once. On
                // the next frame the hidden-panel branch runs. Without a target, "Time Over" is
                // written every frame and no alert is shown.
                if (timestamp.RemainingTime.TotalSeconds <= 0)
                {
                    OfferTime.text = "Time Over";

                    if (null != this.m_Target)
                    {
                        UpdateTimer = false;
                        Etcetera.ShowAlert("Special Offer", "Offer - '" + this.OfferItem.Title + "' has expired!", "Ok", delegate( string status ) {});
                    }
                }
                else
                {
                    if (timestamp.RemainingTime.TotalMinutes > 0)
                    {
                        // For 125 s left, TotalMinutes is about 2.08, giving "2m 5s". For 45 s
                        // left, it gives "0m 45s".
                        OfferTime.text = string.Format("{0}m {1}s", timestamp.RemainingTime.Minutes, timestamp.RemainingTime.Seconds);
                    }

                    if (timestamp.RemainingTime.TotalMinutes < 0)
                    {
                        if (timestamp.RemainingTime.TotalSeconds > 0)
                        {
                            OfferTime.text = string.Format("{0}s", timestamp.RemainingTime.Seconds);
                        }
                    }
                }
            }
            else if (OfferItem.IsTimeLimited)
            {
                OfferTimePanel.SetActive(true);
                OfferTime.text = OfferItem.TimeString;
            }
            else
            {
                OfferTimePanel.SetActive(false);
            }
        }
        else
        {
            OfferTimePanel.SetActive(false);
        }
    }

    public void SetCharacter()
    {
        SkeletonDataAsset skeletonData = null;

        // Requires OfferItem and its character to be set before this is called.
        skeletonData = AssetManager.Instance.GetSkeletonDataForFrontCharacter(OfferItem.OfferCharacter.CharacterAtlas);

        OfferCharacter.skeletonDataAsset = skeletonData;
        // Re-initialises the Spine component from the new data asset before the looping "Front"
        // animation is set on track 0.
        OfferCharacter.Reset();
        OfferCharacter.state.SetAnimation(0, "Front", true);

        if (OfferItem.OfferCharacterColor != null)
        {
            string code = OfferItem.OfferCharacterColor.ColorValue;
            OfferItem.OfferCharacter.SetCharacterColor(OfferCharacter.skeleton, Util.GetColorByCode(code));
        }
    }

    public void SetTime()
    {
        // Lets callers refresh the panel at once, without waiting for the next Update.
        this.UpdateTime();
    }
}
