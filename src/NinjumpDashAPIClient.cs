/*
 * Each public method maps one game-server call onto the private Post helper by passing the call
 * name, the caller's callback and a flat list of request fields. Post adds the "dash/" prefix and
 * hands everything to ApiRequest.Post, whose Job is returned to the caller. The class keeps no
 * fields and no state between calls, so calls are independent and may be made in any order the
 * game needs. Calls tied to a signed-in player usually send the username together with a session
 * id under "session". Device-bound calls add "device_id" and "device_type".
 */
using System;
using System.Collections.Generic;

/// <summary>
/// REST client of the Ninjump game server: one call an endpoint (POST dash/&lt;Call&gt;), each
/// answering its callback with the server's reply.
/// </summary>
public static class NinjumpDashAPIClient
{
	/// <summary>
	/// Every caller lists keysAndValues as alternating field name and value, for example
	/// "username", username, "session", sessionId. A new call should keep that same name-then-value
	/// pattern so each value follows its own key.
	/// </summary>
	private static Job Post(string call, Action<APIResponse> callback, params object[] keysAndValues)
	{
		// The endpoint is "dash/" plus the call name, so StatusPing posts to "dash/StatusPing".
		// The Job from ApiRequest.Post is passed back unchanged.
		return ApiRequest.Post("dash/" + call, callback, keysAndValues);
	}

	#region Status and session
	/// <summary>
	/// StatusPing and StatusVersion send no fields, so keysAndValues reaches Post as an empty
	/// array.
	/// </summary>
	public static Job StatusPing(Action<APIResponse> callback) { return Post("StatusPing", callback); }

	public static Job StatusVersion(Action<APIResponse> callback) { return Post("StatusVersion", callback); }

	/// <summary>
	/// No session field is sent here, only the username and the device pair. The parameter order is
	/// deviceId then deviceType, which differs from PlayerRegister, so callers must follow each
	/// signature.
	/// </summary>
	public static Job SessionCreate(string username, string deviceId, string deviceType, Action<APIResponse> callback)
	{
		return Post("SessionCreate", callback, "username", username, "device_id", deviceId, "device_type", deviceType);
	}

	/// <summary>
	/// The session id goes under "session", the same key every session-bound call below uses.
	/// </summary>
	public static Job SessionCheck(string username, string sessionId, Action<APIResponse> callback)
	{
		return Post("SessionCheck", callback, "username", username, "session", sessionId);
	}

	/// <summary>
	/// Only the username is sent; no session id is needed to end the session.
	/// </summary>
	public static Job SessionKill(string username, Action<APIResponse> callback) { return Post("SessionKill", callback, "username", username); }
	#endregion

	#region Player
	/// <summary>
	/// Both username checks send the username alone, with no session.
	/// </summary>
	public static Job PlayerCheckLogins(string username, Action<APIResponse> callback) { return Post("PlayerCheckLogins", callback, "username", username); }

	public static Job PlayerCheckForUsername(string username, Action<APIResponse> callback) { return Post("PlayerCheckForUsername", callback, "username", username); }

	/// <summary>
	/// The same three fields as SessionCreate, sent to a different endpoint.
	/// </summary>
	public static Job PlayerCheckForUsernameAndDevice(string username, string deviceId, string deviceType, Action<APIResponse> callback)
	{
		return Post("PlayerCheckForUsernameAndDevice", callback, "username", username, "device_id", deviceId, "device_type", deviceType);
	}

	/// <summary>
	/// The password is put in the request fields exactly as given; this method does not transform
	/// it.
	/// </summary>
	public static Job PlayerVerifyCredentials(string username, string password, string deviceId, string deviceType, Action<APIResponse> callback)
	{
		return Post("PlayerVerifyCredentials", callback, "username", username, "password", password, "device_id", deviceId, "device_type", deviceType);
	}

	public static Job PlayerForgotPassword(string username, Action<APIResponse> callback) { return Post("PlayerForgotPassword", callback, "username", username); }

	/// <summary>
	/// Positions, XP and the race total are sent as ints under "race1_pos", "race1_xp",
	/// "race2_pos", "race2_xp" and "races". Here deviceType comes before deviceId in the parameter
	/// list.
	/// </summary>
	public static Job PlayerRegister(string username, string name, string deviceType, string deviceId, int race1Position, int race1XP, int race2Position, int race2XP, int racesTotal, Action<APIResponse> callback)
	{
		return Post("PlayerRegister", callback, "username", username, "name", name, "device_type", deviceType, "device_id", deviceId,
			"race1_pos", race1Position, "race1_xp", race1XP, "race2_pos", race2Position, "race2_xp", race2XP, "races", racesTotal);
	}

	/// <summary>
	/// Fetches the player record for a username and session; the reply arrives through the
	/// callback.
	/// </summary>
	public static Job PlayerGetPlayer(string username, string sessionId, Action<APIResponse> callback)
	{
		return Post("PlayerGetPlayer", callback, "username", username, "session", sessionId);
	}

	/// <summary>
	/// The email and the password travel together with the session id in one request.
	/// </summary>
	public static Job PlayerUpdatePassword(string username, string email, string password, string sessionId, Action<APIResponse> callback)
	{
		return Post("PlayerUpdatePassword", callback, "username", username, "email", email, "password", password, "session", sessionId);
	}

	/// <summary>
	/// giveReward is sent as a bool under "reward", next to the Facebook id and token under "fb_id"
	/// and "fb_token".
	/// </summary>
	public static Job PlayerUpdateFacebook(string username, string facebookId, string facebookToken, string sessionId, string deviceId, string deviceType, bool giveReward, Action<APIResponse> callback)
	{
		return Post("PlayerUpdateFacebook", callback, "username", username, "fb_id", facebookId, "fb_token", facebookToken, "session", sessionId,
			"device_id", deviceId, "device_type", deviceType, "reward", giveReward);
	}

	/// <summary>
	/// The parameter order is deviceType, deviceId, token, sessionId, timeZone. The time zone is
	/// sent as the caller's string under "time_zone".
	/// </summary>
	public static Job PlayerUpdatePushToken(string username, string deviceType, string deviceId, string token, string sessionId, string timeZone, Action<APIResponse> callback)
	{
		return Post("PlayerUpdatePushToken", callback, "username", username, "device_type", deviceType, "device_id", deviceId, "token", token,
			"session", sessionId, "time_zone", timeZone);
	}

	/// <summary>
	/// The character and colour ids go under "character" and "colour"; RequestAddFriendRequest uses
	/// the same two keys.
	/// </summary>
	public static Job PlayerUpdateCostume(string username, string characterId, string colourId, string sessionId, Action<APIResponse> callback)
	{
		return Post("PlayerUpdateCostume", callback, "username", username, "character", characterId, "colour", colourId, "session", sessionId);
	}

	/// <summary>
	/// The chosen taunt id is sent under "taunt".
	/// </summary>
	public static Job PlayerUpdateTaunt(string username, string tauntId, string sessionId, Action<APIResponse> callback)
	{
		return Post("PlayerUpdateTaunt", callback, "username", username, "taunt", tauntId, "session", sessionId);
	}

	/// <summary>
	/// The four lookups below all send a single "id" field with no username or session. Only the
	/// call name tells them apart, so the endpoint decides which kind of id it is.
	/// </summary>
	public static Job PlayerGetPlayerByFacebookId(string facebookId, Action<APIResponse> callback) { return Post("PlayerGetPlayerByFacebookId", callback, "id", facebookId); }

	public static Job PlayerGetPlayerByGameCenterId(string gameCenterId, Action<APIResponse> callback) { return Post("PlayerGetPlayerByGameCenterId", callback, "id", gameCenterId); }

	public static Job PlayerGetPlayerByGooglePlayId(string googlePlayId, Action<APIResponse> callback) { return Post("PlayerGetPlayerByGooglePlayId", callback, "id", googlePlayId); }

	public static Job PlayerGetPlayerByGameCircleUserId(string gameCircleId, Action<APIResponse> callback) { return Post("PlayerGetPlayerByGameCircleUserId", callback, "id", gameCircleId); }

	/// <summary>
	/// The Game Center, Google Play and GameCircle update calls share one field layout: username,
	/// session, id, alias and the device pair.
	/// </summary>
	public static Job PlayerUpdateGameCenterId(string username, string sessionId, string id, string alias, string deviceId, string deviceType, Action<APIResponse> callback)
	{
		return Post("PlayerUpdateGameCenterId", callback, "username", username, "session", sessionId, "id", id, "alias", alias, "device_id", deviceId, "device_type", deviceType);
	}

	public static Job PlayerUpdateGooglePlayId(string username, string sessionId, string id, string alias, string deviceId, string deviceType, Action<APIResponse> callback)
	{
		return Post("PlayerUpdateGooglePlayId", callback, "username", username, "session", sessionId, "id", id, "alias", alias, "device_id", deviceId, "device_type", deviceType);
	}

	public static Job PlayerUpdateGameCircleId(string username, string sessionId, string id, string alias, string deviceId, string deviceType, Action<APIResponse> callback)
	{
		return Post("PlayerUpdateGameCircleId", callback, "username", username, "session", sessionId, "id", id, "alias", alias, "device_id", deviceId, "device_type", deviceType);
	}

	/// <summary>
	/// Sends only device fields, because the player has no username yet.
	/// </summary>
	public static Job PlayerGetRandomUsername(string deviceType, string deviceId, Action<APIResponse> callback)
	{
		return Post("PlayerGetRandomUsername", callback, "device_type", deviceType, "device_id", deviceId);
	}
	#endregion

	#region Leaderboards, friends and requests
	/// <summary>
	/// page and perPage are sent as ints under "page" and "per_page"; LeaderboardFriends uses the
	/// same paging fields.
	/// </summary>
	public static Job LeaderboardGlobal(string username, string sessionId, int page, int perPage, Action<APIResponse> callback)
	{
		return Post("LeaderboardGlobal", callback, "username", username, "session", sessionId, "page", page, "per_page", perPage);
	}

	public static Job LeaderboardFriends(string username, string sessionId, int page, int perPage, Action<APIResponse> callback)
	{
		return Post("LeaderboardFriends", callback, "username", username, "session", sessionId, "page", page, "per_page", perPage);
	}

	/// <summary>
	/// The sender's display name and costume travel with the request, along with the receiver's
	/// username and the caller's request id.
	/// </summary>
	public static Job RequestAddFriendRequest(string username, string playerName, string characterId, string colourId, string receiverUsername, string sessionId, string requestId, Action<APIResponse> callback)
	{
		return Post("RequestAddFriendRequest", callback, "username", username, "player_name", playerName, "character", characterId, "colour", colourId,
			"receiver", receiverUsername, "session", sessionId, "request_id", requestId);
	}

	/// <summary>
	/// Friend, race and all-pending request lists each need only the username and the session.
	/// </summary>
	public static Job RequestFriendRequests(string username, string sessionId, Action<APIResponse> callback) { return Post("RequestFriendRequests", callback, "username", username, "session", sessionId); }

	public static Job RequestRaceRequests(string username, string sessionId, Action<APIResponse> callback) { return Post("RequestRaceRequests", callback, "username", username, "session", sessionId); }

	public static Job RequestAllPendingRequests(string username, string sessionId, Action<APIResponse> callback) { return Post("RequestAllPendingRequests", callback, "username", username, "session", sessionId); }

	/// <summary>
	/// isAccepted is sent as a bool under "accepted", and the sender's username under "sender".
	/// RequestUpdateRaceRequest has the same shape.
	/// </summary>
	public static Job RequestUpdateFriendRequest(string username, string senderUsername, bool isAccepted, string sessionId, Action<APIResponse> callback)
	{
		return Post("RequestUpdateFriendRequest", callback, "username", username, "sender", senderUsername, "accepted", isAccepted, "session", sessionId);
	}

	public static Job RequestUpdateRaceRequest(string username, string senderUsername, bool isAccepted, string sessionId, Action<APIResponse> callback)
	{
		return Post("RequestUpdateRaceRequest", callback, "username", username, "sender", senderUsername, "accepted", isAccepted, "session", sessionId);
	}

	public static Job FriendGetAll(string username, string sessionId, Action<APIResponse> callback) { return Post("FriendGetAll", callback, "username", username, "session", sessionId); }

	/// <summary>
	/// The friend to remove is named by username under "friend".
	/// </summary>
	public static Job FriendRemoveFriend(string username, string friendUsername, string sessionId, Action<APIResponse> callback)
	{
		return Post("FriendRemoveFriend", callback, "username", username, "friend", friendUsername, "session", sessionId);
	}
	#endregion

	#region Leagues and races
	/// <summary>
	/// The league get and create calls each send only the username and the session.
	/// </summary>
	public static Job LeagueGetLeague(string username, string sessionId, Action<APIResponse> callback) { return Post("LeagueGetLeague", callback, "username", username, "session", sessionId); }

	public static Job LeagueCreate(string username, string sessionId, Action<APIResponse> callback) { return Post("LeagueCreate", callback, "username", username, "session", sessionId); }

	/// <summary>
	/// A null cardsUsed is replaced by an empty array, so "cards" is never null. appVersion is a
	/// float here, while PurchaseMake takes it as a string.
	/// </summary>
	public static Job RaceStart(string username, string sessionId, string mapId, string raceType, string roomId, string[] cardsUsed, string multiplierUsed, float appVersion, bool isRematch, Action<APIResponse> callback)
	{
		return Post("RaceStart", callback, "username", username, "session", sessionId, "map", mapId, "race_type", raceType, "room", roomId,
			"cards", cardsUsed ?? new string[] { }, "multiplier", multiplierUsed, "app_version", appVersion, "rematch", isRematch);
	}

	/// <summary>
	/// The race results go out as xp, position, time (a float), deaths and hits. The multiplier
	/// card is sent under "multiplier", the key RaceStart uses too.
	/// </summary>
	public static Job RaceEnd(string username, string sessionId, string roomId, int xp, int position, float time, int deaths, int hits, string multiplierCardUsed, Action<APIResponse> callback)
	{
		return Post("RaceEnd", callback, "username", username, "session", sessionId, "room", roomId, "xp", xp, "position", position, "time", time,
			"deaths", deaths, "hits", hits, "multiplier", multiplierCardUsed);
	}

	/// <summary>
	/// Sends the race's xp and medal count for the podium call to action.
	/// </summary>
	public static Job RaceCallToActionForPodium(string username, string sessionId, int xp, int medals, Action<APIResponse> callback)
	{
		return Post("RaceCallToActionForPodium", callback, "username", username, "session", sessionId, "xp", xp, "medals", medals);
	}
	#endregion

	#region Purchases, gifts and offers
	/// <summary>
	/// inGameElements: (element id, currency, is an offer), sent in order as {id, currency, offer}.
	/// </summary>
	public static Job PurchaseMake(string username, string sessionId, string deviceId, string deviceType, string appVersion, string inAppGameElementId, string inAppProductId, string inAppCurrency, float inAppCost, string inAppReceipt, bool inAppIsOffer, List<Tuple<string, string, bool>> inGameElements, Action<APIResponse> callback)
	{
		// Each in-game element becomes its own dictionary in this list, in the caller's order. A
		// null inGameElements makes the foreach throw before any request is made; an empty list
		// sends an empty "in_game".
		List<object> inGame = new List<object>();
		foreach (Tuple<string, string, bool> element in inGameElements)
		{
			// First, Second and Third map to "id", "currency" and "offer". For example ("sword",
			// "coins", false) becomes {id: "sword", currency: "coins", offer: false}.
			inGame.Add(new Dictionary<string, object>() { { "id", element.First }, { "currency", element.Second }, { "offer", element.Third } });
		}
		// All in-app fields are sent on every call with the values as given, and the built list
		// goes under "in_game".
		return Post("PurchaseMake", callback, "username", username, "session", sessionId, "device_id", deviceId, "device_type", deviceType, "app_version", appVersion,
			"in_app_element", inAppGameElementId, "product_id", inAppProductId, "currency", inAppCurrency, "cost", inAppCost, "receipt", inAppReceipt,
			"is_offer", inAppIsOffer, "in_game", inGame);
	}

	/// <summary>
	/// Fetches pending server gifts; ServerGiftAccept then names the chosen one under "gift".
	/// </summary>
	public static Job ServerGiftGetGifts(string username, string sessionId, Action<APIResponse> callback) { return Post("ServerGiftGetGifts", callback, "username", username, "session", sessionId); }

	public static Job ServerGiftAccept(string username, string giftId, string sessionId, Action<APIResponse> callback)
	{
		return Post("ServerGiftAccept", callback, "username", username, "gift", giftId, "session", sessionId);
	}

	/// <summary>
	/// The three offer calls send identical fields and differ only in the call name.
	/// </summary>
	public static Job OfferGetOffers(string username, string sessionId, string deviceType, Action<APIResponse> callback)
	{
		return Post("OfferGetOffers", callback, "username", username, "session", sessionId, "device_type", deviceType);
	}

	public static Job OfferGetAllOffers(string username, string sessionId, string deviceType, Action<APIResponse> callback)
	{
		return Post("OfferGetAllOffers", callback, "username", username, "session", sessionId, "device_type", deviceType);
	}

	public static Job OfferGetOfferForHome(string username, string sessionId, string deviceType, Action<APIResponse> callback)
	{
		return Post("OfferGetOfferForHome", callback, "username", username, "session", sessionId, "device_type", deviceType);
	}
	#endregion

	#region Rewards
	/// <summary>
	/// The hourly reward details and claim calls send the same two fields; only the endpoint
	/// differs.
	/// </summary>
	public static Job HourlyRewardDetails(string username, string sessionId, Action<APIResponse> callback) { return Post("HourlyRewardDetails", callback, "username", username, "session", sessionId); }

	public static Job HourlyRewardClaim(string username, string sessionId, Action<APIResponse> callback) { return Post("HourlyRewardClaim", callback, "username", username, "session", sessionId); }

	/// <summary>
	/// The daily calendar and D20 details calls add the device type to the username and session.
	/// </summary>
	public static Job DailyRewardGetCalendar(string username, string sessionId, string deviceType, Action<APIResponse> callback)
	{
		return Post("DailyRewardGetCalendar", callback, "username", username, "session", sessionId, "device_type", deviceType);
	}

	public static Job DailyRewardD20Details(string username, string sessionId, string deviceType, Action<APIResponse> callback)
	{
		return Post("DailyRewardD20Details", callback, "username", username, "session", sessionId, "device_type", deviceType);
	}

	/// <summary>
	/// The selected character id goes under "character" with the claim.
	/// </summary>
	public static Job DailyRewardClaim(string username, string sessionId, string deviceType, string selectedCharacterId, Action<APIResponse> callback)
	{
		return Post("DailyRewardClaim", callback, "username", username, "session", sessionId, "device_type", deviceType, "character", selectedCharacterId);
	}

	/// <summary>
	/// unixTime is a long sent under "unix_time", and the race position under "position".
	/// </summary>
	public static Job VideoAdWatched(string username, string sessionId, int racePosition, long unixTime, Action<APIResponse> callback)
	{
		return Post("VideoAdWatched", callback, "username", username, "session", sessionId, "position", racePosition, "unix_time", unixTime);
	}

	/// <summary>
	/// timeStamp: the call's unix time, ROT47-coded by the caller.
	/// </summary>
	public static Job RewardAction(string username, string sessionId, string actionKey, string deviceType, float appVersion, string timeStamp, Action<APIResponse> callback)
	{
		// timeStamp goes out under "ts" exactly as received; this method codes nothing itself.
		return Post("RewardAction", callback, "username", username, "session", sessionId, "action", actionKey, "device_type", deviceType,
			"app_version", appVersion, "ts", timeStamp);
	}
	#endregion

	#region Data
	/// <summary>
	/// updateNo and dataVersion are sent as ints under "update_no" and "data_version", and no
	/// session is included.
	/// </summary>
	public static Job FileUpdateGetUpdates(string username, int updateNo, int dataVersion, string deviceType, Action<APIResponse> callback)
	{
		return Post("FileUpdateGetUpdates", callback, "username", username, "update_no", updateNo, "data_version", dataVersion, "device_type", deviceType);
	}

	/// <summary>
	/// Here deviceType comes before sessionId in the parameters, unlike most calls.
	/// </summary>
	public static Job DeviceSettingsFetch(string username, string deviceType, string sessionId, Action<APIResponse> callback)
	{
		return Post("DeviceSettingsFetch", callback, "username", username, "device_type", deviceType, "session", sessionId);
	}

	/// <summary>
	/// The levels and game-elements data calls each need only the username and the session.
	/// </summary>
	public static Job DataLevels(string username, string sessionId, Action<APIResponse> callback) { return Post("DataLevels", callback, "username", username, "session", sessionId); }

	public static Job DataGameElements(string username, string sessionId, Action<APIResponse> callback) { return Post("DataGameElements", callback, "username", username, "session", sessionId); }
	#endregion

	#region Character trials
	/// <summary>
	/// The trial data, trial offers and purchase offers calls send only the username and the
	/// session.
	/// </summary>
	public static Job CharacterTrialsPlayerData(string username, string sessionId, Action<APIResponse> callback) { return Post("CharacterTrialsPlayerData", callback, "username", username, "session", sessionId); }

	/// <summary>
	/// The character being trialled is sent under "character".
	/// </summary>
	public static Job CharacterTrialsUpdate(string username, string sessionId, string characterId, Action<APIResponse> callback)
	{
		return Post("CharacterTrialsUpdate", callback, "username", username, "session", sessionId, "character", characterId);
	}

	public static Job CharacterTrialsTrialOffers(string username, string sessionId, Action<APIResponse> callback) { return Post("CharacterTrialsTrialOffers", callback, "username", username, "session", sessionId); }

	public static Job CharacterTrialsPurchaseOffers(string username, string sessionId, Action<APIResponse> callback) { return Post("CharacterTrialsPurchaseOffers", callback, "username", username, "session", sessionId); }
	#endregion
}
