using System;
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;

/// <summary>
/// Store offer from server data, with lazily built items and templates and a locally stored "seen"
/// timer.
/// </summary>
public class Offer : BaseModel
{
	private BaseCollection<OfferItem> _Items;
	private long _ServerTimeStamp;
	private OfferTemplate _Template;
	private OfferDetailTemplate _TemplateDetail;

	private DateTime _DeviceTimeStamp = DateTime.MinValue;

	public Offer(IDictionary<string, object> doc, long serverTimeStamp) : base(doc)
        {
		Util.Log ("Offer: " + SimpleJson.SimpleJson.SerializeObject (doc));
        // Server and device times are stored together so TimeRemaining can correct for device
        // clock skew.
        _ServerTimeStamp = serverTimeStamp;
        _DeviceTimeStamp = DateTime.UtcNow;
    }

    public string Id { get { return GameElementId; } }
	public string GameElementId { get { return GetString("_id"); } }
    public string Title { get { return GetString("ti"); } }
	public string Description { get { return GetString("dc"); } }
    public long StartTime { get { return GetLong("st"); } }
    public long EndTime { get { return GetLong("et"); } }
    public DateTime EndTimeStamp { get { return Util.FromUnixTimestamp(EndTime); } }
    public float Cost { get { return GetFloat("co"); } }
    public string Currency { get { return GetString("cu"); } }
    public Character OfferCharacter 
    {
        get 
        {
            string ch = GetString("ch");
            return string.IsNullOrEmpty(ch) ? null : CharacterManager.GetCharacterById(ch);
        }
    }
    public CharacterColor OfferCharacterColor 
    {
        get { return OfferCharacter == null ? null : this.OfferCharacter.GetCharacterColourById(GetString("cl")); }
    }
    public bool IsAnimateCharacter { get { return GetBool("ac"); } }
    public string ImageURL { get { return GetString("im"); } }
    public string ImageSHA1 { get { return GetString("sh"); } }
    
    /// <summary>
    /// The thumbnail size for the offer
    /// </summary>
    /// <value>Thumb Nail Image</value>
    public string ThumbnailImage { get {return GetString("thi");}}
    /// <summary>
    /// The hash code for the thumb nail.
    /// </summary>
    /// <value>Thumb Nail Hash</value>
	public string ThumbnailSHA { get {return GetString("ths");}}
    /// <summary>
    /// The product ID for the IAP, with the server's prefixes replaced by the in-app identifier from settings.
    /// </summary>
    /// <value>The product identifier.</value>
	public string ProductId 
    {
        get
        { 
            string pId = GetString("pi");
            // Null or empty product ids are returned unchanged; otherwise both server prefixes are
            // swapped for the configured identifier.
            return string.IsNullOrEmpty(pId) ? pId : pId.Replace("june", Settings.InAppIdentifier).Replace("velvevan", Settings.InAppIdentifier);
        }
    }
    /// <summary>
    /// Only an offer priced in "usd", ignoring case, is treated as an in-app purchase.
    /// </summary>
    public bool IsInAppPurchase { get { return 0 == string.Compare(this.Currency, "usd", true); } }
    
    /// <summary>
    /// The items that are part of the store offer(s).  Each item has a GameElementId and Quantity
    /// </summary>
    /// <value>The items.</value>
    public BaseCollection<OfferItem> Items 
	{
        get 
						{
            if (_Items == null)
						{
                // Throws if "it" is missing or not an array; built once and cached.
                _Items = new BaseCollection<OfferItem>((JsonArray)this._Record["it"], (doc) => { return new OfferItem(doc, this); });
            }
            return _Items;
        }
	}

    public DateTime ServerTimeStamp { get { return Util.FromUnixTimestamp(_ServerTimeStamp); } }

	public TimeSpan TimeRemaining
        {
            get 
			{
                if (DateTime.MinValue != _DeviceTimeStamp)
				{
					// Example: server 10:00 and device 09:59 at load gives +1 min added to device
					// now.
					TimeSpan diffTime = ServerTimeStamp - _DeviceTimeStamp;
					return (EndTimeStamp - DateTime.UtcNow.Add(diffTime));
                }
                return (EndTimeStamp - DateTime.UtcNow);
            }
        }

    public bool IsConsumable { get { return GetBool("ic"); } }
    /// <summary>
    /// If the offer type is not specified it is an exact offer, if it is specified is may be composable, for future offers.
    /// </summary>
    public string OfferType { get { return GetString("ot"); } }
    /// <summary>
    /// This offer is a store Offer.
    /// </summary>
    public bool IsComposable 
    { 
        get 
        {     
            // Case-insensitive check; any other or empty type is not composable.
            if(!string.IsNullOrEmpty(OfferType) && string.Compare(OfferType.ToLower() , "composable") == 0)
            {
                return true;
            }
            return false; 
        } 
    }
    /// <summary>
    /// Should we show this offer or not?
    /// </summary>
    /// <value>true or false for showing on home or shop</value>
    public bool IsHomeOffer { get { return GetBool("ho"); } }

    public bool IsShowTimer { get { return GetBool("stm"); } }

    public int TimeValue { get { return GetInt("tv"); } }

    public string TimeString { get { return GetString("tvs"); } }

    public bool IsTimeLimited { get { return GetBool("itl"); } }

    /// <summary>
    /// Template object for the offer
    /// </summary>
    public OfferTemplate Template
    {
        get
        {
            // Non-composable offers always return null here.
            if(IsComposable && _Template == null)
            {
                _Template = this.GetModel<OfferTemplate>("oct", (doc) => { return new OfferTemplate(doc); });
            }
            return _Template;
        }
    }
    /// <summary>
    /// Template detail object for the offer, contains Character/Card/Taunt/Price Info
    /// </summary>
    public OfferDetailTemplate TemplateDetail
    {
        get
        {
            if(IsComposable && _TemplateDetail == null)
            {
                _TemplateDetail = this.GetModel<OfferDetailTemplate>("odt", (doc)=> { return new OfferDetailTemplate(doc); });
            }
            return _TemplateDetail;
        }
    }

	/// <summary>
	/// Non-dictionary entries are skipped; a null array yields an empty list, never null.
	/// </summary>
	public static List<Offer> GetOffersFromArray(JsonArray array, long timeStamp)
	{
		List<Offer> offers = new List<Offer>();
		if (null != array)
		{
			foreach (object obj in array)
			{
				IDictionary<string,object> doc = obj as IDictionary<string,object>;
				if (null != doc)
				{
					offers.Add(new Offer(doc, timeStamp));
				}
			}
		}
		return offers;
	}

	/// <summary>
	/// Gets the offer timestamp for when it was last seen
	/// </summary>
	/// <returns>The offer timestamp.</returns>
	public OfferSeenTimestamp GetOfferTimestamp()
	{
		string offerSeenArray = LocalStorage.Instance.GetString("offer_seen_array");
		IDictionary<string,object> doc = null;
		if (!string.IsNullOrEmpty(offerSeenArray))
		{
			// Stored as a JSON object mapping offer id to "seconds_duration".
			doc = ((IDictionary<string,object>)SimpleJson.SimpleJson.DeserializeObject(offerSeenArray));
			if (doc != null && Id != null && doc.ContainsKey(Id))
			{
				return new OfferSeenTimestamp(doc[Id].ToString());
			}
		}
		return null;
	}

	/// <summary>
	/// Saves the offer timestamp based on the offer id
	/// </summary>
	public void SetOfferTimestamp()
	{
		SetOfferTimestamp(DateTime.Now);
	}
	public void SetOfferTimestamp(DateTime dateTime)
	{
		if(IsShowTimer)
		{
			OfferSeenTimestamp ost = GetOfferTimestamp();
			// Only records a new seen time when none exists or the previous window has passed.
			if(ost == null || DateTime.Now > ost.ShownTimestamp.Add(ost.RemainingTime))
			{
				long timestamp = Util.ToUnixTimestamp(dateTime);
				int duration = TimeValue;
				string offerSeenArray = LocalStorage.Instance.GetString("offer_seen_array");
				IDictionary<string,object> doc = null;
				if (!string.IsNullOrEmpty(offerSeenArray))
				{
					doc = ((IDictionary<string,object>)SimpleJson.SimpleJson.DeserializeObject(offerSeenArray));
				}
				else
				{
					doc = new Dictionary<string, object>();
				}
				// Stored as Unix seconds and TimeValue joined by an underscore, read back by
				// OfferSeenTimestamp.
				doc[Id] = timestamp+"_"+duration;
				offerSeenArray = SimpleJson.SimpleJson.SerializeObject(doc);
				LocalStorage.Instance.SetString("offer_seen_array", offerSeenArray);
				LocalStorage.Instance.Save();
			}
		}
	}

	/// <summary>
	/// For when the takeover screen is displayed
	/// This stores the offer ID and timestamp in local storage so takeovers can't be viewed more than once
	/// </summary>
	public static void SetHomeOfferTimestamp(string offerId, int timestamp)
	{
		string sawOffersArray = LocalStorage.Instance.GetString("sof");
		IDictionary<string,object> doc = null;
		if (!string.IsNullOrEmpty(sawOffersArray))
		{
			doc = ((IDictionary<string,object>)SimpleJson.SimpleJson.DeserializeObject(sawOffersArray));
		}
		else
		{
			doc = new Dictionary<string, object>();
		}
		// Overwrites any earlier entry for the same offer id.
		doc[offerId] = timestamp;
		sawOffersArray = SimpleJson.SimpleJson.SerializeObject(doc);
		LocalStorage.Instance.SetString("sof", sawOffersArray);
		LocalStorage.Instance.Save();
	}

	public static string GetSeenOffers()
	{
		return LocalStorage.Instance.GetString("sof");
	}

    public override string ToString()
    {
        return string.Format("[OfferItem: GameElementId={0}, Cost={1}, ProductId={2}, Currency={3}]", GameElementId, Cost, ProductId, Currency);
    }
}
