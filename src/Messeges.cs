/*
 * Holds two kinds of text used across the game. The first is compile-time string constants that
 * name messages or events. The second is get-only properties that return user-facing text looked
 * up through ScriptLocalization.Get. Each getter does the lookup again on every read and keeps
 * nothing itself, so the result follows whatever language the lookup serves at that moment. Many
 * keys carry composite-format placeholders such as {0} or {2:0.0}, which callers fill with
 * string.Format after reading the property. A subset of getters first test
 * PlayerProfile.IsLanguageEnglish and choose between two different keys, which may place the
 * placeholders in a different order.
 */
using UnityEngine;

/// <summary>
/// Static class with no fields beyond constants and no constructor, so there is no shared state and
/// no call order to respect; every member is read as Messeges.NAME.
/// </summary>
public static class Messeges {

	/// <summary>
	/// These are const fields, so C# copies each value into every place that uses it; a changed
	/// value only reaches code that is recompiled against it. Only the string value exists at run
	/// time, not the field name, so two constants given the same text could not be told apart;
	/// every value in this block is currently distinct.
	/// </summary>
	public const string REDUCEPLAYERSPEED = "ReducePlayerSpeed";
	public const string INCREASEPLAYERSPEED = "IncreasePlayerSpeed";
	public const string ASSIGNGAMESPEED = "AssignGameSpeed";
	public const string LEVELCOMPLETE = "LevelComplete";
	public const string UPDATEPLAYERSTATS = "UpdatePlayerStats";
	public const string GAMESPEEDCHANGED = "GameSpeedChanged";
	public const string GETTOGIVENSPEED = "GetToGivenSpeed";
	
	/// <summary>
	/// Camera-related message names, written in the same mixed-case style as the values above.
	/// </summary>
	public const string STOPCAMERA = "StopCamera";
	public const string ENABLECAMERA = "EnableCamera";
	
	/// <summary>
	/// Each value here matches its field name letter for letter apart from casing and underscores.
	/// That makes it easy to find the constant from a logged value.
	/// </summary>
	public const string PLAYERSPAWNCOMPLETE = "PlayerSpawnComplete";
	public const string STOPPLAYER = "StopPlayer";
	public const string STARTRACE = "StartRace";
	public const string REGISTERGHOST = "RegisterGhost";
	public const string UPDATEMINIMAP = "UpdateMinimap";
	public const string STARTTIMER = "StartTimer";
	public const string POPULATEDECISIONLIST = "PopulateDecisionList";
	
	public const string MANAGERINITIATED = "ManagerInitiated";
	
	public const string GAMEMANAGERINITIALIZED = "GameManagerInitialized";
	public const string LOADING = "Loading";
	public const string STARTBGMUSIC = "StartBgMusic";
	public const string ENERGYREFILLED = "EnergyRefilled";
	
	/// <summary>
	/// This value is written exactly like its name, upper case with an underscore, unlike the
	/// mixed-case values around it. The text to match is therefore "REFRESH_HUD", not a mixed-case
	/// form.
	/// </summary>
	public const string REFRESH_HUD = "REFRESH_HUD";
	public const string REQUEST_ANSWERED = "RequestAnswered";
	
	public const string APPLYJUMPERJUMP = "ApplyJumperJump";
	public const string APPLYENEMYREACTION = "ApplyEnemyReaction";
	public const string ASSIGNNEWPOWER = "AssignNewPower";
	public const string POWERUP = "PowerUp";
	public const string JUMP = "Jump";
	public const string POWERCHANGED = "PowerChanged";
	
	public const string UPDATEPLATFORMLIST = "UpdatePlatformList";
	/// <summary>
	/// Refer to this field by the name exactly as spelled here; the string it holds is
	/// "UpdateConsoleWindow", which is the text that exists at run time.
	/// </summary>
	public const string UPDTAECONSOLEWINDOW = "UpdateConsoleWindow";
	
	public const string REGISTERWINNINGPOINT= "RegisterWinningPoint";

	public const string NEUTRALIZE = "Neutralize";

	public const string TIMESLOWEFFECT = "TimeSlowEffect";

	public const string PURCHASESUCCESSFUL = "PurchaseSuccessful";
	public const string PURCHASEFAILED = "PurchaseFailed";
	public const string RECEIVEDLISTOFPRODUCTS = "ReceivedListOfProducts";

	public const string ADDDECISIONPOINT= "AddDecisionPoint";

	public const string POWERHIT = "PowerHit";

	/// <summary>
	/// From here on every member is a property, not a constant, so each read runs
	/// ScriptLocalization.Get again. Storing the returned string in a variable freezes it in the
	/// language that was active at that moment.
	/// </summary>
	public static string CONNECTING_MESSAGE
	{
		// The literal passed to Get is the lookup key and, for most of these properties, also the
		// English wording. Rewording the literal, down to its punctuation or trailing dots,
		// therefore changes which entry is requested.
		get{return ScriptLocalization.Get ("Connecting to Google Play...");}
	}

	public static string NOT_SIGNED_IN
	{
		get{return ScriptLocalization.Get ("Not Signed In");}
	}

	public static string VERIFYING_PURCHASE_MESSAGE
	{
		get{return ScriptLocalization.Get ("Verifying Purchase...");}
	}

	public static string RESTORING_PURCHASE_MESSAGE
	{
		get{return ScriptLocalization.Get ("Restoring Purchase...");}
	}

	public static string PURCHASE_FAILED_HEADER
	{
		get{return ScriptLocalization.Get ("Purchase Cancelled");}
	}

	public static string PURCHASE_SUCCESS_MESSAGE
	{
		get{return ScriptLocalization.Get ("Purchase was successful!");}
	}

	public static string SPECIAL_OFFER 
	{
		get{return ScriptLocalization.Get ("Special Offer");}
	}

	public static string PURCHASE_FAILED_MESSAGE
	{
		// The whole sentence, including its full stops, is the key, so this long text must be kept
		// byte-for-byte identical to the entry it is meant to match.
		get {return ScriptLocalization.Get ("There was an error completing your transaction. You have not been charged. Please try again later.");}
	}

	public static string INAPP_PURCHASE_FAILED_MESSAGE{
		get {return ScriptLocalization.Get ("Unable to complete purchase at this time. Please try again.");}
	}
	
	public static string SESSION_INVALID
	{
		get {return ScriptLocalization.Get ("Please check your internet connection and try again later.");}
	}

	public static string DISCONECTEDFROMSERVER
	{
		get {return ScriptLocalization.Get ("Disconnected from Server!");}
	}

	public static string ALL_OTHER_PLAYERS_DISCONNECTED
	{
		get{return ScriptLocalization.Get ("Game ended because all other players were disconnected!");}
	}

	public static string APPSUSPENDED
	{
		get {return ScriptLocalization.Get ("Disconnected because app got suspended!");}
	}

	/// <summary>
	/// The 15 is literal text inside the key and is not tied to any number in the code. A change to
	/// a timing value elsewhere would leave this message unchanged.
	/// </summary>
	public static string DID_NOT_MOVE_15_SECONDS
	{
		get{return ScriptLocalization.Get ("You did not move for 15 seconds!");}
	}

	public static string EXITGAME
	{
		get {return ScriptLocalization.Get ("Are you sure you want to exit the game?");}
	}

	public static string NOTCONNECTED
	{
		get {return ScriptLocalization.Get ("Network not available");}
	}

	public static string LOWENERGYMESSAGE
	{
		get {return ScriptLocalization.Get ("You ran out of energy. Refill to continue.");}
	}

	public static string NO_INTERNET_MESSAGE
	{
		get{return ScriptLocalization.Get ("You are not connected to the internet!");}
	}

	public static string NOT_ENOUGH_COINS_TO_RACE
	{
		get{return ScriptLocalization.Get ("You don't have enough coins to race!. Go get more?");}
	}

	public static string NEW_VERSION_TITLE
	{
		get{return ScriptLocalization.Get ("Update is available!");}
	}

	public static string NEW_VERSION_MESSAGE
	{
		get{return ScriptLocalization.Get ("Good news! A new version of the game is available, you must update to continue playing.");}
	}

	public static string GENERIC_ERROR_MESSAGE
	{
		get{return ScriptLocalization.Get ("Some problem has occurred. Please try again later.");}
	}

	public static string GENERIC_NETWORK_ERROR_HEADER
	{
		get{return ScriptLocalization.Get ("No Connection");}
	}

	public static string HOST_LEFT_GAME
	{
		get{return ScriptLocalization.Get ("Host left the game.");}
	}

	public static string INVITE_AND_START
	{
		get{return ScriptLocalization.Get ("Invite friends and start a new race");}
	}

	public static string CREATING_GAME
	{
		get{return ScriptLocalization.Get ("Creating a game...");}
	}

	public static string CREATING_NEW_GAME
	{
		get{return ScriptLocalization.Get ("Creating a new game for you...");}
	}

	/// <summary>
	/// The key contains a {0} placeholder that callers fill after the lookup. For example,
	/// string.Format(Messeges.JOINING_GAME_FORMAT, "Bot") yields "Joining Bot's room..." when the
	/// English text comes back.
	/// </summary>
	public static string JOINING_GAME_FORMAT
	{
		get{return ScriptLocalization.Get ("Joining {0}'s room...");}
	}

	public static string WAITING_FOR_PLAYERS
	{
		get{return ScriptLocalization.Get ("Waiting for players...");}
	}

	public static string SEARCHING_FOR_GAME
	{
		get{return ScriptLocalization.Get ("Searching for a game...");}
	}

	public static string COULD_NOT_JOIN_ROOM
	{
		get{return ScriptLocalization.Get ("Could not join the room.");}
	}

	public static string WAITING_FOR_PLAYERS_TO_JOIN
	{
		get{return ScriptLocalization.Get ("Waiting for players to join...");}
	}

	public static string WAITING_FOR_HOST_TO_START
	{
		get{return ScriptLocalization.Get ("Waiting for host to start...");}
	}

	public static string CRED_INFO
	{
		get{return ScriptLocalization.Get ("To login from another device please enter these details");}
	}

	public static string CRED_ENTER
	{
		get{return ScriptLocalization.Get ("Enter your login details");}
	}

	public static string UNAME_ENTER
	{
		get{return ScriptLocalization.Get ("What would you like to be called?");}
	}

	/// <summary>
	/// The limit of 3 appears only inside this text; nothing in this class checks a length. The
	/// same holds for the password message further down.
	/// </summary>
	public static string UNAME_SHORT
	{
		get{return ScriptLocalization.Get ("User name can not be less than 3 characters");}
	}

	public static string EMAIL_PWD_EMPTY
	{
		get{return ScriptLocalization.Get ("Email and password can not be empty.");}
	}
	
	public static string EMAIL_INVALID
	{
		get{return ScriptLocalization.Get ("Please enter a valid email address.");}
	}
	
	public static string PWD_SHORT
	{
		get{return ScriptLocalization.Get ("Password can not be less than 3 characters");}
	}

	public static string PROFILE_UPDT
	{
		get{return ScriptLocalization.Get ("Updating player details.");}
	}

	public static string UNAME_PWD_EMPTY
	{
		get{return ScriptLocalization.Get ("Username and password can not be empty");}
	}

	public static string LOGIN_WAIT
	{
		get{return ScriptLocalization.Get ("Checking login details.");}
	}

	public static string UNAME_FORGOT_PWD
	{
		get{return ScriptLocalization.Get ("Enter valid username. Password will be sent to registered email address");}
	}

	public static string UNAME_FOUND_PWD_SENDING
	{
		get{return ScriptLocalization.Get ("Sending password to registered email address.");}
	}

	public static string REG_FAILS
	{
		get{return ScriptLocalization.Get ("Could not register, Please try again.");}
	}

	public static string REG_ERR
	{
		get{return ScriptLocalization.Get ("Oops! Something went wrong. Please try again.");}
	}

	public static string CRED_INVALID
	{
		get{return ScriptLocalization.Get ("Invalid username or password.");}
	}

	public static string UNAME_FOUND_PWD_SENT
	{
		get{return ScriptLocalization.Get ("Password has been sent to registered email address.");}
	}

	public static string PWD_NOT_SENT
	{
		get{return ScriptLocalization.Get ("Could not send the password. Verify username and try again.");}
	}

	public static string LOGOUT_VERIFY
	{
		get{return ScriptLocalization.Get ("Are you sure you want to logout?");}
	}




	public static string NOT_ENOUGH_JADE
	{
		get{return ScriptLocalization.Get ("NOT ENOUGH JADE");}
	}

	/// <summary>
	/// Two placeholders, filled in order. For example, format arguments 100 and "1.99" produce "Buy
	/// 100 jade for 1.99?" from the English entry.
	/// </summary>
	public static string BUY_JADE_FOR
	{
		get{return ScriptLocalization.Get ("Buy {0} jade for {1}?");}
	}

	public static string TRADE_JADE_FOR_COINS
	{
		// Only one placeholder, for the coin amount; the jade amount is not part of this template.
		get{return ScriptLocalization.Get ("Trade jade for {0} coins?");}
	}

	public static string NOT_ENOUGH_COINS
	{
		get{return ScriptLocalization.Get ("Not Enough Coins");}
	}

	/// <summary>
	/// YES and Yes, and likewise NO and No, pass different literal keys, so each pair can carry
	/// separate translations. Choose the property whose key has the casing you want shown.
	/// </summary>
	public static string YES
	{
		get{return ScriptLocalization.Get ("YES");}
	}
	
	public static string NO
	{
		get{return ScriptLocalization.Get ("NO");}
	}

	public static string Yes
	{
		get{return ScriptLocalization.Get ("Yes");}
	}
	
	public static string No
	{
		get{return ScriptLocalization.Get ("No");}
	}

	public static string QUIT
	{
		get{return ScriptLocalization.Get ("Quit");}
	}

	public static string QUIT_GAME_MESSAGE
	{
		get{return ScriptLocalization.Get ("Do you want to quit the game?");}
	}

	public static string QUIT_RACE_MESSAGE
	{
		get{return ScriptLocalization.Get ("Do you want to quit the race?");}
	}

	/// <summary>
	/// OK, Ok and Okay further below are three separate keys; switching a dialog from one to
	/// another changes which entry is looked up.
	/// </summary>
	public static string OK
	{
		get{return ScriptLocalization.Get ("OK");}
	}

	public static string RESTORE_PURCHASE_FAILED
	{
		get{return ScriptLocalization.Get ("Restore purchase failed.");}
	}

	public static string DISCONNECTED
	{
		get{return ScriptLocalization.Get ("Disconnected");}
	}

	public static string MAX_FRIEND_LIMIT_MESSAGE
	{
		get{return ScriptLocalization.Get ("Manage your friends from Friend center in Main Menu in order to add new friends.");}
	}

	public static string MAX_FRIEND_LIMIT_HEADER
	{
		// The format runs before the lookup, so the key itself holds the current value of
		// Settings.MAX_FRIENDS_LIMIT. If that setting were 50, the key requested would be "Max
		// Friends Limit 50", and changing the setting changes the key.
		get{return ScriptLocalization.Get (string.Format("Max Friends Limit {0}", Settings.MAX_FRIENDS_LIMIT));}
	}

	public static string PLEASE_LOGIN_TO_GOOGLE_ACCOUNT_TO_PURCHASE
	{
		get{return ScriptLocalization.Get ("Please login to your Google Account to make the purchase");}
	}

	public static string In_App_Purchases
	{
		get{return ScriptLocalization.Get ("In-App Purchases");}
	}

	public static string No_Internet_Header
	{
		get{return ScriptLocalization.Get ("No Internet");}
	}

	public static string Registration_requires_an_active_internet_connection_
	{
		get{return ScriptLocalization.Get ("Registration requires an active internet connection.");}
	}

	public static string Register
	{
		get{return ScriptLocalization.Get ("Register");}
	}

	public static string This_username_cannot_be_changed_once_set__Do_you_wish_to_continue_
	{
		get{return ScriptLocalization.Get ("This username cannot be changed once set. Do you wish to continue?");}
	}

	/// <summary>
	/// This Facebook-only sentence is a fixed key. Account_not_found_error below is the general
	/// form, with the account type at {0} and {1}.
	/// </summary>
	public static string This_Facebook_Account_could_not_be_found_messages
	{
		get{return ScriptLocalization.Get ("This Facebook Account could not be found in our database. Please make sure you have connected your username to Facebook on your previous device and try again.");}
	}

	public static string Account_not_found_error
	{
		// Both placeholders are filled separately. For example, arguments "Google Play" and
		// "Google Play" give the same service name in both spots; different arguments would
		// produce mixed wording.
		get{return ScriptLocalization.Get ("This {0} Account could not be found in our database. Please make sure you have connected your username to {1} on your previous device and try again.");}
	}

	public static string Please_login_to_a_Google_Account_via_your_device_settings_
	{
		get{return ScriptLocalization.Get ("Please login to a Google Account via your device settings.");}
	}

	public static string Login_failed__Please_try_again_
	{
		get{return ScriptLocalization.Get ("Login failed. Please try again.");}
	}

	public static string Login_requires_an_active_internet_connection_
	{
		get{return ScriptLocalization.Get ("Login requires an active internet connection.");}
	}

	public static string Your_account_needs_to_be_linked_to_either_Facebook_or_
	{
		// {0} appears twice in this template, and string.Format fills every occurrence from the
		// same argument. One argument such as "Game Center" therefore fills both spots.
		get{return ScriptLocalization.Get ("Your account needs to be linked to either Facebook or {0} to sync your progress. Please login to Facebook or {0} to your username on your previous device and try again.");}
	}

	public static string This_username_is_linked_to_an_existing_Facebook_Account__Please_login_to_the_game_using_Facebook_to_continue_
	{
		get{return ScriptLocalization.Get ("This username is linked to an existing Facebook Account. Please login to the game using Facebook to continue.");}
	}

	public static string This_username_is_linked_to_an_existing_Game_Center_Account__Please_login_to_the_game_using_Game_Center_to_continue_
	{
		get{return ScriptLocalization.Get ("This username is linked to an existing Game Center Account. Please login to the game using Game Center to continue.");}
	}

	public static string This_account_has_been_synced_with_another_platform__For_cross_platform_syncing_connect_with_Facebook_
	{
		get{return ScriptLocalization.Get ("This account has been synced with another platform. For cross platform syncing connect with Facebook.");}
	}

	public static string This_username_is_linked_to_an_existing_Google_Play_Account__Please_login_to_the_game_using_Google_Play_to_continue_
	{
		get{return ScriptLocalization.Get ("This username is linked to an existing Google Play Account. Please login to the game using Google Play to continue.");}
	}

	public static string Cannot_connect_to_Facebook_without_an_internet_connection_
	{
		get{return ScriptLocalization.Get ("Cannot connect to Facebook without an internet connection.");}
	}

	public static string Cannot_connect_to__0__without_an_internet_connection_
	{
		// Generic form of the Facebook-specific message above; the service name goes into {0}
		// after the lookup.
		get{return ScriptLocalization.Get ("Cannot connect to {0} without an internet connection.");}
	}

	public static string Game_Center
	{
		// Game_Center and GAME_CENTER further down pass the identical key "Game Center", so they
		// always return the same text.
		get{return ScriptLocalization.Get ("Game Center");}
	}

	public static string Google_Play
	{
		get{return ScriptLocalization.Get ("Google Play");}
	}

	public static string Game_Circle
	{
		// Game_Circle is a separate key from the two Game Center properties, even though all three
		// are passed the same way.
		get{return ScriptLocalization.Get ("Game Circle");}
	}

	public static string To_login_to_Game_Center_switch_to_the_Game_Center_app_and_login_from_there_
	{
		get{return ScriptLocalization.Get ("To login to Game Center switch to the Game Center app and login from there.");}
	}

	public static string Game_Center_is_disabled__Try_logging_in_through_the_Game_Center_app_
	{
		get{return ScriptLocalization.Get ("Game Center is disabled. Try logging in through the Game Center app?");}
	}

	public static string Open_Game_Center
	{
		get{return ScriptLocalization.Get ("Open Game Center");}
	}

	public static string gamecenter_
	{
		// The key here ends in a colon with no following text, and it is looked up like every
		// other key.
		get{return ScriptLocalization.Get ("gamecenter:");}
	}

	public static string Your_account_has_been_used_on_another_device__Login_again_to_start_playing_
	{
		get{return ScriptLocalization.Get ("Your account has been used on another device. Login again to start playing.");}
	}

	public static string Update
	{
		get{return ScriptLocalization.Get ("Update");}
	}

	public static string Can_t_connect
	{
		get{return ScriptLocalization.Get ("Can't connect");}
	}

	public static string Facebook
	{
		get{return ScriptLocalization.Get ("Facebook");}
	}

	public static string This_Facebook_Id_is_already_associated_with_another_account__Please_login_from_Settings_
	{
		get{return ScriptLocalization.Get ("This Facebook Id is already associated with another account. Please login from Settings.");}
	}

	public static string Facebook_Login_failed_
	{
		get{return ScriptLocalization.Get ("Facebook Login failed!");}
	}

	public static string Card_MegaPack
	{
		get{return ScriptLocalization.Get ("Card MegaPack");}
	}

	public static string Your_hourly_bonus_was_claimed_successfully_
	{
		get{return ScriptLocalization.Get ("Your hourly bonus was claimed successfully!");}
	}

	public static string Ok
	{
		get{return ScriptLocalization.Get ("Ok");}
	}

	public static string There_was_an_error_while_claiming_hourly_bonus__Please_try_again_
	{
		get{return ScriptLocalization.Get ("There was an error while claiming hourly bonus. Please try again.");}
	}

	public static string WARNING
	{
		get{return ScriptLocalization.Get ("WARNING");}
	}

	public static string LOGOUT_MESSEGE_WITHOUT_SYNCHING
	{
		// Two placeholders: {0} sits before "or Facebook" and {1} sits inside the parentheses
		// after "this username". The \n escape in the literal is a real line break, and that break
		// is part of the key.
		get{return ScriptLocalization.Get ("I understand that by NOT syncing my account to either {0} or Facebook and logging out of the game, I will lose access to my account and hence to all my progress.\nI will not be able to login via this username ({1}) again.");}
	}

	public static string This_feature_unlocks_at_level_
	{
		// The trailing space is part of the key, so it must be kept when the entry is matched; any
		// text a caller joins on afterwards follows that space.
		get{return ScriptLocalization.Get ("This feature unlocks at level ");}
	}

	public static string To_logout_from_Game_Center_switch_to_the_Game_Center_app_and_logout_from_there_
	{
		get{return ScriptLocalization.Get ("To logout from Game Center switch to the Game Center app and logout from there.");}
	}

	public static string To_logout_from_Game_Center_switch_to_Settings___GameCenter_
	{
		get{return ScriptLocalization.Get ("To logout from Game Center switch to Settings > GameCenter.");}
	}

	public static string Email_not_configured
	{
		get{return ScriptLocalization.Get ("Email not configured");}
	}

	public static string You_need_to_have_Email_configured_on_your_device_
	{
		get{return ScriptLocalization.Get ("You need to have Email configured on your device.");}
	}

	public static string Facebook_Login
	{
		get{return ScriptLocalization.Get ("Facebook Login");}
	}

	public static string Some_problem_has_occured_during_installation_
	{
		get{return ScriptLocalization.Get ("Some problem has occured during installation.");}
	}

	public static string This_Gamecenter_Account_has_a_profile_online__Do_you_wish_to_restore_your_progress_
	{
		get{return ScriptLocalization.Get ("This Gamecenter Account has a profile online. Do you wish to restore your progress?");}
	}

	public static string Weak_network
	{
		// The property name and the returned text differ: the key passed is "Network Issue". Go by
		// that text when looking for its entry. The same applies to the property on the next line.
		get{return ScriptLocalization.Get ("Network Issue");}
	}

	public static string Weak_network__Cannot_load_offer_
	{
		get{return ScriptLocalization.Get ("Network Issue. Cannot load offer.");}
	}

	public static string Okay
	{
		get{return ScriptLocalization.Get ("Okay");}
	}

	public static string Restore_Purchases
	{
		get{return ScriptLocalization.Get ("Restore Purchases");}
	}

	public static string Restore_Purchase_complete
	{
		get{return ScriptLocalization.Get ("Restore purchase completed.");}
	}

	public static string Connect
	{
		get{return ScriptLocalization.Get ("Connect");}
	}

	public static string Cancel
	{
		get{return ScriptLocalization.Get ("Cancel");}
	}

	public static string GAME_CENTER
	{
		get{return ScriptLocalization.Get ("Game Center");}
	}

	public static string Facebook_share_failed
	{
		get{return ScriptLocalization.Get ("Facebook Share Failed");}
	}

	public static string There_was_an_error_Please_try_again
	{
		get{return ScriptLocalization.Get ("There was an error. Please try again.");}
	}

	public static string Tweet_Failed
	{
		get{return ScriptLocalization.Get ("Tweet Failed");}
	}

	public static string You_need_to_have_Email_configured_on_your_device_to_Share
	{
		get{return ScriptLocalization.Get ("You need to have Email configured on your device to Share!");}
	}

	public static string MY_CARDS
	{
		get{return ScriptLocalization.Get ("My Cards");}
	}

	public static string SMS_not_available
	{
		get{return ScriptLocalization.Get ("SMS not available");}
	}

	public static string You_need_to_have_SMS_available_on_your_device_to_Share
	{
		get{return ScriptLocalization.Get ("You need to have SMS available on your device to Share");}
	}

	public static string Login
	{
		get{return ScriptLocalization.Get ("Login");}
	}

	public static string CARD_MEGA_PACK_PURCHASE_SUCCESSFULL
	{
		get{return ScriptLocalization.Get ("The Card MegaPack was purchased successfully.");}
	}

	public static string CARD_MEGA_PACK_PURCHASE_ERROR
	{
		get{return ScriptLocalization.Get ("There was some issue while purchasing the Card MegaPack.");}
	}

	public static string Failed_to_update_Facebook_details_Please_try_again
	{
		get{return ScriptLocalization.Get ("Failed to update Facebook details. Please try again.");}
	}

	public static string UNLOCKS_AT_LEVEL
	{
		// The key here is written in an identifier style ("Unlocks_at_Level") rather than as
		// readable English. The wording shown depends on the localization data having an entry for
		// it.
		get{return ScriptLocalization.Get ("Unlocks_at_Level");}
	}

	public static string GAME_CLOSED_MESSAGE
	{
		// GAME_CLOSED_MESSAGE and GAME_CLOSED_HEADER pass the same key "Game Closed", so a header
		// and message built from them show identical text.
		get{return ScriptLocalization.Get ("Game Closed");}
	}

	public static string GAME_CLOSED_HEADER
	{
		get{return ScriptLocalization.Get ("Game Closed");}
	}

	public static string Error
	{
		get{return ScriptLocalization.Get ("Error");}
	}

	public static string Error_while_updating_taunt
	{
		get{return ScriptLocalization.Get ("Error while updating Taunt. Please try again.");}
	}

	public static string info
	{
		get{return ScriptLocalization.Get ("info");}
	}

	public static string League_not_found
	{
		get{return ScriptLocalization.Get ("League not found");}
	}

	public static string We_were_unable_to_find_league_Please_try_again_later
	{
		get{return ScriptLocalization.Get ("We were unable to find league. Please try again later.");}
	}

	public static string League_was_not_found_trying_to_fetch_again
	{
		get{return ScriptLocalization.Get ("League was not found. Trying to fetch again.");}
	}

	public static string HIT
	{
		// The language check runs before the lookup, so the key itself changes with
		// PlayerProfile.IsLanguageEnglish, not just its translation. The non-English branch here
		// returns the same key as SHOT's non-English branch, so the two cannot be told apart in
		// that mode.
		get{
			if(PlayerProfile.IsLanguageEnglish)
				return ScriptLocalization.Get ("hit");
			else
				return ScriptLocalization.Get ("Jhatka!");
		}
	}
	public static string SHOT
	{
		get{
			if(PlayerProfile.IsLanguageEnglish)
				return ScriptLocalization.Get ("shot");
			else
				return ScriptLocalization.Get ("Jhatka!");
		}
	}

	public static string YOU_VERB_OPPONENT
	{
		get{
			// The two templates use the same indices in a different order, so one argument list
			// fills either language. With arguments "hit" and "Bot", the English branch gives "You
			// hit Bot", while the other template puts {1} before {0}.
			if(PlayerProfile.IsLanguageEnglish)
				return ScriptLocalization.Get ("You {0} {1}");
			else
				return ScriptLocalization.Get ("Tumne {1} ko diya {0}");
		}
	}

	public static string OPPONENT_VERB_YOU
	{
		get{
			// As above, the argument order stays fixed and each template decides where {0} and {1}
			// land. In English, "Bot" and "shot" give "Bot shot you".
			if(PlayerProfile.IsLanguageEnglish)
				return ScriptLocalization.Get("{0} {1} you");
			else
				return ScriptLocalization.Get("{0} ne tumhe diya {1}");
		}
	}

	public static string PLAYER_VERB_PLAYER
	{
		get{
			// Three arguments in a fixed order: "A", "hit", "B" give "A hit B" in English. The
			// other template places {2} ahead of {1}, so callers must not reorder arguments per
			// language.
			if(PlayerProfile.IsLanguageEnglish)
				return ScriptLocalization.Get("{0} {1} {2}");
			else
				return ScriptLocalization.Get("{0} ne {2} ko diya {1}");
		}
	}

	public static string PLAYER1_SENT_2_DISTANCE_BACK_PORTAL
	{
		get{
			// {2:0.0} formats the third argument with one decimal place, so a float of 3.46
			// becomes "3.5". Arguments "A", "B" and 3.46f give "A sent B 3.5m back using a
			// portal". A string argument does not implement IFormattable, so the 0.0 format would
			// be ignored and the string inserted as is.
			if(PlayerProfile.IsLanguageEnglish)
				return ScriptLocalization.Get ("{0} sent {1} {2:0.0}m back using a portal");
			else
				return ScriptLocalization.Get ("{0} ne {1} ko {2:0.0}m pichhe bheja");
		}
	}

	public static string YOU_SENT_OPPONENT_DISTANCE_BACK_PORTAL
	{
		get{
			// Same one-decimal distance as above, but at index {1}, because this form has only one
			// name; 2.04 becomes "2.0".
			if(PlayerProfile.IsLanguageEnglish)
				return ScriptLocalization.Get ("You sent {0} {1:0.0}m back using a portal");
			else
				return ScriptLocalization.Get ("Tumne {0} ko {1:0.0}m pichhe bheja");
		}
	}

	public static string OPPONENT_SENT_YOU_DISTANCE_BACK_PORTAL
	{
		get{
			// The opponent name is {0} and the distance is {1:0.0}. Both language templates keep
			// that order.
			if(PlayerProfile.IsLanguageEnglish)
				return ScriptLocalization.Get ("{0} sent you {1:0.0}m back using a portal");
			else
				return ScriptLocalization.Get ("{0} ne tumhe {1:0.0}m pichhe bheja");
		}
	}

	public static string OPPONENT_SLOWED_TIME
	{
		get{
			// One placeholder for the opponent name; the language flag only decides which template
			// key is requested.
			if(PlayerProfile.IsLanguageEnglish)
				return ScriptLocalization.Get ("{0} slowed down time");
			else
				return ScriptLocalization.Get ("{0} ne time rok diya");
		}
	}

	public static string YOU_SLOWED_TIME
	{
		get{
			// No placeholders in either branch; the non-English key ends with a full stop and the
			// English one does not, and both marks are part of their keys.
			if(PlayerProfile.IsLanguageEnglish)
				return ScriptLocalization.Get ("You slowed down time");
			else
				return ScriptLocalization.Get ("Tumne time rok diya.");
		}
	}

	public static string GOLDEN_SHIELD
	{
		// Lower-case key, distinct from YOUR_SHIELD's "Your Shield" below; each casing is looked
		// up separately.
		get{return ScriptLocalization.Get ("golden shield");}
	}

	public static string MY_SHIELD
	{
		get{return ScriptLocalization.Get ("my Shield");}
	}

	public static string HA_HA_SAVED_BY_SHIELD
	{
		// {0} is followed by a space, a line break, a caret sequence and then {1}. The caret
		// sequence has no braces, so string.Format copies it through unchanged.
		get{return ScriptLocalization.Get ("Ha Ha! Saved by {0} \n^c000C{1}");}
	}


	public static string OPPONENT_PUNCHED_YOU_AWAY
	{
		get{
			// The English template capitalises "You" mid-sentence, unlike
			// YOU_PUNCHED_OPPONENT_AWAY. This is literal key text, so it must match the entry as
			// written.
			if(PlayerProfile.IsLanguageEnglish)
				return ScriptLocalization.Get ("{0} punched You away");
			else
				return ScriptLocalization.Get ("{0} ne tumhe diya dhakka!");
		}
	}

	public static string YOU_PUNCHED_OPPONENT_AWAY
	{
		get{
			if(PlayerProfile.IsLanguageEnglish)
				return ScriptLocalization.Get ("You punched {0} away");
			else
				return ScriptLocalization.Get ("Tumne {0} ko diya dhakka!");
		}
	}

	public static string PLAYER1_PUNCHED_2_AWAY
	{
		get{
			// Two names in a fixed order: "A" and "B" give "A punched B away" in English. Both
			// templates keep {0} before {1}.
			if(PlayerProfile.IsLanguageEnglish)
				return ScriptLocalization.Get ("{0} punched {1} away");
			else
				return ScriptLocalization.Get ("{0} ne {1} ko diya dhakka!");
		}
	}

	public static string PLAYER_LEFT_THE_GAME
	{
		// No language branch here, so the same key is requested in every language and only the
		// lookup can translate it.
		get{return ScriptLocalization.Get ("{0} has left the Game");}
	}

	public static string SHIELD_PROTECTED_YOU
	{
		// Same layout as HA_HA_SAVED_BY_SHIELD: {0}, a line break, an unchanged caret sequence,
		// then {1}.
		get{return ScriptLocalization.Get ("{0} protected you, \n^c000C{1}");}
	}

	public static string YOUR_SHIELD
	{
		get{return ScriptLocalization.Get("Your Shield");}
	}

	public static string LOGOUT
	{
		get{return ScriptLocalization.Get ("Logout");}
	}

	public static string SET_PASSWORD
	{
		get{return ScriptLocalization.Get ("Set Password");}
	}

	public static string LOG_OUT_MESSAGE_FOR_GAMECENTER_LOGGED_IN
	{
		// The \n escapes are real line breaks inside the key, so the entry must contain the same
		// breaks to match.
		get{return ScriptLocalization.Get ("You are logged into Game Center.\nWhen the game restarts, you will be automatically logged back in using Game Center. To completely log out, please log out of Game Center first via Settings > Game Center\nAre you sure you want to log out?");}
	}

	public static string LOG_OUT_MESSAGE_FOR_FACEBOOK_LOGGED_IN
	{
		get{return ScriptLocalization.Get ("Once you log out, you will be able to restore your account and progress only by logging back in via your existing Facebook account.\nAre you sure you want to log out?");}
	}

	public static string LOG_OUT_MESSAGE_FOR_FACEBOOK_OR_OTHER_LOGGEDIN
	{
		// Only {0} is used, once, for the other service name beside Facebook; no username is
		// inserted here, unlike LOGOUT_MESSEGE_WITHOUT_SYNCHING.
		get{return ScriptLocalization.Get ("Your account is not synced to either {0} or Facebook. Once you log out, you will lose this account and all progress associated with this account.\nYou will NOT be able to gain access to this username again.\nAre you sure you want to log out?");}
	}

	public static string LOG_OUT_MESSAGE_GOOGLE_PLAY_LOGGEDIN
	{
		get{return ScriptLocalization.Get ("Once you log out, you will be able to restore your account and progress only by logging back in via your existing Google Play account.\nAre you sure you want to log out?");}
	}

	public static string View_Offer
	{
		get{return ScriptLocalization.Get ("View Offer");}
	}

	public static string Purchase_successfull_see_new_cards_in_your_collection
	{
		// The line breaks are built into the key, so the layout on screen is fixed by this literal
		// and by its translation.
		get{return ScriptLocalization.Get ("Purchase successful.\nSee new cards in your\ncollection now.");}
	}

	public static string Your_purchase_was_successful_go_race_with_your_new_costume
	{
		// {0} sits on the second line, between "the" and "was successful", with further fixed
		// breaks after it.
		get{return ScriptLocalization.Get ("Your purchase of the\n{0} was successful.\nGo race with your\nnew costume now.");}
	}

	public static string Race_Now
	{
		get{return ScriptLocalization.Get ("Race Now");}
	}

	public static string Unlock_character_first
	{
		// For example, "Bot" yields "Unlock Bot First" from the English entry.
		get{return ScriptLocalization.Get ("Unlock {0} First");}
	}

	public static string SELECT
	{
		get{return ScriptLocalization.Get ("SELECT");}
	}

	public static string SELECTED
	{
		get{return ScriptLocalization.Get ("SELECTED");}
	}

	public static string Updating_Costume
	{
		get{return ScriptLocalization.Get ("Updating Costume...");}
	}

	public static string Updating_taunt
	{
		get{return ScriptLocalization.Get ("Updating Taunt...");}
	}

	public static string Enter_old_user_name_login_to_fb_or_provider
	{
		// One placeholder for the other login service, after a fixed line break; Facebook is named
		// literally.
		get{return ScriptLocalization.Get ("Enter your old username OR\nconnect with Facebook or {0} to restore your progress");}
	}

	public static string Logged_In
	{
		get{return ScriptLocalization.Get ("Logged In");}
	}

	public static string Login_to_Google_play
	{
		get{return ScriptLocalization.Get ("Login to GooglePlay");}
	}

	public static string Hey_user_welcome_back
	{
		get{return ScriptLocalization.Get ("Hey {0}, welcome back!");}
	}

	public static string Continue
	{
		get{return ScriptLocalization.Get ("Continue");}
	}

	public static string This_id_is_now_linked_with_your_username
	{
		// {0} is the service name inserted before "Id", followed by a fixed line break.
		get{return ScriptLocalization.Get ("This {0} Id is now\nlinked with your username");}
	}

	public static string Lets_play_a_practice_race_before_we_unlock_online_races
	{
		get{return ScriptLocalization.Get ("Lets play a Practice Race before we unlock Online Races.");}
	}

	public static string Lets_play_one_more_practice_race_to_unlock_online_races
	{
		get{return ScriptLocalization.Get ("Lets play one more Practice Race to unlock Online Races.");}
	}

	public static string registration_requires_an_activr_internet_connection
	{
		// Passes the same key as Registration_requires_an_active_internet_connection_ above, so
		// both properties return the same text.
		get{return ScriptLocalization.Get ("Registration requires an active internet connection.");}
	}

	public static string checking_username
	{
		get{return ScriptLocalization.Get ("Checking username");}
	}

	public static string Slow_connection_please_wait
	{
		get{return ScriptLocalization.Get ("Slow connection. Please wait..");}
	}

	public static string Could_not_register_try_again_
	{
		get{return ScriptLocalization.Get ("Could not register! Please try again.");}
	}

	public static string Registring_user_name
	{
		get{return ScriptLocalization.Get ("Registering username");}
	}

	public static string Username_unavailable_tap_for_suggestions
	{
		// {0} comes first, then two line breaks. For example, "Bot" gives "Bot unavailable!", a
		// blank line, then the suggestion line.
		get{return ScriptLocalization.Get ("{0} unavailable!\n\nTap above for a suggestion");}
	}

	public static string You_have_logged_out
	{
		get{return ScriptLocalization.Get ("You have logged out!");}
	}

	public static string Login_Failed
	{
		get{return ScriptLocalization.Get ("Login failed!");}
	}

	public static string Player_doesnot_exist
	{
		// {0} is the name being reported. "Bot" gives "Bot does not exist!".
		get{return ScriptLocalization.Get ("{0} does not exist!");}
	}

	public static string Could_not_find_player_please_try_gain
	{
		get{return ScriptLocalization.Get ("Could not find player! Please try again.");}
	}

	public static string Free
	{
		// The key is upper case "FREE" although the property is named Free; the literal decides
		// which entry is used.
		get{return ScriptLocalization.Get ("FREE");}
	}

	public static string Done
	{
		get{return ScriptLocalization.Get ("Done");}
	}

	public static string View
	{
		get{return ScriptLocalization.Get ("View");}
	}

	public static string Day_count_reward
	{
		// For example, 3 gives "Day 3 Reward". string.Format accepts an int argument here without
		// a prior conversion to text.
		get{return ScriptLocalization.Get ("Day {0} Reward");}
	}

	public static string App_not_supported_message
	{
		// {0} is filled after the lookup with whatever the caller names; the second sentence
		// follows a fixed line break.
		get{return ScriptLocalization.Get ("This app does not support {0}.\nWe can not guarantee a satisfying game experience on this device.");}
	}

	public static string CoinTutorialMessage
	{
		// The tutorial texts from here on contain fixed \n line breaks as part of their keys, so
		// their layout is set by this literal and by each translation.
		get{return ScriptLocalization.Get ("You earn coins for winning races.\nUse them with the gift box to win amazing prizes");}
	}

	public static string TrophiesTutorialMessage
	{
		get{return ScriptLocalization.Get ("You also earn trophies when you win\nWin more to move up the leaderboards");}
	}

	public static string FirstTimeSpinTutorialMessage
	{
		get{return ScriptLocalization.Get ("Open gift box for a chance to win\nyour favourite character");}
	}

	
}
