using System.Collections.Generic;

/// <summary>
/// Display fields for a composable offer; cost and discount are kept as strings, as sent.
/// </summary>
public class OfferTemplate : BaseModel
{
    public OfferTemplate(IDictionary<string, object>doc) : base(doc)
    {
    }

    public string Title
    {
        get { return GetString("ti"); }
    }

    public string Discount
    {
        get { return GetString("dv"); }
    }

    public string CharacterImage
    {
        get { return GetString("cim"); }
    }

    public bool IsCardPack
    {
        get { return GetBool("icp"); }
    }

    public string Currency
    {
        get { return GetString("cu"); }
    }

    public string Cost
    {
        get { return GetString("co"); }
    }

    public bool IsTimeLimited
    {
        get { return GetBool("itl"); }
    }

    public int RemainingTime
    {
        get { return GetInt("rt"); }
    }
}

/// <summary>
/// Offer detail template
/// </summary>
public class OfferDetailTemplate : BaseModel
{
    /// <summary>
    /// Detail for composable offers; each sub-template is read lazily from its key and cached.
    /// </summary>
    public OfferDetailTemplate(IDictionary<string, object> doc) : base(doc)
    {
    }

    public string CharacterImage
    {
        get { return GetString("cim"); }
    }

    public bool IsTimeLimited
    {
        get { return GetBool("itl"); }
    }

    public int RemainingTime
    {
        get { return GetInt("rt"); }
    }

    public string Effect
    {
        get { return GetString("ef"); }
    }

    private OfferDetailItemTemplate _CharacterItem;
    public OfferDetailItemTemplate CharacterItem
    {
        get
        {
            if (_CharacterItem == null)
            {
                // A missing "chd" key is retried on every access because the null result is not
                // cached.
                _CharacterItem = this.GetModel<OfferDetailItemTemplate>("chd", (doc) => { return new OfferDetailItemTemplate(doc); });
            }
            return _CharacterItem;
        }
    }

    private OfferDetailItemTemplate _CardItem;
    public OfferDetailItemTemplate CardItem
    {
        get
        {
            if (_CardItem == null)
            {
                _CardItem = this.GetModel<OfferDetailItemTemplate>("cd", (doc) => { return new OfferDetailItemTemplate(doc); });
            }
            return _CardItem;
        }
    }

    private OfferDetailItemTemplate _TauntItem;
    public OfferDetailItemTemplate TauntItem
    {
        get
        {
            if (_TauntItem == null)
            {
                _TauntItem = this.GetModel<OfferDetailItemTemplate>("td", (doc) => { return new OfferDetailItemTemplate(doc); });
            }
            return _TauntItem;
        }
    }

    private OfferPriceDetails _PriceDetails;
    public OfferPriceDetails PriceDetails
    {
        get
        {
            if (_PriceDetails == null)
            {
                _PriceDetails = this.GetModel<OfferPriceDetails>("pd", (doc) => { return new OfferPriceDetails(doc); });
            }
            return _PriceDetails;
        }
    }
}

/// <summary>
/// Offer price details.
/// </summary>
public class OfferPriceDetails : BaseModel
{
    /// <summary>
    /// Price figures are held as strings from the server, not parsed numbers.
    /// </summary>
    public OfferPriceDetails(IDictionary<string, object> doc) : base(doc)
    {
    }

    public string InGameCurrency
    {
        get { return GetString("igc"); }
    }

    public string InGameValue
    {
        get { return GetString("igv"); }
    }

    public string Discount
    {
        get { return GetString("dv"); }
    }

    public string PriceInDollar
    {
        get { return GetString("dev"); }
    }
}

/// <summary>
/// Offer detail item template.
/// </summary>
public class OfferDetailItemTemplate : BaseModel
{
    /// <summary>
    /// Shared shape for character, card and taunt items on the detail page.
    /// </summary>
    public OfferDetailItemTemplate(IDictionary<string, object> doc)  : base(doc)
    { 
    }
    /// <summary>
    /// The URl to image that need to be loaded
    /// The image will be used in the item shop detail page
    /// </summary>
    public string Icon
    {
        get { return GetString("ic"); }
    }
    /// <summary>
    /// The Text that need to be shown with item image.
    /// It will be mid of image.
    /// </summary>
    public string IconText
    {
        get { return GetString("ict"); }
    }
    /// <summary>
    /// The name of item i.e Character name / card set Name / Taunt Name
    /// </summary>
    public string Label
    {
        get { return GetString("lb"); }
    }
    /// <summary>
    /// Currency Name i.e coin or medal
    /// </summary>
    public string Currency
    {
        get { return GetString("cu"); }
    }
    /// <summary>
    /// Value of each item.
    /// It ca be shred coins count or number of entires
    /// </summary>
    public string Value
    {
        get { return GetString("va"); }
    }
    /// <summary>
    /// Flag to determine item has to be visible or not.
    /// </summary>
    public bool IsVisible
    {
        get { return GetBool("iv"); }
    }
}
/// <summary>
/// This is timestamp used to provide offers few times to user
/// </summary>
public class OfferSeenTimestamp
{
	public System.DateTime ShownTimestamp;
	public double Duration;

	public OfferSeenTimestamp(){}
	/// <summary>
	/// Constructor for OfferSeenkTimestamp
	/// </summary>
	/// <param name="data">Timestamp no. + "_" + duration</param>
	public OfferSeenTimestamp(string data)
	{
		// Input without an underscore, or with non-numeric parts, throws.
		string[] splitData = data.Split('_');
		// A zero timestamp means never shown and maps to DateTime.MinValue.
		ShownTimestamp = System.Convert.ToInt64(splitData[0]) == 0 ? System.DateTime.MinValue : Util.FromUnixTimestamp(System.Convert.ToInt64(splitData[0]));
		Duration = System.Convert.ToDouble(splitData[1]);
	}
	/// <summary>
	/// Displays the  the remaining time  for offer to be in shop
	/// </summary>
	public System.TimeSpan RemainingTime
	{
		get
		{
			// Example: shown at 10:00 with 3600 s gives 30 min at 10:30; negative once passed.
			return ShownTimestamp.AddSeconds(Duration).Subtract(System.DateTime.Now);
		}
	}
	public override string ToString()
	{
		return string.Format("[OfferSeenTimestamp] - "+ShownTimestamp.ToString()+" Remainaing: "+RemainingTime.ToString());
	}
}
