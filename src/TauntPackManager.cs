/*
 * Gives static access to taunt packs, loaded once from the "CharacterTaunts" resource into a
 * single instance. Load builds that instance, then Initialize indexes every taunt by pack name and
 * event name into CharacterEventTaunts. GetTauntFor picks a random taunt from that index, using
 * the character name as the pack name. Packs, GetTauntById and GetTauntFor load on first use.
 * AllTaunts flattens every pack once and caches the result, while the purchase and pack-type views
 * are recomputed on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class TauntPackManager : BaseModel
{
    /// <summary>
    /// Some values contain spaces, so they must match the data's event strings exactly.
    /// </summary>
    public class TauntEventNames
    {
        public const string RaceStart = "Start";
        public const string Win = "Win";
        public const string Loose = "Loose";
        public const string GettingHit = "GettingHit";
        public const string LaddoHit = "LaddoHit";
        public const string PunchBox = "PunchBox";
        public const string Rocket = "Rocket";
        public const string Portal = "Portal";
        public const string SpeedRun = "SpeedRun";
        public const string TimeFreeze = "TimeFreeze";
        public const string Greet = "Greet";
        public const string Brag = "Brag";
        public const string Insult = "Insult";
        public const string Farewell = "Farewell";
        public const string SaveFace = "Save Face";
        public const string PowerHit = "Power Hit";
        public const string Loss = "Loss";
        public const string Lobby = "Lobby";
    };

    public TauntPackManager(IDictionary<string, object> doc) : base(doc) { }

    private static List<TauntInfo> _AllTaunts;

    public static List<TauntInfo> AllTaunts
    {
        get
        {
            if(_AllTaunts == null)
                _AllTaunts = Packs.SelectMany(t => t.Taunts).ToList();

            return _AllTaunts;
        }
    }

    public static List<TauntInfo> PurchasedTaunts
    { 
        get 
        { 
            // Rebuilt on every read because purchase state is asked fresh per taunt.
            var purchasedTaunts = new List<TauntInfo>();
            foreach(var taunt in AllTaunts)
            {
                if(taunt.IsPurchased)
                {
                    purchasedTaunts.Add(taunt);
                }
            }
            return purchasedTaunts;    
        }
    }

    public static int TauntsPurchasedCount
    {
        get{
            return PurchasedTaunts.Count;
        }
    }

    /// <summary>
    /// Maps pack name to event name to that event's taunts; set only by Initialize.
    /// </summary>
    public static Dictionary<string, Dictionary<string, List<TauntInfo>>> CharacterEventTaunts;

    public static TauntInfo GetTauntFor(string characterName, string eventName)
    {
        if(_Instance == null)
            Load();
        // Both indexers throw when the name is absent, so callers must pass a pack name and an
        // event present in the data.
        var taunts = CharacterEventTaunts[characterName][eventName];
        // The int Range overload excludes its upper bound, so the index always fits the list.
        var taunt = taunts[UnityEngine.Random.Range(0, taunts.Count)];
        return taunt;
    }

    private static void Initialize()
    {
		CharacterEventTaunts = new Dictionary<string, Dictionary<string, List<TauntInfo>>>();
        //Packs
        foreach (var pack in Packs)
        {
            //Pack name to event
            var packEvents = new Dictionary<string, List<TauntInfo>>();
            // Add throws on a repeated key, so pack names must be unique in the data.
            CharacterEventTaunts.Add(pack.Name, packEvents);

            //Taunts in that pack
            foreach (var taunt in pack.Taunts)
            {
                // The first taunt seen for an event creates its list, and later ones append in
                // pack order.
                if (!packEvents.ContainsKey(taunt.TauntEvent))
                {
                    packEvents.Add(taunt.TauntEvent, new List<TauntInfo>());
                }
                packEvents[taunt.TauntEvent].Add(taunt);
            }
        }
    }

    public BaseCollection<TauntPackInfo> _TauntPacks;

    public BaseCollection<TauntPackInfo> TauntPacks
    {
        get
        {
			if(_TauntPacks == null) 
				_TauntPacks = new BaseCollection<TauntPackInfo>((SimpleJson.JsonArray)this["TauntPacks"], (doc) => new TauntPackInfo(doc));

			return _TauntPacks;
        }
    }

    private static TauntPackManager _Instance;
    public static BaseCollection<TauntPackInfo> Packs
    {
        get 
        {
            if(_Instance == null)
                Load();

            // Load must set _Instance before this line reads from it.
            return _Instance.TauntPacks;
        }
    }

    private static List<TauntPackInfo> _ManaulPacks;
    public static List<TauntPackInfo> ManualPacks
    {
        get
        {
            // Filtered on every read against the "Manual" type value.
            return Util.FilterList(Packs, (p) => p.Type == TauntType.Manual);
        }
    }

    private static List<TauntPackInfo> _AutoPacks;
    public static List<TauntPackInfo> AutoPacks
    {
        get
        {
            return Util.FilterList(Packs, (p) => p.Type == TauntType.Auto);
        }
    }

    private static void Load()
    {
        var doc = Util.DeSerializeJsonDocFromResource("CharacterTaunts");
        if(doc != null)
        {
            _Instance = new TauntPackManager(doc);
            // Runs after _Instance is set because Initialize reads Packs, which would otherwise
            // call Load again.
            Initialize();
        }
    }

    public static TauntInfo GetTauntById(string id)
    {
        if(_Instance == null)
            Load();

        // Returns the first taunt with the id, or null.
        return AllTaunts.FirstOrDefault(t => t.Id == id);
    }

    public static TauntPackInfo GetTauntPackByTauntId(string id)
    {
        var taunt = GetTauntById(id);
        // Returns null when no taunt has the id.
        return (taunt != null ? taunt.PackInfo : null);
    }

    public static TauntPackInfo GetTauntPackByName(string packName)
    {
        // Loads the data on first use if no earlier load has happened.
        return Packs.FirstOrDefault(tp => tp.Name == packName);
    }
}

public class TauntType
{
    public static readonly string Auto = "Auto";
    public static readonly string Manual = "Manual";
}
