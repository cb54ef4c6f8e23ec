/*
 * Holds process-wide trial and offer state for characters, filled from server responses and
 * queried when deciding whether a character can be tried. The update methods store per-character
 * trial times, trial-offer windows and purchase-offer ids in static dictionaries, and each sets
 * SERVER_TIME_STAMP to the timestamp its response carries. Entries are added or overwritten but
 * never removed. IsTrialAvailable compares a stored trial time with that timestamp and, when the
 * difference is below the device setting, defers to the offer-window check. Every query reads
 * SERVER_TIME_STAMP, so answers follow the most recent update call rather than the current clock.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJson;

public class CharacterTrial 
{
    /// <summary>
    /// Maps a character id to the integer time last parsed from the server. A new id starts at 0
    /// until one of its values parses.
    /// </summary>
    public static Dictionary<string, int> CHARACTER_TRIAL_TIME = new Dictionary<string, int>();

    /// <summary>
    /// Maps a character id to an offer window, with First as the start timestamp and Second as the
    /// end timestamp. Both bounds are included when checked.
    /// </summary>
    public static Dictionary<string, Tuple<int, int>> CHARACTER_OFFER_TRIAL_TIME = new Dictionary<string, Tuple<int, int>>();

    public static Dictionary<string, string> CHARACTER_PURCHASE_OFFER = new Dictionary<string, string>();

    /// <summary>
    /// Timestamp from the latest update call. Both UpdateCharacterTrialTimes and
    /// UpdateCharacterTrialOffers set it, and it stays 0 until one of them runs.
    /// </summary>
    public static int SERVER_TIME_STAMP = 0;

    /// <summary>
    /// A character with no stored time is reported available, and so is one whose difference is at
    /// or above the setting. Only a difference below the setting makes the answer depend on an
    /// active offer.
    /// </summary>
    public static bool IsTrialAvailable(string characterId)
    {
        // A null dictionary is replaced with an empty one, so the call reports the character
        // available and later updates have somewhere to write.
        if(CHARACTER_TRIAL_TIME == null)
        {
            CHARACTER_TRIAL_TIME = new Dictionary<string, int>();
            return true;
        }

        if(CHARACTER_TRIAL_TIME.ContainsKey(characterId))
        {
            int time = CHARACTER_TRIAL_TIME[characterId];
            // Stored time minus server timestamp. For example, 1500 stored with a timestamp of
            // 1000 gives 500; with a setting of 600 that falls below it and hands the decision to
            // IsTrialOfferAvailable.
            int elapsedTime = time - SERVER_TIME_STAMP;
            if(elapsedTime < NinjumpAPI.DeviceSettings.DefaulyCharacterTrialTime)
            {
                return IsTrialOfferAvailable(characterId);
            }
        }
        return true;
    }

    /// <summary>
    /// True only when the character has a window and the server timestamp lies within it, bounds
    /// included; a window of 100 to 200 accepts timestamps 100 and 200.
    /// </summary>
    private static bool IsTrialOfferAvailable(string characterId)
    {
        // Unlike IsTrialAvailable, a missing dictionary here means no offer, so the result is
        // false.
        if(CHARACTER_OFFER_TRIAL_TIME == null)
        {
            CHARACTER_OFFER_TRIAL_TIME = new Dictionary<string, Tuple<int, int>>();
            return false;
        }

        if(CHARACTER_OFFER_TRIAL_TIME.ContainsKey(characterId))
        {
            int startTimeStamp = CHARACTER_OFFER_TRIAL_TIME[characterId].First;
            int endTimeStamp =  CHARACTER_OFFER_TRIAL_TIME[characterId].Second;
            if(SERVER_TIME_STAMP >= startTimeStamp && SERVER_TIME_STAMP <= endTimeStamp)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns null for an empty id, a null dictionary or an unknown character.
    /// </summary>
    public static string GetPurchaseOfferId(string characterId)
    {
        string purchaseOfferId = null;
        if(!string.IsNullOrEmpty(characterId) && CHARACTER_PURCHASE_OFFER != null && CHARACTER_PURCHASE_OFFER.ContainsKey(characterId))
        {
            purchaseOfferId = CHARACTER_PURCHASE_OFFER[characterId];
        }
        return purchaseOfferId;
    }

    /// <summary>
    /// The timestamp is set before the null check, so even a response without character data moves
    /// SERVER_TIME_STAMP.
    /// </summary>
    public static bool UpdateCharacterTrialTimes(int serverTimeStamp, IDictionary<string, object> characterTrialTimes)
    {
        SERVER_TIME_STAMP = serverTimeStamp;

        if(characterTrialTimes != null)
        {
            foreach(var keyValuePair in characterTrialTimes)
            {
                if(!CHARACTER_TRIAL_TIME.ContainsKey(keyValuePair.Key))
                {
                    // Seeding 0 first means a character whose value never parses still ends up
                    // with an entry.
                    CHARACTER_TRIAL_TIME.Add(keyValuePair.Key, 0);
                }

                int previousTime = CHARACTER_TRIAL_TIME[keyValuePair.Key];
                object value = characterTrialTimes[keyValuePair.Key];
                if(value != null)
                {
                    // TryParse writes 0 to previousTime on failure, but the dictionary is only
                    // assigned on success. An unparseable value therefore keeps whatever was
                    // stored before.
                    if(int.TryParse(value.ToString(), out previousTime))
                    {
                        CHARACTER_TRIAL_TIME[keyValuePair.Key] = previousTime;
                    }
                }
            }
        }
        // Always returns true, so the caller cannot tell whether any value parsed.
        return true;
    }

    /// <summary>
    /// Unwraps a server result. Both the timestamp field and the character field must be present
    /// and the timestamp must parse; otherwise nothing changes and false is returned.
    /// </summary>
    public static bool UpdateCharacterTrialTimes(IDictionary<string, object> characterTrialTimeResult)
    {
        bool status = false;
        if(characterTrialTimeResult != null)
        {
             if(characterTrialTimeResult.ContainsKey(Schema.APIResponse.ResultFields.ServerTimeStamp) &&
                characterTrialTimeResult.ContainsKey(Schema.APIResponse.ResultFields.Character))
            {
                Debug.Log("[TRIALS] " + SimpleJson.SimpleJson.SerializeObject(characterTrialTimeResult));
                // TryParse below overwrites this value in every case, and the inner update only
                // runs when parsing succeeds, so only a server-supplied timestamp is ever stored.
                int serverTimeStamp = Util.CurrentUTCTimestamp;
                object timeStampValue = characterTrialTimeResult[Schema.APIResponse.ResultFields.ServerTimeStamp];
                if(timeStampValue != null)
                {
                    if(int.TryParse(timeStampValue.ToString(), out serverTimeStamp))
                    {
                        // A character field that is not a dictionary becomes null, and the inner
                        // call then only updates the timestamp.
                        IDictionary<string, object> characterTrialTimes = characterTrialTimeResult[Schema.APIResponse.ResultFields.Character] as IDictionary<string, object>;
                        status = UpdateCharacterTrialTimes(serverTimeStamp, characterTrialTimes);
                    }
                }
            }
        }
        return status;
    }

    public static bool UpdateCharacterTrialOffers(IDictionary<string, object> characterOfferTrialTimes)
    {
        // Runs before the null check. A null document, a missing key or an unparseable value sets
        // the timestamp to 0.
        SERVER_TIME_STAMP = GetInt(characterOfferTrialTimes, Schema.APIResponse.ResultFields.ServerTimeStamp);
        if(characterOfferTrialTimes != null)
        {
            if(characterOfferTrialTimes.ContainsKey(Schema.APIResponse.ResultFields.CharacterTrialOffers))
            {
                JsonArray jsonScoresArray = characterOfferTrialTimes[Schema.APIResponse.ResultFields.CharacterTrialOffers] as JsonArray;
                if(jsonScoresArray != null && jsonScoresArray.Count > 0)
                {
                    foreach(var offer in jsonScoresArray)
                    {
                        var offerDict = offer as IDictionary<string, object>;
                        if(offerDict != null)
                        {
                            // Each offer's character id, start and end come from its own
                            // dictionary. A missing start or end field reads as 0, so an entry
                            // with neither gives the window 0 to 0.
                            string characterId = GetString(offerDict, Schema.APIResponse.ResultFields.Character);                            
                            if(!CHARACTER_OFFER_TRIAL_TIME.ContainsKey(characterId))
                            {
                                CHARACTER_OFFER_TRIAL_TIME.Add(characterId, new Tuple<int, int>(0,0));
                            }

                            int startTime = GetInt(offerDict, Schema.APIResponse.ResultFields.StartTime);
                            int endTime = GetInt(offerDict, Schema.APIResponse.ResultFields.EndTime);

                            // The window is updated in place on the stored pair rather than by
                            // replacing the pair.
                            CHARACTER_OFFER_TRIAL_TIME[characterId].First = startTime;
                            CHARACTER_OFFER_TRIAL_TIME[characterId].Second = endTime;
                        }
                        
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Adds or replaces the offer id for each character. Entries missing either id are skipped, and
    /// characters absent from this array keep their earlier offers.
    /// </summary>
    public static bool UpdateCharacterPurchaseOffers(JsonArray characterPurchaseOffersResult)
    {
        if(characterPurchaseOffersResult != null && characterPurchaseOffersResult.Count > 0)
        {
            foreach(var purchaseOffer in characterPurchaseOffersResult)
            {
                var offerDict = purchaseOffer as IDictionary<string, object>;
                if(offerDict != null)
                {
                    string characterId = GetString(offerDict, Schema.APIResponse.ResultFields.Character);
                    // The offer id is read from the CharacterTrialOffers field of each entry.
                    string purchaseOfferId = GetString(offerDict, Schema.APIResponse.ResultFields.CharacterTrialOffers);
                    if(!string.IsNullOrEmpty(characterId) && !string.IsNullOrEmpty(purchaseOfferId))
                    {
                        if(!CHARACTER_PURCHASE_OFFER.ContainsKey(characterId))                            
                        {
                            CHARACTER_PURCHASE_OFFER.Add(characterId, purchaseOfferId);
                        }
                        else
                        {
                            CHARACTER_PURCHASE_OFFER[characterId] = purchaseOfferId;
                        }
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Returns null when the document is null or lacks the key; otherwise returns the value's
    /// ToString text.
    /// </summary>
    private static string GetString(IDictionary<string, object> doc, string key)
    {
        if(doc != null && doc.ContainsKey(key))
        {
            return doc[key].ToString();
        }
        return null;
    }

    /// <summary>
    /// Returns 0 when the document is null, the key is missing or the text is not an int. "42"
    /// gives 42, while "4.2" gives 0.
    /// </summary>
    private static int GetInt(IDictionary<string, object> doc, string key)
    {
        int gemsTransferred = 0;
        if(doc != null && doc.ContainsKey(key))
        {
            string gemStr = doc[key].ToString();
            int.TryParse(gemStr ?? "0", out gemsTransferred);
        }
        return gemsTransferred;
    }
}
