/*
 * Exposes a player's account document as typed properties that read short keys from the record
 * held by BaseModel. Nested parts (devices, stats, unlock lists, cards and taunts) are built on
 * first access and cached in fields, so later reads return the same objects. UpdateDoc clears only
 * the device and stat caches. The unlock lists grow through Add methods that skip duplicates. The
 * active-taunt list feeds the taunt dictionary, which is rebuilt after any taunt change.
 */
using System;
using System.Collections.Generic;
using SimpleJson;

[Serializable]
public class Player : BaseModel
{
    public Player(IDictionary<string, object> playerDoc) : base(playerDoc) { }

    /// <summary>
    /// Lazy caches, each filled by its property's first read and reused after that.
    /// </summary>
    private DeviceCollection _Devices = null;
    private PlayerStat _PlayerStat = null;        
    private List<string> _UnlockedContent = null;
    public List<string> _CardsUnlocked = null;

    private List<string> _GameFeaturesUnlocked = null;
    private PlayerCardItemCollection _Cards = null;
    private Dictionary<string, TauntInfo> _Taunts = null;
    private List<string> _ActiveTaunts = null;

    // Account information properties.
    public string Username      { get { return GetString("un"); } }
    public string Email         { get { return GetString("em"); } }
    public string FacebookId
    {
        get { return GetString("fbid"); }
        set { Set("fbid", value); }
    }

    public string FacebookToken
    {
        get { return GetString("fbtk"); }
        set { Set("fbtk", value); }
    }

    public string GameCenterId  { get { return GetString("gcid"); } }

    public DeviceCollection Devices
    {
        get
        {
            if (_Devices == null) { _Devices = new DeviceCollection(Get<JsonArray>("dev")); }
            return _Devices;
        }
    }

    public string Name          { get { return GetString("nm"); } }

    public string FirstName     { get { return GetString("fn"); } }
    public string LastName      { get { return GetString("ln"); } }
    public string Gender        { get { return GetString("gen"); } }
    public string Locale        { get { return GetString("lcl"); } }

    public PlayerStat PlayerStat
    {
        get
        {
            // Built over this player's own _Record rather than a nested key, so the stats and the
            // account share one document.
            if (_PlayerStat == null) { _PlayerStat = new PlayerStat(_Record); }
            return _PlayerStat;
        }
    }
    
    public List<string> UnlockedContent
    {
        get
        {
            // Once filled, the cache is not re-read from the record, so AddUnlockedContent changes
            // this cached list.
            if (_UnlockedContent == null) { _UnlockedContent = this.GetStringList("uc"); }
            return _UnlockedContent;
        }
    }

    public void AddUnlockedContent(string id)
    {
        // The getter can yield null, so a fresh list is made before adding.
        if(UnlockedContent == null)
        {
            _UnlockedContent = new List<string>();
        }
        // Duplicate ids are ignored, so adding the same id twice leaves one entry.
        if(!_UnlockedContent.Contains(id))
        {
            _UnlockedContent.Add(id);
        }
    }

    public List<string> GetUnlockedContentStartingWith(string prefix)
    {
        // Keeps the ids whose text begins with prefix.
        return UnlockedContent.FilterList(c => c.StartsWith(prefix));
    }
    public List<string> CardsUnlocked
    {
        get
        {
            if (_CardsUnlocked == null) { _CardsUnlocked = this.GetStringList("cu"); }
            return _CardsUnlocked;
        }
    }
    public void AddCardsUnlocked(string id)
    {
        if (CardsUnlocked == null)
        {
            _CardsUnlocked = new List<string>();
        }
        if (!_CardsUnlocked.Contains(id))
        {
            _CardsUnlocked.Add(id);
        }
    }
    public List<string> GameFeaturesUnlocked
    {
        get
        {
            if (_GameFeaturesUnlocked == null) { _GameFeaturesUnlocked = this.GetStringList("fu"); }
            return _GameFeaturesUnlocked;
        }
    }
    public void AddGameFeatureUnlocked(string id)
    {
        if (GameFeaturesUnlocked == null)
        {
            _GameFeaturesUnlocked = new List<string>();
        }
        if (!_GameFeaturesUnlocked.Contains(id))
        {
            _GameFeaturesUnlocked.Add(id);
        }
    }

    public PlayerCardItemCollection Cards
    {
        get
        {
            // The cache fills only when "cd" holds a JsonArray. Otherwise this returns null and
            // the check repeats on the next read.
            if (_Cards == null && _Record.ContainsKey("cd") && _Record["cd"] != null && _Record["cd"] is JsonArray)
            {
                _Cards = new PlayerCardItemCollection((JsonArray)_Record["cd"], (doc) => { return new PlayerCardItem(doc); });
            }
            return _Cards;
        }
    }

    public Dictionary<string, TauntInfo> Taunts //Gets all taunt objects of active taunts
    {
        get
        {
            if (_Taunts == null)
            {
                _Taunts = new Dictionary<string, TauntInfo>();
                // Each active taunt id is resolved through TauntPackManager. Ids it cannot find
                // are skipped, and the found ones are keyed by their pack name.
                foreach (string TauntId in ActiveTaunts)
                {
                    TauntInfo Info = (TauntInfo)TauntPackManager.GetTauntById(TauntId);
                    if (Info != null)
                    {
                        _Taunts.Add(Info.PackInfo.Name, Info);
                    }
                }
            }
            return _Taunts;
        }
    }
    
    public List<string> ActiveTaunts
    {
        get
        {
            if (_ActiveTaunts == null) { _ActiveTaunts = this.GetStringList("tn"); }
            return _ActiveTaunts;
        }
    }
    
    /// <summary>
    /// Reads the taunts of NinjumpAPI.Player, not of this instance. It returns an empty string when
    /// that player or its taunts are null.
    /// </summary>
    public string GetTauntByPackName(string packName)
    {
        string taunt = string.Empty;

        if(NinjumpAPI.Player != null && NinjumpAPI.Player.Taunts != null)
        {
           taunt = NinjumpAPI.Player.Taunts[packName].Taunt;
        }

        return taunt;
    }

    /// <summary>
    /// Swaps in the taunt for its pack, or adds it. Example: with "abcdefg1" active, "abcdefg2"
    /// shares the prefix "abcdefg" and replaces it in the list, while "hijklmn3" is appended.
    /// </summary>
    public void UpdateActiveTaunt(string tauntId)
    {
        if (!String.IsNullOrEmpty(tauntId) && ActiveTaunts != null)
        {
            bool updated = false;
            // The first seven characters serve as the pack prefix used for matching.
            string packName = tauntId.Substring(0, 7);

            for (int i = 0; i < ActiveTaunts.Count; i++)
            {
                if (ActiveTaunts[i].StartsWith(packName))
                {
                    ActiveTaunts[i] = tauntId;
                    updated = true;
                    break;
                }
            }

            if (!updated)
            {
                ActiveTaunts.Add(tauntId);
            }

            // Clears the cached dictionary so the next Taunts read rebuilds it from the updated
            // list.
            _Taunts = null;
        }
    }
    
    public long LastClaimedTimeStamp {
        get { return GetLong("lcs"); }
    }

    public DateTime LastClaimed {
        // Converts the stored Unix timestamp with Util.FromUnixTimestamp.
        get { return Util.FromUnixTimestamp(LastClaimedTimeStamp); }
    }
    
    public void UpdateLastClaimedTimeStamp(long claimedTimeStamp)
    {
        Set("lcs", claimedTimeStamp);
    }

    /// <summary>
    /// Updates a document.
    /// </summary>
    /// <param name="updatedDoc">Updated document.</param>
    public new void UpdateDoc(IDictionary<string, object> updatedDoc)
    {
        // Only these two caches are dropped. The unlock lists, cards and taunts keep their old
        // cached values. Because the method hides rather than overrides the base one, a call
        // through a BaseModel reference skips these resets.
        this._Devices = null;
        this._PlayerStat = null;
        base.UpdateDoc(updatedDoc);
    }

    public void SetEmail(string email)
    {
        Set("em", email);
    }

    public override string ToString()
    {
        return string.Format("[Player: Username={0}, FacebookId={1}, FacebookToken={2}, Devices={3}, Name={4}, FirstName={5}, LastName={6}, Gender={7}, Locale={8}, PlayerStat={9}, UnlocledContent={10}]"
            , Username, FacebookId, FacebookToken, Devices, Name, FirstName, LastName, Gender, Locale, PlayerStat, UnlockedContent);
    }
}
