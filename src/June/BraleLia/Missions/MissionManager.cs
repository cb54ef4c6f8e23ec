/*
 * Loads the mission list from the "Missions" resource under the "missions" root, sorts it by
 * SortId and tracks the player's current mission by an id kept in local storage. ActiveMission is
 * cached in a static field and cleared whenever that id changes or the mission values are cleared.
 * After a race, UpdateActiveMissionStatus checks the active mission. ClaimActiveMission publishes
 * a completion message, moves on to the next mission and resets the race counter for the current
 * mission.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using P31RestKit;

namespace June.BraleLia.Missions
{
	/// <summary>
	/// These values are compared against Mission.Type to choose how stats are merged.
	/// </summary>
	public class MissionTypes
	{
		public const string SingleRace = "single";
		public const string MultiRace = "multiple";
		public const string Streak = "streak";
	}

	public class MissionManager : BaseConfig<MissionManager, Mission>
	{
		/// <summary>
		/// Save is overridden to do nothing, so the loaded mission list is never written back.
		/// </summary>
		public override void Save() { }

		public override string ResourceName
		{
			get
			{
				return "Missions";
			}
		}

		public override string RootKey
		{
			get
			{
				return "missions";
			}
		}

		public override System.Func<IDictionary<string, object>, Mission> ItemConverter
		{
			get
			{
				return (doc) => new Mission(doc);
			}
		}

		protected override void PostLoad()
		{
			// After sorting, Items[0] has the lowest SortId and the last item the highest.
			// CurrentMissionId and MoveToNextActiveMission rely on this order.
			Items.Sort(Util.GetComparisonAscending<Mission, int>((m) => m.SortId));
		}

		public static string CurrentMissionId
		{
			get
			{
				var id = LocalStorage.Instance.GetStringOrDefault("curr_miss_id");

				// With no stored id, the first mission becomes current and its id is saved.
				if(string.IsNullOrEmpty(id))
				{
					id = BaseConfig<MissionManager, Mission>.Instance.Items[0].Id;
					SetCurrentMissionId(id);
				}

				return id;
			}
		}

		private static void SetCurrentMissionId(string missionId)
		{
			// The cache is cleared so the next ActiveMission read looks up the new id.
			_ActiveMission = null;
			LocalStorage.Instance.SetString("curr_miss_id", missionId);
		}

		private static void ClearAllMissionValues()
		{
			_ActiveMission = null;

			LocalStorage.Instance.SetString("curr_miss_data", string.Empty);
			LocalStorage.Instance.SetString("curr_miss_ut", string.Empty);
		}

		private static Mission _ActiveMission = null;

		public static Mission ActiveMission
		{
			get
			{
				if(_ActiveMission == null)
				{
					// If no mission matches the stored id, the cache stays null and the lookup is
					// repeated on each read.
					_ActiveMission = GetMissionById(CurrentMissionId);
				}

				return _ActiveMission;
			}
		}

		public static Mission GetMissionById(string missionId)
		{
			return Util.FirstOrDefault<Mission>(BaseConfig<MissionManager, Mission>.Instance.Items, (m) => m.Id == missionId);
		}

		public static Mission GetMissionBySortId(int sortId)
		{
			return Util.FirstOrDefault<Mission>(BaseConfig<MissionManager, Mission>.Instance.Items, (m) => m.SortId == sortId);
		}

		public static bool UpdateActiveMissionStatus(GameStats getStats)
		{
			if(ActiveMission != null)
			{
				Util.Log("[MISSION] ActiveMission: " + ActiveMission.Id);

				var status = ActiveMission.CalculateStatus(getStats);

				// Reading UpdateText here is not passive: it also saves the new update text and
				// sets PreviousUpdateText.
				Util.Log("[MISSION] ActiveMission: " + ActiveMission.Id + " Status:" + status + " UpdateText:" + ActiveMission.UpdateText);

				return status;
			}

			return false;
		}

		public static bool ClaimActiveMission()
		{
			if(ActiveMission.IsComplete)
			{
				var data = new Dictionary<string, object>
				{
					{"mid", ActiveMission.Id},
					{"rpm", PlayerProfile.RacesPlayedForCurrentMission}
				};

				MessageBroker.Publish("//mission/complete", data);


				// Move Active Mission To Next
				MoveToNextActiveMission();

				// Records the total races played at the moment of the first completion, and only
				// once while the value is zero.
				if(PlayerProfile.FirstMissionCompleted == 0)
				{
					PlayerProfile.FirstMissionCompleted = PlayerProfile.RacesTotal;
				}

				PlayerProfile.RacesPlayedForCurrentMission = 0;
				return true;
			}

			return false;
		}
		
		private static Mission MoveToNextActiveMission()
		{
			// Walks SortId upward past gaps. For example, from 3 with no mission at 4, it lands on
			// 5. From the last SortId 7, it tries 8, finds nothing, stops because 8 is not below
			// 7, and wraps to Items[0].
			var lastSortId = BaseConfig<MissionManager, Mission>.Instance.Items[BaseConfig<MissionManager, Mission>.Instance.Items.Count - 1].SortId; // Get Last Mission SortId
			var missionId = CurrentMissionId;
			var sortId = ActiveMission.SortId;
			Mission nextMission = null;

			do
			{
				nextMission = GetMissionBySortId(++sortId);
				
			} while(nextMission == null && sortId < lastSortId);

			nextMission = nextMission ?? BaseConfig<MissionManager, Mission>.Instance.Items[0];
			missionId = nextMission.Id;

			// Stored progress and text are cleared before switching, so the next mission starts
			// with empty data.
			ClearAllMissionValues();

			SetCurrentMissionId(missionId);

			PlayerProfile.MissionsCompleted++;

			return ActiveMission;
		}
	}
}
