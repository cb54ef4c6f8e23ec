/*
 * A challenge whose progress data and last update text are kept in local storage, so multi-race
 * and streak missions can build up across races. CalculateStatus checks single-race missions
 * against the race's own stats. For other types it first merges the race into the stored data
 * through MissionStats and then checks against that data. Each SetDataValue takes a serialized
 * snapshot before writing. RestorePreviousStreakValue writes that snapshot and the previous update
 * text back to storage and clears the cache so the next Data read reloads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using P31RestKit;

namespace June.BraleLia.Missions
{
	using Challenges;

	public class Mission : Challenge
	{
		public Mission(IDictionary<string, object> doc) : base(doc)
		{
		}

		public override string Id
		{
			get
			{
				// When the base id is empty, the integer "id" field is used as a string, for
				// example 7 becomes "7".
				var id = base.Id;

				if(string.IsNullOrEmpty(id))
				{
					id = GetInt("id").ToString();
				}

				return id;
			}
		}

		public override List<GenericChallengeCondition<Challenge>> Conditions
		{
			get
			{
				// The in-place sort by ascending Sequence runs only while the backing _Conditions
				// field is still null.
				if(_Conditions == null && base.Conditions != null)
				{
					base.Conditions.Sort(Util.GetComparisonAscending<GenericChallengeCondition<Challenge>,int>((cc) => cc.Sequence));
				}

				return base.Conditions;
			}
		}

		public string Type
		{
			get
			{
				return GetString("tp");
			}
		}

		public string PreviousUpdateText { get; protected set; }

		public string UpdateText
		{
			get
			{
				// The stored text is recorded as PreviousUpdateText before any change, so a later
				// restore can put it back.
				var updateText = LocalStorage.Instance.GetStringOrDefault("curr_miss_ut");

				PreviousUpdateText = updateText;

				if(Conditions != null)
				{
					for(int i = 0; i < Conditions.Count; i++)
					{
						// Every condition that is not yet met and has a computed value overwrites
						// the text and storage, so the last such condition wins. Without its own
						// format, the text joins the description with the first condition's
						// progress.
						if(Conditions[i] != null && !Conditions[i].IsValid && null != Conditions[i].LastCalculatedValue)
						{
							updateText = !string.IsNullOrEmpty(Conditions[i].UpdateTextFormat) ? Conditions[i].UpdateText : string.Format("{0} : ({1})", Description, Conditions[0].UpdateText);
							LocalStorage.Instance.SetString("curr_miss_ut", updateText);
						}
					}
				}

				return updateText;
			}
		}

		public string StreakBrokenMessage
		{
			get
			{
				return GetString("sb");
			}
		}

		public bool IsStreakBroken { get; protected set; }

		public bool IsShownOnHome { get; set; }

		public bool IsNonRaceMission
		{
			get
			{
				// Only the first property of the first condition decides whether the mission
				// counts as non-race.
				if(Conditions != null && Conditions.Count > 0 && Conditions[0].Properties != null && Conditions[0].Properties.Length > 0)
				{
					return MissionStats.NON_RACE_PROPERTIES.Contains(Conditions[0].Properties[0]);
				}

				return false;
			}
		}

		public string LastDataStr { get; protected set; }

		public override IDictionary<string, object> Data
		{
			get
			{
				// If the stored string is not a JSON object, _Data stays null and loading is tried
				// again on the next read.
				if(_Data == null)
				{
					var dataStr = LocalStorage.Instance.GetStringOrDefault("curr_miss_data");

					if(!string.IsNullOrEmpty(dataStr))
					{
						_Data = SimpleJson.SimpleJson.DeserializeObject(dataStr) as IDictionary<string, object>;
					}
					else
					{
						_Data = new Dictionary<string, object>();
					}
				}

				return _Data;
			}

		}

		public bool CalculateStatus(GameStats raceStats)
		{
			System.Func<string, object> stats = raceStats.GetFieldValue;

			// Multi-race and streak missions check accumulated stored values through GetDataValue
			// rather than this race's fields.
			if(MissionTypes.MultiRace == Type || MissionTypes.Streak == Type)
			{
				Util.Log("[Mission] CalculateStatus Updating Data");
				UpdateData(raceStats);
				stats = GetDataValue;
			}

			bool status = UpdateStatus(stats);



			return status;
		}

		public void UpdateData(GameStats raceStats)
		{
			// go thru each condition of the mission 
			foreach(var cond in Conditions)
			{
				foreach(var key in cond.Properties)
				{
					object storedValue = GetDataValue(key);
					var calculatedValue = MissionStats.GetValue(key, raceStats);
					var updatedValue = MissionStats.UpdatedValue(key, calculatedValue, storedValue);
					
					// A streak counts as broken when the new count drops below the stored one. For
					// example, stored 3 with a race result of 0 gives 0f, which is broken; a
					// result of 1 gives 4, which is not.
					if(MissionTypes.Streak == Type && Util.IsNumber(updatedValue) && Util.IsNumber(storedValue))
					{
						float newCount = System.Convert.ToSingle(updatedValue);
						float prevCount = System.Convert.ToSingle(storedValue);
						
						if(prevCount > newCount )
						{
							IsStreakBroken = true;
						}
						else
						{
							IsStreakBroken = false;
						}
					}
					
					Util.Log("[MISSION] " + Name + " Prop:" + key + " stored:" + storedValue + " type:" + storedValue.GetType().Name + " calc:" + calculatedValue  + " type:" + calculatedValue.GetType().Name + " new:" + updatedValue);
					
					SetDataValue(key, updatedValue);
				}
			}
		}
		
		public override void SetDataValue(string key, object value)
		{
			if(Data != null)
			{
				// The data is snapshotted before the write so RestorePreviousStreakValue can
				// return to it.
				LastDataStr = SimpleJson.SimpleJson.SerializeObject(Data);
			}
			
			base.SetDataValue(key, value);
			
			if(Data != null)
			{
				var dataStr = SimpleJson.SimpleJson.SerializeObject(Data);
				
				LocalStorage.Instance.SetString("curr_miss_data", dataStr);
			}
		}

		public void RestorePreviousStreakValue()
		{
			// Clearing the cache makes the next Data read reload the restored string from storage.
			_Data = null;

			LocalStorage.Instance.SetString("curr_miss_data", LastDataStr);
			LocalStorage.Instance.SetString("curr_miss_ut", PreviousUpdateText ?? string.Empty);
			
			IsStreakBroken = false;
		}
	}
}
