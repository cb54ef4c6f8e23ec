using UnityEngine;
using Spine;

/// <summary>
/// This class is used to display the home special offer box, and it's callbacks.
/// </summary>
public class HomeSpecialOffer : MonoBehaviour
{
    /// <summary>
    /// The special offer composable content.
    /// </summary>
    public GameObject m_SpecialOfferComposableContent;

    /// <summary>
    /// The special offer character panel.
    /// </summary>
    public GameObject m_SpecialOfferCharacterPanel;

    /// <summary>
    /// The special offer character.
    /// </summary>
    public SkeletonAnimation m_SpecialOfferCharacter;

    /// <summary>
    /// The special offer price.
    /// </summary>
    public UILabel m_SpecialOfferPrice;

    /// <summary>
    /// The special offer price icon.
    /// </summary>
    public UISprite m_SpecialOfferPriceIcon;

    /// <summary>
    /// The title.
    /// </summary>
    public UILabel m_Title;

    /// <summary>
    /// The target.
    /// </summary>
    public MainMenu m_Target;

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
    }

    /// <summary>
    /// Populate the specified offer.
    /// </summary>
    /// <param name="offer">Offer.</param>
    public void Populate(Offer offer)
    {
        m_Title.text = offer.Title;

        if (offer.IsAnimateCharacter && offer.OfferCharacter != null)
        {
            m_SpecialOfferCharacterPanel.SetActive(true);

            // Character art is looked up by the character's atlas name. If the data is missing,
            // the method returns early, so the price and the composed content are never filled in.
            SkeletonDataAsset skeletonData = AssetManager.Instance.GetSkeletonDataForFrontCharacter(offer.OfferCharacter.CharacterAtlas);
            if (skeletonData == null)
            {
                Util.Log("[SpecialOffers] Front Skeleton data not found");
                return;
            }

            m_SpecialOfferCharacter.skeletonDataAsset = skeletonData;
            // Reset is needed after swapping skeletonDataAsset so the skeleton and state are
            // rebuilt from the new data before an animation is set.
            m_SpecialOfferCharacter.Reset();
            m_SpecialOfferCharacter.state.SetAnimation(0, "Front", true);

            // The default colour is applied first, and any offer-specific colour below overrides
            // it.
            if (!string.IsNullOrEmpty(offer.OfferCharacter.DefaultCharacterColorValue))
            {
                offer.OfferCharacter.SetCharacterColor(m_SpecialOfferCharacter.skeleton, Util.GetColorByCode(offer.OfferCharacter.DefaultCharacterColorValue));
            }
        }
        else
        {
            m_SpecialOfferCharacterPanel.SetActive(false);
        }
            
        // This uses the same condition as above, so the panel's visibility ends up the same. This
        // block only adds the offer colour.
        if (offer.OfferCharacter != null && offer.IsAnimateCharacter)
        {
            m_SpecialOfferCharacterPanel.SetActive(true);
            if (offer.OfferCharacterColor != null)
            {
                offer.OfferCharacter.SetCharacterColor(m_SpecialOfferCharacter.skeleton, Util.GetColorByCode(offer.OfferCharacterColor.ColorValue));
            }
        }
        else
        {
            m_SpecialOfferCharacterPanel.SetActive(false);
        }

        ComposableOfferScript spawnedOffer = m_SpecialOfferComposableContent.GetComponent<ComposableOfferScript>();
        spawnedOffer.IsHomeOffer = true;

        spawnedOffer.Compose(offer);

        // Dollar offers show the store's localized price when the product is known, and fall back
        // to "$" plus the cost otherwise.
        if (offer.Currency == "usd")
        {
            June.StoreItem storeItem = June.Store.GetStoreItemByIdentifier(offer.ProductId);
            if (storeItem == null)
            {
                m_SpecialOfferPrice.text = string.Format("${0}", offer.Cost);
            }
            else
            {
                m_SpecialOfferPrice.text = storeItem.CurrentPriceStr;
            }

            Vector3 priceCoordinates = m_SpecialOfferPrice.gameObject.transform.localPosition;
            // The label moves to x = -50 because the currency icon is hidden for dollar prices.
            m_SpecialOfferPrice.gameObject.transform.localPosition = new Vector3(-50, priceCoordinates.y, priceCoordinates.z);
            m_SpecialOfferPriceIcon.gameObject.SetActive(false);
        }
        else
        {
            m_SpecialOfferPrice.text = offer.Cost.ToString();
            // For non-dollar prices, the currency string must match a sprite name in the icon's
            // atlas.
            m_SpecialOfferPriceIcon.spriteName = offer.Currency;
            m_SpecialOfferPriceIcon.MakePixelPerfect();
        }
    }
}
