/*
 * Keeps the player's profile as static properties, most of which read and write keys in
 * LocalStorage.Instance. Currency, medals, cards and the current character's colour and atlas use
 * NinjumpAPI.Player's stats when that player and its PlayerStat are loaded, and fall back to local
 * keys otherwise. A few flags are cached in static int fields through GenericGet and GenericSet,
 * and GenericSet marks the profile dirty with a timestamp that a later MarkAsClean must match to
 * clear it. Race results flow through CalculateRaceEndRewards, which adds coins, trophies and XP,
 * counts down rentals, updates the leaderboard and syncs before adjusting the AI level. Unlocks go
 * through AddToUnlockedItems, which keeps the unlocked_items array free of duplicates and
 * publishes one-time completion messages.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using June;
using June.Api;

public class PlayerProfile
{
	public static int iRacesCountForShowAd = 0;
	/// <summary>
	/// Guards _IsDirty and _LastChangeTimestamp together, so MarkAsClean's compare-and-clear cannot
	/// interleave with a MarkAsDirty that sets a new timestamp.
	/// </summary>
	private static object _IsDirtyLock = new object();
	private static bool _IsDirty = false;
	/// <summary>
	/// Starts at the moment the class is first used; MarkAsClean only clears the dirty flag when
	/// handed exactly the latest value stored here.
	/// </summary>
	private static DateTime _LastChangeTimestamp = DateTime.UtcNow;
	private static string _Name;	
    
	/// <summary>
	/// Lazily built prefabs: null means build on next access. Refresh sets them back to null so a
	/// changed character, atlas or name is picked up.
	/// </summary>
	private static GameObject _SinglePlayerPrefab = null;
	private static GameObject _MultiPlayerPrefab = null;
	/// <summary>
	/// Cached copies of int flags for GenericGet, where 0 or below means not loaded yet. A stored 0
	/// is therefore read from storage again on every access, while a stored 1 is read once and then
	/// served from here.
	/// </summary>
	private static int _IsFirstTime = 0;
	private static int _IsAddFriendsFirstTime = 0;
	private static int _IsFriendsFirstTime = 0;
	private static int _IsAppRated;	

	public static bool IsDirty
	{
		get { return _IsDirty; }
	}

	public static DateTime LastChangeTimestamp
	{
		get { return _LastChangeTimestamp; }
	}
	
	public static int VootViews
    {
        get { return LocalStorage.Instance.GetIntOrDefault("voot_views"); }
        set { LocalStorage.Instance.SetInt("voot_views", value); }
    }

	public static int CurrentAiLevel
	{
		// Clamped only on read, so a stored 0 reads as 1 and a stored 9 reads as 5. The setter
		// stores whatever it is given.
		get { return Mathf.Clamp(LocalStorage.Instance.GetIntOrDefault("ai_level"), 1, 5); }
		set { LocalStorage.Instance.SetInt("ai_level", value); }
	}

	public static int GroupId
	{
		get 
		{ 
			// The group is picked once: the first read stores a random value from 0 to 9, because
			// the int overload of Random.Range excludes its upper bound. Later reads return the
			// same stored value.
			if(!LocalStorage.Instance.HasKey("group_id"))
			{
				LocalStorage.Instance.SetInt("group_id", UnityEngine.Random.Range(0, 10));
			}

			return LocalStorage.Instance.GetIntOrDefault("group_id"); 		
		}
	}

	/// <summary>
	/// Sets the flag and records the change time under the same lock, so the timestamp always
	/// belongs to the latest change.
	/// </summary>
	public static void MarkAsDirty()
	{
		lock(_IsDirtyLock)
		{
			_IsDirty = true;
			_LastChangeTimestamp = DateTime.UtcNow;
		}
	}

	/// <summary>
	/// The caller passes the LastChangeTimestamp it captured before saving. If MarkAsDirty ran in
	/// between, the stored timestamp no longer matches and the profile stays dirty. For example,
	/// capture T1, save, a change at T2, then MarkAsClean(T1) leaves IsDirty true.
	/// </summary>
	public static void MarkAsClean(DateTime timestamp)
	{
		lock(_IsDirtyLock)
		{
			if (timestamp == _LastChangeTimestamp)
			{
				_IsDirty = false;
			}
		}
	}
		
	public static bool ShowLeagueFirstRaceMessage 
	{ 
		set { LocalStorage.Instance.SetBool("show_league_first_race_message", value); } 
		get { return LocalStorage.Instance.GetBoolOrDefault("show_league_first_race_message"); }
	}
	
	public static bool LeagueFirstRaceTutorialShown {
		get { return LocalStorage.Instance.GetBoolOrDefault ("first_time_league_tutorial_shown"); }
		set { LocalStorage.Instance.SetBool ("first_time_league_tutorial_shown", value); }
	}

	public static int PodiumLeaguePopupShownCount
	{
		get { return LocalStorage.Instance.GetIntOrDefault("podium_league_popup_shown_count"); }
		set { LocalStorage.Instance.SetInt("podium_league_popup_shown_count", value); }
	}

	public static int FriendsCenterOpened
	{
		get { return LocalStorage.Instance.GetIntOrDefault("friends_center_opened"); }
		set { LocalStorage.Instance.SetInt("friends_center_opened", value); }
	}

	public static bool ShowRateUs
	{
		get { return LocalStorage.Instance.GetBoolOrDefault("show_rate_us_popup"); }
		set { LocalStorage.Instance.SetBool("show_rate_us_popup", value); }
	}

	public static bool HasRatedTheApp
	{
		get { return LocalStorage.Instance.GetBoolOrDefault("has_rated_app"); }
		set { LocalStorage.Instance.SetBool("has_rated_app", value); }
	}

	public static bool HasShownRateUsPopUpForCurrentLevel
	{
		// The key includes the current player level, so at level 7 it is
		// "rate_us_popup_shown_for_7", and the flag starts out unset again at each new level.
		get { return LocalStorage.Instance.GetBoolOrDefault(string.Format("rate_us_popup_shown_for_{0}", PlayerLevelManager.CurrentPlayerLevel.Level)); }
		set { LocalStorage.Instance.SetBool(string.Format("rate_us_popup_shown_for_{0}", PlayerLevelManager.CurrentPlayerLevel.Level), value); }
	}

	public static bool ShowMultiplayerUnlocked
	{
		get { return LocalStorage.Instance.GetBoolOrDefault("is_multiplayer_unlock_shown"); }
		set { LocalStorage.Instance.SetBool("is_multiplayer_unlock_shown", value); }
	}
	
	public static bool IsFacebookMismatchAvailable {
		get { return LocalStorage.Instance.GetBoolOrDefault("is_fb_mismatch"); }
		set { LocalStorage.Instance.SetBool("is_fb_mismatch", value); }
	}	

	public static bool IsGameCenterMismatchAvailable {
		get { return LocalStorage.Instance.GetBoolOrDefault("is_gc_mismatch"); }
		set { LocalStorage.Instance.SetBool("is_gc_mismatch", value); }
	}

	 public static string MismatchName
	 {
	      get { 
	          return LocalStorage.Instance.GetStringOrDefault("mismatch_name"); 
	      } 
	      set { LocalStorage.Instance.SetString("mismatch_name", value); }
	 }
	
	public static float LastAppVersion {
		get { return LocalStorage.Instance.GetFloatOrDefault("last_app_version"); }
		set { LocalStorage.Instance.SetFloat("last_app_version", value); }
	}	

	public static bool UpdateNotesShown {
		get { return LocalStorage.Instance.GetBoolOrDefault("update_notes_shown"); }
		set { LocalStorage.Instance.SetBool("update_notes_shown", value); }
	}
	
	public static string PlayerId {
		get { return LocalStorage.Instance.GetStringOrDefault("player_id"); }
		set { LocalStorage.Instance.SetString("player_id", value); }
	}

    public static string FullName {
        // Falls back to PlayerName when the stored full name is null or empty.
        get { var full_name = LocalStorage.Instance.GetStringOrDefault("full_name"); return string.IsNullOrEmpty(full_name) ? PlayerName : full_name; }
        set { LocalStorage.Instance.SetString("full_name", value); }
    }

    public static string PlayerName {
        get { return LocalStorage.Instance.GetStringOrDefault("player_name"); }
        set { LocalStorage.Instance.SetString("player_name", value); }
    }

	public static string Username {
		get { return PlayerName; }
	}

	public static bool StartSessionConflictCheck
	{
		get { return LocalStorage.Instance.GetBoolOrDefault("start_session_conflict_check"); }
		set { LocalStorage.Instance.SetBool("start_session_conflict_check", value); }
	}
	
	/// <summary>
	/// Returns false and does nothing else for a null or empty username. Otherwise it stores the
	/// name in the keychain, starts asynchronous ID updates for each logged-in Google Play or
	/// Facebook account, registers for push notifications and returns true without waiting for any
	/// server result.
	/// </summary>
	public static bool SetUserDetails(string username)
	{
		if(!string.IsNullOrEmpty(username))
		{
			GameHubManager.SetUsernameInKeyChain(username);
			if(GameHubManager.GooglePlay.IsLoggedIn)
			{
				// Marked as success before the server call; a failed update marks it failed.
				GameHubManager.GooglePlay.UpdateState(GameHubState.Success);
				NinjumpAPI.UpdateGooglePlayId(GameHubManager.GooglePlay.Id, GameHubManager.GooglePlay.Alias, (status)=>{
					if(status)
					{
						GameHubManager.GooglePlay.UpdateState(GameHubState.Success);
					}
					else
					{
						GameHubManager.GooglePlay.UpdateState(GameHubState.Failed);
					}
				});
			}	
			if (GameHubManager.Facebook.IsLoggedIn)
			{
				// Only a successful update changes the Facebook state; a failure leaves it as it
				// was.
				NinjumpAPI.UpdateFacebook((status, error)=>{
					if (status)
					{
						GameHubManager.Facebook.UpdateState(GameHubState.Success);
					}
				});
			}	
			PushNotificationManager.Register();
			return true;
		}
		else
		{
			return false;
		}
	}

	public static string GameCenterId {
		get { return LocalStorage.Instance.GetStringOrDefault("game_center_id"); }
		set { LocalStorage.Instance.SetString("game_center_id", value); }
	}

	public static string GooglePlayId { 
		get { return LocalStorage.Instance.GetStringOrDefault(LocalStorageKeys.GOOGLE_PLAY_ID); } 
		set { LocalStorage.Instance.SetString(LocalStorageKeys.GOOGLE_PLAY_ID, value); }
	}
	
	public static string GameCircleUserId {
		get { return LocalStorage.Instance.GetStringOrDefault("Amazon_userId"); }
		set { LocalStorage.Instance.SetString("Amazon_userId", value); }
	}
	
	public static string FacebookId {
		get { return LocalStorage.Instance.GetStringOrDefault("facebook_user_id"); }
	}
	
	public static string AvatarPictureURL {
		get { 
			// Returns an empty string rather than a URL when no Facebook id is stored.
			if(string.IsNullOrEmpty(FacebookId)) { return string.Empty; }
			else { return Util.GetFBAvatarURL(FacebookId); }
		}
	}	
	
	public static string CurrentCharacterName {
		get { return CurrentCharacter.Name; }
	}
	
	public static string CurrentCharacterId {
		get { return LocalStorage.Instance.GetStringOrDefault("current_character"); }
		// The private setter saves with a hash immediately. Outside code changes it through
		// SetCharacterId.
		private set { LocalStorage.Instance.SetString("current_character", value); LocalStorage.Instance.SaveWithHash();}
	}
	
	public static string CurrentCharacterAtlas {
		// Takes the atlas from the server stats when loaded, and otherwise looks up the character
		// by the locally stored id.
		get { return NinjumpAPI.Player != null && NinjumpAPI.Player.PlayerStat != null ? 
				NinjumpAPI.Player.PlayerStat.CurrentCharacterAtlas : CharacterManager.GetCharacterById(CurrentCharacterId).CharacterAtlas; }
	}
	
	public static string CurrentCharacterColor {
		get { 
				// Resolves in three steps: the colour matching CurrentCharacterColourId, then the
				// character's default colour, then the first character's default colour value when
				// both are null.
				var charColour = CurrentCharacter.GetCharacterColourById(CurrentCharacterColourId) ?? CurrentCharacter.DefaultCharacterColor;

				return charColour != null ? charColour.ColorValue : CharacterManager.AllCharacters[0].DefaultCharacterColorValue;
		}
	}
	
	public static string CurrentCharacterColourId {
		// The server colour id wins whenever player stats are loaded. The private setter writes
		// only the local key, so its value is seen only while stats are absent.
		get { return NinjumpAPI.Player != null && NinjumpAPI.Player.PlayerStat != null ? 
				NinjumpAPI.Player.PlayerStat.CurrentCharacterColour : LocalStorage.Instance.GetString("current_character_color"); 
			}
		private set { LocalStorage.Instance.SetString("current_character_color", value); }
	}
	
	public static Weapon CurrentCharacterWeapon {
		get {
			// Returns null when the stored id matches no weapon in WeaponManager. The setter reads
			// value.Id, so it needs a non-null weapon.
			string weaponId = LocalStorage.Instance.GetString("current_weapon");
			Weapon weapon = WeaponManager.Instance.Items.FirstOrDefault(w => w.Id == weaponId);
			return weapon;
		}
		set { LocalStorage.Instance.SetString("current_weapon", value.Id); }
	}

	public static string CurrentCharacterHeadIcon {
		get { return CurrentCharacter.GetHeadIconForColorValue(CurrentCharacterColor); }
	}
	
	public static Character CurrentCharacter {
		get { return CharacterManager.GetCharacterById(CurrentCharacterId); }
	}

	public static string[] CurrentCharacterColoursOwned {
		get {
			// Owned colours are found by the prefix "<character name>-", so a character named X
			// matches unlocked ids starting with "X-". Returns null when no player is loaded or no
			// result comes back.
			var charStart = CurrentCharacterName + "-";
			var cols = (NinjumpAPI.Player != null) ? NinjumpAPI.Player.GetUnlockedContentStartingWith( charStart ) : null;
			return (cols != null) ? cols.ToArray() : null;

		}
	}
	
	public static GameObject SinglePlayerPrefab {
		get { 
			// Built on first access from the current character, atlas and name, then reused until
			// Refresh clears it.
			if(_SinglePlayerPrefab == null)
			{
				PlayerInfo playerInfo = new PlayerInfo{isAIPlayer = false, m_sCharacterName = CurrentCharacterName,
						m_sCharacterAtlas = CurrentCharacterAtlas, m_sUserName = PlayerName};
				_SinglePlayerPrefab = GameManager.Instance.GetPlayerPrefab(playerInfo, GameMode.SinglePlayer, false);
			}
			return _SinglePlayerPrefab;
		}
	}
	
	public static GameObject MultiPlayerPrefab {
		get { 
			if(_MultiPlayerPrefab == null)
			{
				PlayerInfo playerInfo = new PlayerInfo{isAIPlayer = false, m_sCharacterAtlas = CurrentCharacterAtlas, m_sCharacterName = CurrentCharacterName,
				m_sUserName = PlayerName};
				_MultiPlayerPrefab = GameManager.Instance.GetPlayerPrefab(playerInfo, GameMode.Multiplayer, false);
			}
			return _MultiPlayerPrefab;
		}
	}
	
	public static int Jades {
		// Server value first; the local "jades" key is used only before player stats load.
		get { return (NinjumpAPI.Player != null && NinjumpAPI.Player.PlayerStat != null) ? NinjumpAPI.Player.PlayerStat.Jade :
				 LocalStorage.Instance.GetIntOrDefault("jades"); }
	}

	public static int Coins {
		// The getter prefers the server value, while the private setter writes only the local
		// "coins" key.
		get { return NinjumpAPI.Player != null && NinjumpAPI.Player.PlayerStat != null ? NinjumpAPI.Player.PlayerStat.Coins :
				LocalStorage.Instance.GetIntOrDefault("coins"); }
		private set { LocalStorage.Instance.SetInt("coins", value); }
	}

    public static bool IsFirstTime 
    { 
        // Stored inverted: 0 means first time, so setting true stores 0 and setting false stores
        // 1. Because GenericGet treats 0 as unloaded, a true value is re-read from storage on each
        // access.
        get { return GenericGet("is_first_time", ref _IsFirstTime) == 0; }
        set { GenericSet<int>("is_first_time", value ? 0 : 1, ref _IsFirstTime, LocalStorage.Instance.SetInt); }
    }

    public static bool IsAddFriendsFirstTime
    {
        get { return GenericGet("is_add_friends_first_time", ref _IsAddFriendsFirstTime) == 0; }
        set { GenericSet<int>("is_add_friends_first_time", value ? 0 : 1, ref _IsAddFriendsFirstTime, LocalStorage.Instance.SetInt); }
    }

    public static bool IsFriendsFirstTime
    {
        get { return GenericGet("is_friends_first_time", ref _IsFriendsFirstTime) == 0; }
        set { GenericSet<int>("is_friends_first_time", value ? 0 : 1, ref _IsFriendsFirstTime, LocalStorage.Instance.SetInt); }
    }

	public static bool IsAppRated 
    { 
        // Unlike the first-time flags, this one stores 1 for true and 0 for false.
        get { return GenericGet("is_rated_app", ref _IsAppRated) == 1; }
        set { GenericSet<int>("is_rated_app", value ? 1 : 0, ref _IsAppRated, LocalStorage.Instance.SetInt); }
    }
	
	public static string LeagueNotificationId
	{
		get { return LocalStorage.Instance.GetStringOrDefault("league_notif"); }
		set { LocalStorage.Instance.SetString("league_notif", value); }
	}
	
	public static int XP {
		get { return LocalStorage.Instance.GetIntOrDefault("current_xp"); }
		// Each XP change is saved with a hash immediately. Level and LevelCompletionPercentage
		// derive from it.
		private set { LocalStorage.Instance.SetInt("current_xp", value); LocalStorage.Instance.SaveWithHash();}
	}
	
	public static int Level {
        get { 
            // Falls back to level 1 when PlayerLevelManager finds no level for the current XP.
            var levelInfo = PlayerLevelManager.GetPlayerLevelInfoByXP(XP);
            return levelInfo != null ? levelInfo.Level : 1; 
        }
    }
	
	public static float LevelCompletionPercentage {
        get { return PlayerLevelManager.GetLevelCompletionPercentage(XP); }
    }

	public static int Medals {
		get { 
			// Reads 0 until player stats are loaded; there is no local copy.
			var medals = (NinjumpAPI.Player != null && NinjumpAPI.Player.PlayerStat != null) ? NinjumpAPI.Player.PlayerStat.Medals : 0;
			return medals;
		}
	}

	public static int Trophies {
		get { return LocalStorage.Instance.GetIntOrDefault("current_trophies"); }
		private set { LocalStorage.Instance.SetInt("current_trophies", value); LocalStorage.Instance.SaveWithHash();}
	}
	
	public static bool IsRegistered {
		get { return GameHubManager.IsUsernamePresentInKeyChain; }
	}

    public static bool IsCoinsDoublerEnabled {
        // Both purchase checks look up fixed Store ids in the local unlocked_items array through
        // IsPurchased.
        get { return PlayerProfile.IsPurchased(Store.CoinDoubler); }
    }

    public static bool IsAdsDisabled {
        get { return PlayerProfile.IsPurchased(Store.RemoveAds); }
    }
	
	public static bool IsLanguageEnglish{
		set { LocalStorage.Instance.SetBool("is_english", value); }
		get { return LocalStorage.Instance.GetBoolOrDefault("is_english"); }
	}

	public static bool CanShowFacebookShare {
		// Sharing is offered only while the character with CharacterManager.BheemCharacterID is
		// not among the unlocked items.
		get { return !PlayerProfile.IsPurchased(CharacterManager.BheemCharacterID); }
	}
	
	public static PlayerCardItemCollection CardsOwned {
		get { return NinjumpAPI.Player != null && NinjumpAPI.Player.PlayerStat != null ? NinjumpAPI.Player.Cards : null;}		
	}
	
	public static int TotalCardsOwnedCount {
		get { 
			// Returns 0 when the player or its stats are not loaded.
			return NinjumpAPI.Player != null && NinjumpAPI.Player.PlayerStat != null ? NinjumpAPI.Player.Cards.TotalCardCount : 0;					
		}
	}

	public static string[] CardsUnlocked {
		// Never returns null: an empty array stands in when nothing is loaded.
		get { return NinjumpAPI.Player != null && (NinjumpAPI.Player.CardsUnlocked != null) ? NinjumpAPI.Player.CardsUnlocked.ToArray() : new string[]{}; }
	}

	public static string[] UnlockedItems {
		get { 
	        // Returns null rather than an empty array when the key has never been written.
	        if(LocalStorage.Instance.HasKey("unlocked_items"))
	            return LocalStorage.Instance.GetStringArray("unlocked_items");
            else
                return null;			
		}
	}

	public static bool IsLeagueUnlocked {
		get {

			// True only when the loaded feature list contains this id; false before the player is
			// loaded.
			return (NinjumpAPI.Player != null 
					&& NinjumpAPI.Player.GameFeaturesUnlocked != null) ? NinjumpAPI.Player.GameFeaturesUnlocked.Contains("GFL-001") :
				false;
		}
	}
	
	public static Tuple<string,int> GetCardByName(string cardName) {
		return (NinjumpAPI.Player != null && NinjumpAPI.Player.Cards != null) ? NinjumpAPI.Player.Cards.GetCardNameAndQuantityByName(cardName) : null;
	}
	
	public static string GetCardShortNamesWithCountsAsFormattedString() {
		var names = "none";
		// Joins entries as "ShortName(Quantity)" with dashes, so cards A×2 and B×1 give
		// "A(2)-B(1)". Returns "none" when there are no cards or stats are not loaded.
		if(CardsOwned != null && CardsOwned.Count > 0)
			names = string.Join( "-", PlayerProfile.CardsOwned.Select(c => string.Format( "{0}({1})", c.CardInfo.ShortName, c.Quantity ) ).ToArray() );

		return names;
	}
	
	public static int GetCardCount(string cardName) {
		var card = PlayerProfile.GetCardByName(cardName);
		// The tuple's Second holds the quantity; a missing card or unloaded player gives 0.
		var count = (card != null) ? card.Second : 0;
		return count;
	}

    public static TauntInfo DefaultPowerHitTaunt {
        get { return TauntPackManager.GetTauntById("IGT-APH-001"); }
    }

    public static TauntInfo DefaultGettingHitTaunt {
        get { return TauntPackManager.GetTauntById("IGT-AGH-001"); }
    }

	/// <summary>
	/// Does a linear search of the stored unlocked_items array and returns false when the key is
	/// absent.
	/// </summary>
	public static bool IsPurchased(string id)
	{
        var unlocked_items = LocalStorage.Instance.GetStringArray("unlocked_items");

		if(unlocked_items != null)
        {
            var list = unlocked_items.ToList();
		    if(list != null && list.Contains(id))
		    {
			    return true;
		    }		
        }
        
		return false;
	}

    /// <summary>
    /// Counts unlocked ids whose GameElement has exactly the given Type, and skips ids with no
    /// matching element. For example, TotalWeaponsOwned passes "weapon".
    /// </summary>
    public static int UnlockedItemCount(string type)
    {
        int count = 0;
        var unlocked_items = LocalStorage.Instance.GetStringArray("unlocked_items");

		if(unlocked_items != null)
        {
			foreach(var id in unlocked_items)
			{
			    GameElement ge = GameElementManager.GetGameElementById(id);
			    if(ge != null && ge.Type == type)
			    {
				    count++;
			    }
			}
        }	

        return count;
    }
	 	
	public static void RestoreProfile(Player player)
	{
		if((player != null) && (player.PlayerStat != null))
		{
		}
	}
	
	/// <summary>
	/// Overwrites the profile with first-run defaults, including a fresh install timestamp, zero
	/// race counts, default colour and weapon, AI level 1 and default names. Setting IsFirstTime to
	/// false stores 1 and marks the profile dirty. Calling it on an existing profile resets these
	/// values, and it ends by persisting through Save.
	/// </summary>
	public static void Initialize()
	{ 	
        Util.Log("*** WARNING *** [PlayerProfile] Initialize Values to Defaults");
		IsFirstTime = false;
		IsAppRated = false;        
        _Name = null;		
		
		LocalStorage.Instance.SetBool("detailed_stats", false);

		LocalStorage.Instance.SetInt("ad_frequency", 1);
		
		LocalStorage.Instance.SetInt("installed_date", Util.CurrentUTCTimestamp);

        LocalStorage.Instance.SetInt("total_races", 0);
		LocalStorage.Instance.SetInt("total_races_won", 0);

		LocalStorage.Instance.SetString("current_character_color", "IGL-001-001");
		LocalStorage.Instance.SetString("current_weapon", "IGW-001");
		
		Settings.IsBackgroundMusicOn = true;
		Settings.IsSoundFxOn = true;
		CurrentAiLevel = 1;
		Tutorial.IsComplete = true;

        LocalStorage.Instance.SetInt("is_updated", 1);        

        LocalStorage.Instance.SetString("current_app_version", "2.3");
        LocalStorage.Instance.SetString("player_name", "Player");
        LocalStorage.Instance.SetString("full_name", "Player");

        GameEvents.LogEvent("App-FirstStart", false);

		Save();	
	}
	
	/// <summary>
	/// Both Save overloads end in LocalStorage.Instance.Save(), without the hash used by the XP,
	/// trophy and character setters.
	/// </summary>
	public static void Save()
	{
		Save(null);
	}
	
	public static void Save(Action<bool> callback)
	{         
		LocalStorage.Instance.Save();
	}

	/// <summary>
	/// The store-badge flag is read before DeleteAll because the wipe would lose it. It is written
	/// back afterwards, together with has_shown_inapp. Static caches such as the prefabs and the
	/// first-time flags are not touched here; Refresh clears those.
	/// </summary>
	public static void LogoutAndClearAll()
	{
		var dont_show_store_badge = LocalStorage.Instance.GetBoolOrDefault("dont_show_store_badge");
		
        NinjumpAPI.Logout();
		GameHubManager.ClearKeyChain();
		LocalStorage.Instance.DeleteAll();		

		if(GameHubManager.Facebook.IsLoggedIn)
			GameHubManager.Facebook.Logout();
		if(GameHubManager.GooglePlay.IsLoggedIn)
			GameHubManager.GooglePlay.Logout();

		LocalStorage.Instance.SetBool("has_shown_inapp", true);
        LocalStorage.Instance.SetBool("dont_show_store_badge", dont_show_store_badge);
	}

	public static void ApplicationOnSuspending()
	{		
	}
	
	/// <summary>
	/// Goes through the private setter, which saves with a hash. Cached prefabs keep the old
	/// character until Refresh is called.
	/// </summary>
	public static void SetCharacterId(string id)
	{
		CurrentCharacterId = id;
	}
	
	/// <summary>
	/// Adds coins with no spending bookkeeping, then saves with a hash and calls
	/// BraleLiaApi.SyncData(null).
	/// </summary>
	public static void UpdateCoinsOnly(int addCoins) {
		Coins += addCoins;
		LocalStorage.Instance.SaveWithHash();
		BraleLiaApi.SyncData(null);
	}
	
	public static void UpdateCoins(int coinsToModify) {
		
		// Only negative amounts count as spending. For example, -50 adds 50 to CoinsSpent and then
		// lowers Coins by 50.
		if(0 > coinsToModify) { CoinsSpent += (coinsToModify * -1); }
		Coins += coinsToModify;
		LocalStorage.Instance.SaveWithHash();
		BraleLiaApi.SyncData(null);
	}
	
	// race end rewards: coins, jades, trophies
	public static void CalculateRaceEndRewards(int position, GameStats stats) 
	{
		// Position is 1-based, so first place reads index 0 of each config array. A position
		// outside the arrays' range throws before anything is written.
		int inx = position - 1;
		int coins = GameConfig.RacePositionCoinEarnings[inx];
		// With the doubler purchased, a position worth 30 coins pays 60. Trophies are never
		// doubled.
		if(PlayerProfile.IsCoinsDoublerEnabled) { coins = coins * 2; }

		int trophies = GameConfig.RacePositionTrophyEarnings[inx];
		
		Coins += coins;
		Trophies += trophies;

		// XP is skipped when no stats are given, but coins and trophies are still awarded.
		if(stats != null)
			XP += stats.xp_earned_in_race;

        // Each finished race uses up one use of a rented character or weapon, and the count never
        // drops below 0.
        if(Store.IsCharacterRented)
        {
            var count = Store.RentedCharacterValue;
            if(count > 0) { Store.UpdateRentedPropertyValue(Store.RentedCharacter.ItemType, count-1); }
        }

        if(Store.IsWeaponRented)
        {
            var count = Store.RentedWeaponValue;
            if(count > 0) { Store.UpdateRentedPropertyValue(Store.RentedWeapon.ItemType, count-1); }
        }
		
		// The win flag is position 1; hits and deaths count as 0 when stats are null.
		Leaderboard.UpdateRaceData(1==position, stats!=null?stats.total_hits:0, stats!=null?stats.num_of_deaths:0, trophies);
        BraleLiaApi.SyncData(null);
		// Runs last and reads LooseStreak and WinStreak as they are stored; this method does not
		// update the streaks itself.
		UpdateAILevel(position);

	}
    
    /// <summary>
    /// Pays a fixed 20 coins, adds them to VideoCoinCount, increments VideoAdsShownCount and
    /// returns the amount paid.
    /// </summary>
    public static int RewardVideoWatched() {

		var coins = 20;
		Coins += coins;
		VideoCoinCount += coins;

        VideoAdsShownCount++;

		return coins;
    }

	// provide very simple easier/harder handling
	private static void UpdateAILevel(int position)
	{
		// A losing streak of 2 or more lowers the level by one when it is above 1, and takes
		// priority over a win. Otherwise a first place with a win streak of 2 or more raises it by
		// one. Because the getter clamps, level 5 plus one writes 6, then reads back as 5 and is
		// stored as 5.
		if(LooseStreak >= 2 && CurrentAiLevel > 1)
		{
			CurrentAiLevel--;
		}
		else if(position == 1 && WinStreak >= 2) 
		{
			CurrentAiLevel++;
		}		
		CurrentAiLevel = Mathf.Clamp(CurrentAiLevel, 1, 5);
	}

	/// <summary>
	/// Clears the first-time and app-rated caches and both prefabs, so the next access re-reads
	/// storage and rebuilds. The two friends flags keep their cached values.
	/// </summary>
	public static void Refresh()
	{
		_IsAppRated = 0;
		_IsFirstTime = 0;		
		_MultiPlayerPrefab = null;
		_SinglePlayerPrefab = null;
	}
	
	/// <summary>
	/// Adds the character to inventory and unlocked items.
	/// </summary>
	/// <returns><c>true</c>, if character was added, <c>false</c> otherwise.</returns>
	/// <param name="character">Character.</param>
	public static bool AddCharacterToInventory(Character character)
	{
		// Lowers the AI level by 2 before unlocking. The result is always true, because
		// AddToUnlockedItems always returns true.
		AIManager.ModifyAILevel(-2);
        var status = AddToUnlockedItems(character.Id);

        return status;
	}
	
	/// <summary>
	/// Adds the weapon to inventory and unlocked items.
	/// </summary>
	/// <returns><c>true</c>, if weapon was added, <c>false</c> otherwise.</returns>
	/// <param name="weapon">Weapon.</param>
	public static bool AddWeaponToInventory(Weapon weapon)
	{
		AIManager.ModifyAILevel(-2);
        var status = AddToUnlockedItems(weapon.Id);

        return status;
	}

	/// <summary>
	/// Adds the feature unlocked item.
	/// </summary>
	/// <returns><c>true</c>, if feature was added to inventory, <c>false</c> otherwise.</returns>
	/// <param name="id">Id.</param>
	public static bool AddFeatureToInventory(string id)
	{
		return AddToUnlockedItems(id);
	}

	/// <summary>
	/// Read-modify-write of the unlocked_items array. An id already present is not written again,
	/// but the sync and the completion checks still run. Each completion flag is persisted when its
	/// message is published, so each message goes out once until storage is wiped. GotEverything
	/// needs both other flags, possibly set earlier in the same call.
	/// </summary>
	private static bool AddToUnlockedItems(string id)
	{
		string[] items = LocalStorage.Instance.GetStringArray("unlocked_items");

		List<string> unlockedItems = null;

		if(items == null)
        {
        	unlockedItems = new List<string>();
        }
        else 
        {
        	unlockedItems = items.ToList();
        }
		
		if(!unlockedItems.Contains(id))
		{
			unlockedItems.Add(id);
			LocalStorage.Instance.SetStringArray("unlocked_items", unlockedItems.ToArray());
		}	
        
		BraleLiaApi.SyncData(null);
		
		if(!GotAllWeapons && WeaponManager.GotAllWeapons())
		{
            Util.Log("Got all weapons");
            GotAllWeapons = true;
			MessageBroker.Publish("//app/got_all_weapons");
		}

		if(!GotAllCharacters && CharacterManager.GotAllCharacters())
		{
            Util.Log("Got all characters");
            GotAllCharacters = true;
			MessageBroker.Publish("//app/got_all_characters");
		}
		
		if(!GotEverything && GotAllWeapons && GotAllCharacters)
		{
            Util.Log("Got everything");
            GotEverything = true;
			MessageBroker.Publish("//app/got_everything");
		}
            
		return true;
	}
		
	/// <summary>
	/// A cached value of 0 or below counts as unloaded and is read from storage again.
	/// </summary>
	private static int GenericGet(string key, ref int currentValue)
	{
        if(0 >= currentValue) { currentValue = LocalStorage.Instance.GetInt(key); }
        return currentValue;
	}

	/// <summary>
	/// Only exactly 0.0 counts as unloaded for floats.
	/// </summary>
	private static float GenericGet(string key, ref float currentValue)
	{
		if(currentValue == 0.0f) { currentValue = LocalStorage.Instance.GetFloat(key); }
		return currentValue;
	}
	
	/// <summary>
	/// For reference types, null counts as unloaded and the supplied getter fills the cache.
	/// </summary>
	private static T GenericGet<T>(string key, ref T currentValue, Func<string, T> getMethod) where T : class
	{
        if(null == currentValue) { currentValue = getMethod(key); }
        return currentValue;
	}

	/// <summary>
	/// Updates the cache and storage, then marks the profile dirty. It does not save storage; that
	/// is left to Save.
	/// </summary>
	private static void GenericSet<T>(string key, T newValue, ref T currentValue, Action<string, T> setMethod) 
	{
        currentValue = newValue;
        setMethod(key, newValue);
		MarkAsDirty();
	}
	#region Friends and Session Count
    public static int TotalFriends { get { return LocalStorage.Instance.GetIntOrDefault("TOTAL_FRIEND_COUNT"); } set { LocalStorage.Instance.SetInt("TOTAL_FRIEND_COUNT", value); } }	
	public static int TotalSpins { get { return LocalStorage.Instance.GetIntOrDefault("TOTAL_SPIN_COUNT"); } set { LocalStorage.Instance.SetInt("TOTAL_SPIN_COUNT", value); } }
	#endregion

	/// <summary>
	/// Initialize stores installed_date as an integer Unix timestamp from Util.CurrentUTCTimestamp.
	/// </summary>
	public static DateTime InstalledDate { get { return Util.FromUnixTimestamp(LocalStorage.Instance.GetIntOrDefault("installed_date")); } }

	/// <summary>
	/// Convert.ToInt32 rounds a double to the nearest integer with ties to even, so 36 hours (1.5
	/// days) gives 2 and 60 hours (2.5 days) also gives 2.
	/// </summary>
	public static int DaysSinceInstall { get { return Convert.ToInt32((DateTime.UtcNow - InstalledDate).TotalDays); } }

	public static int CoinsSpent { get { return LocalStorage.Instance.GetIntOrDefault("coins_spent"); } private set {LocalStorage.Instance.SetInt("coins_spent", value); } }
	
	public static float MoneySpent { get { return LocalStorage.Instance.GetFloatOrDefault("money_spent"); } set { LocalStorage.Instance.SetFloat("money_spent", value); }}
	
	public static int InAppPurchaseCount { get { return LocalStorage.Instance.GetIntOrDefault("inapp_purchase_count"); } set { LocalStorage.Instance.SetInt("inapp_purchase_count", value); } }
	
	public static int TotalWeaponsOwned { get { return UnlockedItemCount("weapon"); } }

	public static int TotalCharactersOwned { get { return UnlockedItemCount("character"); } }

	public static int LeagueJadeCount { get { return LocalStorage.Instance.GetIntOrDefault("LJ"); } }
	public static int LeagueCoinCount { get { return LocalStorage.Instance.GetIntOrDefault("LC"); } }

	public static int VideoCoinCount { get { return LocalStorage.Instance.GetIntOrDefault("VC"); } set { LocalStorage.Instance.SetInt("VC", value); }  }
	public static int VideoAdsShownCount { get { return LocalStorage.Instance.GetIntOrDefault("video_shown_count"); } set { LocalStorage.Instance.SetInt("video_shown_count", value); }}

    /// <summary>
    /// Initialize resets both race counts to 0 through their raw keys, bypassing these private
    /// setters.
    /// </summary>
    public static int RacesTotal {
		get { return LocalStorage.Instance.GetIntOrDefault("total_races"); }
		private set { LocalStorage.Instance.SetInt("total_races", value); }
	}
	
	public static int SwimTutorialShownCount 
	{
        get { return LocalStorage.Instance.GetInt("swim_tutorial_shown"); }
        set { LocalStorage.Instance.SetInt("swim_tutorial_shown", value);}
    }

	public static int RacesWon {
		get { return LocalStorage.Instance.GetIntOrDefault("total_races_won"); }
		private set { LocalStorage.Instance.SetInt("total_races_won", value); }
	}	
	
	public static int HitsTotal {
		get { return LocalStorage.Instance.GetIntOrDefault(LocalStorageKeys.TOTAL_HITS); } set { LocalStorage.Instance.SetInt(LocalStorageKeys.TOTAL_HITS, value); }
	}
	
	public static int DeathsTotal {
		get { return LocalStorage.Instance.GetIntOrDefault(LocalStorageKeys.TOTAL_DEATHS); } set { LocalStorage.Instance.SetInt(LocalStorageKeys.TOTAL_DEATHS, value); }
	}
	
	/// <summary>
	/// UpdateAILevel reads both streaks; neither is changed in this class.
	/// </summary>
	public static int LooseStreak {
		get { return LocalStorage.Instance.GetIntOrDefault(LocalStorageKeys.LOOSE_STREAK); } set { LocalStorage.Instance.SetInt(LocalStorageKeys.LOOSE_STREAK, value); }
	}
	
	public static int WinStreak {
		get { return LocalStorage.Instance.GetIntOrDefault(LocalStorageKeys.WIN_STREAK);} set { LocalStorage.Instance.SetInt(LocalStorageKeys.WIN_STREAK, value); }
	}

	public static int MissionsCompleted {
		get { return LocalStorage.Instance.GetIntOrDefault("missions_completed_count"); } set { LocalStorage.Instance.SetInt("missions_completed_count", value); }
	}
	public static int RacesPlayedForCurrentMission {
		get { return LocalStorage.Instance.GetIntOrDefault("races_played_current_mission"); } set { LocalStorage.Instance.SetInt("races_played_current_mission", value); }
	}	
	public static int FirstRaceWon {
		get { return LocalStorage.Instance.GetIntOrDefault(LocalStorageKeys.FIRST_WIN);} set { LocalStorage.Instance.SetInt(LocalStorageKeys.FIRST_WIN, value); }
	}
	public static int FirstMissionCompleted {
		get { return LocalStorage.Instance.GetIntOrDefault("first_mission_completed");} set { LocalStorage.Instance.SetInt("first_mission_completed", value); }
	}      
    
    /// <summary>
    /// Set only by AddToUnlockedItems here and persisted, so the got-everything messages are not
    /// repeated. LogoutAndClearAll's DeleteAll clears these flags.
    /// </summary>
    public static bool GotEverything
    {   
        get { return LocalStorage.Instance.GetBoolOrDefault("got_everything"); }
        set { LocalStorage.Instance.SetBool("got_everything", value); }
    }

    public static bool GotAllWeapons
    {
        get { return LocalStorage.Instance.GetBoolOrDefault("got_all_weapons"); }
        set { LocalStorage.Instance.SetBool("got_all_weapons", value); }
    }

    public static bool GotAllCharacters
    {
        get { return LocalStorage.Instance.GetBoolOrDefault("got_all_characters"); }
        set { LocalStorage.Instance.SetBool("got_all_characters", value); }
    }
    
    public static int InitiallyPlayedSnowLevelCount
    {
        get { return LocalStorage.Instance.GetIntOrDefault("initially_played_snow_count"); }
        set { LocalStorage.Instance.SetInt("initially_played_snow_count", value); }
    }

    /// <summary>
    /// Paired start and finish counters stored as plain ints under short keys, with no logic beyond
    /// storage.
    /// </summary>
    public static int InterstialStarted
    {
        get { return LocalStorage.Instance.GetIntOrDefault("i_start"); }
        set { LocalStorage.Instance.SetInt("i_start", value); }
    }

    public static int InterstialCompleted
    {
        get { return LocalStorage.Instance.GetIntOrDefault("i_finish"); }
        set { LocalStorage.Instance.SetInt("i_finish", value); }
    }

    public static int VideoStarted
    {
        get { return LocalStorage.Instance.GetIntOrDefault("v_start"); }
        set { LocalStorage.Instance.SetInt("v_start", value); }
    }

    public static int VideoCompleted
    {
        get { return LocalStorage.Instance.GetIntOrDefault("v_finish"); }
        set { LocalStorage.Instance.SetInt("v_finish", value); }
    }
	
	/// <summary>
	/// The per-provider video counters below follow the same pattern, with one start key and one
	/// completion key for each provider.
	/// </summary>
	public static int ZaprStarted
	{
		get { return LocalStorage.Instance.GetIntOrDefault("v_zapr_start"); }
		set { LocalStorage.Instance.SetInt("v_zapr_start", value); }
	}
	
	public static int ZaprCompleted
	{
		get { return LocalStorage.Instance.GetIntOrDefault("v_zapr_complete"); }
		set { LocalStorage.Instance.SetInt("v_zapr_complete", value); }
	}	

	public static int IronSourceStarted
	{
		get { return LocalStorage.Instance.GetIntOrDefault("v_iron_start"); }
		set { LocalStorage.Instance.SetInt("v_iron_start", value); }
	}
	
	public static int IronSourceCompleted
	{
		get { return LocalStorage.Instance.GetIntOrDefault("v_iron_complete"); }
		set { LocalStorage.Instance.SetInt("v_iron_complete", value); }
	}

	public static int AppNextStarted
	{
		get { return LocalStorage.Instance.GetIntOrDefault("v_appnext_start"); }
		set { LocalStorage.Instance.SetInt("v_appnext_start", value); }
	}
	
	public static int AppNextCompleted
	{
		get { return LocalStorage.Instance.GetIntOrDefault("v_appnext_complete"); }
		set { LocalStorage.Instance.SetInt("v_appnext_complete", value); }
	}
	
	public static int VungleStarted
	{
		get { return LocalStorage.Instance.GetIntOrDefault("v_vungle_start"); }
		set { LocalStorage.Instance.SetInt("v_vungle_start", value); }
	}
	
	public static int VungleCompleted
	{
		get { return LocalStorage.Instance.GetIntOrDefault("v_vungle_complete"); }
		set { LocalStorage.Instance.SetInt("v_vungle_complete", value); }
	}
	
	public static int UnityStarted
	{
		get { return LocalStorage.Instance.GetIntOrDefault("v_unity_start"); }
		set { LocalStorage.Instance.SetInt("v_unity_start", value); }
	}
	
	public static int UnityCompleted
	{
		get { return LocalStorage.Instance.GetIntOrDefault("v_unity_complete"); }
		set { LocalStorage.Instance.SetInt("v_unity_complete", value); }
	}
}
