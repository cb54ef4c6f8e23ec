/*
 * Holds one racer's statistics for a single race, and turns the player's entry into rewards and
 * profile updates when the race ends. Most numeric counters live in a private float dictionary
 * that the constructor seeds. Typed properties and the string indexer read and write that
 * dictionary, while GetField also serves derived totals and values kept in plain fields. COLUMNS
 * gives the column names for the CSV header, and WriteGameStatsToFile appends that header once,
 * followed by the dictionary serialized as JSON. HandleGameOver takes every racer's stats, picks
 * the first non-AI entry, and from it updates local storage, the player profile, GameManager's
 * race results and missions.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;
using System.IO;
using System.Linq;
using June.BraleLia.Missions;

/// <summary>
/// Game stats for a player.
/// </summary>
public class GameStats
{
	public static readonly string TABLE_NAME = "stats";
	/// <summary>
	/// File name that WriteGameStatsToFile appends to Application.persistentDataPath.
	/// </summary>
	private const string FILE_NAME = "GameStats.csv";

	public static int MinRecordsToSync = 5;
	public static int MaxRecordsToSync = 500;

	/// <summary>
	/// Column names shared by the CSV header and by field lookups. VALUES also holds literal names
	/// such as win_margin, total_hits, total_hit_by and video_ads, which GetField derives or
	/// answers rather than stores. It leaves out id, session_id, is_synced and
	/// shuriken_hit_source_water.
	/// </summary>
	public static class COLUMNS
	{
		/// <summary>
		/// Order here is the header order, written once per file. Reordering changes only the
		/// header, because each record line is JSON keyed by name rather than by position.
		/// </summary>
		public static readonly string[] VALUES =   new string[] {
			COLUMNS.start_time,
			COLUMNS.is_ai,
			COLUMNS.is_multiplayer,
			COLUMNS.is_friends_race,
			COLUMNS.player_level,
			COLUMNS.zone_name,
			COLUMNS.level_name,
			COLUMNS.level_map,
			COLUMNS.player_name,
			COLUMNS.player_avatar,
			COLUMNS.starting_pos,
			COLUMNS.ending_pos,
			COLUMNS.player_time,
			COLUMNS.time_p1,
			COLUMNS.time_p2,
			COLUMNS.time_p3,
			COLUMNS.time_p4,
			COLUMNS.num_of_deaths,
			COLUMNS.death_positions,
			COLUMNS.deaths_due_to_shurikens,
			COLUMNS.deaths_due_to_speedrun,
			COLUMNS.deaths_due_to_timefreeze,
			COLUMNS.ai_level,
			COLUMNS.opponent_positions,
			COLUMNS.total_powers_collected,
			COLUMNS.total_powers_used,
			COLUMNS.shuriken_collected,
			COLUMNS.shuriken_used,
			COLUMNS.shuriken_hit,
			COLUMNS.rocket_collected,
			COLUMNS.rocket_used,
			COLUMNS.rocket_hit,
			COLUMNS.portal_collected,
			COLUMNS.portal_used,
			COLUMNS.portal_hit,
			COLUMNS.portal_total_distance,
			COLUMNS.portal_max_distance,
			COLUMNS.portal_min_distance,
			COLUMNS.punchbox_collected,
			COLUMNS.punchbox_used,
			COLUMNS.punchbox_hits,
			COLUMNS.speedrun_collected,
			COLUMNS.speedrun_used,
			COLUMNS.time_freeze_collected,
			COLUMNS.time_freeze_used,
			COLUMNS.shield_collected,
			COLUMNS.shield_used,
			COLUMNS.shield_deflections,
			COLUMNS.hit_by_shuriken,
			COLUMNS.hit_by_rocket,
			COLUMNS.hit_by_portal,
			COLUMNS.hit_by_punchbox,
			COLUMNS.hit_by_timefreeze,
			COLUMNS.xp_earned_in_race,
			COLUMNS.coins_earned_in_race,
			COLUMNS.gems_earned,
			COLUMNS.total_xp,
			COLUMNS.total_coins,
			COLUMNS.coins_used_in_race,
			COLUMNS.cards_used_in_race,
			"win_margin",
            COLUMNS.fall_into_water,
			COLUMNS.punchbox_water_used,
			COLUMNS.water_shuriken_hits,
			COLUMNS.water_rocket_hits,
			COLUMNS.water_get_hit_by_shuriken,
			COLUMNS.water_get_hit_by_rocket,
			COLUMNS.shuriken_shoot_water_to_water,
			COLUMNS.rocket_shoot_water_to_water,
			COLUMNS.speedrun_used_water,
			COLUMNS.floating_punchbox_hit,
			"total_hits",
			"total_hit_by",
            "video_ads",
		};

		public const string id = "id";
		public const string session_id = "session_id";
		public const string start_time = "start_time";
		public const string is_ai = "is_ai";
		public const string is_multiplayer = "is_multiplayer";
		/// <summary>
		/// The member name and the stored column name differ: the column is is_friends.
		/// </summary>
		public const string is_friends_race = "is_friends";
		public const string player_level = "player_level";
		public const string zone_name = "zone_name";
		public const string level_name = "level_name";
		public const string level_map = "level_map";
		public const string player_name = "player_name";
		public const string player_avatar = "player_avatar";
		public const string starting_pos = "starting_pos";
		public const string ending_pos = "ending_pos";
		public const string player_time = "player_time";
		public const string time_p1 = "time_p1";
		public const string time_p2 = "time_p2";
		public const string time_p3 = "time_p3";
		public const string time_p4 = "time_p4";
		public const string num_of_deaths = "num_of_deaths";
		public const string death_positions = "death_positions";
		public const string deaths_due_to_shurikens = "deaths_due_to_shurikens";
		public const string deaths_due_to_speedrun = "deaths_due_to_speedrun";
		public const string deaths_due_to_timefreeze = "deaths_due_to_timefreeze";
		public const string ai_level = "ai_level";
		public const string opponent_positions = "opponent_positions";
		public const string total_powers_collected = "total_powers_collected";
		public const string total_powers_used = "total_powers_used";
		public const string shuriken_collected = "shuriken_collected";
		public const string shuriken_used = "shuriken_used";
		public const string shuriken_hit = "shuriken_hit";
		public const string rocket_collected = "rocket_collected";
		public const string rocket_used = "rocket_used";
		public const string rocket_hit = "rocket_hit";
		public const string portal_collected = "portal_collected";
		public const string portal_used = "portal_used";
		public const string portal_hit = "portal_hit";
		public const string portal_total_distance = "portal_total_distance";
		public const string portal_max_distance = "portal_max_distance";
		public const string portal_min_distance = "portal_min_distance";
		public const string punchbox_collected = "punchbox_collected";
		public const string punchbox_used = "punchbox_used";
		public const string punchbox_hits = "punchbox_hits";
		public const string speedrun_collected = "speedrun_collected";
		public const string speedrun_used = "speedrun_used";
		public const string time_freeze_collected = "time_freeze_collected";
		public const string time_freeze_used = "time_freeze_used";
		public const string shield_collected = "shield_collected";
		public const string shield_used = "shield_used";
		public const string shield_deflections = "shield_deflections";
		public const string hit_by_shuriken = "hit_by_shuriken";
		public const string hit_by_rocket = "hit_by_rocket";
		public const string hit_by_portal = "hit_by_portal";
		public const string hit_by_punchbox = "hit_by_punchbox";
		public const string hit_by_timefreeze = "hit_by_timefreeze";
		public const string xp_earned_in_race = "xp_earned_in_race";
		public const string coins_earned_in_race = "coins_earned_in_race";
		public const string gems_earned = "gems_earned";
		public const string total_xp = "total_xp";
		public const string total_coins = "total_coins";
		public const string coins_used_in_race = "coins_used_in_race";
		public const string cards_used_in_race = "cards_used_in_race";
		public const string is_synced = "is_synced";
		public const string fall_into_water = "fall_into_water";
		public const string punchbox_water_used = "punchbox_water_used";
		public const string shuriken_hit_source_water = "shuriken_hit_source_water";

		public const string water_shuriken_hits = "water_shuriken_hits";
		public const string water_rocket_hits = "water_rocket_hits";
		public const string speedrun_used_water = "speedrun_used_water";
		public const string floating_punchbox_hit = "floating_punchbox_hit";
		public const string water_get_hit_by_shuriken = "water_get_hit_by_shuriken";
		public const string water_get_hit_by_rocket = "water_get_hit_by_rocket";
		public const string shuriken_shoot_water_to_water = "shuriken_shoot_water_to_water";
		public const string rocket_shoot_water_to_water = "rocket_shoot_water_to_water";
	}

	/// <summary>
	/// Seeds every dictionary-backed counter so it appears in ToString's JSON even before anything
	/// writes it. A key that is not seeded reads as 0 through GetField, and the private indexer
	/// setter adds it on first write. Every counter starts at 0 except portal_min_distance.
	/// </summary>
	public GameStats(string sessionId)
	{
		this.session_id = sessionId;
        
		this._VALUES = new Dictionary<string, float>();
		_VALUES.Add("starting_pos", 0f);	// starting_pos
		_VALUES.Add("ending_pos", 0f);	// ending_pos
		_VALUES.Add("player_time", 0f);	// player_time
		_VALUES.Add("num_of_deaths", 0f);	// num_of_deaths
		_VALUES.Add( "deaths_due_to_shurikens", 0f);
		_VALUES.Add("deaths_due_to_speedrun", 0f);
		_VALUES.Add("deaths_due_to_timefreeze", 0f);
		_VALUES.Add( "total_powers_collected", 0f);	    // total_powers_collected
        
		_VALUES.Add("shuriken_collected", 0f); 		    // shuriken_collected
		_VALUES.Add("shuriken_used", 0f); 			// shuriken_used
		_VALUES.Add("shuriken_hit", 0f); 			// shuriken_hit
        
		_VALUES.Add("rocket_collected", 0f); 		    // rocket_collected
		_VALUES.Add("rocket_used", 0f); 			// rocket_used
		_VALUES.Add("rocket_hit", 0f); 			    // rocket_hit
        
		_VALUES.Add("portal_collected", 0f); 		    // portal_collected
		_VALUES.Add("portal_max_distance", 0f); 	// portal_max_distance
		// Seeded with float.MaxValue rather than 0, so a race with no portal use keeps that value
		// in the serialized record.
		_VALUES.Add("portal_min_distance", float.MaxValue); 	// portal_min_distance
		_VALUES.Add("portal_total_distance", 0f); 	// portal_total_ditance
		_VALUES.Add("portal_used", 0f); 			// portal_used
		_VALUES.Add("portal_hit", 0f); 			    // portal_hit  

		_VALUES.Add("punchbox_collected", 0f); 		// punchbox_collected
		_VALUES.Add("punchbox_used", 0f); 			// punchbox_used
		_VALUES.Add("punchbox_hits", 0f); 			// punchbox_hits 

		_VALUES.Add("speedrun_collected", 0f); 		// speedrun_collected
		_VALUES.Add("speedrun_used", 0f); 			// speedrun_used  

		_VALUES.Add("time_freeze_collected", 0f); 	// time_freeze_collected
		_VALUES.Add("time_freeze_used", 0f); 		// time_freeze_used  

		_VALUES.Add("shield_collected", 0f); 		// shield_collected
		_VALUES.Add("shield_used", 0f); 			// shield_used
		_VALUES.Add("shield_deflections", 0f); 		// shield_deflections  

		// I got hit by ...
		_VALUES.Add("hit_by_shuriken", 0f); 		// hit_by_shuriken
		_VALUES.Add("hit_by_rocket", 0f); 			// hit_by_rocket
		_VALUES.Add("hit_by_portal", 0f); 			// hit_by_portal
		_VALUES.Add("hit_by_punchbox", 0f); 		// hit_by_punchbox
		_VALUES.Add("hit_by_timefreeze", 0f); 		// hit_by_timefreeze  

        
        // Stats for Powers in Water
		_VALUES.Add("fall_into_water", 0f);         // Total number of times player fall into water

		_VALUES.Add("punchbox_water_used", 0f);     // Total number of punchbox used while player is on water.
		_VALUES.Add("speedrun_used_water", 0f);     // Total number of times speedrun is used while player is in water
		_VALUES.Add("floating_punchbox_hit", 0f);     // Total number of times player hit floating punchboxes

        // How many times I hit another player?
		_VALUES.Add("water_shuriken_hits", 0f);       // Total number of times player hit with water shurikens
		_VALUES.Add("water_rocket_hits", 0f);         // Total numher of times player hit with water rockets

        // Got my self hit by other players
		_VALUES.Add("water_get_hit_by_shuriken", 0f); // Total number of times player got hit with water shurikens
		_VALUES.Add("water_get_hit_by_rocket", 0f);   // Total number of times player got hit with water rockets

        // How many times I hit another player's shuriken/rocket with mine?
		_VALUES.Add("shuriken_shoot_water_to_water", 0f);
		_VALUES.Add("rocket_shoot_water_to_water", 0f);
	}

	#region individual properties with their singple getter and setter

	/// <summary>
	/// Int properties truncate the stored float on read, so 2.9 reads as 2. Setters widen the int
	/// back to float and store it through the private indexer.
	/// </summary>
	public int starting_pos{get{return (int)this["starting_pos"];} set {this["starting_pos"] = value;} }	// starting_pos
	public int ending_pos{get{return (int)this["ending_pos"];} set {this["ending_pos"] = value;} }	// ending_pos
	public float player_time{get{return this["player_time"];} set {this["player_time"] = value;} }	// player_time
	public int num_of_deaths{get{return (int)this["num_of_deaths"];} set {this["num_of_deaths"] = value;} }	// num_of_deaths

	public int deaths_due_to_shurikens{get{return (int)this["deaths_due_to_shurikens"];} set{this["deaths_due_to_shurikens"] = value;}}
	public int deaths_due_to_speedrun{get{return (int)this["deaths_due_to_speedrun"];} set{this["deaths_due_to_speedrun"] = value;}}
	public int deaths_due_to_timefreeze{get{return (int)this["deaths_due_to_timefreeze"];} set{this["deaths_due_to_timefreeze"] = value;}}
	public int total_powers_collected{get{return (int)this["total_powers_collected"];} set {this["total_powers_collected"] = value;} }	// total_powers_collected
	
	/// <summary>
	/// Read-only sum of the seven *_used counters, e.g. 2 shuriken + 1 rocket + 3 shield gives 6.
	/// It has no dictionary entry, so GetField answers TOTAL_POWERS_USED through this property.
	/// </summary>
	public int total_powers_used {get {return shuriken_used + rocket_used + portal_used + punchbox_used + speedrun_used + time_freeze_used + shield_used;}}
	
	public int shuriken_collected{get{return (int)this["shuriken_collected"];} set {this["shuriken_collected"] = value;} }	// shuriken_collected
	public int shuriken_used{get{return (int)this["shuriken_used"];} set {this["shuriken_used"] = value;} }			// shuriken_used
	public int shuriken_hit{get{return (int)this["shuriken_hit"];} set {this["shuriken_hit"] = value;} }			// shuriken_hit

	public int rocket_collected{get{return (int)this["rocket_collected"];} set {this["rocket_collected"] = value;} }		// rocket_collected
	public int rocket_used{get{return (int)this["rocket_used"];} set {this["rocket_used"] = value;} }			// rocket_used
	public int rocket_hit{get{return (int)this["rocket_hit"];} set {this["rocket_hit"] = value;} }			// rocket_hit

	public int portal_collected{get{return (int)this["portal_collected"];} set {this["portal_collected"] = value;} }		// portal_collected
	public int portal_used{get{return (int)this["portal_used"];} set {this["portal_used"] = value;} }			// portal_used
	public int portal_hit{get{return (int)this["portal_hit"];} set {this["portal_hit"] = value;} }			// portal_hit
	public float portal_total_distance{get{return this["portal_total_distance"];} set {this["portal_total_distance"] = value;} }	// portal_total_ditance
	public float portal_max_distance{get{return this["portal_max_distance"];} set {this["portal_max_distance"] = value;} }	// portal_max_distance
	public float portal_min_distance{get{return this["portal_min_distance"];} set {this["portal_min_distance"] = value;} }	// portal_min_distance  

	public int punchbox_collected{get{return (int)this["punchbox_collected"];} set {this["punchbox_collected"] = value;} }		// punchbox_collected
	public int punchbox_used{get{return (int)this["punchbox_used"];} set {this["punchbox_used"] = value;} }			// punchbox_used
	public int punchbox_hits{get{return (int)this["punchbox_hits"];} set {this["punchbox_hits"] = value;} }			// punchbox_hits  

	public int speedrun_collected{get{return (int)this["speedrun_collected"];} set {this["speedrun_collected"] = value;} }	// speedrun_collected
	public int speedrun_used{get{return (int)this["speedrun_used"];} set {this["speedrun_used"] = value;} }			// speedrun_used  

	public int time_freeze_collected{get{return (int)this["time_freeze_collected"];} set {this["time_freeze_collected"] = value;} }	// time_freeze_collected
	public int time_freeze_used{get{return (int)this["time_freeze_used"];} set {this["time_freeze_used"] = value;} }		// time_freeze_used  

	public int shield_collected{get{return (int)this["shield_collected"];} set {this["shield_collected"] = value;} }		// shield_collected
	public int shield_used{get{return (int)this["shield_used"];} set {this["shield_used"] = value;} }			// shield_used
	public int shield_deflections{get{return (int)this["shield_deflections"];} set {this["shield_deflections"] = value;} }	// shield_deflections  

	public int hit_by_shuriken{get{return (int)this["hit_by_shuriken"];} set {this["hit_by_shuriken"] = value;} }		// hit_by_shuriken
	public int hit_by_rocket{get{return (int)this["hit_by_rocket"];} set {this["hit_by_rocket"] = value;} }			// hit_by_rocket
	public int hit_by_portal{get{return (int)this["hit_by_portal"];} set {this["hit_by_portal"] = value;} }		// hit_by_portal
	public int hit_by_punchbox{get{return (int)this["hit_by_punchbox"];} set {this["hit_by_punchbox"] = value;} }		// hit_by_punchbox
	public int hit_by_timefreeze{get{return (int)this["hit_by_timefreeze"];} set {this["hit_by_timefreeze"] = value;} }	// hit_by_timefreeze

	/// <summary>
	/// total_hits counts shuriken, portal, punchbox and rocket hits, leaving out shield deflections
	/// and the water counters. total_hit_by adds hit_by_timefreeze to the four matching hit_by
	/// counters.
	/// </summary>
	public int total_hits {get{return shuriken_hit + portal_hit + punchbox_hits + rocket_hit;}}
	public int total_hit_by {get{return hit_by_shuriken + hit_by_portal + hit_by_punchbox + hit_by_rocket + hit_by_timefreeze;}}  

	/// <summary>
	/// Water counters are exposed as float, so reads and writes keep fractional values without
	/// truncation.
	/// </summary>
	public float fall_into_water {get{return this["fall_into_water"];} set {this["fall_into_water"] = value;} }	// fall_into_water
	public float punchbox_water_used {get{return this["punchbox_water_used"];} set {this["punchbox_water_used"] = value;} }
	public float water_shuriken_hits {get{return this["water_shuriken_hits"];} set {this["water_shuriken_hits"] = value;} }
	public float water_rocket_hits {get{return this["water_rocket_hits"];} set {this["water_rocket_hits"] = value;} }
	public float water_get_hit_by_shuriken {get{return this["water_get_hit_by_shuriken"];} set {this["water_get_hit_by_shuriken"] = value;} }
	public float water_get_hit_by_rocket {get{return this["water_get_hit_by_rocket"];} set {this["water_get_hit_by_rocket"] = value;} }
	public float shuriken_shoot_water_to_water {get{return this["shuriken_shoot_water_to_water"];} set {this["shuriken_shoot_water_to_water"] = value;} }
	public float rocket_shoot_water_to_water {get{return this["rocket_shoot_water_to_water"];} set {this["rocket_shoot_water_to_water"] = value;} }
	public float speedrun_used_water { get { return this["speedrun_used_water"]; } set { this["speedrun_used_water"] = value; } }
	public float floating_punchbox_hit { get { return this["floating_punchbox_hit"]; } set { this["floating_punchbox_hit"] = value; } }
	#endregion

	/// <summary>
	/// Same value as ending_pos. HandleGameOver subtracts 1 from it to index the earnings tables,
	/// so position 1 maps to index 0.
	/// </summary>
	public int PositionInRace{ get { return this.ending_pos; } }

	/// <summary>
	/// Turns the comma-separated card ids in cards_used_in_race into a comma-joined list of each
	/// card's ShortName. Spaces around ids are trimmed before lookup, so "a, b" looks up "a" and
	/// "b". Each id goes to CardManager.GetCardById.
	/// </summary>
	public string CardUsedInRaceFormattedString
	{
		get 
		{ 
			// Null and empty both give "none", which is also the result for the string.Empty
			// default.
			if (this.cards_used_in_race == null || this.cards_used_in_race == string.Empty) {
				return "none";
			}

			string[] cards = this.cards_used_in_race.Split (new char[]{ ',' });
			if (cards == null || cards.Count () < 1) { // not needed.. but for safe
				return "none";
			}

			List<string> ret = new List<string> (cards.Count ());
		
			foreach (var cId in cards) {
				string cardId = cId.Trim ();
				CardInfo c = CardManager.GetCardById (cardId);
				ret.Add (c.ShortName);
			}

			if (ret.Count > 0) {
				return string.Join (",", ret.ToArray ());
			} else {
				return "none";
			}
		}
	}

	/// <summary>
	/// Counts the pieces of the formatted string rather than the raw ids. "none" in any letter case
	/// gives 0, and "x,y,z" gives 3.
	/// </summary>
	public int CountOfCardsUsedInRace
	{
		get {
			string formattedStr = this.CardUsedInRaceFormattedString;
			if (!string.IsNullOrEmpty (formattedStr) && string.Compare ("none", formattedStr, true) != 0) {
				return formattedStr.Split (new char[]{ ',' }).Length;
			}
			return 0;
		}
	}


	/// <summary>
	/// Text values and race-level numbers are kept as plain fields outside _VALUES, so ToString
	/// leaves them out. Only the numbers named in GetField's switch can be read by key.
	/// </summary>
	public string level_name = string.Empty;
	public string level_map = string.Empty;
	public string player_name = string.Empty;
	public string player_avatar = string.Empty;
	public string [] other_player_names = new string [] {};
	public string [] other_player_avatar = new string [] {};
	public string death_positions = string.Empty;
	public string ai_level = string.Empty;
	public string opponent_positions = string.Empty;
	public string challenges_completed = string.Empty;
	/// <summary>
	/// Comma-separated card ids, which CardUsedInRaceFormattedString parses.
	/// </summary>
	public string cards_used_in_race = string.Empty;

	public int id;
	public string session_id;
	public long start_timestamp;
	public bool is_ai;
	public bool is_multiplayer;
	public bool is_friends_race;
	public int player_level;
	public float time_p1;
	public float time_p2;
	public float time_p3;
	public float time_p4;
	public int is_synced;
	public int xp_earned_in_race;
	public int coins_earned_in_race;
	public int gems_earned;
	public int coins_used_in_race;

	/// <summary>
	/// Backing store for the counter properties, keyed by the same names as COLUMNS. The
	/// constructor creates and seeds it.
	/// </summary>
	private Dictionary<string, float> _VALUES;

	// Returns the value of the field.
	public float this[string field] { 
		// Reads go through GetField, so derived names such as total_hits work here as well. Writes
		// are private and go straight to the dictionary, adding the key if it is absent.
		get {return GetField(field);} 
		private set {_VALUES[field] = value;} 
	}

	/// <summary>
	/// Keys are matched upper-case for derived fields and plain fields but exactly for the
	/// dictionary's, so "Ending_Pos" returns 0 while "WIN_MARGIN" works in any case. A null key
	/// throws on ToUpper.
	/// </summary>
	public float GetField (string fieldKey)
	{
		// We are deriving few values..
		switch (fieldKey.ToUpper ()) {
		// Only the winner gets a margin: time_p2 minus time_p1, e.g. 64.0 - 62.5 = 1.5. Any other
		// position gives -1.
		case "WIN_MARGIN":
			return ending_pos == 1 ? (time_p2 - time_p1) : -1f;

		case "TOTAL_POWERS_USED":
			return total_powers_used;
			
		case "TOTAL_HITS":
			return total_hits;
			
		case "TOTAL_HIT_BY":
			return total_hit_by;

		case "VIDEO_ADS":
			return 0f;

		case "PLAYER_LEVEL":
			return player_level;

		case "TIME_P1":
			return time_p1;

		case "TIME_P2":
			return time_p2;

		case "TIME_P3":
			return time_p3;

		case "TIME_P4":
			return time_p4;

		case "XP_EARNED_IN_RACE":
			return xp_earned_in_race;

		case "COINS_EARNED_IN_RACE":
			return coins_earned_in_race;

		case "GEMS_EARNED":
			return gems_earned;

		case "COINS_USED_IN_RACE":
			return coins_used_in_race;

		// Names with no stored counter and no case above, such as level_name or is_ai, read as 0
		// instead of throwing.
		default:
			return _VALUES.ContainsKey(fieldKey) ? _VALUES[fieldKey] : 0f;
		}
	}

	/// <summary>
	/// Object-returning variant of GetField for callers that need non-float values. level_map comes
	/// back as its string and video_ads as 0. Every other key goes through GetField and is returned
	/// as a boxed float. A null key throws on ToUpper, as in GetField.
	/// </summary>
	public object GetFieldValue (string fieldKey)
	{
		switch (fieldKey.ToUpper ()) {
        case "LEVEL_MAP":
			return this.level_map;

        case "VIDEO_ADS":
		     return 0f;

        default:
			return this.GetField (fieldKey);
		}
	}

	/// <summary>
	/// Serializes only the counter dictionary as JSON. Plain fields such as level_name, time_p1 or
	/// xp_earned_in_race are not in the output.
	/// </summary>
	public override string ToString ()
	{
		return _VALUES != null ? SimpleJson.SimpleJson.SerializeObject(_VALUES) : string.Empty;
	}

	public void Save()
	{				
	}


    /// <summary>
    /// Appends one record to GameStats.csv under the persistent data path. Each record line is the
    /// JSON from ToString, not comma-separated values in header order. Any exception is logged and
    /// swallowed, so callers never see a write failure.
    /// </summary>
    public static void WriteGameStatsToFile(GameStats stats)
    {
        try
        {
            // Write to a file for testing purposes
            string filePath = Application.persistentDataPath + "/" + FILE_NAME;
			using (StreamWriter sw = File.AppendText (filePath)) {
				// AppendText opens at the end of the file, and the length is 0 only for a file
				// that is new or empty. That is the only case that writes the header row.
				if (sw.BaseStream.Length <= 0) {
					sw.WriteLine(string.Join(",", GameStats.COLUMNS.VALUES));
				}
                Util.Log ("Saving Game Info to - " + filePath);
                
                string serialized = stats.ToString ();
                Util.Log ("Game Info - " + serialized);
                sw.WriteLine (serialized);
                sw.Close ();
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError ("Error Writing Game Stats to File");
            Debug.LogException (e);
        }

 
    }

	/// <summary>
	/// Applies the end of a race to persistent progress, using the first entry whose is_ai is
	/// false. The list needs such an entry, its level_name must resolve through LevelManager, and
	/// its ending_pos must be at least 1 and within GameConfig's earnings tables. The race counter
	/// in LocalStorage is incremented before the result is checked, so losses count as races too.
	/// </summary>
	public static void HandleGameOver (List<GameStats> gameStats)
	{
		Dictionary<string, bool> rewards = new Dictionary<string, bool>();

		// Game race over.. update player's total count.
		GameStats playerGameStats = gameStats.FirstOrDefault (g => !g.is_ai);
		LevelInfo curLevel = LevelManager.GetLevelByName(playerGameStats.level_name);

		// Increment total attempts..  
		LocalStorage.Instance.Increment (GameStats.TOTAL_RACES);

		// Only ending_pos 1 counts as a win, both for this counter and for the streaks below.
		if (playerGameStats != null && playerGameStats.ending_pos == 1) {
			LocalStorage.Instance.Increment (GameStats.TOTAL_RACES_WON);

			// FirstRaceWon stays 0 until the first win, then records PlayerProfile.RacesTotal at
			// that moment. It is not changed on later wins.
			if (PlayerProfile.FirstRaceWon == 0) {
				PlayerProfile.FirstRaceWon = PlayerProfile.RacesTotal;
			}
		}
			
		// plus one game played for current mission count
		PlayerProfile.RacesPlayedForCurrentMission++;
		// Both counters advance once per race, whatever the position.
		OpponentsManager.RacesSinceLastFetch++;

		// coins earned for the race position
		playerGameStats.coins_earned_in_race = GameConfig.RacePositionCoinEarnings[playerGameStats.PositionInRace-1];
		// coins_earned_in_race was just read from RacePositionCoinEarnings at PositionInRace - 1,
		// e.g. second place reads index 1. That amount is the whole race payout passed to
		// GameManager.
		int totalMoney = playerGameStats.coins_earned_in_race;

		GameManager.m_PlayerStats.m_iCoinsEarned = totalMoney;

		//xp formula
		int xpEarned = (playerGameStats.total_powers_collected * curLevel.XPPerPowerCollected)
		                  + ((playerGameStats.shuriken_hit + playerGameStats.portal_hit + playerGameStats.punchbox_hits) * curLevel.XPPerPowerHit)
		                  + ((playerGameStats.hit_by_shuriken + playerGameStats.hit_by_portal + playerGameStats.hit_by_punchbox) * curLevel.XPPerPowerHitBy)
		                  + (playerGameStats.num_of_deaths * curLevel.XPPerDeath);

        //If xp formula returns a value between in (0 - 100). A percentage need to be calculated
        //for the value assigned in the config key between (0 - 70) If Maximum = 70.

        xpEarned = System.Convert.ToInt32(System.Math.Round(((double)xpEarned / 100 ) * 40));
        // The raw sum scales by 0.4 with rounding before the bonus is added, e.g. raw 50 becomes
        // 20. After more than two races the bonus is +30, giving 50 within the cap of 70. In
        // earlier races a negative value is floored at 0 and +55 is added, so 20 becomes 70 after
        // the cap. The raw sum counts shuriken, portal and punchbox hits but not rocket hits.
        if (PlayerProfile.RacesTotal > 2)
		{
			xpEarned = System.Math.Min(xpEarned + 30, 70);
		}
		else
		{
			xpEarned = xpEarned < 0 ? 0 : xpEarned;
			xpEarned = System.Math.Min(xpEarned + 55, 70);
		}

		playerGameStats.xp_earned_in_race = xpEarned;
        
		// Only the later-races branch can leave a negative value. For example, raw -200 scales to
		// -80, and +30 gives -50, which is stored as 0 here.
		playerGameStats.xp_earned_in_race = (playerGameStats.xp_earned_in_race > 0 ? playerGameStats.xp_earned_in_race: 0);


		// GameManager.m_PlayerStats receives the clamped XP, so it is never negative.
		GameManager.m_PlayerStats.m_iXPEarned = playerGameStats.xp_earned_in_race;

        // Medals are always reported as 0.
        int medalsEarned = 0;
		
		//Update Medals Earned
		GameManager.m_PlayerStats.m_iMedalsEarned = medalsEarned;

		// Trophies use the same position index as coins, so first place reads
		// RacePositionTrophyEarnings[0].
		int trophyEarned = GameConfig.RacePositionTrophyEarnings[playerGameStats.PositionInRace-1];
		GameManager.m_PlayerStats.m_iTrophiesEarned = trophyEarned;

		// Player died..
		PlayerProfile.DeathsTotal += playerGameStats.num_of_deaths;
		// HitsTotal includes rocket hits, unlike the hit term in the XP sum above.
		PlayerProfile.HitsTotal += playerGameStats.rocket_hit + playerGameStats.shuriken_hit + playerGameStats.portal_hit + playerGameStats.punchbox_hits;

		// If player won.
		if (playerGameStats.ending_pos == 1)
        {
			// A win extends the win streak and resets the losing streak; any other position does
			// the reverse.
			PlayerProfile.WinStreak++;
			PlayerProfile.LooseStreak = 0;
		} else {
			PlayerProfile.WinStreak = 0;
			PlayerProfile.LooseStreak++;
		}

        /////////////////////////////////////
        // Update the status of mission    //
        /////////////////////////////////////
        MissionManager.UpdateActiveMissionStatus(playerGameStats);

        playerGameStats.Save();

		// With detailed stats on, Save runs for every racer, including the player entry already
		// saved just above.
		if(Settings.IsDetailedStatsEnabled)
        {
			gameStats.ForEach(g => g.Save());
		}
        
        Util.Log("[GameStats] HandleGameOver Sync Start");
    }


	#region statics
	/// <summary>
	/// LocalStorage keys for the race counters that HandleGameOver increments and that TotalRaces
	/// and TotalRacesWon read.
	/// </summary>
	public static readonly string TOTAL_RACES = "total_races";
	public static readonly string TOTAL_RACES_WON = "total_races_won";

	public static int TotalRaces { get {return LocalStorage.Instance.GetIntOrDefault(GameStats.TOTAL_RACES);} }
	public static int TotalRacesWon { get {return LocalStorage.Instance.GetIntOrDefault(GameStats.TOTAL_RACES_WON);} }
	public static int TotalDeaths { get {return 0;} }
	#endregion
}
