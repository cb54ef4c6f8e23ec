/*
 * Stores per-day race totals in local storage, keyed by a yyyyMMdd date string, and wraps one page
 * of leaderboard results. The static DataToSyncDoc loads the stored JSON once and caches it for
 * the whole process. UpdateRaceData and MarkDataAsSynced change that cached dictionary and then
 * write all of it back to storage. The instance members read the page number, the page size and
 * the item array from the wrapped document.
 */
using System;
using System.Collections.Generic;
using SimpleJson;
using System.Linq;

namespace June.Api
{
	public class Leaderboard : BaseModel
	{
		private static IDictionary<string, object> _DataToSyncDoc;

		public Leaderboard (IDictionary<string, object> doc) : base(doc)
		{

		}

		public static IDictionary<string, object> DataToSyncDoc
		{
			get
			{
				if(_DataToSyncDoc == null)
				{
					string str = LocalStorage.Instance.GetString(LocalStorageKeys.LEADERBOARD_SYNC_DATA);

					if(! string.IsNullOrEmpty(str))
					{
						// A stored string that does not parse to a JSON object gives null through
						// the `as` cast. Storage is then reset to an empty object so the next load
						// starts clean.
						_DataToSyncDoc = SimpleJson.SimpleJson.DeserializeObject(str) as IDictionary<string,object>;

						if(_DataToSyncDoc == null)
						{
							LocalStorage.Instance.SetString(LocalStorageKeys.LEADERBOARD_SYNC_DATA, "{ }");
							_DataToSyncDoc = new Dictionary<string, object>();
						}
					}
					else
					{
						_DataToSyncDoc = new Dictionary<string, object>();
					}
				}

				return _DataToSyncDoc;
			}
		}

		static void UpdateDataToSyncDoc(IDictionary<string, object> doc)
		{
			LocalStorage.Instance.SetString(LocalStorageKeys.LEADERBOARD_SYNC_DATA, SimpleJson.SimpleJson.SerializeObject(doc));
		}

		public static void UpdateRaceData(bool won, int hits, int deaths, int trophiesWon)
		{
			// Use yyyymmdd format to store unique date entries
			string date    = string.Format("{0:yyyyMMdd}", DateTime.Now);

			if(DataToSyncDoc != null)
			{
				if(DataToSyncDoc.ContainsKey(date) == false)
				{
					DataToSyncDoc.Add(date, GameData.GetDefaultObject());
				}

				// The date entry is created with default values when it is missing, so this lookup
				// always finds a dictionary.
				var basedata = new GameData((IDictionary<string,object>)DataToSyncDoc[date]);

				basedata.TotalRaces++;
				
				if(won)
				{
					basedata.TotalWins++;
				}
				
				basedata.TotalHits += hits;
				basedata.TotalDeaths += deaths;
				basedata.TotalTrophies += trophiesWon;
				
				UpdateDataToSyncDoc(DataToSyncDoc);
			}
		}

		public static void MarkDataAsSynced()
		{
			var daysToKeep = new List<string>();

			// With i running from 0 to 9, the keep list holds today and the nine days before it.
			for(int i = 0; i < 10; i++)
			{
				var date = string.Format("{0:yyyyMMdd}", DateTime.Now.AddDays(-i));
				daysToKeep.Add(date);
			}

			var dataToSync = DataToSyncDoc;
			var keys = dataToSync.Keys;

			// Keys to drop are collected first, because removing them while Keys is being
			// enumerated would break the loop.
			var toRemove = new List<string>();

			foreach(var key in keys)
			{
				if(!daysToKeep.Contains(key))
				{
					toRemove.Add(key);
				}
			}

			toRemove.ForEach((key) => {
				dataToSync.Remove(key);
			});

			UpdateDataToSyncDoc(dataToSync);
		}

		public int PageNo
		{
			get
			{
				return GetInt("pg");
			}
		}

		public int ResultsPerPage
		{
			get
			{
				return GetInt("rp");
			}
		}

		private LeaderboardItemCollection _Items;

		public LeaderboardItemCollection Items
		{
			get
			{
				if(_Items == null)
				{
					// The "lb" array is wrapped once on first access and the same collection is
					// reused afterwards.
					_Items = new LeaderboardItemCollection(Get<JsonArray>("lb"));
				}

				return _Items;
			}
		}
	}
}
