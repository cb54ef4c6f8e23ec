/*
 * Defines the short key names used in a player document and its sub-documents. Top-level constants
 * cover the device, email, Facebook, phone, id and name keys. Nested classes list the field keys
 * inside the wallet, game-data, equipped-items and owned-items sub-documents, and these match the
 * keys that the Wallet, GameData and ItemsEquipped models read and write. FormatName builds a
 * display name from a base name and a numeric suffix.
 */
namespace June.Api.Schema
{
    public class Player
    {
        public const string DeviceId = "di";
        public const string DeviceType = "dt";
        public const string DeviceToken = "dtk";

        public const string Email = "em";

        // FaceBook
        public const string FacebookId = "fbid";
        public const string FacebookToken = "fbtk";

        public class WalletFields
        {
            public const string Coins = "coins";
            public const string diamonds = "diamonds";
        }

        public class GameDataFields
        {
            public const string TotalRaces = "tot";
            public const string TotalWins = "win";
            public const string Group = "group_id";
            public const string TotalHits = "hit";
            public const string TotalDeaths = "dth";
            public const string TotalTrophies = "tr";
            public const string TotalXP = "xp";

            public const string Referer = "rf";

            public const string VideoStarted = "v_start";
            public const string VideoCompleted = "v_finish";

            public const string ZaprStarted = "v_zapr_start";
            public const string ZaprCompleted = "v_zapr_complete";

            public const string AppNextStarted = "v_appnext_start";
            public const string AppNextCompleted = "v_appnext_complete";

            public const string IronSourceStarted = "v_iron_start";
            public const string IronSourceCompleted = "v_iron_complete";

            public const string VungleStarted = "v_vungle_start";
            public const string VungleCompleted = "v_vungle_complete";

            public const string UnityStarted = "v_unity_start";
            public const string UnityCompleted = "v_unity_complete";
            
        }

        public const string PhoneNumbers = "ph";

        public const string PlayerId = "_id";

        public const string PlayerName = "nm";
        public const string PlayerNameSuffix = "nms";

        /// <summary>
        /// The custom format "\##" writes a literal '#' and then the digits, so ("Ace", 42) gives
        /// "Ace#42". A suffix of 0 adds nothing and gives "Ace".
        /// </summary>
        public static string FormatName(string name, int suffix)
        {
            return string.Format("{0}{1}", name, suffix != 0 ? suffix.ToString( "\\##" ) : string.Empty);
        }

        /// <summary>
        /// Top-level keys under which the sub-documents described by the nested field classes are
        /// stored.
        /// </summary>
        public const string Wallet = "wlt";
        public const string GameData = "gd";
        public const string ItemsOwned = "io";
        public const string ItemsEquipped = "eq";

        public class ItemsEquippedFields
        {
            public const string Character = "ch";
            public const string Weapon = "wpn";
        }

        public class ItemsOwnedFields
        {
            public const string Id = "id";
            public const string Type = "tp";
            public const string ExpiryTimeStamp = "ets";
        }
        
    }
}
