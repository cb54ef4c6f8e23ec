/*
 * Wraps a player's game-progress document and exposes its race, win, hit, death, trophy, XP, group
 * and referer values, plus per-network video start and complete counters, as typed properties.
 * Each property reads and writes the document through BaseModel's GetInt, GetString and Set, using
 * a short key that matches one in Player.GameDataFields. GetDefaultObject supplies a starting
 * document that a new instance can be built from.
 */
using System.Collections.Generic;

namespace June.Api
{
    public class GameData : BaseModel
    {
        public GameData(IDictionary<string, object> doc) : base(doc) { }


        /// <summary>
        /// The getter and setter of each property use the same key string, which must stay
        /// identical to the matching Player.GameDataFields constant so that code using either one
        /// addresses the same document entry.
        /// </summary>
        public int TotalRaces { get { return GetInt("tot"); } set { Set("tot", value); } }
        public int TotalWins { get { return GetInt("win"); } set { Set("win", value); } }
        public int Group { get { return GetInt("group_id"); } set { Set("group_id", value); } }
        public int TotalHits { get { return GetInt("hit"); } set { Set("hit", value); } }
        public int TotalDeaths { get { return GetInt("dth"); } set { Set("dth", value); } }
        public int TotalTrophies { get { return GetInt("tr"); } set { Set("tr", value); } }
        public int TotalXP { get { return GetInt("xp"); } set { Set("xp", value); } }
        public string Referer { get { return GetString("rf"); } set { Set("rf", value); } }
        public int VideosStarted { get { return GetInt("v_start"); } set { Set("v_start", value); } }
        public int VideosCompleted { get { return GetInt("v_finish"); } set { Set("v_finish", value); } }
        public int ZaprStarted { get { return GetInt("v_zapr_start"); } set { Set("v_zapr_start", value); } }
        public int ZaprCompleted { get { return GetInt("v_zapr_complete"); } set { Set("v_zapr_complete", value); } }
        public int AppnextStarted { get { return GetInt("v_appnext_start"); } set { Set("v_appnext_start", value); } }
        public int AppnextCompleted { get { return GetInt("v_appnext_complete"); } set { Set("v_appnext_complete", value); } }
        public int UnityStarted { get { return GetInt("v_unity_start"); } set { Set("v_unity_start", value); } }
        public int UnityCompleted { get { return GetInt("v_unity_complete"); } set { Set("v_unity_complete", value); } }
        public int IronSourceStarted { get { return GetInt("v_iron_start"); } set { Set("v_iron_start", value); } }
        public int IronSourceCompleted { get { return GetInt("v_iron_complete"); } set { Set("v_iron_complete", value); } }
        public int VungleStarted { get { return GetInt("v_vungle_start"); } set { Set("v_vungle_start", value); } }
        public int VungleCompleted { get { return GetInt("v_vungle_complete"); } set { Set("v_vungle_complete", value); } }

        /// <summary>
        /// Builds a new dictionary on every call, so callers can change it without affecting later
        /// defaults. Counters start at 0 and the referer starts as an empty string. There is no
        /// group_id or xp entry.
        /// </summary>
        public static IDictionary<string, object> GetDefaultObject()
        {
            return new Dictionary<string, object>()
            {
                { "tot"                 , 0 },
                { "win"                 , 0 },
                { "hit"                 , 0 },
                { "dth"                 , 0 },
                { "tr"                  , 0 },
                { "rf"                  , string.Empty },
                { "v_start"             , 0 },
                { "v_finish"            , 0 },
                { "v_zapr_start"        , 0 },
                { "v_zapr_complete"     , 0 },
                { "v_iron_start"        , 0 },
                { "v_iron_complete"     , 0 },
                { "v_appnext_start"     , 0 },
                { "v_appnext_complete"  , 0 },
                { "v_unity_start"       , 0 },
                { "v_unity_complete"    , 0 },
                { "v_vungle_start"      , 0 },
                { "v_vungle_complete"   , 0 }
            };
        }
    }
}
