/*
 * Keeps one home-screen offer persisted as JSON in LocalStorage, along with purchased and
 * popup-shown flags. Save writes the record, stamps its seen time and sets the static IsDirty
 * flag. The next CurrentOffer read then reloads from storage. Load also publishes its result to
 * NinjumpAPI.HomeSpecialOffer.
 */
using System;
using System.Collections.Generic;

using SimpleJson;
using UnityEngine;

/// <summary>
/// Time limited offer stuff.
/// </summary>
public class TimeLimitedOffer : Offer
{
    public TimeLimitedOffer(IDictionary<string, object> doc, long serverTimeStamp) : base(doc, serverTimeStamp) {}

    private OfferSeenTimestamp _OfferTimestamp = null;
    public OfferSeenTimestamp OfferTimestamp
    {
        get
        {
            // Fetched once per instance and reused after that.
            if (_OfferTimestamp == null)
            {
                _OfferTimestamp = GetOfferTimestamp();
            }
            return _OfferTimestamp;
        }
    }

    public TimeSpan OfferTimeRemaining 
    {
        get
        {
            // TimeSpan.MinValue marks a missing timestamp, which keeps it apart from zero time
            // remaining.
            return OfferTimestamp == null ? TimeSpan.MinValue : OfferTimestamp.RemainingTime;
        }
    }

    public DateTime LastOfferShownTime
    {
        get
        {
            return OfferTimestamp == null ? DateTime.MinValue : OfferTimestamp.ShownTimestamp;
        }
    }

    private static TimeLimitedOffer _CurrentOffer = null;

    public static TimeLimitedOffer CurrentOffer
    {
        get
        {
            // Reloads when dirty or unset. If storage is empty, Load returns null, so every read
            // tries to load again.
            if (IsDirty || _CurrentOffer == null)
            {
                _CurrentOffer = TimeLimitedOffer.Load();
                IsDirty = false;
            }

            return _CurrentOffer;
        }
    }

    public static bool IsPurchased
    {
        get
        {
            return LocalStorage.Instance.GetBoolOrDefault("home_offer_purchased");
        }
        set
        {
            LocalStorage.Instance.SetBool("home_offer_purchased", value);
            // Each assignment is written to storage at once.
            LocalStorage.Instance.Save();
        }
    }

    public static bool IsFullPopupShown
    {
        get
        {
            return LocalStorage.Instance.GetBoolOrDefault("home_offer_popup_shown");
        }
        set
        {
            LocalStorage.Instance.SetBool("home_offer_popup_shown", value);
            LocalStorage.Instance.Save();
        }
    }


    public void Save()
    {
        string record = SimpleJson.SimpleJson.SerializeObject(this._Record);
        LocalStorage.Instance.SetString("home_offer", record);
        LocalStorage.Instance.Save();

        SetOfferTimestamp();

        IsDirty = true;
    }

    /// <summary>
    /// Starts true so the first CurrentOffer read loads from storage.
    /// </summary>
    private static bool IsDirty = true;
    public static TimeLimitedOffer Load()
    {
        String record = LocalStorage.Instance.GetString("home_offer");
        if (string.IsNullOrEmpty(record))
        {
            return null;
        }

        // The current UTC Unix time is passed as the server timestamp.
        TimeLimitedOffer homeOffer = new TimeLimitedOffer((IDictionary<string, object>)SimpleJson.SimpleJson.DeserializeObject(record), Util.ToUnixTimestamp(DateTime.UtcNow));
        return NinjumpAPI.HomeSpecialOffer = homeOffer;
    }

    public static void ClearCurrentOffer()
    {
        // Leaves IsDirty and storage untouched. The next CurrentOffer read loads again because the
        // field is null.
        _CurrentOffer = null;
    }
}
