/*
 * Keeps a cached set of opponent records parsed from a JSON document and picks opponents from it
 * in ID order. RequestNewOpponents decides whether a refresh is due, by race count or by a stored
 * time. If one is due, it fetches new records, writes them to persistent storage and calls Reload.
 * Reload resets the picking and timing values and downloads the new opponents' avatar pictures,
 * and Load runs again once enough downloads succeed. The last pick, the next fetch time and the
 * race count live in LocalStorage, while the request flags are static fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJson;
using System.Linq;
using System;
using System.IO;
using June;

	public class OpponentsManager
	{
		/// <summary>
		/// While a fetch is outstanding, new requests are swallowed three times (attempts 0, 1 and
		/// 2); the fourth call clears the flag and runs a fresh check.
		/// </summary>
		private static bool RequestingOpponents = false;
		private static int OpponentsRequestAttempts = 0;
		private static int PictureDownloadAttempts = 0;
		private static bool OpponentsRefreshed = false;
		
		public const string FILE_NAME = "Opponents";
		

		public static Opponents OpponentsInstance
		{
			get{
				if(_Opponents == null){
					Load();
				}
				return _Opponents;
			}
		}
		
		private static void Load(){
			
			IDictionary<string, object> jsonObj = Util.DeSerializeJsonDocFromCacheOrResource(FILE_NAME);
			if(jsonObj != null){
				_Opponents = new Opponents(jsonObj);
				
				// Handles Fresh database scenario
				if(NextOpponentFetchTimeInterval == 0)
					NextOpponentFetchTimeInterval = (int)Util.ToUnixTimestamp(DateTime.UtcNow.AddMinutes(OpponentsInstance.FetchInterval));
			}
		}
		
		private static void Reload(IDictionary<string, object> jsonObj)
		{
			LastPickedOpponentID = 0;
			RacesSinceLastFetch = 0;
			// FetchInterval is read from the current instance, because the new document is parsed
			// only after the downloads finish.
			NextOpponentFetchTimeInterval = (int) Util.ToUnixTimestamp (DateTime.UtcNow.AddMinutes (OpponentsInstance.FetchInterval));
			if (jsonObj != null && jsonObj.Count > 0) {
				Opponents objOpponents = new Opponents (jsonObj);
				PictureDownloadAttempts = 0;
				OpponentsRefreshed = false;
				foreach (Opponent o in objOpponents.OpponentsList) {
					// Each download reports to OnImagesDownloaded, and Load is not called again
					// until enough pictures have arrived.
					FacebookPictureDownloader.DownloadPictureFromURL (o.AvatarURL, OnImagesDownloaded);
				}
			} else {
				// A null or empty document skips the downloads and reloads at once.
				Load ();
			}
		}
		
		/// <summary>
		/// Only non-null textures are counted. After the third one, OpponentsRefreshed makes any
		/// later callbacks return early. With fewer than three successes, Load is never called from
		/// here and the previous instance stays in use.
		/// </summary>
		private static void OnImagesDownloaded(Texture2D texture){
			if(OpponentsRefreshed) return;
			Util.Log("OnImagesDownloaded");
			if(null != texture){
				PictureDownloadAttempts++;
			}
			if(PictureDownloadAttempts >= 3)
			{//All three downloaded
				OpponentsRefreshed = true;
				Load();
			}
		}
		
		public static void RequestNewOpponents(){
						
			if(RequestingOpponents && OpponentsRequestAttempts <= 2){
				OpponentsRequestAttempts++;
				return;
			}
			
			RequestingOpponents = false;
			OpponentsRequestAttempts = 0;
			
			bool ShouldFetch = false;
			// If Load found no document, there is nothing to compare against, so no fetch is made.
			if(OpponentsInstance == null) return;
			
			// For example, with RacesToPlay at 5, a fetch starts once RacesSinceLastFetch reaches
			// 5, even if the stored time has not yet passed.
			if(RacesSinceLastFetch >= OpponentsInstance.RacesToPlay){
				ShouldFetch = true;
				Util.Log("[OpponentsManager] RacesSinceLastFetch: " + OpponentsManager.RacesSinceLastFetch);
			}else if(Util.CurrentUTCTimestamp > NextOpponentFetchTimeInterval){
				ShouldFetch = true;
				Util.Log("[OpponentsManager] NextOpponentFetchTimeInterval:" + OpponentsManager.NextOpponentFetchTimeInterval);
			}
			
			if(ShouldFetch)
			{
				Util.Log("[OpponentsManager] Calling FetchOpponents");
				RequestingOpponents = true;
				June.Api.BraleLiaApi.FetchOpponents(
				(doc) => {
					// Both flags are cleared on any reply, including a null document, so later
					// requests are not swallowed.
					RequestingOpponents = false;
					OpponentsRequestAttempts = 0;
					if(doc != null){
						String jsonStr = SimpleJson.SimpleJson.SerializeObject(doc);
						Util.Log ("[FetchOpponents] " + jsonStr);
						if(!String.IsNullOrEmpty(jsonStr)){
							// The reply is serialised back to JSON and saved under FILE_NAME in
							// persistent storage before Reload runs.
							string path = Path.Combine(Application.persistentDataPath, OpponentsManager.FILE_NAME);
							File.WriteAllText (path, jsonStr);
						    Reload(doc);
						    
						}
					}
				});
			}	
			//request would need to be made after the correct time passed
		}
		
		/// <summary>
		/// This holds the ID of the most recent pick. Reload sets it to 0, so the next pick starts
		/// by trying ID 1.
		/// </summary>
		public static int LastPickedOpponentID{
			get{
				return LocalStorage.Instance.GetInt("last_played_opponent_id");	 
			}
			private set{
				LocalStorage.Instance.SetInt("last_played_opponent_id", value);	 
			}
		}
		
		/// <summary>
		/// This is the Unix timestamp after which a time-based fetch is due.
		/// </summary>
		public static int NextOpponentFetchTimeInterval{
			get{
				return LocalStorage.Instance.GetInt("next_opponent_fetched_time");	 
			}
			private set{
				LocalStorage.Instance.SetInt("next_opponent_fetched_time", value);	 
			}
		}
		
		public static int RacesSinceLastFetch{
			get{
				return LocalStorage.Instance.GetInt("races_since_last_opponent_fetch");	 
			}
			set{
				LocalStorage.Instance.SetInt("races_since_last_opponent_fetch", value);	 
			}
		}
		
		private static Opponents _Opponents = null;
		
		public static int FirstOpponentID{
			get{
				if(OpponentsInstance == null || OpponentsInstance.OpponentsList == null)
					return 0;
				
				//Since sorting has already been done for the list Item at first place will always be lowest
				return OpponentsInstance.OpponentsList[0].ID;
			}
		}
		
		public static int LastOpponentID{
			get{
				if(OpponentsInstance == null || OpponentsInstance.OpponentsList == null)
					return 0;
				
				//Since sorting has already been done for the list Item at last place will always be higest
				return OpponentsInstance.OpponentsList[OpponentsInstance.OpponentsList.Count - 1].ID;
			}
		}
		
		public static bool OpponentsAllowed{
			get{
				if(OpponentsInstance == null || OpponentsInstance.OpponentsList == null)
					return false;
				
				return OpponentsInstance.Allowed;
			}
		}
		
		public static Opponent GetOpponentByID(int oppID){
			return OpponentsInstance.OpponentsList.FirstOrDefault(o => o.ID == oppID);
		}
		
		/// <summary>
		/// Walks IDs upward from the last pick, wrapping from LastOpponentID to FirstOpponentID,
		/// and tries at most as many IDs as there are opponents. It returns the first opponent
		/// whose CharacterID is not in excludeCharacterIds and stores that ID as the last pick.
		/// </summary>
		public static Opponent GetNextOpponent(List<string> excludeCharacterIds)
		{
			if(!OpponentsAllowed)
				return null;
			
			Opponent opp = null;
			// Example: with IDs 1 to 3, a last pick of 3, and ID 1's character excluded, 4 wraps
			// to 1, which is skipped, and then 2 is picked and stored.
			int oppCounter = LastPickedOpponentID + 1;
			for(int i=0; i<OpponentsInstance.OpponentsList.Count;i++){
				oppCounter = oppCounter > LastOpponentID ? FirstOpponentID: oppCounter;
				opp = OpponentsManager.GetOpponentByID(oppCounter);
				if(excludeCharacterIds.Contains(opp.CharacterID))
				{
					opp = null;
					oppCounter++;
					continue;
				}else{
					LastPickedOpponentID = oppCounter;
					return opp;
				}
			}
			
			// If every opponent tried was excluded, the ID after the last pick is taken anyway,
			// ignoring the exclusions.
			if(opp == null){
				oppCounter = LastPickedOpponentID + 1;
				oppCounter = oppCounter > LastOpponentID ? FirstOpponentID: oppCounter;
				LastPickedOpponentID = oppCounter;
				opp = OpponentsManager.GetOpponentByID(oppCounter);				
			}
			
			return opp;
		}
	}	
	
	public class Opponents : BaseModel
	{
		public Opponents(IDictionary<string, object> doc) : base(doc) {}
		
		private List<Opponent> _OpponentsList;
		public int FetchInterval
		{
			// The value is in minutes, since Load and Reload pass it to AddMinutes.
			get { return GetInt ("fi"); }
		}
		
		public int RacesToPlay // Change Opponents after this many races
		{
			get {return GetInt ("rc"); }
		}
		
		public bool Allowed
		{
			get {return GetBool ("ia"); }
		}
		
		public bool UseOpponentsCharacter
		{
			get {return GetBool ("uc"); }
		}
		
		/// <summary>
		/// The list is built on first read from the "opponents" array and sorted by ascending ID,
		/// which FirstOpponentID, LastOpponentID and the wrap in GetNextOpponent rely on.
		/// </summary>
		public List<Opponent> OpponentsList
		{
			get {
				if(_OpponentsList == null){
					JsonArray objJsonOpponents = this.Get<JsonArray>("opponents");
					_OpponentsList = new List<Opponent>();
					foreach(IDictionary<string,object> doc in objJsonOpponents)
					{
						_OpponentsList.Add(new Opponent(doc));
					}
					_OpponentsList.Sort(Util.GetComparisonAscending<Opponent, int>( o => o.ID));
				}
				return _OpponentsList;
			}
		}
	}
	
	public class Opponent : BaseModel
	{
		public Opponent(IDictionary<string, object> doc) : base(doc) {}
		
		public int ID
		{
			get {return GetInt("_id"); }
		}
		
		public string UserName
		{
			get {return GetString ("nm"); }
		}
		
		public int UsernameSuffix
		{
			get { return GetInt ("nms");}
		}
		
		public string CharacterID
		{
			get
			{
				// Both equipment getters return an empty string when "eq" is missing or is not an
				// object.
				if (_Record.ContainsKey("eq") && _Record["eq"] is IDictionary<string, object>
					)
				{
					return (string)((IDictionary<string, object>)_Record["eq"])["ch"];
				}
				
				return string.Empty;
			}
		}
		
		public string WeaponID
		{
			get
			{
				if (_Record.ContainsKey("eq") && _Record["eq"] is IDictionary<string, object>
					)
				{
					return (string)((IDictionary<string, object>)_Record["eq"])["wpn"];
				}
				
				return string.Empty;
			}
		}
		
		public string AvatarURL
		{
			get { return GetString ("pc"); }
		}
		public int	AILevel
		{
			get { return GetInt ("al"); }
		}
	}
