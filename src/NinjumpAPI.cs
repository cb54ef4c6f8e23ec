/*
 * Static client-side layer between the game and the remote dash API. Most public methods first
 * check for a registered profile and a live session, send one request through
 * NinjumpDashAPIClient, check the response with the CheckAPIResponse helpers, and pass a typed
 * result to the caller's callback. Successful responses also update shared static state: the
 * session id, Player, Friends, League, offers and rewards. Player stats are copied into
 * LocalStorage so other code can read them without waiting on the network. Init is the usual entry
 * point: it checks version and server status, then retries StartSession before prefetching friends
 * and offers. Logout drops the cached state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using SimpleJson;
using June.Api;
using June.Core;
using June.Core.Extensions;

/// <summary>
/// Every member is static, so all callers in the process share one session, one Player and one set
/// of cached server responses.
/// </summary>
public class NinjumpAPI
{
	#region Device & API Constants
	/// <summary>
	/// Sent as the device type on session, registration, login, purchase, offer and reward
	/// requests, so the server answers for this platform.
	/// </summary>
	public const string DEVICE_TYPE = "android";
	/// <summary>
	/// Passed to League.SetReminderFor when a league whose id differs from the stored notification
	/// id is loaded or created; 120 minutes is two hours.
	/// </summary>
	public const double LEAGUE_REMINDER_TIME_IN_MINUTES = 120d;
	#endregion

	#region Versioning Constants
	/// <summary>
	/// Fallback data version used when LocalStorage holds 0 for the key, which is how an unset
	/// value reads.
	/// </summary>
	public const int _DATA_VERSION = 1;
	private const int _DATA_VERSION_GAME_ELEMENTS = 1;
	private const int _DATA_VERSION_PLAYER_LEVELS = 1;

	/// <summary>
	/// Reads the bundle version string and parses it as a float. The "1.3" literal is overwritten
	/// before it is parsed, so it never reaches the result.
	/// </summary>
	public static float APP_VERSION
	{
		get
		{
			float result = 0;
			string ver = "1.3";
			// We could use Resources.Load("AppVersion.json") and CrosstTextHelper to get the data
			// But I instead decided to use Etcetera plugin which would directy get us the from the Info.plist + AndroidManifest.xml based on the platform
			ver = Etcetera.GetBundleVersion();
			// TryParse leaves result at 0 when parsing fails, so a version string such as "1.3.2"
			// that is not a single float reads as 0.
			float.TryParse(ver, out result);
			return result;
		}
	}

	/// <summary>
	/// Sent with GetUpdates. A stored 0 cannot be told apart from a missing key, so both return the
	/// constant 1.
	/// </summary>
	private static int DATA_VERSION
	{
		get
		{
			int version = LocalStorage.Instance.GetInt(LocalStorageKeys.DATA_VERSION);
			return version == 0 ? _DATA_VERSION : version;
		}
	}

	/// <summary>
	/// The current user's data version for the gameelements (games, cards, characters etc.)
	/// </summary>
	public static int CURRENT_DATA_VERSION_GAME_ELEMENTS
	{
		get
		{
			// A stored 0 means "unset" here, so persisting version 0 is not possible: it reads
			// back as 1.
			int version = LocalStorage.Instance.GetInt(LocalStorageKeys.DATA_VERSION_GAME_ELEMENT);
			return version == 0 ? _DATA_VERSION_GAME_ELEMENTS : version;
		}
	}

	/// <summary>
	/// Writes the key the getter above reads. Passing 0 effectively resets the getter to its
	/// default of 1.
	/// </summary>
	public static void SetCurrentDataVersionForGameElements(int version)
	{
		LocalStorage.Instance.SetInt(LocalStorageKeys.DATA_VERSION_GAME_ELEMENT, version);
	}

	/// <summary>
	/// The current user's data version for player level data
	/// </summary>
	public static int CURRENT_DATA_VERSION_PLAYER_LEVELS
	{
		get
		{
			int version = LocalStorage.Instance.GetInt(LocalStorageKeys.DATA_VERSION_PLAYER_LEVEL);
			return version == 0 ? _DATA_VERSION_PLAYER_LEVELS : version;
		}
	}

	/// <summary>
	/// Same storage rule as the game-element setter: writing 0 makes the getter fall back to 1.
	/// </summary>
	public static void SetCurrentDataVersionForPlayerLevels(int version)
	{
		LocalStorage.Instance.SetInt(LocalStorageKeys.DATA_VERSION_PLAYER_LEVEL, version);
	}

	/// <summary>
	/// Read from the "update_no" key and sent with GetUpdates. It is whatever GetIntOrDefault
	/// yields when the key is absent.
	/// </summary>
	public static int UPDATE_NO
	{
		get { return LocalStorage.Instance.GetIntOrDefault ("update_no"); }
	}
	#endregion

	#region Session
	/// <summary>
	/// Stamped with local time whenever a non-empty session id is assigned, and reset to MinValue
	/// by ClearSession and Logout.
	/// </summary>
	private static DateTime _SessionReceivedTime = DateTime.MinValue;
	private static string _SessionId = null;
	/// <summary>
	/// Guards OnSessionConflict so it fires once per conflict. The SessionId setter sets it back to
	/// false when a new non-empty session arrives.
	/// </summary>
	public static bool IsSessionConflicted = false;

	private static event Action _OnSessionReceived;
	/// <summary>
	/// The custom add skips a handler already in the invocation list, so subscribing the same
	/// delegate twice still gives one call per raise. Remove is the plain delegate removal.
	/// </summary>
	public static event Action OnSessionReceived
	{
		add
		{
			if (_OnSessionReceived == null || !Util.Contains<Delegate>(_OnSessionReceived.GetInvocationList(), value))
			{
				_OnSessionReceived += value;
			}
		}
		remove { _OnSessionReceived -= value; }
	}

	/// <summary>
	/// Raised by StartSession once a valid session exists, and by Login right after it stores the
	/// session id.
	/// </summary>
	private static void RaiseSessionReceivedEvent()
	{
		if (_OnSessionReceived != null)
			_OnSessionReceived();
	}

	private static event Action _OnSessionExpired;
	public static event Action OnSessionExpired
	{
		add
		{
			if (_OnSessionExpired == null || !Util.Contains<Delegate>(_OnSessionExpired.GetInvocationList(), value))
			{
				_OnSessionExpired += value;
			}
		}
		remove { _OnSessionExpired -= value; }
	}
	/// <summary>
	/// Clears the id before invoking handlers, so they already see IsSessionValid as false. The
	/// received time and Player are left as they were.
	/// </summary>
	public static void RaiseSessionExpiredEvent()
	{
		_SessionId = null;

		if (_OnSessionExpired != null)
			_OnSessionExpired();
	}

	private static event Action _OnSessionConflict;
	public static event Action OnSessionConflict
	{
		add
		{
			if (_OnSessionConflict == null || !Util.Contains<Delegate>(_OnSessionConflict.GetInvocationList(), value))
			{
				_OnSessionConflict += value;
			}
		}
		remove { _OnSessionConflict -= value; }
	}

	/// <summary>
	/// The session id is dropped on every call. The event fires only when a handler exists and no
	/// conflict is pending. With no subscribers the flag stays false, so a later subscriber still
	/// gets the next conflict.
	/// </summary>
	public static void RaiseOnSessionConflict()
	{
        _SessionId = null;

		if (_OnSessionConflict != null && IsSessionConflicted == false)
		{
			IsSessionConflicted = true;
			_OnSessionConflict();
		}
	}

	/// <summary>
	/// Number of the newest StartSession request. Responses carrying a lower number are treated as
	/// stale and do not overwrite the session.
	/// </summary>
	private static int _LastSessionRequestNumber = 0;

	/// <summary>
	/// The private setter is only used by response handlers. Any assignment, even null, clears
	/// ServerUnavailableMessage, so IsServerAvailable becomes true. A non-empty id also ends a
	/// pending conflict and stamps the received time.
	/// </summary>
	public static string SessionId
	{
		get { return _SessionId; }
		private set
		{
			_SessionId = value;
			ServerUnavailableMessage = null;

			if(!string.IsNullOrEmpty(_SessionId))
			{
				IsSessionConflicted = false;
				Util.Log("[SESSION RECEIVED]");
				_SessionReceivedTime = DateTime.Now;
			}
		}
	}

	/// <summary>
	/// Only checks that an id is held locally. Whether the server still accepts it is what
	/// VerifySession asks.
	/// </summary>
	public static bool IsSessionValid
	{
		get { return !string.IsNullOrEmpty(_SessionId); }
	}

	/// <summary>
	/// Unlike Logout, keeps Player, Friends and the cached responses, and raises no event.
	/// StartSession calls this before every request.
	/// </summary>
	public static void ClearSession()
	{
		_SessionId = null;
		_SessionReceivedTime = DateTime.MinValue;
	}
	#endregion

	#region Player
	private static Player _Player = null;

	/// <summary>
	/// Stamped in UTC on every Player assignment, including null, and reset to MinValue by Logout.
	/// </summary>
	public static DateTime LastPlayerSyncTime {get; private set;}
	public static Player Player
	{
		get { return _Player; }
		// Assigning through this setter, not the field, is what copies stats into LocalStorage and
		// marks owned characters and colours. Both steps are skipped when the new Player has no
		// PlayerStat.
		private set
		{
			_Player = value;
			if (_Player != null)
			{
				if(_Player.PlayerStat != null)
				{
					UpdatePlayerValues(_Player.PlayerStat);
					UpdatePlayerCharacterValues(_Player);
				}
			}
			LastPlayerSyncTime = DateTime.UtcNow;
		}
	}

	/// <summary>
	/// Initializes the player data for tutorial/first time users.
	/// </summary>
	public static void InitPlayerForTutorial()
	{
		// Hard-coded player dictionary in the same shape that session and login responses pass to
		// the Player constructor, so a first-time user has data before any server call. Assigning
		// through the Player setter pushes these starting values into LocalStorage when the built
		// Player has a PlayerStat.
		Dictionary<string, object> tutorialPlayerDict = new Dictionary<string, object>()
		{
			{ "un", "ninja" },
			{ "pw", null },
			{ "em", string.Empty },
			{ "fbid", null },
			{ "fbtk", null },
			{ "gcid", null },
			{ "nm", "Ninja" },
			{ "gen", null },
			{ "tz", 0d },
			{
				"uc", new List<object>()
				{
					"IGR-001",
					"IGL-001-001",
					"IGR-003",
					"IGL-003-001",
					"IGT-MGR-001",
					"IGT-MBR-001",
					"IGT-MIN-001",
					"IGT-MTH-001",
					"IGT-MSF-001",
					"IGT-APH-001",
					"IGT-AGH-001",
					"IGT-ALB-001",
					"IGT-AWN-001",
					"IGT-ALO-001"
				}
			},
			{ "cd", new List<object>() },
			{ "cu", new List<object>() },
			{ "fu", new List<object>() },
			{
				"tn", new List<object>()
				{
					"IGT-MGR-001",
					"IGT-MBR-001",
					"IGT-MIN-001",
					"IGT-MTH-001",
					"IGT-MSF-001",
					"IGT-APH-001",
					"IGT-AGH-001",
					"IGT-ALB-001",
					"IGT-AWN-001",
					"IGT-ALO-001"
				}
			},
			{ "id", "ninja" },
			{ "jade", 15 },
			{ "coin", 500 },
			{ "md", 0 },
			{ "tr", 0 },
			{ "dt", 0 },
			{ "ht", 0 },
			{ "rt", 0 },
			{ "rw", 0 },
			{ "sh", "bronze" },
			{ "xp", 0 },
			{ "ch", "IGR-001" },
			{ "cl", "IGL-001-001" }
		};
		Player = new Player(tutorialPlayerDict);
	}

	/// <summary>
	/// Default path used after races, purchases and reward claims: also refreshes the active
	/// league's owner stats.
	/// </summary>
	private static void UpdatePlayerValues(PlayerStat playerStat)
	{
		UpdatePlayerValues(playerStat, true);
	}

	/// <summary>
	/// Cached medal total from the last stats update. RaceGetCallToAction adds a race's medals to
	/// it to build the total it sends.
	/// </summary>
	private static int _MedalsCount = 0;
	public static int MedalsCount
	{
		get {return _MedalsCount;}
		private set{_MedalsCount = value;}
	}

	/// <summary>
	/// Set by RaceGetCallToAction before its request is sent, so it holds the value even if that
	/// request fails.
	/// </summary>
	public static int LastRaceMedalsWon {get; private set;}


	/// <summary>
	/// Copies the stat block into LocalStorage keys that other code reads without touching Player.
	/// Null stats do nothing. updateLeague lets a caller that is already applying a new league's
	/// owner stats skip the league update.
	/// </summary>
	private static void UpdatePlayerValues(PlayerStat playerStat, bool updateLeague, bool logLeagueData = false)
	{
        if (playerStat != null)
        {
			LocalStorage.Instance.SetString("current_character", playerStat.CurrentCharacter);
			LocalStorage.Instance.SaveWithHash();
            LocalStorage.Instance.SetString("current_character_color", playerStat.CurrentCharacterColour);
			LocalStorage.Instance.SetInt("current_medals", playerStat.Medals);
			MedalsCount = playerStat.Medals;

			// The deltas must be computed before the "coins" and "jades" keys are overwritten
			// below. For example, stored coins 300 and new coins 450 store LC = 150.
			if(logLeagueData){
				LocalStorage.Instance.SetInt ("LC", (playerStat.Coins - LocalStorage.Instance.GetIntOrDefault ("coins")));
				LocalStorage.Instance.SetInt ("LJ", (playerStat.Jade - LocalStorage.Instance.GetIntOrDefault ("jades")));
			}

			LocalStorage.Instance.SetInt("coins", playerStat.Coins);
			LocalStorage.Instance.SetInt("jades", playerStat.Jade);
			LocalStorage.Instance.SetInt("current_xp", playerStat.XP);
			LocalStorage.Instance.SetInt("total_races", playerStat.RacesTotal);
			LocalStorage.Instance.SetInt("total_races_won", playerStat.RacesWon);

            // Owner stats are pushed only into a league that has not expired and still has time
            // left, so a finished league keeps its final standings.
            if (updateLeague && League != null && !League.HasExpired)
            {
                if (League.TimeRemaining.TotalSeconds > 0)
                {
                    League.UpdateOwnerStats(playerStat);
                }
            }
		}
    }

	/// <summary>
	/// Walks the unlocked content ids and skips ids GameElementManager does not know. Characters
	/// get purchased_&lt;id&gt; set true. Any id that also resolves to a Character writes each
	/// colour's IsPurchased, which can store false. A new character sets the store-badge flag true;
	/// nothing here sets it back.
	/// </summary>
	private static void UpdatePlayerCharacterValues(Player player)
	{
        if (player != null)
        {
			foreach (string contentId in player.UnlockedContent)
            {
                GameElement content = GameElementManager.GetGameElementById(contentId);
				if(content != null)
				{
					if(content.Type == "character")
					{
						LocalStorage.Instance.SetBool(string.Format("purchased_{0}", content.Id), true);
					}

                    Character character = CharacterManager.GetCharacterById(contentId);
                    if (character != null && character.Colors != null)
                    {
                        foreach (CharacterColor colour in character.Colors)
                        {
							LocalStorage.Instance.SetBool(string.Format("purchased_color_{0}", colour.Id), colour.IsPurchased);
                        }

                        if (character.IsNew)
                        {
							LocalStorage.Instance.SetBool("dont_show_store_badge", true);
                        }
                    }
				}
            }
        }
	}
	#endregion

	#region Friends
	private static FriendsCollection _Friends = null;
	/// <summary>
	/// The setter keeps PlayerProfile.TotalFriends equal to the collection size. Logout writes the
	/// field directly, so TotalFriends keeps its last value after logout.
	/// </summary>
	public static FriendsCollection Friends
	{
		get { return _Friends; }
		private set
		{
			_Friends = value;

			if (_Friends != null)
			{
				/* Set total friends in player profile */
				PlayerProfile.TotalFriends = _Friends.Count;
			}
		}
	}

	private static event Action<FriendsCollection> _OnFriendsUpdated;
	/// <summary>
	/// Same duplicate-filtering add as the session events: a handler added twice is invoked once.
	/// </summary>
	public static event Action<FriendsCollection> OnFriendsUpdated
	{
		add
		{
			if (_OnFriendsUpdated == null || !Util.Contains<Delegate>(_OnFriendsUpdated.GetInvocationList(), value))
			{
				_OnFriendsUpdated += value;
			}
		}
		remove { _OnFriendsUpdated -= value; }
	}

	/// <summary>
	/// Passes the current Friends cache, which can be null if no fetch has succeeded since start or
	/// logout.
	/// </summary>
	public static void RaiseFriendsCollectionUpdated()
	{
		if (_OnFriendsUpdated != null)
		{
			_OnFriendsUpdated(Friends);
		}
	}
	#endregion

	/// <summary>
	/// Holds the last name fetched by GetRandomUsername. It becomes null when that fetch fails.
	/// </summary>
	public static string RandomUserName = string.Empty;
	/// <summary>
	/// Plain public delegate field rather than an event, so assigning to it replaces every earlier
	/// subscriber.
	/// </summary>
	public static Action<string> OnRandomUserNameFetched;

	#region Server Status
	public static event Action OnNewVersionAvailable;
	/// <summary>
	/// Sets the flag before invoking handlers, so handlers and later readers agree. Nothing in this
	/// class resets it, including Logout.
	/// </summary>
	public static void RaiseNewVersionAvailable()
	{
		IsNewVersionAvailable = true;
		if (OnNewVersionAvailable != null)
		{
			OnNewVersionAvailable();
		}
	}

	public static bool IsNewVersionAvailable {get; private set;}

	public static event Action<string> OnServerUnavailable;
	/// <summary>
	/// Only notifies. Status stores ServerUnavailableMessage before calling this.
	/// </summary>
	public static void RaiseServerUnavailable(string message)
	{
		if(OnServerUnavailable != null)
		{
			OnServerUnavailable(message);
		}
	}

	/// <summary>
	/// Available means the message is null or empty. Status stores an empty string on "OK", and any
	/// SessionId assignment stores null.
	/// </summary>
	public static bool IsServerAvailable
	{
		get { return string.IsNullOrEmpty(ServerUnavailableMessage); }
	}

	public static string ServerUnavailableMessage {get; private set;}
	#endregion

	#region Events
	/// <summary>
	/// Raised by StartSession after the server reports the user as not found and the local profile
	/// has already been wiped.
	/// </summary>
	public static event Action OnPlayerNotFound;
	public static event Action<string> OnFriendsStatusUpdated;

	public static void RaiseOnFriendsStatusUpdated(string username)
	{
		if (OnFriendsStatusUpdated != null)
		{
			OnFriendsStatusUpdated(username);
		}
	}
	#endregion

	#region Client Data Cache
	/// <summary>
	/// Cached responses filled by the matching fetch methods. Most are replaced only when a fetch
	/// returns a non-null result, so a failed refresh keeps the previous value.
	/// </summary>
	public static HourlyReward HourlyReward {get; private set;}
	public static League League {get; private set;}
	public static List<Offer> Offers {get; private set;}
	/// <summary>
	/// The only cache entry with a public setter. GetOfferForHome assigns it when a new home offer
	/// is accepted.
	/// </summary>
	public static TimeLimitedOffer HomeSpecialOffer {get; set;}
	public static DailyReward DailyRewards {get; private set;}
	#endregion

	/// <summary>
	/// Writes backing fields directly, so no setter side effects run: no LocalStorage writes, no
	/// TotalFriends update, no events. IsSessionConflicted, IsNewVersionAvailable, RandomUserName,
	/// ServerUnavailableMessage and the device settings survive.
	/// </summary>
	public static void Logout()
	{
		_SessionId = null;
		_SessionReceivedTime = DateTime.MinValue;
		LastPlayerSyncTime = DateTime.MinValue;
		_Player = null;
		MedalsCount = 0;
		LastRaceMedalsWon = 0;
		_Friends = null;
		HourlyReward = null;
		League = null;
		Offers = null;
		HomeSpecialOffer = null;
		DailyRewards = null;
	}

	/// <summary>
	/// Server-provided device settings. They are cached in memory and also saved as strings, so
	/// reads still work after a restart before the next fetch. Lookups try memory first, then
	/// LocalStorage, then default(T).
	/// </summary>
	public class DeviceSettings
	{
		private static Dictionary<string, DeviceSetting> _DeviceSettings;

		/// <summary>
		/// Namespaces the saved copy: a key "abc" is saved under "DevSetting_abc".
		/// </summary>
		private static string GetLocalStorageKey(string key)
		{
			return string.Format("DevSetting_{0}", key);
		}

		/// <summary>
		/// A null or empty set is ignored and the previous settings stay. A non-empty set replaces
		/// the whole in-memory dictionary, but saved keys it lacks keep their old values. Later
		/// reads of a missing key fall through to those stale strings.
		/// </summary>
		public static void UpdateDeviceSettings(Dictionary<string, DeviceSetting> settings)
		{
			if (settings != null  && settings.Count > 0)
			{
				_DeviceSettings = settings;

				foreach (var kv in settings)
				{
					LocalStorage.Instance.SetString(GetLocalStorageKey(kv.Key), kv.Value.Value);
				}
			}
		}

		/// <summary>
		/// In memory the value comes from ValueAsBool. The saved string goes through
		/// Convert.ToBoolean, which accepts "true"/"false" in any case and throws FormatException
		/// for anything else. A missing value gives false.
		/// </summary>
		public static bool MatchMakingEnabled
		{
			get
			{
				return GetDeviceSettingValue<bool>(Schema.DeviceSetting.SettingKeys.MatchMakingStatus,
					(d) =>
					{
						return d.ValueAsBool;
					},
					Convert.ToBoolean);
			}
		}

		/// <summary>
		/// Saved strings are parsed with Convert.ToInt32, which throws for non-numeric text. An
		/// absent or empty value yields 0.
		/// </summary>
		public static int MatchMakingRangeMin
		{
			get
			{
				return GetDeviceSettingValue<int>(Schema.DeviceSetting.SettingKeys.MatchMakingRangeMin,
					(d) =>
					{
						return d.ValueAsInt;
					},
					Convert.ToInt32);
			}
		}

		public static int MatchMakingRangeMax
		{
			get
			{
				return GetDeviceSettingValue<int>(Schema.DeviceSetting.SettingKeys.MatchMakingRangeMax,
					(d) =>
					{
						return d.ValueAsInt;
					},
					Convert.ToInt32);
			}
		}

		public static int MatchMakingLevel
		{
			get
			{
				return GetDeviceSettingValue<int>(Schema.DeviceSetting.SettingKeys.MatchMakingLevel,
					(d) =>
					{
						return d.ValueAsInt;
					},
					Convert.ToInt32);
			}
		}

		public static int BotsWaitTime
		{
			get
			{
				return GetDeviceSettingValue<int>(Schema.DeviceSetting.SettingKeys.BotsWaitTime,
					(d) =>
					{
						return d.ValueAsInt;
					},
					Convert.ToInt32);
			}
		}

		public static int GameElementVersion
		{
			get
			{
				return GetDeviceSettingValue<int>(Schema.DeviceSetting.SettingKeys.GameElementVersion,
					(d) =>
					{
						return d.ValueAsInt;
					},
					Convert.ToInt32);
			}
		}

		public static int PlayerLevelVersion
		{
			get
			{
				return GetDeviceSettingValue<int>(Schema.DeviceSetting.SettingKeys.PlayerLevelVersion,
					(d) =>
					{
						return d.ValueAsInt;
					},
					Convert.ToInt32);
			}
		}

		/// <summary>
		/// String settings use the raw Value in memory and the saved string unchanged, so a missing
		/// setting yields null.
		/// </summary>
		public static string AdColonyAppId
		{
			get
			{
				return GetDeviceSettingValue<string>(Schema.DeviceSetting.SettingKeys.AdColonyAppId,
					(d) =>
					{
						return d.Value;
					},
					(c) =>
					{
						return c;
					});
			}
		}

		public static string AdColonyZoneId
		{
			get
			{
				return GetDeviceSettingValue<string>(Schema.DeviceSetting.SettingKeys.AdColonyZoneId,
					(d) =>
					{
						return d.Value;
					},
					(c) =>
					{
						return c;
					});
			}
		}

		/// <summary>
		/// Follows the same int rule: 0 when the setting was never received or saved.
		/// </summary>
		public static int DefaulyCharacterTrialTime
		{
			get
			{
				return GetDeviceSettingValue<int>(Schema.DeviceSetting.SettingKeys.DefaultCharacterTrialTime,
					(d) =>
					{
						return d.ValueAsInt;
					},
					Convert.ToInt32);
			}
		}

		/// <summary>
		/// The in-memory dictionary only counts if it holds the key. Otherwise the saved copy is
		/// read, even when other settings were received this session.
		/// </summary>
		private static T GetDeviceSettingValue<T>(string key, Func<DeviceSetting, T> selector, Func<string, T> localStorageConverter)
		{
			if (_DeviceSettings != null && _DeviceSettings.ContainsKey(key))
			{
				return selector(_DeviceSettings[key]);
			}
			return GetDeviceSettingFromLocalStorage<T>(key, localStorageConverter);
		}

		/// <summary>
		/// Public, so callers can read any saved setting by raw key with their own converter. An
		/// empty saved string is treated as missing and returns default(T).
		/// </summary>
		public static T GetDeviceSettingFromLocalStorage<T>(string key, Func<string, T> localStorageConverter)
		{
			string deviceKey = GetLocalStorageKey(key);
			string deviceValue = LocalStorage.Instance.GetStringOrDefault(deviceKey);

			return !string.IsNullOrEmpty(deviceValue) ? localStorageConverter(deviceValue) : default(T);
		}
	}

	#region Callback Safe Functions
	/// <summary>
	/// Returns default(T) unless the response passes the status check, has the key, and holds a
	/// value of exactly type T. A boxed long stored under the key does not match int, so asking for
	/// int gives the default.
	/// </summary>
	private static T CheckAPIResponseAndGet<T>(APIResponse response, string key)
	{
		return CheckAPIResponseAndGet<T>(response, key, default(T));
	}

	private static T CheckAPIResponseAndGet<T>(APIResponse response, string key, T defaultValue)
	{
		T result = defaultValue;
		if (CheckAPIResponseStatus(response,key) && (response.Result[key] is T))
		{
			result = (T)response.Result[key];
		}
		return result;
	}

	/// <summary>
	/// The callback runs even on failure and receives default(T). For bool results a failed call
	/// and a server "false" look the same to the caller.
	/// </summary>
	private static void CheckAPIResponseGetObjAndCallback<T>(APIResponse response, string key, Action<T> callback)
	{
		if(callback != null)
		{
			var result = CheckAPIResponseAndGet<T>(response, key);
			callback(result);
		}
	}

	/// <summary>
	/// Two-stage read: takes the raw JSON shape J, then builds T from it. A missing or mistyped raw
	/// value returns null without calling the constructor.
	/// </summary>
	private static T CheckAPIResponseAndGet<T, J>(APIResponse response, string key, Func<J, T> objConstructor) where T : class where J : class
	{
		T result = null;
		var jObj = CheckAPIResponseAndGet<J>(response, key);
		if (jObj != null)
		{
			result = objConstructor(jObj);
		}
		return result;
	}

	/// <summary>
	/// The callback, when non-null, always runs and receives null on any failure. Most fetch
	/// methods rely on this to report errors.
	/// </summary>
	private static void CheckAPIResponseGetObjAndCallback<T, J>(APIResponse response, string key, Func<J, T> objConstructor, Action<T> callback) where T : class where J : class
	{
		if(callback != null)
		{
			var result = CheckAPIResponseAndGet(response, key, objConstructor);
			callback(result);
		}
	}

	/// <summary>
	/// True when the response exists, is not an error, and contains every listed key; the loop
	/// stops at the first missing key. With no keys listed, only the error flag matters. When
	/// Result is null, the key checks are skipped and true is returned.
	/// </summary>
	private static bool CheckAPIResponseStatus(APIResponse response, params string[] columnsToCheck)
	{
		bool responseStatus = false;
		if(response != null && !response.IsError)
		{
			responseStatus = true;
			if(columnsToCheck != null && response.Result != null)
			{
				foreach(string column in columnsToCheck)
				{
					responseStatus &= response.Result.ContainsKey(column);
					if(!responseStatus)
					{
						break;
					}
				}
			}
		}
		return responseStatus;
	}

	/// <summary>
	/// Gate for calls that need a registered profile and a local session id. On failure it invokes
	/// the callback synchronously with the default value and returns false, so the caller must not
	/// send the request. The overloads below do the same for two and three callback arguments.
	/// </summary>
	private static bool CheckSession<T>(Action<T> callback, T defaultValue = default(T))
	{
		if (!PlayerProfile.IsRegistered || !IsSessionValid)
		{
			Util.Log("[NinjumpAPI] CheckSession Failed, skipping call to end-point.");
			if(callback != null)
			{
				callback(defaultValue);
			}
			return false;
		}

		return true;
	}

	private static bool CheckSession<T, U>(Action<T, U> callback, T value1 = default(T), U value2 = default(U))
	{
		if (!PlayerProfile.IsRegistered || !IsSessionValid)
		{
			Util.Log("[NinjumpAPI] CheckSession Failed, skipping call to end-point.");
			if(callback != null)
			{
				callback(value1, value2);
			}
			return false;
		}

		return true;
	}

	private static bool CheckSession<T, U, V>(Action<T, U, V> callback, T value1 = default(T), U value2 = default(U), V value3 = default(V))
	{
		if (!PlayerProfile.IsRegistered || !IsSessionValid)
		{
			Util.Log("[NinjumpAPI] CheckSession Failed, skipping call to end-point.");
			if(callback != null)
			{
				callback(value1, value2, value3);
			}
			return false;
		}

		return true;
	}
	#endregion

	#region API Calls

	/// <summary>
	/// Retry driver. method receives a decreasing attempt index and a continuation it must call
	/// with its success. With count 3 the indices are 2, 1, 0, and it stops at the first success or
	/// after the attempt with index 0.
	/// </summary>
	public static void TryApiCall(int count, Action<int, Action<bool>> method)
	{
		TryApiCall(false, count, method);
	}

	/// <summary>
	/// A true status or a count of 0 ends the chain. Otherwise the count is decremented and the
	/// next attempt is started from the continuation.
	/// </summary>
	private static void TryApiCall(bool status, int count, Action<int, Action<bool>> method)
	{
		if(!status && count > 0)
		{
			Util.Log("[TryApiCall] " + status + " c:" + count);
			--count;
			method(count, (s) =>
			{
				TryApiCall(s, count, method);
			});
		}
	}

	/// <summary>
	/// The profile must be registered for a session to be requested. For an unregistered user only
	/// the version and status checks run, and initCallback is never invoked.
	/// </summary>
	public static void Init(Action<bool> initCallback)
    {
        Util.Log("[INIT API] - Called Init");

        // Clear up any running jobs on Init. Since Status can also be called independently, it will not clear up all the jobs
        JobManager.KillAllJobs();

        // VersionCheck and Status are fired without waiting. Their responses may arrive before or
        // after the session response.
        VersionCheck();

        Status(null);

        if(PlayerProfile.IsRegistered)
        {
			TryApiCall(3, (index, callback) =>
				{
                    Util.Log("[INIT API] - Calling StartSession, Index-" + index);

					StartSession((sessionId, player) =>
						{
                            Util.Log("[INIT API] - Calling Callback With " + (null != sessionId));

							// The continuation runs first. On failure with attempts left, the next
							// StartSession request is already sent before the code below checks
							// the index.
							callback(null != sessionId);

							// Earlier failures retry silently. Only a success or the final
							// attempt, index 0, updates reachability, prefetches data and reports
							// to initCallback.
							if(sessionId != null || index == 0)
							{
								Util.IsInternetReachable = (null != sessionId);

								if(IsSessionValid)
								{
                                    // After a valid session, friends, all offers and the home
                                    // offer are fetched without waiting. Each result lands in the
                                    // static caches.
                                    GetPlayerFriends (null);

                                    GetAllOffers((offers) => 
                                        {
                                            if (offers != null)
                                            {
                                                foreach (var offer in offers)
                                                {
                                                    if (offer != null && !string.IsNullOrEmpty(offer.ThumbnailImage))
                                                    {
                                                        // Offer thumbnails are downloaded or taken from
                                                        // cache, and only non-null results are wrapped in a
                                                        // Job.
                                                        var imageUri = ImageDownloader.DownloadOrGetCachedImage(offer.ThumbnailImage, null);

                                                        if (imageUri != null)
                                                        {
                                                            Job.Create(imageUri);
                                                        }
                                                    }
                                                }
                                            }
                                        });

                                    GetOfferForHome(null);
                                }

								if(initCallback != null)
								{
                                    // Reports true only when both a session id and a Player came
                                    // back.
                                    initCallback(sessionId != null && player != null);
								}
							}
					});
			});
        }
    }

	/// <summary>
	/// Only status values "MM" and "OK" are recognised. "MM" takes the server's message, "OK"
	/// stores an empty message, and any other value keeps the default connection message as
	/// unavailable. When the response lacks "status", the stored message is untouched and no event
	/// fires, but the callback still gets false with the default text.
	/// </summary>
	public static void Status(Action<bool, string> callback)
	{
		NinjumpDashAPIClient.StatusPing((response) =>
			{
				bool status = false;
				string serverMessage = "We could not connect to the server. Please check your connection.";

				if(CheckAPIResponseStatus(response, "status"))
				{
					string serverStatus = (string)response.Result["status"];
					if(!string.IsNullOrEmpty(serverStatus) && serverStatus == "MM")
					{
						status = false;
						serverMessage = response.Message;
					}
					else if(!string.IsNullOrEmpty(serverStatus) && serverStatus == "OK")
					{
						status = true;
						serverMessage = string.Empty;
					}

					ServerUnavailableMessage = serverMessage;

					if(!status)
					{
						RaiseServerUnavailable(serverMessage);
					}
				}

				if(callback != null)
				{
					callback(status, serverMessage);
				}
			});
	}

	/// <summary>
	/// Compares versions as floats. A server "vr" of "1.4" with APP_VERSION 1.3 raises the
	/// new-version event, while an unparsable value raises nothing.
	/// </summary>
	public static void VersionCheck()
	{
		NinjumpDashAPIClient.StatusVersion((response) =>
			{
				if(CheckAPIResponseStatus(response, "vr"))
				{
					Util.Log ("[VERSION CHECK] " + response.Result ["vr"].ToString ());

					float serviceVersionNumber = APP_VERSION;
					if(float.TryParse(response.Result["vr"].ToString(), out serviceVersionNumber) && serviceVersionNumber > APP_VERSION)
					{
						RaiseNewVersionAvailable();
					}
				}
			});
	}

	/// <summary>
	/// The session is cleared before the request, so IsSessionValid is false while it is in flight.
	/// Each call takes a new request number. If requests 5 and 6 overlap, the late response to 5
	/// fails the check below and changes nothing.
	/// </summary>
	public static Job StartSession(Action<string, Player> callback)
	{
		ClearSession();

        int requestNumber = Util.GetRequestNumber();
        _LastSessionRequestNumber = requestNumber;
        Util.Log(string.Format("[SESSION] Request {0} LastSessionRequestNo {1}", requestNumber, _LastSessionRequestNumber));

        return NinjumpDashAPIClient.SessionCreate(PlayerProfile.Username, SystemInfo.deviceUniqueIdentifier, DEVICE_TYPE, (response) =>
            {
                Util.Log(string.Format("[SESSION] Response {0} LastSessionRequestNo {1}", requestNumber, _LastSessionRequestNumber));

                // Requires both session id and player fields, and a response to the newest
                // request. Either value is applied only when it has the expected type.
                if(CheckAPIResponseStatus(response, Schema.APIResponse.ResultFields.SessionId, Schema.APIResponse.ResultFields.Player) && _LastSessionRequestNumber <= requestNumber)
                {
                    if(response.Result[Schema.APIResponse.ResultFields.SessionId] is string)
                    {
                        SessionId = response.Result[Schema.APIResponse.ResultFields.SessionId] as string;
                    }

                    if (response.Result[Schema.APIResponse.ResultFields.Player] is IDictionary<string, object>)
                    {
                        Player = new Player(response.Result[Schema.APIResponse.ResultFields.Player] as IDictionary<string, object>);
                    }
                }

                // Handled independently of the stale check: a not-found flag wipes the local
                // profile and notifies listeners even for an older request.
                if (response != null && response.Result != null && response.Result.ContainsKey(Schema.APIResponse.ResultFields.NotFound) && (bool)response.Result[Schema.APIResponse.ResultFields.NotFound]) 
                {
					Util.Log("[SESSION] DELETING USER");

					PlayerProfile.LogoutAndClearAll();

                    if (OnPlayerNotFound != null)
                        OnPlayerNotFound();
                }

				// Passes the current static SessionId and Player, not this response's values. For
				// an ignored response these reflect whatever state is current, which may be null
				// after ClearSession.
				if(callback != null)
				{
					callback(SessionId, Player);
				}

				// With no valid session, Status is pinged again so ServerUnavailableMessage and
				// the unavailable event reflect the failure cause.
				if(IsSessionValid)
				{
					RaiseSessionReceivedEvent();
				}
				else
				{
					Status (null);
				}
			});
	}

	/// <summary>
	/// Without a local session id it answers false immediately and sends no request. Otherwise the
	/// server's "valid" field decides, and any failure reports false.
	/// </summary>
	public static void VerifySession(Action<bool> callback)
	{
		if (!IsSessionValid)
		{
			callback(false);
			return;
		}

		NinjumpDashAPIClient.SessionCheck(PlayerProfile.Username, SessionId, (response) =>
			{
				CheckAPIResponseGetObjAndCallback<bool>(response, Schema.APIResponse.ResultFields.Valid, callback);
			});
	}

	/// <summary>
	/// Only asks the server to end the session. The local SessionId is not cleared here.
	/// </summary>
	public static void KillSession(Action<bool> callback)
	{
		NinjumpDashAPIClient.SessionKill (PlayerProfile.Username, (response) =>
			{
				CheckAPIResponseGetObjAndCallback<bool>(response, Schema.APIResponse.ResultFields.Killed, callback);
			});
	}

	/// <summary>
	/// Each of the three flags starts false and is read only when present as a bool. The error flag
	/// is not checked, so an error response that still carries these fields is honoured.
	/// </summary>
	public static void CheckLogins(string username, Action<bool, bool, bool> callback)
	{
		NinjumpDashAPIClient.PlayerCheckLogins(username, (response) =>
			{
				bool isFacebookRegistered = false;
				bool isNinjaGcRegistered = false;
				bool isNinjaGpRegistered = false;

				if(response != null && response.Result != null)
				{
					if(response.Result.ContainsKey(Schema.APIResponse.ResultFields.Facebook) && response.Result[Schema.APIResponse.ResultFields.Facebook] is bool)
					{
						isFacebookRegistered = (bool)response.Result[Schema.APIResponse.ResultFields.Facebook];
					}

					if (response.Result.ContainsKey(Schema.APIResponse.ResultFields.GameCenter) && response.Result[Schema.APIResponse.ResultFields.GameCenter] is bool)
					{
						isNinjaGcRegistered = (bool)response.Result[Schema.APIResponse.ResultFields.GameCenter];
					}

					if (response.Result.ContainsKey(Schema.APIResponse.ResultFields.GooglePlay) && response.Result[Schema.APIResponse.ResultFields.GooglePlay] is bool)
					{
						isNinjaGpRegistered = (bool)response.Result[Schema.APIResponse.ResultFields.GooglePlay];
					}
				}

				if(callback != null)
				{
					callback(isFacebookRegistered, isNinjaGcRegistered, isNinjaGpRegistered);
				}
			});
	}

	/// <summary>
	/// The username is lowercased before sending. A failed request reports false, the same as "does
	/// not exist".
	/// </summary>
	public static void CheckIfUsernameExists(string username, Action<bool> callback)
	{
		NinjumpDashAPIClient.PlayerCheckForUsername (username.ToLower(), (response) =>
			{
				CheckAPIResponseGetObjAndCallback<bool>(response, Schema.APIResponse.ResultFields.Exists, callback);
			});
	}

	public static void CheckIfUsernameAndDeviceExists(string username, Action<bool, bool> callback)
	{
		NinjumpDashAPIClient.PlayerCheckForUsernameAndDevice(username.ToLower(), SystemInfo.deviceUniqueIdentifier, NinjumpAPI.DEVICE_TYPE, (response) => 
			{
				// exists starts true, so a failed lookup reports the name as taken rather than
				// free. autoLogin defaults to false.
				bool exists = true;
				bool autoLogin = false;

				if(response != null && !response.IsError && response.IsResultValid)
				{
					if(response.Result.ContainsKey(Schema.APIResponse.ResultFields.Exists))
					{
						exists = (bool)response.Result[Schema.APIResponse.ResultFields.Exists];
					}

					if(response.Result.ContainsKey(Schema.APIResponse.ResultFields.AutoLogin))
					{
						autoLogin = (bool)response.Result[Schema.APIResponse.ResultFields.AutoLogin];	
					}
				}

				if(callback != null)
				{
					callback(exists, autoLogin);
				}
			});
	}

	/// <summary>
	/// Success needs the valid, session and player fields all present and valid set to true. The
	/// callback gets the static Player, which on failure is whatever was cached before, possibly
	/// the tutorial player.
	/// </summary>
	public static void Login(string username, string password, Action<bool, Player> callback)
	{
		NinjumpDashAPIClient.PlayerVerifyCredentials(username.ToLower(), password, SystemInfo.deviceUniqueIdentifier, NinjumpAPI.DEVICE_TYPE, (response) =>
			{
				bool status = false;

				if (CheckAPIResponseStatus(response, Schema.APIResponse.ResultFields.Valid, Schema.APIResponse.ResultFields.SessionId, Schema.APIResponse.ResultFields.Player))
				{
					status = (bool)response.Result[Schema.APIResponse.ResultFields.Valid];

					if(status && response.Result[Schema.APIResponse.ResultFields.SessionId] is string)
					{
						// The session event is raised right after the id is stored, before Player
						// is assigned from the same response.
						SessionId = response.Result[Schema.APIResponse.ResultFields.SessionId] as string;
						RaiseSessionReceivedEvent();
					}

					if(status && response.Result[Schema.APIResponse.ResultFields.Player] is IDictionary<string, object>)
					{
						Player = new Player(response.Result[Schema.APIResponse.ResultFields.Player] as IDictionary<string, object>);
					}
				}

				if(callback != null)
				{
					callback(status, Player);
				}
			});
	}

	public static void ForgotPassword(string username, Action<bool> callback)
	{
		NinjumpDashAPIClient.PlayerForgotPassword(username.ToLower(), (response) =>
			{
				CheckAPIResponseGetObjAndCallback<bool>(response, Schema.APIResponse.ResultFields.Updated, callback);
			});
	}

	/// <summary>
	/// Requires created and session fields. Unlike Login, this path does not raise
	/// OnSessionReceived. Player is assigned only when the response carries a player dictionary.
	/// </summary>
	public static void Register(string username, string name, int race1Pos, int race1XP, int race2Pos, int race2XP, int racesTotal, Action<bool> callback)
	{
		NinjumpDashAPIClient.PlayerRegister(username.ToLower(), name, NinjumpAPI.DEVICE_TYPE, SystemInfo.deviceUniqueIdentifier, race1Pos, race1XP, race2Pos, race2XP, racesTotal, (response) =>
			{
				bool status = false;

				if(CheckAPIResponseStatus(response, Schema.APIResponse.ResultFields.Created, Schema.APIResponse.ResultFields.SessionId))
				{
					status = (bool)response.Result[Schema.APIResponse.ResultFields.Created];

					if(status)
					{
						PlayerProfile.SetUserDetails(username);
					}

					if(status)
					{
						PlayerProfile.SetUserDetails(username);
					}

					if(status && response.Result[Schema.APIResponse.ResultFields.SessionId] is string)
					{
						SessionId = response.Result[Schema.APIResponse.ResultFields.SessionId] as string;
					}

					if (status && response.Result[Schema.APIResponse.ResultFields.Player] is IDictionary<string, object>) 
					{
						Player = new Player(response.Result[Schema.APIResponse.ResultFields.Player] as IDictionary<string, object>);
					}
				}

				if(callback != null)
				{
					callback(status);
				}
			});
	}

	/// <summary>
	/// An unregistered profile gets null synchronously with no request.
	/// </summary>
	public static void GetPlayer(Action<Player> callback)
	{
		if (PlayerProfile.IsRegistered) 
		{
			GetPlayerByUsername (PlayerProfile.Username, callback);
		}
		else
		{
			if (callback != null)
			{
				callback (null);
			}
		}
	}

	/// <summary>
	/// Gated by CheckSession. A fetched player replaces the cached Player only when its username
	/// equals the local profile's, so looking up someone else leaves the local data alone.
	/// </summary>
	public static void GetPlayerByUsername(string username, Action<Player> callback)
	{
		if (CheckSession<Player>(callback))
		{
			NinjumpDashAPIClient.PlayerGetPlayer(username.ToLower(), SessionId, (response) =>
				{
				    CheckAPIResponseGetObjAndCallback<Player, IDictionary<string, object>>(response, "player", (doc) =>
						{
							return new Player(doc);
						}, (player) =>
						{
							if(player != null && player.Username == PlayerProfile.Username)
							{
								Player = player;
							}

							if(callback != null)
							{
								callback(player);
							}
						});
				});
		}
	}

	/// <summary>
	/// The email on the cached Player changes only after the server confirms the update.
	/// </summary>
	public static void UpdatePlayerCredentials(string password, string email, Action<bool> callback)
	{
		if (CheckSession<bool>(callback))
		{
			NinjumpDashAPIClient.PlayerUpdatePassword (PlayerProfile.Username, email, password, SessionId, (response) =>
				{
					CheckAPIResponseGetObjAndCallback<bool>(response, Schema.APIResponse.ResultFields.Updated, (status) =>
						{
							if(status && Player != null)
							{
								Player.SetEmail(email);
							}

							if(callback != null)
							{
								callback(status);
							}
						});
				});
		}
	}

	/// <summary>
	/// Uses the signed-in Facebook session's id and token with the reward flag set. When not signed
	/// in, it reports false with an empty message synchronously.
	/// </summary>
	public static void UpdateFacebook(Action<bool, string> callback)
	{
		if (FacebookSDK.Instance.IsLoggedIn) 
		{
			UpdateFacebook (FacebookSDK.Instance.UserId, FacebookSDK.Instance.AccessToken, true, callback);
		} 
		else
		{
			callback(false, string.Empty);
		}
	}

	/// <summary>
	/// Callbacks waiting on one in-flight Facebook update. They are all answered with the same
	/// result and then cleared, which lets the next update send a request again.
	/// </summary>
	private static List<Action<bool, string>> _FBCallbacks = new List<Action<bool, string>>();
	private static object _FB_Pad_Lock = new object();

	public static void UpdateFacebook(string facebookId, string facebookToken, bool giveReward, Action<bool, string> callback)
	{

		if (CheckSession<bool, string> (callback)) 
		{
			// Read after this call's callback is added. The first caller sees 1 and sends the
			// request; a second caller during the wait sees 2 and only queues. A first call with a
			// null callback adds nothing and sees 0, so it does not block the next caller's
			// request.
			int callbackCount = 0;

			if(_FBCallbacks != null)
			{
				lock(_FB_Pad_Lock)
				{
					if(callback != null)
					{
						_FBCallbacks.Add(callback);
					}

					callbackCount = _FBCallbacks.Count;
				}
			}

			if (callbackCount <= 1) // avoid multiple calls to fb update simultaneously. It might lead to player count being incremented multiple times
			{
				NinjumpDashAPIClient.PlayerUpdateFacebook(PlayerProfile.Username, facebookId, facebookToken, SessionId, SystemInfo.deviceUniqueIdentifier, NinjumpAPI.DEVICE_TYPE, giveReward, (response) =>
					{
						bool status = false;
						string message = "Could not update facebook details.";

						// Drains every queued callback with the final status and message, then
						// empties the list. status and message are captured, so assignments made
						// before this runs are what callbacks see.
						Action callbackAction = () =>
						{
							if(_FBCallbacks != null && _FBCallbacks.Count > 0)
							{
								lock(_FB_Pad_Lock)
								{
	            					if(_FBCallbacks != null && _FBCallbacks.Count > 0)
		                			{
										foreach(var cb in _FBCallbacks)
										{
											if(cb != null)
											{
												cb(status, message);
											}
										}
	                					_FBCallbacks.Clear();
	            					}								
								}
							}
						};

						if (CheckAPIResponseStatus(response, Schema.APIResponse.ResultFields.Updated))
						{
							status = (bool)response.Result[Schema.APIResponse.ResultFields.Updated];
							message = response.Message;
							
							if (status)
							{
								// On success the player is refetched first, so queued callbacks
								// run with the updated Player.
								GetPlayer(player => 
									{
										callbackAction();
									});
							}
							else
							{
								callbackAction();
							}
						}
						else
						{
							callbackAction();
						}
					});
			}
		}
	}

	/// <summary>
	/// Sends the device id and the local time zone along with the token. The result is the server's
	/// "updated" flag.
	/// </summary>
	public static void UpdatePushToken(string token, Action<bool> callback)
	{
		if (CheckSession<bool>(callback))
		{
			NinjumpDashAPIClient.PlayerUpdatePushToken (PlayerProfile.Username, DEVICE_TYPE, SystemInfo.deviceUniqueIdentifier, token, SessionId, Util.GetTimeZone (), (response) => 
			{
				CheckAPIResponseGetObjAndCallback<bool> (response, Schema.APIResponse.ResultFields.Updated, callback);
            });
		}
	}

	/// <summary>
	/// On success the cached stat switches character and colour, and
	/// last_colour_&lt;characterId&gt; remembers the colour per character. The current_character
	/// key in LocalStorage is only rewritten by the next stats update.
	/// </summary>
	public static void UpdateCharacter(string characterId, string characterColourId, Action<bool> callback)
	{
		if (CheckSession<bool>(callback))
		{
			NinjumpDashAPIClient.PlayerUpdateCostume (PlayerProfile.Username, characterId, characterColourId, SessionId, (response) =>
				{
					CheckAPIResponseGetObjAndCallback<bool>(response, Schema.APIResponse.ResultFields.Updated, (status) =>
						{
							if(status && Player != null && Player.PlayerStat != null)
							{
								Player.PlayerStat.CurrentCharacter = characterId;
								Player.PlayerStat.CurrentCharacterColour = characterColourId;
								LocalStorage.Instance.SetString(string.Format("last_colour_{0}", characterId), characterColourId);
							}

							if(callback != null)
							{
								callback(status);
							}
						});
				});
		}
	}

	/// <summary>
	/// The cached Player's active taunt changes only after the server confirms it.
	/// </summary>
	public static void UpdateTaunt(string tauntId, Action<bool> callback)
	{
		if (CheckSession<bool>(callback))
		{
			NinjumpDashAPIClient.PlayerUpdateTaunt (PlayerProfile.Username, tauntId, SessionId, (response) =>
				{
					CheckAPIResponseGetObjAndCallback<bool>(response, Schema.APIResponse.ResultFields.Updated, (status) =>
						{
							if(status && Player != null)
							{
								Player.UpdateActiveTaunt(tauntId);
							}

							if(callback != null)
							{
								callback(status);
							}
						});
				});
		}
	}

	/// <summary>
	/// No session check and no caching: the found player is only handed to the callback, or null on
	/// failure.
	/// </summary>
	public static void GetPlayerByFacebookId(string facebookId, Action<Player> callback)
	{
		NinjumpDashAPIClient.PlayerGetPlayerByFacebookId (facebookId, (response) =>
			{
				CheckAPIResponseGetObjAndCallback<Player, IDictionary<string, object>>(response, "player", (obj) =>
					{
						return new Player(obj);
					}, callback);
			});
	}

	/// <summary>
	/// The Game Center id is stored in PlayerProfile only after the server accepts the link.
	/// </summary>
	public static void UpdateGameCenterId(string gameCenterId, string gameCenterAlias, Action<bool> callback)
	{
		if (CheckSession<bool>(callback))
		{
			NinjumpDashAPIClient.PlayerUpdateGameCenterId (PlayerProfile.Username, SessionId, gameCenterId, gameCenterAlias, SystemInfo.deviceUniqueIdentifier, NinjumpAPI.DEVICE_TYPE, (response) =>
				{
					CheckAPIResponseGetObjAndCallback<bool>(response, Schema.APIResponse.ResultFields.Updated, (status) =>
						{
							if(status)
							{
								PlayerProfile.GameCenterId = gameCenterId;
							}

							if(callback != null)
							{
								callback(status);
							}
						});
				});
		}
	}

	/// <summary>
	/// Lookup by Game Center id without a session check. The result is not cached.
	/// </summary>
	public static void GetPlayerByGameCenterId(string gameCenterId, Action<Player> callback)
    {
		NinjumpDashAPIClient.PlayerGetPlayerByGameCenterId (gameCenterId, (response) =>
			{
                CheckAPIResponseGetObjAndCallback<Player, IDictionary<string, object>>(response, Schema.APIResponse.ResultFields.Player, (jsonObj) =>
                    {
                        return new Player(jsonObj);
                    }, callback);
            });
    }

	/// <summary>
	/// The Google Play id is stored in PlayerProfile only after the server accepts it.
	/// </summary>
	public static void UpdateGooglePlayId(string googlePlayId, string googlePlayAlias, Action<bool> callback)
	{
		if (CheckSession<bool>(callback))
		{
			NinjumpDashAPIClient.PlayerUpdateGooglePlayId (PlayerProfile.Username, SessionId, googlePlayId, googlePlayAlias, SystemInfo.deviceUniqueIdentifier, NinjumpAPI.DEVICE_TYPE, (response) =>
				{
					CheckAPIResponseGetObjAndCallback<bool>(response, Schema.APIResponse.ResultFields.Updated, (status) =>
						{
							if(status)
							{
								PlayerProfile.GooglePlayId = googlePlayId;
							}

							if(callback != null)
							{
								callback(status);
							}
						});
				});
		}
	}

	public static void UpdateGameCircleUserId(string gameCircleId, string gameCircleAlias, Action<bool> callback)
	{
		if (CheckSession<bool>(callback))
		{
			NinjumpDashAPIClient.PlayerUpdateGameCircleId (PlayerProfile.Username, SessionId, gameCircleId, gameCircleAlias, SystemInfo.deviceUniqueIdentifier, NinjumpAPI.DEVICE_TYPE, (response) =>
				{
					CheckAPIResponseGetObjAndCallback<bool>(response, Schema.APIResponse.ResultFields.Updated, (status) =>
						{
							if(status)
							{
								PlayerProfile.GooglePlayId = gameCircleId;
							}

							if(callback != null)
							{
								callback(status);
							}
						});
				});
		}
	}

	/// <summary>
	/// Lookup by Google Play id without a session check. The result is not cached.
	/// </summary>
	public static void GetPlayerByGooglePlayId(string googlePlayId, Action<Player> callback)
	{
		NinjumpDashAPIClient.PlayerGetPlayerByGooglePlayId (googlePlayId, (response) =>
			{
				CheckAPIResponseGetObjAndCallback<Player, IDictionary<string, object>>(response, Schema.APIResponse.ResultFields.Player, (jsonObj) =>
					{
						return new Player(jsonObj);	
					}, callback);
			});
	}

	public static void GetPlayerByGameCircleUserId(string gameCircleUserId, Action<Player> callback)
	{
		NinjumpDashAPIClient.PlayerGetPlayerByGameCircleUserId (gameCircleUserId, (response) =>
			{
				CheckAPIResponseGetObjAndCallback<Player, IDictionary<string, object>>(response, Schema.APIResponse.ResultFields.Player, (jsonObj) =>
					{
						return new Player(jsonObj);
					}, callback);
			});
	}

	/// <summary>
	/// The inner handler is never null, so it runs on failure too. RandomUserName becomes null, and
	/// OnRandomUserNameFetched and the callback both receive null.
	/// </summary>
	public static void GetRandomUsername(Action<string> callback = null)
	{
		NinjumpDashAPIClient.PlayerGetRandomUsername (NinjumpAPI.DEVICE_TYPE, SystemInfo.deviceUniqueIdentifier, (response) =>
			{
				CheckAPIResponseGetObjAndCallback<string>(response, Schema.APIResponse.ResultFields.Username, (tempUser) =>
					{
						RandomUserName = tempUser;
						
						if(OnRandomUserNameFetched != null)
						{
							OnRandomUserNameFetched(tempUser);
						}

						if(callback != null)
						{
							callback(tempUser);
						}
					});
			});
	}

	/// <summary>
	/// Builds a candidate name from the signed-in Google Play alias and falls back to a
	/// server-generated name. The alias is reduced to letters and digits, then cut or padded to 10
	/// characters with characters from the player id. Alias "Ab_c" with id "1234567890" gives "Abc"
	/// plus "1234567" = "Abc1234567".
	/// </summary>
	public static void GetRandomUsernameUsingGameHub(Action<string> callback)
	{
		string probableUserName = string.Empty;
		string playerId = "0000000000";

        GameHub.IGameHub gameHub = null;
        gameHub = GameHubManager.GooglePlay;

        if (gameHub != null && gameHub.IsLoggedIn)
        {
            if (!string.IsNullOrEmpty(gameHub.Alias))
            {
                probableUserName = gameHub.Alias;
            }

            if (!string.IsNullOrEmpty(gameHub.Id))
            {
                playerId = gameHub.Id;
            }

            if (!string.IsNullOrEmpty(probableUserName))
            {
                // Both strings are stripped of everything outside A-Z, a-z and 0-9 before the
                // length arithmetic, so the padding uses only those characters.
                probableUserName = Regex.Replace(probableUserName, "[^A-Za-z0-9]+", string.Empty);
                playerId = Regex.Replace(playerId, "[^A-Za-z0-9]+", string.Empty);

                if (probableUserName.Length > 10)
                    probableUserName = probableUserName.Substring(0, 10);
                else
                    probableUserName = probableUserName + playerId.Substring(0, 10 - probableUserName.Length);
			}
        }

        if (!string.IsNullOrEmpty(probableUserName))
        {
            CheckIfUsernameExists(probableUserName, status =>
            {
                // A false "exists" means the name is free and is returned. A failed existence
                // check also reports false, so it is treated as free.
                if (!status && callback != null)
                {
                    callback(probableUserName);
                }
                else if (status && callback != null)
                {
                    // A taken name falls back to the server's random username.
                    GetRandomUsername(callback);
                }
            });
        }
        else
        {
            GetRandomUsername(callback);
        }
	}

	/// <summary>
	/// Sends the fixed arguments 1 and 50 with the request. The leaderboard dictionary is turned
	/// into stats by PlayerStat.GetPlayerStatsFromJSON, and the callback gets null on failure.
	/// </summary>
	public static void GetLeaderBoard(Action<List<PlayerStat>> callback)
	{
		if (CheckSession<List<PlayerStat>>(callback))
		{
			NinjumpDashAPIClient.LeaderboardGlobal (PlayerProfile.Username, SessionId, 1, 50, (response) =>
				{
					CheckAPIResponseGetObjAndCallback<List<PlayerStat>, IDictionary<string, object>>(response, Schema.APIResponse.ResultFields.LeaderBoard, PlayerStat.GetPlayerStatsFromJSON, callback);
				});
		}
	}

	/// <summary>
	/// Same fixed arguments and parsing as the global leaderboard, but for the player's friends.
	/// </summary>
	public static void GetFriendsLeaderboard(Action<List<PlayerStat>> callback)
	{
		if (CheckSession<List<PlayerStat>>(callback))
		{
			NinjumpDashAPIClient.LeaderboardFriends (PlayerProfile.Username, SessionId, 1, 50, (response) =>
				{
					CheckAPIResponseGetObjAndCallback<List<PlayerStat>, IDictionary<string, object>>(response, Schema.APIResponse.ResultFields.LeaderBoard, PlayerStat.GetPlayerStatsFromJSON, callback);
				});
		}
	}

	/// <summary>
	/// Local checks run before the session gate and answer synchronously. The self check ignores
	/// case, and an existing friend is refused without a request.
	/// </summary>
	public static void AddFriendRequest(string receiverUsername, Action<bool, string> callback)
	{
		if(string.Compare(PlayerProfile.Username, receiverUsername, true) == 0)
		{
			if(callback != null)
			{
				callback(false, "Cannot add yourself to your friends list.");
			}
			return;
		}

		if(Friends != null && Friends.IsFriendsWith(receiverUsername))
		{
			if(callback != null)
			{
				callback(false, "This user is already your friend.");
			}
			return;
		}

		if (CheckSession<bool, string>(callback))
		{
			// A fresh GUID is generated for every call, so two identical invites carry different
			// request ids.
			string requestId = Guid.NewGuid().ToString();
            NinjumpDashAPIClient.RequestAddFriendRequest (PlayerProfile.Username, PlayerProfile.PlayerName,PlayerProfile.CurrentCharacterId, PlayerProfile.CurrentCharacterColourId ,receiverUsername.ToLower(), SessionId, requestId, (response) => {
                bool requestSent = false;
                string serverMessage = string.Empty;
                // When the "invited" field is present, the message comes from the response's "msg"
                // entry and the invite event is logged. This happens even if the server answered
                // false.
                if (CheckAPIResponseStatus(response, "invited")) {
                    requestSent = (bool)response.Result["invited"];
                    serverMessage = response["msg"].ToString();

                    GameEvents.LogEvent("FriendInviteSent", false);
                }
                else {
                    serverMessage = "There was an error, please try again.";
                }

                if (callback != null) {
                    callback(requestSent, serverMessage);
                }
            });
		}
	}

	/// <summary>
	/// Every parsed request is tagged with the type "friend". The callback gets null on failure.
	/// </summary>
	public static void GetPendingFriendsRequests(Action<List<Request>> callback)
	{
		if (CheckSession<List<Request>>(callback))
		{
			NinjumpDashAPIClient.RequestFriendRequests (PlayerProfile.Username, SessionId, (response) =>
				{
					CheckAPIResponseGetObjAndCallback<List<Request>, JsonArray>(response, "requests", 
						(reqs) =>
						{
							return Request.GetRequestsFromJsonArray(reqs, "friend");
						}, 
						callback);
				});
		}
	}

	/// <summary>
	/// Friend requests come first in the merged list, then race requests. The response must carry
	/// both arrays; otherwise the callback gets an empty list rather than null.
	/// </summary>
	public static void GetPendingRequests(Action<List<Request>> callback)
	{
		if (CheckSession<List<Request>>(callback))
		{
			NinjumpDashAPIClient.RequestAllPendingRequests (PlayerProfile.Username, SessionId, (response) =>
				{
					List<Request> allRequests = new List<Request>();
					if(CheckAPIResponseStatus(response, Schema.APIResponse.ResultFields.FriendRequests, Schema.APIResponse.ResultFields.RaceRequests))
					{
						JsonArray reqsArray = response.Result[Schema.APIResponse.ResultFields.FriendRequests] as JsonArray;
						if(reqsArray != null && reqsArray.Count > 0)
						{
	                        allRequests.AddRange(Request.GetRequestsFromJsonArray(reqsArray, "friend"));
						}

						reqsArray = response.Result[Schema.APIResponse.ResultFields.RaceRequests] as JsonArray;
						if(reqsArray != null && reqsArray.Count > 0)
						{
	                        allRequests.AddRange(Request.GetRequestsFromJsonArray(reqsArray, "race"));
						}
					}

					if(callback != null)
					{
						callback(allRequests);
					}
				});
		}
	}

	public static void InviteFriendToRace(string usernameToInvite, string room, string zone, Action<bool> callback)
	{
		CheckSession<bool>(callback);
	}

	/// <summary>
	/// Parsed requests are tagged "race". The callback gets null on failure.
	/// </summary>
	public static void GetRaceRequests(Action<List<Request>> callback)
	{
		if (CheckSession<List<Request>>(callback))
		{
			NinjumpDashAPIClient.RequestRaceRequests (PlayerProfile.Username, SessionId, (response) =>
				{
					CheckAPIResponseGetObjAndCallback<List<Request>, JsonArray>(response, Schema.APIResponse.ResultFields.Requests, (reqs) =>
						{
							return Request.GetRequestsFromJsonArray(reqs, "race");
                        }, callback);
				});
		}
	}

	/// <summary>
	/// Reports the server's "accepted" field. The Friends cache is not changed here.
	/// </summary>
	public static void UpdateFriendRequest(string senderUsername, bool isAccepted, Action<bool> callback)
	{
		if (CheckSession<bool>(callback))
		{
			NinjumpDashAPIClient.RequestUpdateFriendRequest (PlayerProfile.Username, senderUsername, isAccepted, SessionId, (response) =>
				{
					CheckAPIResponseGetObjAndCallback<bool>(response, Schema.APIResponse.ResultFields.Accepted, (status) =>
						{
							if(callback != null)
							{
								callback(status);
							}
						});
				});
		}
	}

	public static void UpdateRaceRequest(string senderUsername, bool isAccepted, Action<bool> callback)
	{
		if (CheckSession<bool>(callback))
		{
			NinjumpDashAPIClient.RequestUpdateRaceRequest (PlayerProfile.Username, senderUsername, isAccepted, SessionId, (response) =>
				{
					CheckAPIResponseGetObjAndCallback<bool>(response, Schema.APIResponse.ResultFields.Accepted, (status) =>
						{
							if(callback != null)
							{
								callback(status);
							}
						});
				});
		}
	}

	/// <summary>
	/// A race type of "t" is sent as "q". Cards are removed from the cached deck only after the
	/// server confirms the race was created.
	/// </summary>
	public static void RaceStart(string mapId, string raceType, string roomId, string[] cardsUsed, string multiplierUsed, Action<bool> callback)
	{
		if (CheckSession<bool>(callback))
		{
			if(raceType == "t")
			{
				raceType = "q";
			}
			NinjumpDashAPIClient.RaceStart (PlayerProfile.Username, SessionId, mapId, raceType, roomId, cardsUsed, multiplierUsed, APP_VERSION, false, (response) =>
				{
                    CheckAPIResponseGetObjAndCallback<bool>(response, Schema.APIResponse.ResultFields.Created, (status) =>
						{
							if(status && cardsUsed != null && cardsUsed.Length > 0 && Player != null && Player.Cards != null)
							{
								Player.Cards.ConsumeCards(cardsUsed);
							}
							
							if(callback != null)
							{
								callback(status);
							}
						});
				});
		}
	}

	/// <summary>
	/// Runs RaceEnd with a kill timer and retries when the job's completion reports true. retries
	/// starts at 3 and the first call drops it to 2, so at most two requests go out. The third true
	/// report gives the callback (false, null, null). A false report ends the chain.
	/// </summary>
	public static void RaceEndWithRetry(string roomId, int position, int xp, float time, int deaths, int hits, string multiplierCardUsed, Action<bool, List<string>, List<KeyValuePair<string, int>>> callback)
	{
		int retries = 3;
		float timeout = 4;
		Action<bool> methodToExecute = null;

		methodToExecute = (isJobKilled) =>
		{
			retries--;
			if (retries == 0 && isJobKilled)
			{
				callback (false, null, null);
			}
			else if (isJobKilled)
			{
                RaceEndWithTimeout (roomId, position, xp, time, deaths, hits, multiplierCardUsed, callback, timeout, methodToExecute);
			}
		};
		methodToExecute (true);
	}

	/// <summary>
	/// The completion handler is attached before Kill(5) is scheduled, so it observes how this
	/// attempt ended.
	/// </summary>
	public static void RaceEndWithTimeout(string roomId, int position, int xp, float time, int deaths, int hits, string multiplierCardUsed, Action<bool, List<string>, List<KeyValuePair<string, int>>> callback, float timeout, Action<bool> onComplete)
	{
		var job = RaceEnd (roomId, position, xp, time, deaths, hits, multiplierCardUsed, callback);
		job.OnJobComplete += onComplete;
		job.Kill (5); //seconds
	}

	/// <summary>
	/// A null multiplier card is sent as an empty string. On failure the callback receives false
	/// with empty lists, unlike the exhausted-retry path, which passes nulls.
	/// </summary>
	public static Job RaceEnd(string roomId, int position, int xp, float time, int deaths, int hits, string multiplierCardUsed, Action<bool, List<string>, List<KeyValuePair<string, int>>> callback)
	{
		return NinjumpDashAPIClient.RaceEnd (PlayerProfile.Username, SessionId, roomId, xp, position, time, deaths, hits, multiplierCardUsed??string.Empty, (response) =>
			{
				bool status = false;
				List<string> ids = new List<string>();
				var keyValPairLst = new List<KeyValuePair<string, int>>();

				if(CheckAPIResponseStatus(response, Schema.APIResponse.ResultFields.Updated, Schema.APIResponse.ResultFields.PlayerStats))
				{
					status = (bool)response.Result[Schema.APIResponse.ResultFields.Updated];

					// When the server says this race result already exists, the player is
					// refetched so local data matches the server's copy.
					if(response.Result.ContainsKey(Schema.APIResponse.ResultFields.AlreadyExists) && (bool)response.Result[Schema.APIResponse.ResultFields.AlreadyExists])
					{
						GetPlayer(null);
					}

					if(response.Result.ContainsKey(Schema.APIResponse.ResultFields.Unlocked))
					{
						JsonArray unlockedItems = (JsonArray)response.Result[Schema.APIResponse.ResultFields.Unlocked];

						if(unlockedItems != null)
						{
							foreach(object obj in unlockedItems)
							{
								ids.Add((string)obj);

								// Each unlocked id is returned to the caller and also registered
								// as unlocked locally.
								GameElementManager.AddToUnlockedContent((string)obj);
							}
						}
					}

					if(response.Result.ContainsKey(Schema.APIResponse.ResultFields.Gifts))
					{
						JsonArray gifts = (JsonArray)response.Result[Schema.APIResponse.ResultFields.Gifts];

						if(gifts != null)
						{
							foreach(object obj in gifts)
							{
								var giftDict = obj as IDictionary<string, object>;

								// Each gift is an object with "id" and a quantity under "qt"
								// parsed as an int: {"id":"x","qt":"3"} becomes ("x", 3), which is
								// applied and returned.
								var giftKVPair = new KeyValuePair<string, int>(giftDict["id"].ToString(), int.Parse(giftDict["qt"].ToString()));
								keyValPairLst.Add(giftKVPair);

								GameElementManager.AcceptGift(giftKVPair.Key, giftKVPair.Value);
							}
						}
					}

					// The updated stats are merged into the cached PlayerStat and then copied to
					// LocalStorage and the active league.
					IDictionary<string, object> playerStat = (IDictionary<string, object>)response.Result[Schema.APIResponse.ResultFields.PlayerStats];
					if(playerStat != null && Player != null && Player.PlayerStat != null)
					{
						Player.PlayerStat.UpdatePlayerStats(playerStat);
						UpdatePlayerValues(Player.PlayerStat);
					}
				}

				if(callback != null)
				{
					callback(status, ids, keyValPairLst);
				}
			});
	}

	/// <summary>
	/// Sends the projected totals after the race, not the stored ones. With 40 cached medals and 3
	/// earned, it sends 43, and the XP sent is PlayerProfile.XP plus the race XP.
	/// </summary>
	public static void RaceGetCallToAction(int xpEarnedInRace, int medalsEarnedInRace, Action<RaceCallToAction> callback)
	{
		if (CheckSession<RaceCallToAction>(callback))
		{
			LastRaceMedalsWon = medalsEarnedInRace;
			int totalMedals = MedalsCount + medalsEarnedInRace;

			NinjumpDashAPIClient.RaceCallToActionForPodium (PlayerProfile.Username, SessionId, PlayerProfile.XP + xpEarnedInRace, totalMedals, (response) =>
				{	
					RaceCallToAction ctype = null;
					// Any non-error response is accepted, and the whole result dictionary is
					// handed to RaceCallToAction.
					if(CheckAPIResponseStatus(response))
					{
						ctype = new RaceCallToAction(response.Result);
					}
					if(callback != null)
					{
						callback(ctype);
					}
				});
		}
	}
		
	/// <summary>
	/// No session gate. The name is lowercased before the self and friend checks, and a true result
	/// means the username exists on the server.
	/// </summary>
	public static void CheckUsernameForFriendRequest(string username, Action<bool, string> callback)
	{
		username = username.ToLower();

		if(string.Compare(PlayerProfile.Username, username, true) == 0)
		{
			if(callback != null)
			{
				callback(false, "Cannot add yourself to your friends list.");
			}
			return;
		}

		if(Friends != null && Friends.IsFriendsWith(username))
		{
			if(callback != null)
			{
				callback(false, "This user is already your friend.");
			}
			return;
		}

		CheckIfUsernameExists(username, status =>
			{
				if(callback != null)
				{
					callback(status, string.Empty);
				}
			});
	}

	/// <summary>
	/// Before the cache is replaced, status data from the old collection is copied into the new
	/// one, so it survives a refresh. The update event fires only for a non-null result.
	/// </summary>
	public static void GetPlayerFriends(Action<FriendsCollection> callback)
	{
		if (CheckSession<FriendsCollection>(callback))
		{
			NinjumpDashAPIClient.FriendGetAll (PlayerProfile.Username, SessionId, (response) =>
				{
					CheckAPIResponseGetObjAndCallback<FriendsCollection, JsonArray>(response, Schema.APIResponse.ResultFields.Friends, doc =>
						{
							var friends = new FriendsCollection(doc);

							return friends;
						},
						friends =>
						{
							if(friends != null)
							{
								if (Friends != null)
								{
									FriendsCollection.CopyFriendStatus(Friends, friends);
								}

								Friends = friends;

								RaiseFriendsCollectionUpdated();
							}
							if(callback != null)
							{
								callback(friends);
							}
					});
				});
		}
	}

	public static void GetFriendsStatus(Action<JsonArray> callback)
	{
	}

	/// <summary>
	/// The request uses the lowercased name, while the cached Friends entry is removed using the
	/// name as given.
	/// </summary>
	public static void RemoveFriend(string friendsUsername, Action<bool> callback)
	{
		if (CheckSession<bool>(callback))
		{
			NinjumpDashAPIClient.FriendRemoveFriend (PlayerProfile.Username, friendsUsername.ToLower(), SessionId, (response) =>
				{
					CheckAPIResponseGetObjAndCallback<bool>(response, Schema.APIResponse.ResultFields.Removed, (status) =>
						{
							if(status && Friends != null)
							{
								Friends.RemoveFriend(friendsUsername);
							}

							if(callback != null)
							{
								callback(status);
							}
						});
				});
		}
	}

	public static void GetActiveLeague(Action<League> callback)
	{
		GetActiveLeagueByUsername (PlayerProfile.Username, callback);
	}

	/// <summary>
	/// The League cache is replaced only by a non-null result. A reminder is set when no league
	/// notification id is stored or the stored id differs from this league's id, ignoring case.
	/// </summary>
	private static void GetActiveLeagueByUsername(string username, Action<League> callback)
	{
		if (CheckSession<League>(callback))
		{
			NinjumpDashAPIClient.LeagueGetLeague (username.ToLower(), SessionId, (response) =>
				{
					CheckAPIResponseGetObjAndCallback<League, IDictionary<string,object>>(response, "league", global::League.GetLeagueFromJSON, (league) =>
						{
							string localLeagueNotificationId = PlayerProfile.LeagueNotificationId;

							if(league != null)
							{
								League = league;
							}

							Util.Log("[NinjumpAPI] Local notification id - " + localLeagueNotificationId);
							if(league != null)
							{
								if(string.IsNullOrEmpty(localLeagueNotificationId) || string.Compare(league.Id, localLeagueNotificationId, true) != 0)
								{
									league.SetReminderFor(LEAGUE_REMINDER_TIME_IN_MINUTES);
								}
							}

							if(callback != null)
							{
								callback(league);
							}
						});
				});
		}
	}

	public static void CreateLeague(Action<League> callback)
	{
		CreateLeagueForUsername (PlayerProfile.Username, callback);
	}

	/// <summary>
	/// When a league is created while another is cached, the two LeagueIndex values decide the
	/// event: old index 1 and new index 2 log LeagueWon, equal indices LeagueRetained, and a lower
	/// new index LeagueLost.
	/// </summary>
	private static void CreateLeagueForUsername(string username, Action<League> callback)
	{
		if (CheckSession<League>(callback))
		{
			NinjumpDashAPIClient.LeagueCreate (username.ToLower(), SessionId, (response) =>
				{
					CheckAPIResponseGetObjAndCallback<League, IDictionary<string, object>>(response, "league", global::League.GetLeagueFromJSON, (league) =>
					{
						string localLeagueNotificationId = PlayerProfile.LeagueNotificationId;


						if(league != null)
						{
							/* Log left / won / retained league */
							if (League != null)
							{
								int oldLeagueIndex = Schema.LeagueType.LeagueIndex(League.Type);
								int newLeagueIndex = Schema.LeagueType.LeagueIndex(league.Type);

								if (newLeagueIndex == oldLeagueIndex)
								{
									GameEvents.LogEvent("LeagueRetained", false);
								}
								else if (newLeagueIndex > oldLeagueIndex)
								{
									GameEvents.LogEvent("LeagueWon", false);
								}
								else
								{
									GameEvents.LogEvent("LeagueLost", false);
								}
							}
							League = league;

							// The new league's owner stats are merged into the cached player with
							// updateLeague false, since the league itself is their source. The
							// full player is then refetched.
							if (league != null && league.Owner != null && league.Owner.PlayerStat != null) 
							{
								Player.PlayerStat.UpdatePlayerStats(league.Owner.PlayerStat);
								UpdatePlayerValues(league.Owner.PlayerStat, false);
							}

							GetPlayer(null);
							GameEvents.LogEvent("JoinLeague-Success", false);
						}

						Util.Log("[NinjumpAPI] Local notification id - " + localLeagueNotificationId);
						if(league != null)
						{
							if(string.IsNullOrEmpty(localLeagueNotificationId) || string.Compare(league.Id, localLeagueNotificationId, true) != 0)
							{
								league.SetReminderFor(LEAGUE_REMINDER_TIME_IN_MINUTES);
							}
						}

						if(callback != null)
						{
							callback(league);
						}
					});
				});
		}
	}

	/// <summary>
	/// In-app jade purchase with no in-game elements. Full success reports true with no message.
	/// The partial path reports true only when the returned id list is exactly the jade element.
	/// </summary>
	public static void PurchaseJade(string inAppJadeElementId, string inAppJadeProductId, string inAppCurrency, float inAppCost, string inAppReceipt, Action<bool, string> callback)
	{
		Purchase (inAppJadeElementId, 
			inAppJadeProductId,
			inAppCurrency,
			inAppCost,
			inAppReceipt,
			false,
			null,
			(gameElementIds, cards) =>
		{
			if(callback != null)
			{
				callback(true, null);
			}
		},
			errMsg =>
		{
			if(callback != null)
			{
				callback(false, errMsg);
			}
		}, 
			gameElementIds =>
		{
			bool wasJadePurchased = gameElementIds != null && gameElementIds.Length == 1 && gameElementIds[0] == inAppJadeElementId;
			if(callback != null)
			{
				callback(wasJadePurchased, "Could not purchase jade, please try again.");
			}
		});
	}

	/// <summary>
	/// Buys one in-game card pack, not as an offer. On success the callback receives the card ids
	/// from the response's cards array.
	/// </summary>
	public static void PurchaseCards(string inGameCardPackId, string inGameCurrency, Action<bool, string[], string> callback)
	{
		float inAppCost = 0;
		bool inAppIsOffer = false;

		List<Tuple<string, string, bool>> inGameElements = new List<Tuple<string, string, bool>>();
		inGameElements.Add(new Tuple<string, string, bool>(inGameCardPackId, inGameCurrency, false));

		Purchase (null, 
			null,
			null,
			inAppCost,
			null,
			inAppIsOffer,
			inGameElements,
			(gameElements, cards) =>
			{
				if(callback != null)
				{
					callback(true, cards, null);
				}
			},
			(errMsg) =>
			{
				if(callback != null)
				{
					callback(false, null, errMsg);
				}
			}, 
			(gameElementIds) =>
			{
				if(callback != null)
				{
					callback(false, null, "Could not fetch cards, please try again.");
				}
			});
	}

	/// <summary>
	/// Buys one in-game item with the given currency, not as an offer. Success reports true with no
	/// message.
	/// </summary>
	public static void PurchaseItem(string inGameItemId, string inGameCurrency, Action<bool, string> callback)
	{
		float inAppCost = 0;
		bool inAppIsOffer = false;

		List<Tuple<string, string, bool>> inGameElements = new List<Tuple<string, string, bool>>();
		inGameElements.Add(new Tuple<string, string, bool>(inGameItemId, inGameCurrency, false));

		Purchase (null, 
			null,
			null,
			inAppCost,
			null,
			inAppIsOffer,
			inGameElements,
			(gameElements, cards) =>
			{
				if(callback != null)
				{
					callback(true, null);
				}
			},
			(errMsg) =>
			{
				if(callback != null)
				{
					callback(false, errMsg);
				}
			}, 
			(gameElementIds) =>
			{
				if(callback != null)
				{
					callback(false, "Could not purchase item, please try again.");
				}
			});
	}

	/// <summary>
	/// Counts every in-game element, plus one in-app item only when both its element id and product
	/// id are non-empty: two in-game elements and a store product make 3. The purchase counts as an
	/// offer when the in-app flag or any element's Third flag is set.
	/// </summary>
	public static void Purchase(string inAppGameElementId, string inAppProductId, string inAppCurrency, float inAppCost, string inAppReceipt, bool inAppIsOffer, List<Tuple<string, string, bool>> inGameElements, Action<string[], string[]> onSuccess, Action<string> onError, Action<string[]> onPartialSuccess)
	{
		int itemsToPurchase = (inGameElements != null ? inGameElements.Count : 0) + (string.IsNullOrEmpty(inAppGameElementId) || string.IsNullOrEmpty(inAppProductId) ? 0 : 1);
		bool isAnOfferPurchase = (inAppIsOffer || Util.Any(inGameElements, ge => ge.Third));

		NinjumpDashAPIClient.PurchaseMake(PlayerProfile.Username, SessionId, SystemInfo.deviceUniqueIdentifier, DEVICE_TYPE, APP_VERSION.ToString(), inAppGameElementId ?? string.Empty, inAppProductId ?? string.Empty, inAppCurrency ?? string.Empty, inAppCost, inAppReceipt ?? string.Empty, inAppIsOffer, inGameElements ?? new List<Tuple<string, string, bool>>(), 
			(response) =>
			{
				int successfullPurchases = 0;

				List<string> elementIds = new List<string>();
				List<string> cards = new List<string>();

				// The response must carry in-app, in-game and stats sections. Otherwise nothing
				// succeeds and the outcome below reduces to the error path, unless itemsToPurchase
				// is 0.
				if(CheckAPIResponseStatus(response, Schema.APIResponse.ResultFields.InApp, Schema.APIResponse.ResultFields.InGame, Schema.APIResponse.ResultFields.PlayerStats))
				{
					bool inAppSuccess = true;
					bool inAppFraud = false;

					IDictionary<string, object> inAppResult = (IDictionary<string, object>)response.Result[Schema.APIResponse.ResultFields.InApp];

					// A missing in-app result keeps inAppSuccess true, so purchases with only
					// in-game elements still go on to the in-game results.
					if(inAppResult != null)
					{
						inAppFraud = (bool)inAppResult[Schema.APIResponse.ResultFields.InAppFields.Fraud];
						inAppSuccess &= (bool)inAppResult[Schema.APIResponse.ResultFields.InAppFields.Success];										

						if(inAppSuccess)
						{
							PlayerInteractionEvents.IncrementTotalDollarPurchasesCount();
							PlayerInteractionEvents.IncrementTotalDollarsSpent(inAppCost);

							GameElementManager.AddToUnlockedContent(inAppGameElementId);

							successfullPurchases++;

							GameEvents.LogInAppPurchase(inAppGameElementId, inAppIsOffer);							
						}
						else
						{
							GameEvents.LogPurchaseFailed(inAppGameElementId, inAppIsOffer);
						}
					}

					IDictionary<string, object> inGameResult = (IDictionary<string, object>)response.Result[Schema.APIResponse.ResultFields.InGame];

					// In-game results are applied only when the in-app part succeeded and was not
					// flagged as fraud.
					if(!inAppFraud && inAppSuccess && (inGameResult != null))
					{
						IDictionary<string, object> inGameSuccessResult = (IDictionary<string, object>)inGameResult[Schema.APIResponse.ResultFields.InGameFields.Success];

						if(inGameSuccessResult != null)
						{
							// Results are keyed "1" to "n" and matched by position to
							// inGameElements[i-1], so the server's numbering must follow the order
							// of the list sent. The success flag accumulates across entries: after
							// the first false, every later entry takes the failed branch.
							for(int i = 1; i <= inGameSuccessResult.Count; i++)
							{
								string inGameElId = i.ToString();
								if(inGameSuccessResult.ContainsKey(inGameElId))
								{
									inAppSuccess &= (bool)inGameSuccessResult[inGameElId];

									Tuple<string, string, bool> inGameElement = inGameElements[i-1];

									if(inAppSuccess)
									{
										GameElementManager.AddToUnlockedContent(inGameElement.First);

										successfullPurchases++;

										GameEvents.LogInGameItemPurchaseSuccess(inGameElement);
									}
									else
									{
										GameEvents.LogPurchaseFailed(inGameElement.First, inGameElement.Third);
									}
								}
							}
						}
					}

					if(response.Result.ContainsKey(Schema.APIResponse.ResultFields.InGameFields.Cards))
					{
						JsonArray jsonCards = (JsonArray)response.Result[Schema.APIResponse.ResultFields.InGameFields.Cards];

						if(jsonCards != null && jsonCards.Count > 0)
						{
							// Each returned card is also added once to the cached deck, so the
							// deck reflects the purchase before the next player fetch.
							foreach(object obj in jsonCards)
							{
								string card = (string)obj;

								cards.Add(card);

								if(Player != null && Player.Cards != null)
								{
									Player.Cards.AddCard(card, 1);
								}
							}
						}
					}

					IDictionary<string, object> pStat = (IDictionary<string, object>)response.Result[Schema.APIResponse.ResultFields.PlayerStats];
					if(pStat != null && Player != null && Player.PlayerStat != null)
					{
						Player.PlayerStat.UpdatePlayerStats(pStat);
						UpdatePlayerValues(Player.PlayerStat);
					}
				}

				// Offer purchases refetch the player before reporting. The decision is the same in
				// both branches: all counted items succeeded means success, none means error with
				// the server message, anything between means partial. With 3 items and 2
				// successes, onPartialSuccess runs.
				if(isAnOfferPurchase)
				{
					GetPlayer(player => 
                        {
                            if(itemsToPurchase == successfullPurchases)
                            {
                                if(onSuccess != null)
                                {
                                    onSuccess(elementIds.ToArray(), cards.ToArray());
                                }
                            }
                            else if(successfullPurchases == 0)
                            {
                                if(onError != null && response != null)
                                {
                                    onError(response.Message);
                                }
                            }
                            else
                            {
                                if(onPartialSuccess != null)
                                {
                                    onPartialSuccess(elementIds.ToArray());
                                }
                            }
						});
				}
				else
				{
                    if(itemsToPurchase == successfullPurchases)
                    {
                        if(onSuccess != null)
                        {
                            onSuccess(elementIds.ToArray(), cards.ToArray());
                        }
                    }
                    else if(successfullPurchases == 0)
                    {
                        // onError is skipped when the response itself is null, so a lost request
                        // reports nothing.
                        if(onError != null && response != null)
                        {
                            onError(response.Message);
                        }
                    }
                    else
                    {
                        if(onPartialSuccess != null)
                        {
                            onPartialSuccess(elementIds.ToArray());
                        }
                    }
				}
			});
	}

	/// <summary>
	/// Parses the gift array with ServerGift.GetServerGiftsFromJsonArray. The callback gets null on
	/// failure.
	/// </summary>
	public static void GetServerGifts(Action<List<ServerGift>> callback)
	{
		if (CheckSession<List<ServerGift>>(callback))
		{
			NinjumpDashAPIClient.ServerGiftGetGifts (PlayerProfile.Username, SessionId, (response) =>
				{
					CheckAPIResponseGetObjAndCallback<List<ServerGift>, JsonArray>(response, Schema.APIResponse.ResultFields.Gift, ServerGift.GetServerGiftsFromJsonArray, callback);
				});
		}
	}

	/// <summary>
	/// The "ac", "gt" and "gv" fields are each optional. The gift is applied locally only when it
	/// was accepted and names an element, and the callback always gets the three parsed values.
	/// </summary>
	public static void AcceptServerGift(string giftId, Action<bool, string, int> callback)
	{
		if (CheckSession<bool, string, int>(callback))
		{
			NinjumpDashAPIClient.ServerGiftAccept (PlayerProfile.Username, giftId, SessionId, (response) =>
				{
					bool wasAccepted = false;
					string elementId = null;
					int elementValue = 0;

					if(CheckAPIResponseStatus(response, Schema.APIResponse.ResultFields.Gift))
					{
                        var _sgiftData = response.Result[Schema.APIResponse.ResultFields.Gift] as IDictionary<string, object>; 
						if(_sgiftData.ContainsKey("ac"))
						{
							wasAccepted = (bool)_sgiftData["ac"];
						}

						if(_sgiftData.ContainsKey("gt"))
						{
							elementId = (string)_sgiftData["gt"];
						}

						if(_sgiftData.ContainsKey("gv"))
						{
							// Convert.ToInt32 accepts both numeric and string JSON values for the
							// gift amount.
							elementValue = Convert.ToInt32(_sgiftData["gv"]);
						}

						if(wasAccepted && !String.IsNullOrEmpty(elementId))
						{
							GameElementManager.AcceptGift(elementId, elementValue);
						}
					}

					if(callback != null)
					{
						callback(wasAccepted, elementId, elementValue);
					}
				});
		}
	}

    /// <summary>
    /// The timestamp handler always runs, so a missing or non-long timestamp passes 0 to
    /// Offer.GetOffersFromArray. The Offers cache is replaced only by a non-null list.
    /// </summary>
    public static void GetOffers(Action<List<Offer>> callback) {
		if (CheckSession<List<Offer>>(callback))
		{
			NinjumpDashAPIClient.OfferGetOffers (PlayerProfile.Username, SessionId, DEVICE_TYPE,(response) =>
				{
					CheckAPIResponseGetObjAndCallback<long>(response, Schema.APIResponse.ResultFields.TimeStamp, timeStamp => 
						{
							CheckAPIResponseGetObjAndCallback<List<Offer>, JsonArray>(response, Schema.APIResponse.ResultFields.Offers, array =>
								{
									return Offer.GetOffersFromArray(array, timeStamp);
								},offers => 
								{
									if(offers != null)
									{
										Offers = offers;
									}

									if(callback != null)
									{
										callback(offers);
									}
								});
						});
				});
		}
    }

    /// <summary>
    /// Unlike GetOffers, offers that show a timer get their seen timestamp recorded before the list
    /// is cached.
    /// </summary>
    public static void GetAllOffers(Action<List<Offer>> callback) {
		if (CheckSession<List<Offer>>(callback))
		{
			NinjumpDashAPIClient.OfferGetAllOffers (PlayerProfile.Username, SessionId, DEVICE_TYPE,(response) =>
				{
					CheckAPIResponseGetObjAndCallback<long>(response, Schema.APIResponse.ResultFields.TimeStamp, timeStamp => 
						{
							CheckAPIResponseGetObjAndCallback<List<Offer>, JsonArray>(response, Schema.APIResponse.ResultFields.Offers, array =>
								{
									return Offer.GetOffersFromArray(array, timeStamp);
								},offers => 
								{
									if(offers != null)
									{
                                        foreach(Offer offer in offers)
										{
											if(offer.IsShowTimer)
											{
												offer.SetOfferTimestamp();
											}
										}

										Offers = offers;
									}

									if(callback != null)
									{
										callback(offers);
									}
								});
						});
				});
		}
    }

	/// <summary>
	/// When the fetched offer is the current offer and its window is still open, the callback gets
	/// it and local state is not reset. For example, shown at 10:00 with 2 hours remaining, a fetch
	/// at 11:00 returns early, while one at 12:30 resets it.
	/// </summary>
	public static void GetOfferForHome(Action<TimeLimitedOffer> callback)
	{
        if (CheckSession<TimeLimitedOffer>(callback))
		{
			NinjumpDashAPIClient.OfferGetOfferForHome (PlayerProfile.Username, SessionId, DEVICE_TYPE,(response) =>
				{
					CheckAPIResponseGetObjAndCallback<long>(response, Schema.APIResponse.ResultFields.TimeStamp, timeStamp => 
						{
							CheckAPIResponseGetObjAndCallback<TimeLimitedOffer, JsonObject>(response, Schema.APIResponse.ResultFields.Offer, doc => 
								{
									return new TimeLimitedOffer(doc, timeStamp);
								},offer => 
								{
									if(offer != null)
									{
                                        OfferSeenTimestamp seenOffer = offer.GetOfferTimestamp();
                                        if(TimeLimitedOffer.CurrentOffer != null && offer.Id == TimeLimitedOffer.CurrentOffer.Id && seenOffer != null && DateTime.Now < seenOffer.ShownTimestamp.Add(seenOffer.RemainingTime))
                                        {
                                            if(callback != null)
                                            {
                                                callback(offer);
                                            }
                                            return;
                                        }

										// A new or expired offer is saved and its shown time
										// recorded in Unix seconds. It is reset to not purchased
										// and full popup not shown, then becomes HomeSpecialOffer.
										offer.Save();

										Offer.SetHomeOfferTimestamp(offer.Id, Convert.ToInt32(Util.ToUnixTimestamp(DateTime.Now)));
										TimeLimitedOffer.IsPurchased = false;
										HomeSpecialOffer = offer;
										TimeLimitedOffer.IsFullPopupShown = false;

									}

									if (callback != null)
									{
										callback(offer);
									}
								});
						});
				});
		}    
    }

	/// <summary>
	/// Needs currency value, server timestamp and currency type in the response. The cache changes
	/// only on success, and the callback gets null otherwise.
	/// </summary>
	public static void GetHourlyReward(Action<HourlyReward> callback)
	{
		if (CheckSession<HourlyReward>(callback))
		{
			NinjumpDashAPIClient.HourlyRewardDetails (PlayerProfile.Username, SessionId, (response) =>
				{
					HourlyReward hourlyReward = null;
					if(CheckAPIResponseStatus(response, Schema.APIResponse.ResultFields.CurrencyValue,Schema.APIResponse.ResultFields.ServerTimeStamp, Schema.APIResponse.ResultFields.CurrencyType))
					{
						hourlyReward = new HourlyReward(response.Result);
					}

					if(hourlyReward != null)
					{
						HourlyReward = hourlyReward;
					}

					if(callback != null)
					{
						callback(hourlyReward);
					}
				});
		}
	}

	/// <summary>
	/// A successful claim stores the server timestamp on the Player and drops the HourlyReward
	/// cache, so the next GetHourlyReward fetches fresh data. Returned stats are merged even when
	/// nothing was claimed.
	/// </summary>
	public static void ClaimHourlyReward(Action<bool> callback)
	{
		if (CheckSession<bool>(callback))
		{
			NinjumpDashAPIClient.HourlyRewardClaim (PlayerProfile.Username, SessionId, (response) =>
				{
					bool rewardClaimed = false;
					if(CheckAPIResponseStatus(response, Schema.APIResponse.ResultFields.PlayerStats, Schema.APIResponse.ResultFields.Claimed, Schema.APIResponse.ResultFields.ServerTimeStamp))
					{
						rewardClaimed = (bool)response.Result[Schema.APIResponse.ResultFields.Claimed];

						if (rewardClaimed)
						{
							long serverTimeStamp = long.Parse(response.Result[Schema.APIResponse.ResultFields.ServerTimeStamp].ToString());

							if (Player != null)
							{
								Player.UpdateLastClaimedTimeStamp(serverTimeStamp);
							}

							HourlyReward = null;
						}

						IDictionary<string, object> playerStat = (IDictionary<string, object>)response.Result[Schema.APIResponse.ResultFields.PlayerStats];

						if(playerStat != null && Player != null && Player.PlayerStat != null)
						{
							Player.PlayerStat.UpdatePlayerStats(playerStat);
							UpdatePlayerValues(Player.PlayerStat);
						}
					}

					if(callback != null)
					{
						callback(rewardClaimed);
					}
				});
		}
	}

	/// <summary>
	/// No session gate: sends the stored update number and data version and parses the update list.
	/// The callback gets null on failure.
	/// </summary>
	public static void GetUpdates(Action<List<FileUpdate>> callback)
	{
		NinjumpDashAPIClient.FileUpdateGetUpdates (PlayerProfile.Username, UPDATE_NO, DATA_VERSION, DEVICE_TYPE, (response) =>
			{
                CheckAPIResponseGetObjAndCallback<List<FileUpdate>, JsonArray>(response, Schema.APIResponse.ResultFields.Updates, FileUpdate.GetFileUpdatesFromArray, callback);
			});
	}

	/// <summary>
	/// Received settings go through DeviceSettings.UpdateDeviceSettings, which caches them and
	/// saves them for later launches.
	/// </summary>
	public static void GetDeviceSettings(Action<Dictionary<string, DeviceSetting>> callback)
	{
		if (CheckSession<Dictionary<string, DeviceSetting>>(callback))
		{
			Util.Log("FETCHING DEVICE SETTINGS");
			NinjumpDashAPIClient.DeviceSettingsFetch (PlayerProfile.Username, DEVICE_TYPE, SessionId, (response) =>
				{
					CheckAPIResponseGetObjAndCallback<Dictionary<string, DeviceSetting>, JsonArray>(response, "data", DeviceSetting.GetDeviceSettingsFromJson, (settings) => 
						{
							Util.Log("RECEIVED DEVICE SETTINGS");
							if(settings != null && settings.Count > 0)
							{
								DeviceSettings.UpdateDeviceSettings(settings);
							}

							if(callback != null)
							{
								callback(settings);
							}
						});
				});
		}
	}

	/// <summary>
	/// Builds a Data result from the player level response. The callback gets null on failure.
	/// </summary>
	public static void CheckPlayerLevelDataUpdates(Action<Data> callback)
	{
		if (CheckSession<Data>(callback))
		{
            NinjumpDashAPIClient.DataLevels(PlayerProfile.Username, SessionId, (response) =>
                {
                    CheckAPIResponseGetObjAndCallback<Data, JsonArray>(response, Schema.APIResponse.ResultFields.Data, Data.GetDataFromPlayerLevelResponse, callback);
                });
		}
	}

	/// <summary>
	/// Same shape as the player level check, but parsed with the game element parser.
	/// </summary>
	public static void CheckGameElementsDataUpdates(Action<Data> callback)
	{
		if (CheckSession<Data>(callback))
		{
			NinjumpDashAPIClient.DataGameElements (PlayerProfile.Username, SessionId, (response) =>
				{
					CheckAPIResponseGetObjAndCallback<Data, JsonArray>(response, Schema.APIResponse.ResultFields.Data, Data.GetDataFromGameElementResponse, callback);
				});
		}
	}

	/// <summary>
	/// The response must have the "lc", "cc", "tl" and "cal" fields. Only then is DailyRewards
	/// replaced; otherwise the callback gets null and the previous calendar stays.
	/// </summary>
	public static void GetDailyRewardsCalendar(Action<DailyReward> callback)
	{
		if(CheckSession<DailyReward>(callback))
		{
			NinjumpDashAPIClient.DailyRewardGetCalendar(PlayerProfile.Username, SessionId, NinjumpAPI.DEVICE_TYPE, (response) =>
			{
				DailyReward dailyReward = null;
				if(CheckAPIResponseStatus(response, "lc", "cc", "tl", "cal"))
				{
					dailyReward = new DailyReward(response.Result);
					DailyRewards = dailyReward;
				}

				if(callback != null)
				{
					callback(dailyReward);
				}
			});
		}
	}

    /// <summary>
    /// The response must have "lc" and "data". The result is not cached.
    /// </summary>
    public static void GetDailyRewardD20Details(Action<DailyRewardD20> callback)
	{
		if(CheckSession<DailyRewardD20>(callback))
		{
            NinjumpDashAPIClient.DailyRewardD20Details(PlayerProfile.Username, SessionId, NinjumpAPI.DEVICE_TYPE, (response) =>
			{
                DailyRewardD20 dailyRewardD20 = null;
				if(CheckAPIResponseStatus(response, "lc", "data"))
				{
					dailyRewardD20 = new DailyRewardD20(response.Result);		
				}

				if(callback != null)
				{
					callback(dailyRewardD20);
				}
			});
		}
	}
		
	/// <summary>
	/// Claims without choosing a character.
	/// </summary>
	public static void ClaimDailyRewards(Action<DailyRewardClaimed, string> callback)
	{
		ClaimDailyRewards (null, callback);
	}

	/// <summary>
	/// A successful claim marks today as claimed and advances the last claimed day in the cached
	/// DailyRewards, so GetDailyRewardsCalendar must have filled that cache first. Each returned
	/// reward is then applied as a gift.
	/// </summary>
	public static void ClaimDailyRewards(string selectedCharacterId, Action<DailyRewardClaimed, string> callback)
	{
		if(CheckSession<DailyRewardClaimed, string>(callback))
		{
			NinjumpDashAPIClient.DailyRewardClaim(PlayerProfile.Username, SessionId, NinjumpAPI.DEVICE_TYPE, selectedCharacterId, (response) =>
			{
				DailyRewardClaimed dailyRewardClaimed = null;
				string errMsg = null;
				if(CheckAPIResponseStatus(response, Schema.APIResponse.ResultFields.Rewards))
				{
					var ja = CheckAPIResponseAndGet<JsonArray>(response, Schema.APIResponse.ResultFields.Rewards);
					dailyRewardClaimed = new DailyRewardClaimed(ja);

					DailyRewards.UpdateCanClaimTodayStatus(false);
					DailyRewards.IncrementLastClaimedDayAndTime();
				}
				else
				{
					errMsg = response.Message;
				}

				if(dailyRewardClaimed != null && dailyRewardClaimed.Count > 0)
				{
					foreach(var giftsAccepted in dailyRewardClaimed)
					{
						GameElementManager.AcceptGift(giftsAccepted.GameElementId, giftsAccepted.Quantity);
					}
				}

				if(callback != null)
				{
					callback(dailyRewardClaimed, errMsg);
				}
			});
		}
	}

	/// <summary>
	/// Sends the current UTC time in Unix seconds. A "coin" or "jade" reward, matched ignoring
	/// case, is added to the profile total and written to the cached stat and LocalStorage: 200
	/// coins plus 25 gives 225. Other currencies are only reported.
	/// </summary>
	public static void VideoAdWatched(int racePosition, Action<string, int> callback)
	{
		if(CheckSession<string, int>(callback))
		{
			long unixTime = ((long)(System.DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);
			NinjumpDashAPIClient.VideoAdWatched (PlayerProfile.Username, SessionId, racePosition, unixTime, (response) =>
				{
					string currencyName = string.Empty;
					int amount = 0;
					if (response != null && response.Result != null) 
					{
						if (response.Result.ContainsKey (Schema.APIResponse.ResultFields.CurrencyType)) 
						{
							currencyName = response.Result[Schema.APIResponse.ResultFields.CurrencyType].ToString ();
						}
						if (response.Result.ContainsKey (Schema.APIResponse.ResultFields.AmountValue)) 
						{
							// The amount goes through Int16, so it must fit within -32768 to
							// 32767.
							amount = Convert.ToInt16(response.Result[Schema.APIResponse.ResultFields.AmountValue]);
						}

						if (string.Compare (currencyName, "coin", true) == 0)
						{
							int coins = PlayerProfile.Coins + amount;

							if(Player != null && Player.PlayerStat != null)
							{
								Player.PlayerStat.Coins = coins;
							}

							LocalStorage.Instance.SetInt("coins", coins);
						}
						else if (string.Compare (currencyName, "jade", true) == 0) 
						{
							int jades = PlayerProfile.Jades + amount;

							if(Player != null && Player.PlayerStat != null)
							{
								Player.PlayerStat.Jade = jades;
							}

							LocalStorage.Instance.SetInt("jades", jades);
						}
					}

					if(callback != null)
					{
						callback(currencyName, amount);
					}
				});
		}
	}

    /// <summary>
    /// Sends the action key with a UTC Unix timestamp passed through Util.ROT47Str. The returned
    /// element and quantity are applied as a gift when a Player is cached, even if the fields are
    /// missing, giving an empty id and 0.
    /// </summary>
    public static void RewardAction(string actionKey, Action<string, int> callback) 
	{
		if(CheckSession<string, int>(callback))
		{
			long timestamp = ((long)(System.DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);
            NinjumpDashAPIClient.RewardAction (PlayerProfile.Username, SessionId, actionKey, NinjumpAPI.DEVICE_TYPE, APP_VERSION, Util.ROT47Str(timestamp.ToString()), (response) =>
				{
					string gameElementId = string.Empty;
					int val = 0;

					if (response != null && response.Result != null) 
					{
						if (response.Result.ContainsKey (Schema.APIResponse.ResultFields.GameElementId)) 
						{
							gameElementId = response.Result[Schema.APIResponse.ResultFields.GameElementId].ToString ();
						}
						if (response.Result.ContainsKey ("qty")) 
						{
							val = Convert.ToInt32(response.Result["qty"]);
						}
						if(Player != null)
						{
							GameElementManager.AcceptGift(gameElementId,val);
						}
					}

					if(callback != null)
					{
						callback(gameElementId, val);
					}
				});
		}
    }


	/// <summary>
	/// Sends the three trial requests together without callbacks. Their responses may arrive in any
	/// order.
	/// </summary>
	public static void GetCharacterTrialInfo()
	{
		GetCharacterTrialData(null);
		GetCharacterTrialOffers(null);
		GetCharacterTrialPurchaseOffers(null);
	}

	/// <summary>
	/// Success means the response had the server timestamp and character fields and CharacterTrial
	/// accepted the update.
	/// </summary>
	public static void GetCharacterTrialData(Action<bool> callback)
	{
		if (CheckSession<bool>(callback))
		{
			NinjumpDashAPIClient.CharacterTrialsPlayerData (PlayerProfile.Username, SessionId, (response) =>
			{
				bool success = false;

				if (CheckAPIResponseStatus(response, Schema.APIResponse.ResultFields.ServerTimeStamp, Schema.APIResponse.ResultFields.Character))
				{
					success = CharacterTrial.UpdateCharacterTrialTimes(response.Result);
				}

				if (callback != null)
				{
					callback(success);
				}
			});
		}
	}

	/// <summary>
	/// Same response handling as GetCharacterTrialData, after asking the server to update the trial
	/// for the given character.
	/// </summary>
	public static void UpdateTrialCharacter(string characterId, Action<bool> callback)
	{
		if (CheckSession<bool>(callback))
		{
			NinjumpDashAPIClient.CharacterTrialsUpdate (PlayerProfile.Username, SessionId, characterId, (response) =>
			{
				bool success = false;

				if (CheckAPIResponseStatus(response, Schema.APIResponse.ResultFields.ServerTimeStamp, Schema.APIResponse.ResultFields.Character))
				{
					success = CharacterTrial.UpdateCharacterTrialTimes(response.Result);
				}

				if (callback != null)
				{
					callback(success);
				}
			});
		}
	}

	/// <summary>
	/// Success needs the server timestamp and trial-offer fields, and CharacterTrial must accept
	/// the offers.
	/// </summary>
	public static void GetCharacterTrialOffers(Action<bool> callback)
	{
		if (CheckSession<bool>(callback))
		{
			NinjumpDashAPIClient.CharacterTrialsTrialOffers(PlayerProfile.Username, SessionId, (response) => 
			{
				bool success = false;

				if (CheckAPIResponseStatus(response, Schema.APIResponse.ResultFields.ServerTimeStamp, Schema.APIResponse.ResultFields.CharacterTrialOffers))
				{
					success = CharacterTrial.UpdateCharacterTrialOffers(response.Result);
				}

				if (callback != null)
				{
					callback(success);
				}
			});
		}
	}

	public static void GetCharacterTrialPurchaseOffers(Action<bool> callback)
	{
		if (CheckSession<bool>(callback))
		{
			NinjumpDashAPIClient.CharacterTrialsPurchaseOffers(PlayerProfile.Username, SessionId, (response) => 
			{
				bool success = false;

				// Only the error flag is checked. The offers come from the response's "result"
				// entry, read through the response indexer rather than Result.
				if (CheckAPIResponseStatus(response))
				{
					var resultsLst = response["result"] as JsonArray;
					success = CharacterTrial.UpdateCharacterPurchaseOffers(resultsLst);
				}

				if (callback != null)
				{
					callback(success);
				}
			});
		}
	}
    #endregion
}
