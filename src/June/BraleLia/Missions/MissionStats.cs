/*
 * Maps mission property keys to values taken from one race and decides how each value merges with
 * the stored total. GetValue turns GameStats, or the player's owned item counts, into a float for
 * a key. UpdatedValue merges that float with the stored value: streak keys count runs, owned-count
 * keys are replaced, and any other numeric pair is summed. Mission.UpdateData calls GetValue and
 * then UpdatedValue for each property of each condition.
 */
using System;
using P31RestKit;
using System.Linq;
using System.Collections.Generic;

namespace June.BraleLia.Missions
{
	public class MissionStats
	{
		/// <summary>
		/// Keys with the multi_ prefix have no handler, so UpdatedValue adds each race's value to
		/// the stored total.
		/// </summary>
		public const string TotalDeaths 				    = "multi_total_deaths";
		public const string TotalRaces 						= "multi_total_races";
		public const string TotalRacesWon 					= "multi_total_races_won";
		public const string TotalPowersUsed 				= "multi_total_powers_used";
		public const string TotalPunchBoxUsed 				= "multi_punchbox_used";

		/// <summary>
		/// These two keys are left out of PROPERTIES and listed in NON_RACE_PROPERTIES, which marks
		/// a mission as non-race.
		/// </summary>
		public const string TotalCharactersOwned				= "TotalCharactersOwned";
		public const string TotalWeaponsOwned					= "TotalWeaponsOwned";
		public const string TotalPunchBoxHits 				= "multi_punchbox_hit";
		public const string TotalHitByPunchbox 				= "multi_hit_by_punchbox";
		public const string TotalRocketsHit 				= "multi_rocket_hit";
		public const string TotalHitByRockets 				= "multi_hit_by_rocket";
		public const string TotalShurikensHit 				= "multi_shuriken_hit";
		public const string TotalHitByShuriken 				= "multi_hit_by_shuriken";
		public const string TotalSpeedRunUsed 				= "multi_speedrun_used";
		public const string TotalTimeFreezeUsed 			= "multi_timefreeze_used";
		public const string TotalPortalHits 				= "multi_portal_hit";
		public const string TotalHitByPortal 				= "multi_hit_by_portal";
		public const string TotalShieldDeflections			= "multi_shield_deflections";

		public const string TotalWonStreak					= "streak_total_won";
		public const string TotalNoDeathsWonStreak			= "streak_total_no_deaths_won";
		public const string TotalNotLastStreak				= "streak_total_not_last";
		public const string TotalNoPowerWonStreak			= "streak_total_no_power_won";
		public const string TotalPowersCollected10Streak	= "streak_total_powers_collected_10";
		public const string TotalNoDeathsStreak				= "streak_total_no_deaths";
		public const string TotalRacesUnder60Streak			= "streak_total_races_under60";

		/// <summary>
		/// Race-derived keys checked by IsMultiMissionProperty; the two owned-count keys are not
		/// included.
		/// </summary>
		public readonly static string[] PROPERTIES = new string[]{ TotalDeaths,
																  TotalRaces, 
																  TotalRacesWon,
																  TotalPowersUsed,
																  TotalPunchBoxUsed,
																  TotalWonStreak,
																  TotalNoDeathsWonStreak,
																  TotalNotLastStreak,
																  TotalNoPowerWonStreak,
																  TotalPowersCollected10Streak,
																  TotalNoDeathsStreak,
																  TotalRacesUnder60Streak,															
																  TotalPunchBoxHits,
																  TotalHitByPunchbox,
																  TotalRocketsHit,
																  TotalHitByRockets,
																  TotalShurikensHit,
																  TotalHitByShuriken,
																  TotalSpeedRunUsed,
																  TotalTimeFreezeUsed,
																  TotalPortalHits,
																  TotalHitByPortal,
																  TotalShieldDeflections
		};
		

		public readonly static string[] NON_RACE_PROPERTIES = new string[]{ TotalCharactersOwned, TotalWeaponsOwned };


		/// <summary>
		/// -1 keeps the count, 1 adds one, and any other value resets to 0f, including a
		/// non-numeric argument on either side. For example, stored 4 with result 1 gives 5f, and
		/// with result 0 gives 0f.
		/// </summary>
		static Func<object, object, object> StreakCalculation = (calculated, stored) => 
		{
			Util.Log("[MISSIONS] Streak Calculation,  calc:" + calculated + " stored:"+ stored);
			if(((calculated is float || calculated is double || calculated is int || calculated is long)) && ((stored is float || stored is double || stored is int || stored is long)))
			{
				float count = Convert.ToSingle(stored);
				float val   = Convert.ToSingle(calculated);
				
				if(val == -1)
				{
					return count;
				}
				else if(val == 1)
				{
					return count + 1;
				}
			}
			
			return 0f;
		};

		/// <summary>
		/// Owned counts are already totals, so the new count replaces the stored one instead of
		/// being added to it.
		/// </summary>
		static Func<object,object,object> UseCalculated = (calculated, stored) => 
		{
			return calculated;
		};

		
		/// <summary>
		/// Keys missing from this table fall through to numeric summing in UpdatedValue.
		/// </summary>
		public static Dictionary<string,Func<object,object,object>> PropertyUpdateHandler = new Dictionary<string, Func<object, object, object>> 
		{
			{ TotalWonStreak, StreakCalculation},
			{ TotalNoDeathsWonStreak, StreakCalculation},
			{ TotalNotLastStreak, StreakCalculation},
			{ TotalNoPowerWonStreak, StreakCalculation},
			{ TotalPowersCollected10Streak, StreakCalculation},
			{ TotalNoDeathsStreak, StreakCalculation},
			{ TotalRacesUnder60Streak, StreakCalculation},
			{ TotalCharactersOwned, UseCalculated},
			{ TotalWeaponsOwned, UseCalculated}
		};
	
		public static bool IsMultiMissionProperty(string key)
		{
			return PROPERTIES.Contains(key);
		}
		
		public static object UpdatedValue(string key, object calculated, object stored)
		{
			if(PropertyUpdateHandler.ContainsKey(key) && PropertyUpdateHandler[key] != null)
			{
				return PropertyUpdateHandler[key](calculated, stored);
			}
			else
			{
				// Both sides are converted to float and added; for example, a calculated 2f and a
				// stored 5L give 7f. If either side is not one of these numeric types, the stored
				// value is returned unchanged.
				if((calculated is long || calculated is int || calculated is float || calculated is double) 
				    && (stored is long || stored is int || stored is float || stored is double))
				{
					var value 				= Convert.ToSingle(calculated);
					value					+= Convert.ToSingle(stored);

					return value;
				}
			}

			return stored;
		}
		
		public static object GetValue(string key, GameStats raceStats)
		{
			// Each case converts its field to float. Streak cases produce 1 when the race meets
			// the condition and 0 otherwise.
			float value = 0;

			switch(key)
			{
				case TotalDeaths:
				value = raceStats.num_of_deaths;
				break;
				case TotalRaces:
				value = 1;
				break;
				// The won-streak key and the races-won key share the first-place test, each giving
				// 1 or 0.
				case TotalWonStreak:
				case TotalRacesWon:
				value = (raceStats.PositionInRace == 1) ? 1 : 0;
				break;
				case TotalPowersUsed:
				value = raceStats.total_powers_used;
				break;
				case TotalPunchBoxUsed:
				value = raceStats.punchbox_used;
				break;
				case TotalCharactersOwned:
				value = PlayerProfile.UnlockedItemCount("character");
				break;
				case TotalWeaponsOwned:
				value = PlayerProfile.UnlockedItemCount("weapon");
				break;
				case TotalPunchBoxHits:
				value = raceStats.punchbox_hits;
				break;
				case TotalHitByPunchbox:
				value = raceStats.hit_by_punchbox;
				break;
				case TotalRocketsHit:
				value = raceStats.rocket_hit;
				break;
				case TotalHitByRockets:
				value = raceStats.hit_by_rocket;
				break;
				case TotalShurikensHit:
				value = raceStats.shuriken_hit;
				break;
				case TotalHitByShuriken:
				value = raceStats.hit_by_shuriken;
				break;
				case TotalSpeedRunUsed:
				value = raceStats.speedrun_used;
				break;
				case TotalTimeFreezeUsed:
				value = raceStats.time_freeze_used;
				break;
				case TotalPortalHits:
				value = raceStats.portal_hit;
				break;
				case TotalHitByPortal:
				value = raceStats.hit_by_portal;
				break;
				case TotalNoDeathsWonStreak:
				value = (raceStats.num_of_deaths == 0 && raceStats.PositionInRace == 1) ? 1 : 0;
				break;
				case TotalNotLastStreak:
				// Any position other than 4 counts as not last.
				value = (raceStats.PositionInRace != 4) ? 1 : 0;
				break;
				case TotalNoPowerWonStreak:
				// Unlike the other won checks, this one tests ending_pos rather than
				// PositionInRace.
				value = (raceStats.total_powers_used == 0 && raceStats.ending_pos == 1) ? 1 : 0;
				break;
				case TotalPowersCollected10Streak:
				// Only exactly 10 collected powers counts; 11 gives 0.
				value = (raceStats.total_powers_collected == 10) ? 1 : 0;
				break;
				case TotalNoDeathsStreak:
				value = (raceStats.num_of_deaths == 0) ? 1 : 0;
				break;
				case TotalRacesUnder60Streak:
				// The limit is inclusive, so a player_time of 60 still gives 1.
				value = (60 >= raceStats.player_time) ? 1 : 0;
				break;
				case TotalShieldDeflections:
				value = raceStats.shield_deflections;
				break;
				default:
				// Unknown keys are read by name through GetField. With null stats, the value stays
				// 0.
				if(raceStats != null)
				{
					value = raceStats.GetField(key);
				}
				break;
			}

			return value;
		}
	}
}
