using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace June.Api
{
	public class BraleLiaApi
	{
		public const string APPLICATION_ID = "cbr";
		public const string APPLICATION_VERSION = "2.3";
		
		/// <summary>
		/// The device type passed into the API
		/// </summary>
		/// <value>The type of the device.</value>
		public static string DeviceType
		{
			get
			{
				return "android";
			}
		}

		/// <summary>
		/// The publisher to be passed while making API call. 
		/// </summary>
		/// <value>The publisher.</value>
		public static string Publisher
		{
			get
			{
				return "beltarix";
			}
		}

		/// <summary>
		/// The APP_VERSION as float
		/// </summary>
		/// <value>The app version.</value>
		public static float APP_VERSION
		{
			get
			{
				float appv = 0;
				string vstr = BraleLiaApi.APPLICATION_VERSION;
				vstr = Etcetera.GetBundleVersion();
				float.TryParse(vstr, out appv);
				return appv;
			}
		}

		/// <summary>
		/// The device_id passed in the API call. 
		/// </summary>
		/// <value>The device identifier.</value>
		public static string DeviceId
		{
			get
			{
				return SystemInfo.deviceUniqueIdentifier;
			}
		}

		#region Version Check
		/// <summary>
		/// Gets a value indicating whether this <see cref="June.Api.BraleLiaApi"/> is new version available.
		/// </summary>
		/// <value><c>true</c> if is new version available; otherwise, <c>false</c>.</value>
		public static bool IsNewVersionAvailable { get; private set; }
		
		/// <summary>
		/// Raised when a new version of the app is available
		/// </summary>
		public static event Action OnNewVersionAvailable;

		/// <summary>
		/// Raises the new version available event. 
		/// </summary>
		public static void RaiseNewVersionAvailable ()
		{
			// This may happen before the API is initialed, as part of API response
			IsNewVersionAvailable = true;
			if (null != OnNewVersionAvailable)
				OnNewVersionAvailable ();
		}
		#endregion
		
		/// <summary>
		/// The device push token, note this is not the same as 
		/// the PushNotificationManager.ServerToken
		/// </summary>
		/// <value>The device token.</value>
		public static string DeviceToken
		{
			get
			{
				return PushNotificationManager.NotificationIdentifier;
			}
		}

		/// <summary>
		/// Phone number of player
		/// </summary>
		/// <value>The phone number.</value>
		public static string[] PhoneNumbers
		{
			get
			{
#if (UNITY_ANDROID && !UNITY_EDITOR) && !UNITY_XBOXONE && !XBOX
				try
				{
					using (AndroidJavaClass jo_Player = new AndroidJavaClass("com.zenlalio.beltarix.cbrace"))
					{
						Util.Log("[PHONE] Created com.zenlalio.beltarix.cbrace");
						using (AndroidJavaObject jo_Context = jo_Player.Call<AndroidJavaObject>("getContext"))
						{
							Util.Log("[PHONE] Context " + (null != jo_Context));
							using (AndroidJavaObject jo_Telephony = jo_Context.Call<AndroidJavaObject>("getSystemService", "telephony_subscription_service"))
							{
								Util.Log("[PHONE] Telephony " + (null != jo_Telephony));
								if (null != jo_Telephony)
								{
									string PhoneNumber = jo_Telephony.Call<string>("getLine1Number");
									Util.Log("[PHONE] Number " + PhoneNumber);
								}
							}
						}
					}
				}
				catch (Exception e)
				{
					Util.Log("[PHONE-NUMBER] ERROR: " + e.ToString());
				}
#endif
				return (new string[]{});
			}
		}

		/// <summary>
		/// Determines whether this instance is registered. This is determined by check the PlayerId from API
		/// </summary>
		/// <returns><c>true</c> if this instance is registered; otherwise, <c>false</c>.</returns>
		public static bool IsRegistered
		{
			get
			{
				return ! string.IsNullOrEmpty(PlayerProfile.PlayerId);
			}
		}

		/// <summary>
		/// String representation of ApiPlayerDoc
		/// </summary>
		/// <value>The API player string.</value>
		public static string ApiPlayerStr
		{
			get 
			{
				if (LocalStorage.Instance.HasKey("api_player"))
				{
					return LocalStorage.Instance.GetString("api_player");
				}
				else
					return null;
			}
		}

		static IDictionary<string, object> _ApiPlayerDoc;

		/// <summary>
		/// The deserialized player document
		/// </summary>
		/// <value>The API player doc.</value>
		public static IDictionary<string, object> ApiPlayerDoc
		{
			get 
			{
				if (!String.IsNullOrEmpty(ApiPlayerStr))
				{
					return SimpleJson.SimpleJson.DeserializeObject(ApiPlayerStr) as IDictionary<string, object>;
				}
				return null;	
			}
		}

		/// <summary>
		/// Gets the player.
		/// </summary>
		/// <value>The player.</value>
		public static Player Player
		{
			get;
			private set;
		}

		static BraleLiaApi()
		{
			// May be null on first run
			if (null != ApiPlayerDoc)
			{
				Player = new Player(ApiPlayerDoc);
			}
		}

		#region Response Checkers
		/// <summary>
		/// 
		/// Checks the API response
		/// </summary>
		/// <returns><c>true</c>, if API response status was checked, <c>false</c> otherwise.</returns>
		/// <param name="response">Response.</param>
		/// <param name="columnsToCheck">Columns to check.</param>
		private static bool CheckAPIResponseStatus(APIResponse response, params string[] columnsToCheck)
		{
			bool success = false;
			if ((null != response) && ! response.IsError)
			{
				success = true;
				if (null != columnsToCheck)
				{
					if (null != response.Result)
					{
						foreach (string key in columnsToCheck)
						{
							success &= (response.Result.ContainsKey(key));
							if (!success)
								break;
						}
					}
				}
			}
			return success;
		}
		
		/// <summary>
		/// Checks and returns the value from the response key.
		/// </summary>
		/// <returns>The API response and get.</returns>
		/// <param name="response">Response.</param>
		/// <param name="key">Key.</param>
		/// <typeparam name="J">The 1st type parameter.</typeparam>
		private static J CheckAPIResponseAndGet<J>(APIResponse response, string key)
		{
			return CheckAPIResponseAndGet<J>(response, key, default(J));
		}

		private static J CheckAPIResponseAndGet<J>(APIResponse response, string key, J defaultValue)
		{
			J value = defaultValue;
			if (CheckAPIResponseStatus(response, key))
			{
				if (response.Result[key] is J)
					value = (J)response.Result[key];
			}
			return value;
		}

		/// <summary>
		/// Checks and gets the object and callsback
		/// </summary>
		/// <param name="response">Response.</param>
		/// <param name="key">Key.</param>
		/// <param name="callback">Callback.</param>
		/// <typeparam name="J">The 1st type parameter.</typeparam>
		private static void CheckAPIResponseGetObjAndCallback<J>(APIResponse response, string key, Action<J> callback)
		{
			if (null != callback)
			{
				J value = CheckAPIResponseAndGet<J> (response, key);
				callback((J) value);
			}
		}

		private static T CheckAPIResponseAndGet<T, J>(APIResponse response, string key, Func<J, T> objConstructor)
		where T : class
		where J : class
		{
			T obj = default(T);
			J data = CheckAPIResponseAndGet<J>(response, key);
			if (null != data)
			{
				obj = objConstructor (data);
			}
			return obj;
		}

		private static void CheckAPIResponseGetObjAndCallback<T, J>(APIResponse response, string key, Func<J, T> objConstructor, Action<T> callback) 
		where T : class
		where J : class
		{
			if (null != callback)
			{
				T obj = CheckAPIResponseAndGet<T, J>(response, key, objConstructor);
				callback(obj);
			}
		}
		#endregion

		#region Common Checks
		/// <summary>
		/// Checks if the call is allowed. Most API calls need to be a registered call
		/// </summary>
		/// <returns><c>true</c>, if call is allowed, <c>false</c> otherwise.</returns>
		/// <param name="callback">Callback.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		private static bool CanMakeRegisteredCall<T>(Action<T> callback)
		{
			return CanMakeRegisteredCall<T>(callback, default(T));
		}

		private static bool CanMakeRegisteredCall<T>(Action<T> callback, T defaultValue)
		{
			if (BraleLiaApi.IsRegistered)
			{
				return true;
			}
			if (null != callback)
			{
				callback(defaultValue);
			}
			return false;
		}
		
		private static bool CanMakeRegisteredCall<T1, T2>(Action<T1, T2> callback)
		{
			return CanMakeRegisteredCall<T1, T2>(callback, default(T1), default(T2));
		}
		
		private static bool CanMakeRegisteredCall<T1, T2>(Action<T1, T2> callback, T1 defaultValue1, T2 defaultValue2)
		{
			if (BraleLiaApi.IsRegistered)
			{
				return true;
			}
			if (null != callback)
			{
				callback(defaultValue1, defaultValue2);
			}
			return false;
		}

		private static bool CanMakeRegisteredCall<T1, T2, T3>(Action<T1, T2, T3> callback)
		{
			return CanMakeRegisteredCall<T1, T2, T3>(callback, default(T1), default(T2), default(T3));
		}

		private static bool CanMakeRegisteredCall<T1, T2, T3>(Action<T1, T2, T3> callback, T1 defaultValue1, T2 defaultValue2, T3 defaultValue3)
		{
			if (BraleLiaApi.IsRegistered)
			{
				return true;
			}
			if (null != callback)
			{
				callback(defaultValue1, defaultValue2, defaultValue3);
			}
			return false;
		}
		#endregion

		private static bool IsRegistering = false;
		/// <summary>
		/// Registers a player. This call should be made at the samrt loc. Its multicall safe:)
		/// </summary>
		/// <param name="email">Email.</param>
		/// <param name="phoneNumbers">Phone numbers.</param>
		/// <param name="facebookId">Facebook identifier.</param>
		/// <param name="facebookToken">Facebook token.</param>
		/// <param name="callback">Callback.</param>
		public static void PlayerRegister(string email, string[] phoneNumbers, 
		                                  string facebookId, string facebookToken, Action<Player> callback)
		{
			if (BraleLiaApi.IsRegistered)
			{
				// No need to make the call. The callback is the most important thing here
				if (null != callback)
					callback (null);
				return;
			}
			if (IsRegistering)
			{
				return;
			}
			IsRegistering = true;
			ApiClient.PlayerRegister(BraleLiaApi.APPLICATION_ID, 
			                         BraleLiaApi.APPLICATION_VERSION, 
			                         BraleLiaApi.DeviceId, 
			                         BraleLiaApi.DeviceType, 
			                         BraleLiaApi.DeviceToken, 
			                         email, 
			                         facebookId, 
			                         facebookToken, 
			                         phoneNumbers,
			                         new Action<APIResponse>( response => 
			            {
				Util.Log("[June.Api] [PlayerRegister] Response " + (null != response ? response.ToString() : "null"));
				Player player = null;
				if ((null != response) && (null != response.Result) && 
				    (response.Result.ContainsKey("player")) && 
				    (response.Result["player"] is IDictionary<string, object>))
                {
                    IDictionary<string, object> player_doc = response.Result["player"] as IDictionary<string, object>;
					if (null != player_doc)
					{
						player = new Player(player_doc);
						// This is a must
						if (null != player && ! String.IsNullOrEmpty(player.PlayerId))
						{
							Util.Log("[June.API] Registered Player Id: " + player.PlayerId);
							string oldUsr = PlayerProfile.Username;

							// Update Core Player Profile
							PlayerProfile.PlayerId = player.PlayerId;
							BraleLiaApi.Player = player;
							PlayerProfile.PlayerName = player.PlayerName;
							PlayerProfile.FullName = player.FullName;
                            
                            LocalStorage.Instance.SetString("api_player", SimpleJson.SimpleJson.SerializeObject(player.GetRaw()));
                            LocalStorage.Instance.Save();

							//Updating Player Information foe Ingame GUI for Multiplayer/Vs Mode
							if (null != GameManager.Instance && 
							    String.Compare(oldUsr, PlayerProfile.Username, true) != 0)
							{
								if (null != GameManager.Instance.m_GameStats && GameManager.Instance.m_GameStats.ContainsKey(oldUsr))
								{
									GameStats gs = GameManager.Instance.m_GameStats[oldUsr];
									GameManager.Instance.m_GameStats.Remove(oldUsr);
									GameManager.Instance.m_GameStats.Add(PlayerProfile.Username, gs);
								}
								if ((null != GameManager.Instance.m_IngameHumanPlayer))
								{
									GameManager.Instance.m_IngameHumanPlayer.m_PlayerInfo.m_sPlayerName = PlayerProfile.PlayerName;
									GameManager.Instance.m_IngameHumanPlayer.m_PlayerInfo.m_sUserName = PlayerProfile.Username;
								}
							}
							
							// Sync other data like adconfig, shopconfig, languages, etc...
							SyncData( (bool ss) => 
							{
								Util.Log("[June.API] Register Callback Sync Status : " + ss);
							});
						}
					}
                }
				IsRegistering = false;
				// Finally call the callback
				if (null != callback)
				{
					callback(player);
				}
			}));
		}

		/// <summary>
		/// Updates the player.
		/// </summary>
		/// <param name="callback">Callback.</param>
		public static void PlayerUpdate(Action<bool> callback)
		{
			if (BraleLiaApi.IsRegistered && null != Player && null != Player.Wallet)
			{
				Player.PlayerName = PlayerProfile.PlayerName;
				Player.Wallet.Coins = PlayerProfile.Coins;
				SimpleJson.JsonArray ItemsOwned = new SimpleJson.JsonArray();
				if (null != PlayerProfile.UnlockedItems)
				{
					foreach (string itemId in PlayerProfile.UnlockedItems)
					{
					    GameElement item = GameElementManager.GetGameElementById(itemId);
					    string type = string.Empty;
					    if (null != item)
					        type = item.Type;
                        ItemsOwned.Add(ItemOwned.GetItemOwnedDoc(itemId, type, -1));
					}
				}
				Player.ItemsOwned.UpdateRaw(ItemsOwned);
				Player.GameData.TotalRaces = PlayerProfile.RacesTotal;
				Player.GameData.TotalWins = PlayerProfile.RacesWon;
				Player.GameData.Group = PlayerProfile.GroupId;
				Player.GameData.TotalHits = PlayerProfile.HitsTotal;
				Player.GameData.TotalDeaths = PlayerProfile.DeathsTotal;
				Player.GameData.TotalTrophies = PlayerProfile.Trophies;
				Player.GameData.TotalXP = PlayerProfile.XP;
				Player.GameData.Referer = Etcetera.GetInstallAttributionParams()["pid"];
                Player.GameData.VideosStarted = PlayerProfile.VideoStarted;
                Player.GameData.VideosCompleted = PlayerProfile.VideoCompleted;
                Player.GameData.ZaprStarted = PlayerProfile.ZaprStarted;
                Player.GameData.ZaprCompleted = PlayerProfile.ZaprCompleted;
                Player.GameData.IronSourceStarted = PlayerProfile.IronSourceStarted;
                Player.GameData.IronSourceCompleted = PlayerProfile.IronSourceCompleted;
                Player.GameData.AppnextStarted = PlayerProfile.AppNextStarted;
                Player.GameData.AppnextCompleted = PlayerProfile.AppNextCompleted;
                Player.GameData.UnityStarted = PlayerProfile.UnityStarted;
                Player.GameData.UnityCompleted = PlayerProfile.UnityCompleted;
                Player.GameData.VungleStarted = PlayerProfile.VungleStarted;
                Player.GameData.VungleCompleted = PlayerProfile.VungleCompleted;
                Player.Equipped.Character = PlayerProfile.CurrentCharacterId;
                Player.Equipped.Weapon = PlayerProfile.CurrentCharacterWeapon.Id;
				ApiClient.PlayerUpdate(BraleLiaApi.APPLICATION_ID, 
				                       BraleLiaApi.APPLICATION_VERSION,
				                       BraleLiaApi.DeviceId,
				                       BraleLiaApi.DeviceType,
				                       BraleLiaApi.DeviceToken,
				                       PlayerProfile.PlayerId,
				                       Player.Email,
				                       FacebookSDK.Instance.UserId,
				                       FacebookSDK.Instance.AccessToken,
				                       new string[]{},
				                       PlayerProfile.PlayerName,
				                       Player.WalletDoc,
				                       Player.GameDataDoc,
				                       Player.ItemsOwned.GetRaw(),
				                       Player.ItemsEquipped,
				                       new Action<APIResponse>(response =>
				{
					CheckAPIResponseGetObjAndCallback<bool>(response, "updated", (bool status) =>
					{
						if (status)
						{
							if (response.Result.ContainsKey("player"))
							{
								string plStr = response.Result["player"] as string;
								if (!string.IsNullOrEmpty(plStr))
								{
									IDictionary<string, object> player_doc = SimpleJson.SimpleJson.DeserializeObject(plStr) as IDictionary<string, object>;
									if (null != player_doc)
									{
										BraleLiaApi.Player = new Player(player_doc);
										_ApiPlayerDoc = null;
										PlayerProfile.PlayerName = BraleLiaApi.Player.PlayerName;
										PlayerProfile.FullName = BraleLiaApi.Player.FullName;
										LocalStorage.Instance.SetString("api_player", plStr);
									}
								}
							}
						}
						if (null != callback)
							callback(status);
					});
				}));
			}
		}
		
		private static int syncProcessedCount = 0;
		private static bool isSyncing = false;
		private static System.Collections.IEnumerator SyncGameData(Action<bool> callback)
		{
			Dictionary<string, string> syncDict = new Dictionary<string, string>()
			{
				{"adconfigsettings", "1.03"}
			};
			Job JSyncGameData = null;
			bool SyncStatus = true;
			Interlocked.Exchange(ref syncProcessedCount, 0);
			System.Action<bool> SyncProcessedCallback = (bool status) =>
			{
				SyncStatus = status;
				Interlocked.Increment(ref syncProcessedCount);
			};
			int idx = 0;
			foreach (KeyValuePair<string, string> kvp in syncDict)
			{
				if (SyncStatus)
				{
					Util.Log("[BraleLiaRushApi] Starting Sync " + kvp.Key);
					JSyncGameData = BraleLiaApi.DataSync(kvp.Key, kvp.Value, SyncProcessedCallback);
					while(syncProcessedCount != (idx + 1))
					{
						yield return null;
					}
					Util.Log("[BraleLiaRushApi] Completed Sync " + kvp.Key + " status: " + SyncStatus);
					++idx;
				}
			}
			// Check if the SyncProcessed == Array count
			// proceed with the callback
			if (null != callback)
			{
				Util.Log("[BraleLiaRushApi] Completed Sync. CALLING FINAL CALLBACK SyncProcessedCallback =  " + syncProcessedCount);
				callback(SyncStatus);
			}
		}

		public static Job DataSync(string type, string jsonVersion, Action<bool> callback)
		{
			return ApiClient.DataSync(BraleLiaApi.APPLICATION_ID, 
			                             BraleLiaApi.APPLICATION_VERSION, 
			                             BraleLiaApi.DeviceId, 
			                             BraleLiaApi.DeviceType, 
			                             PlayerProfile.PlayerId, 
			                             "", 
			                             type, 
			                             "en-us", 
			                             jsonVersion, 
			                             new Action<APIResponse>( response => 
			{
				// We got a response from the server. Inform the registered callback
				bool success = false;
				if (CheckAPIResponseStatus(response, type))
				{
					success = true;
					Util.Log("[BraleLiaApi] DataSync " + type + " Recevied Data");
					
					string jsonResult = SimpleJson.SimpleJson.SerializeObject(response.Result);
					if (!Directory.Exists(Application.persistentDataPath + "/jsons")) {
						Directory.CreateDirectory (Application.persistentDataPath + "/jsons");
					}
					string file_path = GetFilePath("jsons/" + type);
					Util.Log("[BraleLiaApi] DataSync " + type + " Writing File:" + file_path);
					File.WriteAllText(file_path, jsonResult);
				}
				if (null != callback)
				{
					callback(success);
				}
				
				Util.Log("[BraleLiaApi] DataSync " + type + " SyncProcessedCallback =  " + syncProcessedCount);
			}));
		}
		
		static string GetFilePath(string type) {
			return Path.Combine (Application.persistentDataPath, type);
		}

		#region Player Name Management
		/// <summary>
		/// Checks the name availability.
		/// </summary>
		/// <param name="newName">New name.</param>
		/// <param name="callback">Callback.</param>
		public static void PlayerCheckName(string newName, Action<bool, string, string> callback)
		{
			if (BraleLiaApi.CanMakeRegisteredCall<bool, string, string>(callback))
			{
				ApiClient.PlayerCheckName(BraleLiaApi.APPLICATION_ID,
				                          BraleLiaApi.APPLICATION_VERSION,
				                          BraleLiaApi.DeviceId,
				                          BraleLiaApi.DeviceType,
				                          BraleLiaApi.DeviceToken,
				                          PlayerProfile.PlayerId,
				                          newName,
				                          1,
				                          new Action<APIResponse>( (response) =>
				{
					bool available = CheckAPIResponseAndGet<bool>(response, "available");
                    bool banned = CheckAPIResponseAndGet<bool>(response, "banned");
					if (!banned)
					{
						int discrim = 0;
						if ((null != response) && (response.Result.ContainsKey("nms")))
						{
							discrim = Convert.ToInt32(response.Result["nms"]);
						}
						newName = string.Format("{0}#{1}", newName, discrim);
					}

					string Message = response.Message;

					if (null != callback)
					{
						callback(available, newName, Message);
					}
				}));
			}
		}
		
		/// <summary>
		/// Updates the name of the player.
		/// </summary>
		/// <param name="newName">New name.</param>
		/// <param name="callback">Callback.</param>
		public static void PlayerUpdateName(string newName, Action<bool, string> callback)
		{
			if (BraleLiaApi.CanMakeRegisteredCall<bool, string>(callback))
			{
				ApiClient.PlayerUpdateName(BraleLiaApi.APPLICATION_ID,
				                           BraleLiaApi.APPLICATION_VERSION,
				                           BraleLiaApi.DeviceId,
				                           BraleLiaApi.DeviceType,
				                           BraleLiaApi.DeviceToken,
				                           PlayerProfile.PlayerId,
				                           newName,
				                           new Action<APIResponse>( (response) =>
				{
					bool updated = CheckAPIResponseAndGet<bool>(response, "updated");
					if (updated)
					{
						PlayerProfile.PlayerName = newName;
						Player _player = new Player(response.Result["player"] as IDictionary<string, object>);
						PlayerProfile.FullName = _player.FullName;
					}

					string Message = response.Message;

					if (null != callback)
					{
						callback(updated, Message);
					}
				}));
			}
		}
		#endregion

		#region Version Check
		/// <summary>
		/// Exchange versions with Server
		/// </summary>
		public static void VersionCheck()
		{
			ApiClient.StatusVersion (new Action<APIResponse> ((APIResponse response) => 
			{
				if (CheckAPIResponseStatus(response, "vr"))
				{
					Util.Log("[VERSION CHECK] " + response.Result["vr"].ToString());
					float appv = APP_VERSION;
					float serververs = appv;
					if ( float.TryParse(response.Result["vr"].ToString(), out serververs) )
					{
						if (serververs > appv)
						{
							Debug.Log("GetBundleVersion : " + APP_VERSION + " serverversion : " + serververs);
							BraleLiaApi.RaiseNewVersionAvailable ();
						}
					}
				}
			}));
		}
		#endregion

		#region Leaderboard
		/// <summary>
		/// Leaderboard for all time
		/// </summary>
		/// <param name="pageNo">Page no.</param>
		/// <param name="resultsPerPage">Results per page.</param>
		/// <param name="callback">Callback.</param>
		public static void LeaderboardAllTime (int pageNo, int resultsPerPage, Action<Leaderboard> callback)
		{
			ApiClient.LeaderboardGlobal (BraleLiaApi.APPLICATION_ID, 
                                         BraleLiaApi.APPLICATION_VERSION,
			                             BraleLiaApi.DeviceId,
			                             PlayerProfile.PlayerId,
			                             pageNo,
			                             resultsPerPage,
			                             new Action<APIResponse> ((APIResponse response) => 
			{
				Leaderboard leaderboard = null;
				if (CheckAPIResponseStatus(response, "lb"))
				{
					leaderboard = new Leaderboard(response.Result);
				}
				if (null != callback)
				{
					callback(leaderboard);
				}
			}));  
		}
		
		/// <summary>
		/// Leaderboard for daily
		/// </summary>
		/// <param name="pageNo">Page no.</param>
		/// <param name="resultsPerPage">Results per page.</param>
		/// <param name="callback">Callback.</param>
		public static void LeaderboardDaily (int pageNo, int resultsPerPage, Action<Leaderboard> callback)
		{
			ApiClient.LeaderboardDaily (BraleLiaApi.APPLICATION_ID, 
                                        BraleLiaApi.APPLICATION_VERSION,
			                            BraleLiaApi.DeviceId,
			                            PlayerProfile.PlayerId,
			                            pageNo,
			                            resultsPerPage,
			                            new Action<APIResponse> ((APIResponse response) => 
			{
				Leaderboard leaderboard = null;
				if (CheckAPIResponseStatus(response, "lb"))
				{
					leaderboard = new Leaderboard(response.Result);
				}
				if (null != callback)
				{
					callback(leaderboard);
				}
			}));  
		}
		
		/// <summary>
		/// Leaderboard Weekly
		/// </summary>
		/// <param name="pageNo">Page no.</param>
		/// <param name="resultsPerPage">Results per page.</param>
		/// <param name="callback">Callback.</param>
		public static void LeaderboardWeekly (int pageNo, int resultsPerPage, Action<Leaderboard> callback)
		{
			ApiClient.LeaderboardWeekly (BraleLiaApi.APPLICATION_ID, 
                                         BraleLiaApi.APPLICATION_VERSION,
			                             BraleLiaApi.DeviceId,
			                             PlayerProfile.PlayerId,
			                             pageNo,
			                             resultsPerPage,
			                             new Action<APIResponse> ((APIResponse response) => 
			{
				Leaderboard leaderboard = null;
				if (CheckAPIResponseStatus(response, "lb"))
				{
					leaderboard = new Leaderboard(response.Result);
				}
				if (null != callback)
				{
					callback(leaderboard);
				}
			}));  
		}
		
		/// <summary>
		/// Leaderboard for friends
		/// </summary>
		/// <param name="pageNo">Page no.</param>
		/// <param name="resultsPerPage">Results per page.</param>
		/// <param name="callback">Callback.</param>
		public static void LeaderboardFriends (int pageNo, int resultsPerPage, Action<Leaderboard> callback)
		{
			ApiClient.LeaderboardFriends (BraleLiaApi.APPLICATION_ID, 
			                              BraleLiaApi.APPLICATION_VERSION,
			                              BraleLiaApi.DeviceId,
			                              PlayerProfile.PlayerId,
			                              pageNo,
			                              resultsPerPage,
			                              new Action<APIResponse> ((APIResponse response) => 
			{
				Leaderboard leaderboard = null;
				if (CheckAPIResponseStatus(response, "lb"))
				{
					leaderboard = new Leaderboard(response.Result);
				}
				if (null != callback)
				{
					callback(leaderboard);
				}
			}));  
		}

		/// <summary>
		/// Updates the player stats for leaderboard. This should be called after the user completes a practice/Multiplayer/Versus Battle
		/// Internally this uses Leaderboard::DataToSyncDoc
		/// </summary>
		/// <param name="callback">Callback.</param>
		public static void LeaderboardUpdateStats(Action<bool> callback)
		{
			LeaderboardUpdateStats(Leaderboard.DataToSyncDoc, callback);
		}

		/// <summary>
		/// Updates the player stats for leaderboard. This should be called after the user completes a practice/Multiplayer/Versus Battle
		/// You need to set the dataToSync Doc object. This is done by the game
		/// </summary>
		/// <param name="dataToSync">Data to sync.</param>
		/// <param name="callback">Callback.</param>
		public static void LeaderboardUpdateStats(IDictionary<string, object> dataToSync, Action<bool> callback)
		{
			if (CanMakeRegisteredCall(callback) && (null != Leaderboard.DataToSyncDoc) && (Leaderboard.DataToSyncDoc.Count > 0))
			{
				ApiClient.LeaderboardUpdateStats(BraleLiaApi.APPLICATION_ID,
				                                 BraleLiaApi.APPLICATION_VERSION,
				                                 BraleLiaApi.DeviceId,
				                                 BraleLiaApi.DeviceType,
				                                 PlayerProfile.PlayerId,
				                                 dataToSync,
				                                 new Action<APIResponse>( (APIResponse response) => 
				{
					bool updated = CheckAPIResponseAndGet<bool>(response, "updated");
					if (updated)
					{
						Leaderboard.MarkDataAsSynced();
					}
					if (null != callback)
					{
						callback(updated);
					}
				}));
			}
		}
		#endregion

		/// <summary>
		/// Sync/Update Player Status/Inventory/Leaderboard/Settings
		/// </summary>
		/// <param name="callback">Callback.</param>
		public static void SyncData(Action<bool> callback = null)
		{
            System.Action<bool> syncCallback = (bool status) => 
            {
                isSyncing = false;

                if (null != callback)
                    callback(status);
            };

            if (isSyncing)
            {
                UnityEngine.Debug.Log("[API] Sync -> Already Syncing");
            }
            isSyncing = true;

			if (! BraleLiaApi.IsRegistered)
			{
                try {
					Util.Log("[Sync] Registering User");
                    BraleLiaApi.PlayerRegister(string.Empty, 
                        new string[]{},
                        FacebookSDK.Instance.UserId,
                        FacebookSDK.Instance.AccessToken,
                        (Player player) =>
					                              {
                            Util.Log("[Sync] Register Response Player: " + (null != player));
                            if (null != player)
                            {
                                MessageBroker.Publish("//app/player_registered");
                                Job.Create(SyncGameData(syncCallback));
                            }
                            else
                            {
                                syncCallback(false);
                            }
					});
				}catch(Exception ex)
				{
					Util.Log(ex);
				}
			}
			else
			{
				try{
					Util.Log("[Sync] Updating Player");
					BraleLiaApi.PlayerUpdate((bool status) =>
					              {
						Util.Log("[Sync] Updaing Player Response " + status);
                        Job.Create(SyncGameData(syncCallback));
					});
					
					BraleLiaApi.VersionCheck();
				}catch(Exception ex)
				{
					Util.Log(ex);
				}
				
				try{
					Util.Log("[Sync] Leaderboard Stats");
					BraleLiaApi.LeaderboardUpdateStats( (bool status) =>
					                      {
						Util.Log("[Sync] Leaderboard Stats Response " + status);
					});
				}
				catch(Exception ex)
				{
					Util.Log(ex);
				}
			}
		}

        /// <summary>
        /// Purchase call to the API
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="gameElementId"></param>
        /// <param name="currency"></param>
        /// <param name="cost"></param>
        /// <param name="receipt"></param>
        /// <param name="callback"></param>
		public static void Purchase(string productId, string gameElementId, string currency, float cost, string receipt, Action<bool, string> callback)
		{
			if (BraleLiaApi.IsRegistered)
			{
				ApiClient.PurchaseMake(BraleLiaApi.APPLICATION_ID,
				                       BraleLiaApi.APPLICATION_VERSION,
				                       BraleLiaApi.DeviceId,
				                       BraleLiaApi.DeviceType,
				                       PlayerProfile.PlayerId,
				                       gameElementId,
				                       productId,
				                       currency,
                                       cost,
                                       receipt,
				                       new Action<APIResponse>( (response) =>
				{
					bool success = false;
					string Message = response.Message;
					if (CheckAPIResponseStatus(response, "success"))
					{
                        success = (bool)response.Result["success"];
					}
					if (null != callback)
					{
						callback(success, Message);
					}
				})
                );
			}
		}
		
        /// <summary>
        /// Fetches the opponents.
        /// </summary>
        /// <param name="callback">Callback.</param>
		public static void FetchOpponents(System.Action<IDictionary<string, object>> callback)
		{
			ApiClient.GameSessionGetOpponents(BraleLiaApi.APPLICATION_ID, 
			                                  BraleLiaApi.APPLICATION_VERSION, 
			                                  BraleLiaApi.DeviceId, 
			                                  BraleLiaApi.DeviceType,
			                                  PlayerProfile.PlayerId, 
			                                  15, 
			                                  new System.Action<APIResponse>(response => 
           {
				IDictionary<string, object> opponents = null;
				if (BraleLiaApi.CheckAPIResponseStatus (response, "opponents")) 
				{
					opponents = response.Result;
				}
				if (null != callback) {
					callback (opponents);
				}
			}));
		}
	}
}
