/*
 * Builds the game's server requests. Each method posts to "june/" plus the endpoint name through
 * ApiRequest.Post and returns the Job that ApiRequest.Post hands back. Every method except
 * StatusVersion goes through the private Post helper. That helper puts the app id, app version and
 * device id pairs first, then adds the endpoint's own pairs. The callback is passed through
 * unchanged, so the reply handling lives entirely with the caller.
 */
using System;
using System.Collections.Generic;

namespace June.Api
{
	/// <summary>
	/// REST client of the June game API: one call an endpoint (POST june/&lt;Call&gt;), each answering
	/// its callback with the server's reply. Every call names the app, its version and the device.
	/// </summary>
	public static class ApiClient
	{
		/// <summary>
		/// keysAndValues is one flat list read as alternating key and value, so each key string
		/// must be followed directly by its value. The values can be strings, numbers, arrays or
		/// documents.
		/// </summary>
		private static Job Post(string call, Action<APIResponse> callback, string appId, string appVersion, string deviceId, params object[] keysAndValues)
		{
			// The three identity pairs always lead. For example, PlayerCheckName(..., "bob", 1,
			// cb) yields app_id, appId, app_version, appVersion, device_id, deviceId, device_type,
			// deviceType, device_token, deviceToken, player_id, playerId, name, "bob", suggest, 1.
			List<object> args = new List<object>() { "app_id", appId, "app_version", appVersion, "device_id", deviceId };
			args.AddRange(keysAndValues);
			// The call name becomes the path: "DataSync" is posted to "june/DataSync".
			return ApiRequest.Post("june/" + call, callback, args.ToArray());
		}

		public static Job StatusVersion(Action<APIResponse> callback)
		{
			// Calls ApiRequest.Post directly with no arguments, so this request carries none of
			// the identity pairs the other endpoints send.
			return ApiRequest.Post("june/StatusVersion", callback);
		}

		public static Job PlayerRegister(string appId, string appVersion, string deviceId, string deviceType, string deviceToken, string email, string facebookId, string facebookToken, string[] phoneNumbers, Action<APIResponse> callback)
		{
			// The Facebook values travel under the short keys fb_id and fb_token, and phoneNumbers
			// is sent as a single array value.
			return Post("PlayerRegister", callback, appId, appVersion, deviceId, "device_type", deviceType, "device_token", deviceToken, "email", email,
				"fb_id", facebookId, "fb_token", facebookToken, "phone_numbers", phoneNumbers);
		}

		/// <summary>
		/// Sends the player's whole state: wallet, game data, owned items and equipped items.
		/// </summary>
		public static Job PlayerUpdate(string appId, string appVersion, string deviceId, string deviceType, string deviceToken, string playerId, string email, string facebookId, string facebookToken, string[] phoneNumbers, string playerName, IDictionary<string, object> walletDoc, IDictionary<string, object> gameDataDoc, SimpleJson.JsonArray itemsOwned, IDictionary<string, object> itemsEquipped, Action<APIResponse> callback)
		{
			// The wallet, game data and equipped documents and the owned-items array are passed
			// whole, each nested under its own key.
			return Post("PlayerUpdate", callback, appId, appVersion, deviceId, "device_type", deviceType, "device_token", deviceToken, "player_id", playerId,
				"email", email, "fb_id", facebookId, "fb_token", facebookToken, "phone_numbers", phoneNumbers, "name", playerName,
				"wallet", walletDoc, "game_data", gameDataDoc, "items_owned", itemsOwned, "items_equipped", itemsEquipped);
		}

		public static Job PlayerCheckName(string appId, string appVersion, string deviceId, string deviceType, string deviceToken, string playerId, string name, int suggest, Action<APIResponse> callback)
		{
			// suggest is an int value, not a flag string, and is sent exactly as given.
			return Post("PlayerCheckName", callback, appId, appVersion, deviceId, "device_type", deviceType, "device_token", deviceToken, "player_id", playerId,
				"name", name, "suggest", suggest);
		}

		public static Job PlayerUpdateName(string appId, string appVersion, string deviceId, string deviceType, string deviceToken, string playerId, string name, Action<APIResponse> callback)
		{
			return Post("PlayerUpdateName", callback, appId, appVersion, deviceId, "device_type", deviceType, "device_token", deviceToken, "player_id", playerId, "name", name);
		}

		/// <summary>
		/// Fetches one data set (such as "adconfigsettings"); the reply holds it under its type.
		/// </summary>
		public static Job DataSync(string appId, string appVersion, string deviceId, string deviceType, string playerId, string subType, string type, string language, string jsonVersion, Action<APIResponse> callback)
		{
			// sub_type and type select the data set together with language and json_version; the
			// reply carries the set under its type.
			return Post("DataSync", callback, appId, appVersion, deviceId, "device_type", deviceType, "player_id", playerId, "sub_type", subType,
				"type", type, "language", language, "json_version", jsonVersion);
		}

		public static Job GameSessionGetOpponents(string appId, string appVersion, string deviceId, string deviceType, string playerId, int count, Action<APIResponse> callback)
		{
			return Post("GameSessionGetOpponents", callback, appId, appVersion, deviceId, "device_type", deviceType, "player_id", playerId, "count", count);
		}

		/// <summary>
		/// The four leaderboard calls differ only in the endpoint name. Unlike most other calls
		/// they send no device_type, only player_id, page and per_page after the identity pairs.
		/// </summary>
		public static Job LeaderboardGlobal(string appId, string appVersion, string deviceId, string playerId, int pageNo, int resultsPerPage, Action<APIResponse> callback)
		{
			return Post("LeaderboardGlobal", callback, appId, appVersion, deviceId, "player_id", playerId, "page", pageNo, "per_page", resultsPerPage);
		}

		public static Job LeaderboardDaily(string appId, string appVersion, string deviceId, string playerId, int pageNo, int resultsPerPage, Action<APIResponse> callback)
		{
			return Post("LeaderboardDaily", callback, appId, appVersion, deviceId, "player_id", playerId, "page", pageNo, "per_page", resultsPerPage);
		}

		public static Job LeaderboardWeekly(string appId, string appVersion, string deviceId, string playerId, int pageNo, int resultsPerPage, Action<APIResponse> callback)
		{
			return Post("LeaderboardWeekly", callback, appId, appVersion, deviceId, "player_id", playerId, "page", pageNo, "per_page", resultsPerPage);
		}

		public static Job LeaderboardFriends(string appId, string appVersion, string deviceId, string playerId, int pageNo, int resultsPerPage, Action<APIResponse> callback)
		{
			return Post("LeaderboardFriends", callback, appId, appVersion, deviceId, "player_id", playerId, "page", pageNo, "per_page", resultsPerPage);
		}

		/// <summary>
		/// dataToSync: the race totals a day, keyed yyyyMMdd (Leaderboard.DataToSyncDoc).
		/// </summary>
		public static Job LeaderboardUpdateStats(string appId, string appVersion, string deviceId, string deviceType, string playerId, IDictionary<string, object> dataToSync, Action<APIResponse> callback)
		{
			// data is the day-keyed document passed as one nested value under "data".
			return Post("LeaderboardUpdateStats", callback, appId, appVersion, deviceId, "device_type", deviceType, "player_id", playerId, "data", dataToSync);
		}

		public static Job PurchaseMake(string appId, string appVersion, string deviceId, string deviceType, string playerId, string gameElementId, string productId, string currency, float cost, string receipt, Action<APIResponse> callback)
		{
			// cost is sent as a float next to its currency string, and the store receipt is sent
			// as a plain string under "receipt".
			return Post("PurchaseMake", callback, appId, appVersion, deviceId, "device_type", deviceType, "player_id", playerId, "game_element_id", gameElementId,
				"product_id", productId, "currency", currency, "cost", cost, "receipt", receipt);
		}
	}
}
