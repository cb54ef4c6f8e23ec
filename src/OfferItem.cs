using System.Collections.Generic;

/// <summary>
/// A model for the Items that are part of a store offer
/// </summary>
public class OfferItem : BaseModel
{
    /// <summary>
    /// Item of an offer keeping a reference back to its parent offer.
    /// </summary>
    public OfferItem(IDictionary<string, object> doc, Offer offer) : base(doc) 
    {
        Parent = offer;
    }

    /// <summary>
    /// The offer that contains this item
    /// </summary>
    public Offer Parent { get; private set; }

    /// <summary>
    /// The game element ID for this item identifier
    /// </summary>
    public string GameElementId { get { return GetString("ge"); } }

    /// <summary>
    /// The quantity of this item in the offer
    /// </summary>
    public int Quantity { get { return GetInt("qt"); } }
}
