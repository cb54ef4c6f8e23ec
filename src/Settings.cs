/*
 * Static application settings, most of them read and written through keys in the LocalStorage
 * singleton, with fixed fallbacks for some keys that have never been stored. Only the background
 * music, sound effects and alert setters call Save right after writing. The other setters only set
 * the value, so it persists only once something else calls Save. The class also exposes fixed
 * configuration values, device queries (memory, iOS and Android versions) and plain static flags
 * that live only in memory for the session.
 */
using System;
using UnityEngine;

public class Settings
{
    public static int MAX_FRIENDS_LIMIT { get { return 200; } }
    /// <summary>
    /// This will decide to use Fb Matchmaking or not
    /// </summary>
    public static bool IsMatchmakingEnabled { get { return false; } }

    /// <summary>
    /// The stored value is flushed to storage immediately in the setter, so the choice survives a
    /// restart even if nothing else saves.
    /// </summary>
    public static bool IsBackgroundMusicOn
    {
        get
        {
            return LocalStorage.Instance.GetBoolOrDefault("IS_BG_MUSIC_ON");
        }
        set
        {
            LocalStorage.Instance.SetBool("IS_BG_MUSIC_ON", value);
            LocalStorage.Instance.Save();
        }
    }

    public static bool IsSoundFxOn
    {
        get
        {
            return LocalStorage.Instance.GetBoolOrDefault("IS_SOUND_FX_ON");
        }
        set
        {
            LocalStorage.Instance.SetBool("IS_SOUND_FX_ON", value);
            LocalStorage.Instance.Save();
        }
    }

    public static bool IsShowWynkAlert
    {
        get
        {
            // A missing key yields true, so the alert is shown until it has been explicitly
            // switched off once.
            return (LocalStorage.Instance.HasKey("IS_SHOW_WYNK_ALERT") ? LocalStorage.Instance.GetBoolOrDefault("IS_SHOW_WYNK_ALERT") : true);
        }
        set
        {
            LocalStorage.Instance.SetBool("IS_SHOW_WYNK_ALERT", value);
            LocalStorage.Instance.Save();
        }
    }
    public static bool IsDetailedStatsEnabled
    {
        get
        {
            return LocalStorage.Instance.GetBoolOrDefault("detailed_stats");
        }
        set
        {
            // Unlike the music, sound and alert setters, this one does not call Save after
            // writing.
            LocalStorage.Instance.SetBool("detailed_stats", value);
        }
    }

    public static bool IsRequestPermissionShow
    {
        get
        {
            return LocalStorage.Instance.GetBoolOrDefault("IS_REQUEST_PERMISSION_SHOW");
        }
        set
        {
            LocalStorage.Instance.SetBool("IS_REQUEST_PERMISSION_SHOW", value);
        }
    }

    /// <summary>
    /// Plain static field, held in memory only and not backed by LocalStorage.
    /// </summary>
    public static bool m_DisableGoogleAnalytics = false;

    // Determines which ad provider will be used to show ad
    public static string AdProvider
    {
        get
        {
            string _AdProvider = LocalStorage.Instance.GetStringOrDefault("ad_provider");
            return _AdProvider;
        }
        set
        {
            LocalStorage.Instance.SetString("ad_provider", value);
        }
    }

    // Total number of vootURL
    public static int iVootURLCount
    {
        get
        {
            // Falls back to 2 when the key has never been written; a stored 0 is returned as 0,
            // not replaced by the fallback.
            return (LocalStorage.Instance.HasKey("voot_url_count") ? LocalStorage.Instance.GetIntOrDefault("voot_url_count") : 2);
        }
        set
        {
            LocalStorage.Instance.SetInt("voot_url_count", value);
        }
    }


    // Number of rounds after which interstistial ad is to be shown
    public static int AdFrequency
    {
        get
        {
            return LocalStorage.Instance.GetIntOrDefault("ad_frequency");
        }
        set
        {
            LocalStorage.Instance.SetInt("ad_frequency", value);
        }
    }

    // Number of rounds after which interstistial ad is to be shown
    public static int VootAdFrequency
    {
        get
        {
            // Falls back to 1 only when the key is absent.
            return (LocalStorage.Instance.HasKey("voot_ad_frequency") ? LocalStorage.Instance.GetIntOrDefault("voot_ad_frequency") : 1);
        }
        set
        {
            LocalStorage.Instance.SetInt("voot_ad_frequency", value);
        }
    }

    // Number of times interstistial ad should be shown
    public static int VootAdShowCount
    {
        get
        {
            // Falls back to 3 only when the key is absent.
            return (LocalStorage.Instance.HasKey("voot_ad_show_count") ? LocalStorage.Instance.GetIntOrDefault("voot_ad_show_count") : 3);
        }
        set
        {
            LocalStorage.Instance.SetInt("voot_ad_show_count", value);
        }
    }

    public static int AdId
    {
        get
        {
            // Returns 0 when no ad id has been stored yet.
            return (LocalStorage.Instance.HasKey("last_ad_id") ? LocalStorage.Instance.GetIntOrDefault("last_ad_id") : 0);
        }
        set
        {
            LocalStorage.Instance.SetInt("last_ad_id", value);
        }
    }

    public static bool IsRated
    {
        get
        {
            return LocalStorage.Instance.GetBoolOrDefault("is_rated");
        }
        set
        {
            LocalStorage.Instance.SetBool("is_rated", value);
        }
    }

    public static int RateUsFrequency
    {
        get
        {
            return LocalStorage.Instance.GetIntOrDefault("rate_us_frequency");
        }
        set
        {
            LocalStorage.Instance.SetInt("rate_us_frequency", value);
        }
    }

    public static void ShowFirstTimeInAppPurchasesPopup()
    {
        string message = "Ninjump Dash is a free game, but some optional items can be purchased and will charge your account.";

        // Shows a single alert with the fixed message above and one OK button.
        Etcetera.ShowAlert(Messeges.In_App_Purchases, message, Messeges.OK);
    }

    /// <summary>
    /// -1 marks that no server time has been stored yet. The value is read with GetInt rather than
    /// the OrDefault variant, and only after HasKey confirms the key exists.
    /// </summary>
    public static int ServerTimestamp { get { return LocalStorage.Instance.HasKey("server_utc_time") ? LocalStorage.Instance.GetInt("server_utc_time") : -1; } }
    /// <summary>
    /// Turns the -1 marker into DateTime.MinValue. For example, a missing key gives -1, which
    /// yields MinValue, while any stored value is converted with Util.FromUnixTimestamp.
    /// </summary>
    public static DateTime ServerDateTime { get { return ServerTimestamp != -1 ? Util.FromUnixTimestamp(ServerTimestamp) : DateTime.MinValue; } }

    private static string _InAppIdentifier = string.Empty;

    public static string InAppIdentifier
    {

        get
        {
            return "beltarix";
        }

    }

    public static bool IsLowEndDevice
    {
        get
        {
            // Unity reports systemMemorySize in megabytes, so a 512 MB device counts as low end
            // and a 1024 MB device does not.
            if (SystemInfo.systemMemorySize <= 512)
            {
                return true;
            }
            return false;
        }
    }

    public static string PrivacyPolicyURL { get { return "http://www.studio.example/help/privacy-policy-3/"; } }

    /// <summary>
    /// Checks if the current device is supported.
    /// </summary>
    public static bool IsCurrentDeviceSupported()
    {
        bool isSupported = true;
        return isSupported;
    }

    public static string DeviceFullName = string.Empty;

    // iOS Version
    public static float iOSVersion
    {
        get
        {
            float version = -1;
            // For example, "iPhone OS 12.4.1" becomes "12.4.1". The dot sits at index 2, so "12"
            // is parsed and 12 is returned. If the string has no dot, the whole remainder is
            // parsed. If parsing fails, TryParse sets version to 0, so the -1 start value is not
            // what callers see.
            string iOSVer = SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);
            int dotIndex = iOSVer.IndexOf('.');
            float.TryParse(dotIndex > 0 ? iOSVer.Substring(0, dotIndex) : iOSVer, out version);

            return version;
        }
    }

    private static int _AndroidSDKVersion = -1;

    // Get android SDK Version
    public static int AndroidOSVersion
    {
        get
        {
            // -1 means the SDK level has not been fetched yet, so the Java lookup runs only on the
            // first read and later reads return the cached value.
            if (_AndroidSDKVersion == -1)
            {
                // The using block disposes the Java class handle as soon as the static field has
                // been read.
                using (AndroidJavaClass version = new AndroidJavaClass("android.os.Build$VERSION"))
                {
                    _AndroidSDKVersion = version.GetStatic<int>("SDK_INT");
                }
            }

            return _AndroidSDKVersion;
        }
    }

    /// <summary>
    /// Plain runtime flags with no storage backing; they reset to false on each launch.
    /// </summary>
    public static bool IsLoadGreedyAtlas0;
    public static bool IsLoadGreedyBubbleAtlas;
    public static bool IsLoadGreedyPowerUpAtlas;

    /// <summary>
    /// Session-only flags, not persisted, so each launch starts with both false.
    /// </summary>
    public static bool isWatchVootAdForceClose;
    public static bool isWatchVootAdSuccessFull;
}
