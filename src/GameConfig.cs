/*
 * Holds the game's fixed settings as members of one class: reward tables, build switches, ad and
 * analytics identifiers, billing and version values, referral links and leaderboard keys. Nothing
 * here runs logic; other code reads these members by name. Most members are const, so their values
 * are copied into each use at compile time. The two reward arrays are mutable static fields that
 * every reader shares at run time.
 */
using UnityEngine;

public class GameConfig
{
    /// <summary>
    /// Coins per finishing position, with four entries from 10 down to 1. The field is static and
    /// not readonly, so any code can change an entry or replace the array, and an index of 4 or
    /// more throws IndexOutOfRangeException.
    /// </summary>
    public static int[] RacePositionCoinEarnings = new int[] { 10, 5, 3, 1};
    #region AD_MEDIATION_RELATED_CONSTANTS
    //Will Show AD Every N number of chanceToRace
    public const int RACE_FREQUENCY_FOR_ADS = 2;
    #endregion

    #region APP_BUILD_RELATED_CONSTANTS
    /// <summary>
    /// Enable Voot Logos in Vessels
    /// </summary>
    public const bool isVootLogoEnable = false;
    /// <summary>
    /// Enable Premium
    /// </summary>
    public const bool isPremiumApp = false;
    /// <summary>
    /// These three flags are const false, so any branch that tests them is fixed when the game is
    /// built; switching a build type means editing the value and rebuilding.
    /// </summary>
    public const bool isWynkBuild = false;
    #endregion

    #region AD_KEYS

    #region VUNGLE
    /// <summary>
    /// The android app identifier.
    /// </summary>
    public const string VungleAndroidAppId = "YOUR_VUNGLE_ANDROID_APP_ID";

    /// <summary>
    /// The ios app identifier.
    /// </summary>
    public const string VungleIOSAppId = "YOUR_VUNGLE_IOS_APP_ID";

    #endregion

    #region InMOBI
    public const string InMobiAcccId = "YOUR_INMOBI_ACCOUNT_ID";
    public const string InMobiVideoId = "YOUR_INMOBI_VIDEO_PLACEMENT_ID";
    public const string InMobiInterstitialId = "YOUR_INMOBI_INTERSTITIAL_PLACEMENT_ID";
    #endregion

    #region APPNEXT
    public const string AppNextPlacementId = "YOUR_APPNEXT_PLACEMENT_ID";
    public const string AppNextInterstitialPlacementId = "YOUR_APPNEXT_INTERSTITIAL_PLACEMENT_ID";
    #endregion

    #region SUPER_SONIC
    public const string SUPER_SONIC_PLACEMENT = "DefaultRewardedVideo";
    public const string SUPER_SONIC_INTERSTITIAL_PLACEMENT = "DefaultInterstitial";
    public const string SUPER_SONIC_APP_KEY = "YOUR_SUPERSONIC_APP_KEY";
    #endregion

    #region ZAPR
    public const string ZaprAdId = "YOUR_ZAPR_AD_ID";
    public const string ZaprIntersititialAdId = "";
    #endregion

    #region UNITY_AD
    public const string UnityAdZoneId = "rewardedVideo";
    public const string UnityAdId = "YOUR_UNITY_ADS_GAME_ID";
    #endregion

    #region 79

    public const string SeventyNinepublisherId = "YOUR_SEVENTYNINE_PUBLISHER_ID";
    public const string SeventyNineinlineVideoAdzoneId = "YOUR_SEVENTYNINE_VIDEO_ADZONE_ID";

    #endregion

    #region GamesGala

    public const string GG_MYSTRY_BOX_UNIT_ID = "YOUR_GG_MYSTERY_BOX_UNIT_ID";
    public const string GG_BUBBLE_UNIT_ID = "YOUR_GG_BUBBLE_UNIT_ID";
    public const string GG_POWER_UP_UNIT_ID = "YOUR_GG_POWER_UP_UNIT_ID";
    public const string GG_ATLAS0_UNIT_ID = "YOUR_GG_ATLAS0_UNIT_ID";
    public const string GG_MAIN_MENU_FLOT_ID = "YOUR_GG_MAIN_MENU_FLOAT_ID";
    public const string GG_MISSION_DONE_FLOT_ID = "YOUR_GG_MISSION_DONE_FLOAT_ID";

    #endregion
    #endregion

    #region BILLING_CONSTANTS
    public const string BundleIdentifier = "com.zenlalio.beltarix.cbrace";
    /// <summary>
    /// 1.3f is stored as the nearest float rather than exactly 1.3, so an equality test against a
    /// value computed another way may fail.
    /// </summary>
    public const float MIGRATION_VERSION = 1.3f;
    public const string InAppKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

    #endregion
    /// <summary>
    /// Game config needed for google cloud messaging for distributing in app notifications
    /// </summary>
    #region GCM_CONSTANTS
    public const string GCMSenderId = "YOUR_GCM_SENDER_ID";

    #endregion

    #region AMPLITUDE
    public const string AmplitudeAPIKey = "YOUR_AMPLITUDE_API_KEY";
    #endregion

    #region APP_CONSTANTS

    /// <summary>
    /// The version name is kept as text and the build number as an integer; nothing here ties one
    /// to the other, so both need updating for a release.
    /// </summary>
    public const string BundleVersion = "2.3";
    public const int BundleVersionCode = 78;
    #endregion

    #region AD_TRACK_CONSTANTS

    public const string FlurryApiKey = "YOUR_FLURRY_API_KEY";
    public const string Premium_FlurryApiKey = "YOUR_PREMIUM_FLURRY_API_KEY";
    #endregion
    #region INTERNAL_REFERRALS
    /// <summary>
    /// In these referral links the referrer value is percent-encoded (%3D for =, %26 for &amp;), so
    /// its own source and medium pairs stay inside one query parameter.
    /// </summary>
    public const string CB_JungleRunGame_URL = "https://play.google.com/store/apps/details?id=com.junglerunnazara.com.junglerun.beltarix&referrer=utm_source%3Dcbrace%26utm_medium%3Dbubble";
    public const string CB_MathsVsAliensGame_URL = "https://play.google.com/store/apps/details?id=com.zenlalio.beltarix.cbmath&referrer=utm_source%3Dcbrace%26utm_medium%3Dbubble";
    public const string CB_MathsVsAliensFromNativeAdGame_URL = "https://play.google.com/store/apps/details?id=com.zenlalio.beltarix.cbmath&referrer=utm_source%3Dcbracenative%26utm_medium%3Dbubble";
    public const string CB_Math_BundleIdentifier = "com.zenlalio.beltarix.cbmath";
    /// <summary>
    /// Uses a custom scheme rather than https, so it opens only through a handler registered for
    /// that scheme.
    /// </summary>
    public const string CB_MathsVsAliens_Wynk_URL = "psgn://loot.example/all/?jump_to=gamedetails&id=28593";
    public const string Voot_BundleIdentifier = "com.tv.v18.viola";
    public const string VOOT_INSTALL_URL = "https://app.appsflyer.com/com.tv.v18.viola?pid=beltarix&c=cbrace";
    public const string VOOT_VIDEO_URL = "http://bit.ly/cbraceandroid";
    #endregion

    #region FACEBOOK_SDK
    public const string FacebookAppId = "YOUR_FACEBOOK_APP_ID";
    #endregion
    #region GOOGLE_ANALYTICS
    /// <summary>
    /// Google Analytics Tracking Code
    /// </summary>
    public const string GoogleAnalyticsTrackingCode = "YOUR_GA_TRACKING_CODE";
    #endregion

    #region JUNE_BACKEND_API_CONSTANTS
    /// <summary>
    /// Both values are strings, so the version is kept as text rather than as a number.
    /// </summary>
    public const string JuneAPIApplicationId = "cbr";

    public const string JuneAPIApplicationVersion = "1";
    #endregion

    #region PRODUCT_CONSTANTS

    /// <summary>
    /// Begins with the BundleIdentifier text followed by a suffix, written out as a separate
    /// literal, so renaming the package does not update it.
    /// </summary>
    public const string CoinDoublerProductIdentifier = "com.zenlalio.beltarix.cbrace.coindoubler";
    #endregion

    #region REWARDS_CONSTANTS
    public const int CoinsForSpin = 100;
    public const int CoinsForVideoAd = 20;
    /// <summary>
    /// Trophies per finishing position, with four entries that line up with
    /// RacePositionCoinEarnings. The last entry is -1, so adding it lowers a total by one. Like the
    /// coin table, this is a mutable static array.
    /// </summary>
    public static int[] RacePositionTrophyEarnings = new int[] { 7, 5, 3, -1 };

    #endregion

    #region VENESIO_CONSTANTS

    public const string VenesioPartnerId = "YOUR_VENESIO_PARTNER_ID";

    public const string VenesioAdUnitId = "YOUR_VENESIO_AD_UNIT_ID";
    #endregion

    #region POKKT
    public const string PokktApplicationId = "YOUR_POKKT_APPLICATION_ID";
    public const string PokktSecurityKey = "YOUR_POKKT_SECURITY_KEY";
    #endregion
    #region DFP_CONSTANTS
    public const string ANDROID_DFP_AD_UNIT_ID = "YOUR_ANDROID_DFP_AD_UNIT_ID";
    public const string IOS_DFP_AD_UNIT_ID = "YOUR_IOS_DFP_AD_UNIT_ID";
    /// <summary>
    /// Holds the same text as ANDROID_DFP_AD_UNIT_ID as a separate literal; changing one does not
    /// change the other.
    /// </summary>
    public const string DFP_AD_UNIT_ID = "YOUR_ANDROID_DFP_AD_UNIT_ID";

    public const string DFP_HOUSE_AD_UNIT_ID = "YOUR_DFP_HOUSE_AD_UNIT_ID";
    #endregion

    #region SOCIAL
    /// <summary>
    /// A composite format string: string.Format(FB_AVATAR_URL_FORMAT, "42") puts 42 into the path
    /// and gives the URL of a 100 by 100 square profile picture.
    /// </summary>
    public const string FB_AVATAR_URL_FORMAT = "https://graph.facebook.com/{0}/picture?type=square&width=100&height=100";
    #endregion

    #region INNERACTIVE
    public const string VMAX_AD_SPOT_ID = "YOUR_VMAX_AD_SPOT_ID";
    public const string VMAX_VIDEO_AD_SPOT_ID = "YOUR_VMAX_VIDEO_AD_SPOT_ID";
    #endregion
    #region ONESIGNALGCM
    public const string ONESIGNAL_APPID = "YOUR_ONESIGNAL_APP_ID";
    /// <summary>
    /// Holds the same text as GCMSenderId as a separate literal, so the two must be edited
    /// together.
    /// </summary>
    public const string ONESIGNAL_GCMID = "YOUR_GCM_SENDER_ID";
    #endregion
    #region CONFIG_OBJECTS

    /// <summary>
    /// Additional network data objects
    /// </summary>
    public class AdditionalData
    {
        #region LEADERBOARD_CONTEXT
        /// <summary>
        /// Leaderboard request values: one section name and four item names, for the daily,
        /// all-time, weekly and friends boards.
        /// </summary>
        public const string Section_Leaderboard = "leaderboard";

        public const string Leaderboard_Item_Daily = "daily";

        public const string Leaderboard_Item_AllTime = "alltime";

        public const string Leaderboard_Item_Weekly = "weekly";

        public const string Leaderboard_Item_Friends = "friends";
        #endregion
    }
    #endregion

}
