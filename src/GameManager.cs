/*
 * A single scene-persistent component runs the race session: it loads saved data and services when
 * it wakes, tracks the players and platforms of each loaded level, hands out power-ups, shows
 * taunt bubbles, and fills race statistics when a race ends. Awake sets the static Instance and
 * keeps the object alive across scene loads. OnLevelWasLoaded then clears the player list and
 * rescans platforms. Spawn callbacks refill the player list, and the taunt, power and Neutralizer
 * logic read from it. Timed steps are chained with Invoke and CancelInvoke. Saved data is flushed
 * on quit, when the app goes to the background and on unhandled exceptions, and it is reset to
 * defaults when validation fails on returning to the foreground.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LordaRio.MiniJSON;

// This class takes care of players and what's going on in the game.
// This class handles game related items like finishing a level, incrementing player coins and so on.
public class GameManager : MonoBehaviour {

	public static float m_LevelLoadStartTime;


	/// <summary>
	/// Overwritten by ChangeLevel with the chosen level's weather before the loading scene starts.
	/// </summary>
	public static WeatherType m_CurrentWeatherType = WeatherType.Rainy;
	public string playerLevel;

	public static string StoreType = string.Empty;

	public PlayerController m_IngameHumanPlayer = null;
	public List<PodiumData> m_TimeChart = new List<PodiumData>();

	private Action<bool> _AlertPopupCallback = null;

	public static GameManager Instance = null;


	public float m_fRetainSpeedInvokeInterval;
	public float m_fRetainSpeedFactor;
	public float m_fDistanceOnPlatform;

	public float m_fRespawnTime;

	public List<Platform> m_CurrentLevelPlatforms = new List<Platform>();


	
	public bool m_TimeFreezeEffectActive = false;



	
	
	// The transforms of all Platforms in the level.
	// This data will be used by the AiNavMesh class
	public List<Transform> m_CurrentLevelPlatformTransformList = new List<Transform>();


	public GameState m_GameState;
	public GameMode m_GameMode;
	public string m_RaceType;


	// The tweak for starting a race alone with Friend.
	public bool m_StartingFriendRaceAlone = false;

	// Store local items.
	public static PlayerStats m_PlayerStats = new PlayerStats();
	


	public int m_AloneFriendRaceAttemptCount = 0;


	public bool m_bDeleteSaveData = false;

	public bool IsMainMenuAnimationPlayed = false;
	
	public List<Material> m_PlayerTrailMaterials = new List<Material>();

	public float m_fGravity;


	public List<LevelStats> m_LevelStatsList = new List<LevelStats>();


	[HideInInspector]
	public int m_CurrentGamePlayLevelNumber;

	public LevelInfo CurrentGamePlayLevelInfo
	{
		// Computed on each read from the level number that ChangeLevel stored, so it follows
		// whatever level was last requested.
		get { return LevelManager.GetLevelInfoByLevelNumber(m_CurrentGamePlayLevelNumber); }
	}

	[HideInInspector]
	public static float m_fDefaultTimeScale;

	public float m_fGameFinishTimeThreshold;

	private bool m_PlatformListPopulated = false;


	public bool m_bRetainPower;
	public bool m_bPowerCollectionProbability;


	private List<PowerStruct> _m_PowerCollectionControlList = new List<PowerStruct>();
	/// <summary>
	/// Indexed by rank in AssignNewPowerToPlayer, where the selector runs from 0 to 3, so the list
	/// needs at least four entries when probability-based collection is on.
	/// </summary>
	public List<PowerStruct> m_PowerCollectionControlList
	{
		get { return _m_PowerCollectionControlList; }
		// Assigning a new list also passes every entry's power list to the AI interface, so the AI
		// sees the same distribution. Mutating the list in place does not do this.
		set
		{
			_m_PowerCollectionControlList = value;

			foreach(PowerStruct thisPower in _m_PowerCollectionControlList)
			{
				GenericAiInterface.PowerUpCollectionList(thisPower.m_PowerList);
			}
		}
	}


// this collection must be destroyed when player abd ghost together leaves a race
	public Dictionary<string, GameStats> m_GameStats;
	/// <summary>
	/// Returns the first entry whose is_ai flag is false. It is null when no stats are set or when
	/// every entry is AI.
	/// </summary>
	public GameStats m_HumanStats
	{
		get
		{
			GameStats playerStat = null;
			if (m_GameStats != null)
			{
				playerStat = m_GameStats.FirstOrDefault (kv => !kv.Value.is_ai).Value;
			}
			return playerStat;
		}
	}

	public June.Payments.PurchaseManager InAppPurchase;
	public bool m_IsDoingInAppPurchase = false;
	public bool m_IsResultsMismatchedInLastRace = false;

	public List<PlayerInfo> m_LobbyPlayers = new List<PlayerInfo>();

	private List<PlayerController> _PlayerSortedByRank = null;
	/// <summary>
	/// The copy of m_InGamePlayers is made only on the first read. Each read sorts it ascending by
	/// distance from the winning point, so the leader comes first.
	/// </summary>
	public List<PlayerController> PlayerSortedByRank
	{
		get
		{
			if (_PlayerSortedByRank == null)
			{
				_PlayerSortedByRank = new List<PlayerController>(m_InGamePlayers);
			}
			_PlayerSortedByRank.Sort((PlayerController p1, PlayerController p2) =>
			{
				return p1.DistanceFromWinningPoint.CompareTo(p2.DistanceFromWinningPoint);
			});
			return _PlayerSortedByRank;
		}
	}

	public bool m_IsPlayingTutorialMap
	{
		get
		{
			// Recognised purely by the loaded scene's name. AssignNewPowerToPlayer uses this check
			// to give fixed or reduced power choices.
			if (Application.loadedLevelName == "ChottaBheem_Tutorial")
				return true;
			return false;
		}
	}


	public RequestManager RequestManagerInstance;

	public bool m_bIsMenuMusicPlaying;

	
	public GameObject m_GameInvitePrefab;
	public GameObject m_InRaceGameInvitePrefab;
	public GameObject m_FriendRequestPrefab;
	public GameObject m_FriendOnlineNotificationPrefab;

	public int CreateLeagueTries = 0;
	public string m_LastPlayerRoomName;

	public bool m_RaceStartAPICalled;
	public bool m_RaceEndRewardsReceived;
	public bool m_RaceEndResultFailed;

	public bool PodiumLeagueVisited;

	public List<string> m_RaceEndUnlockedItems;
	public List<KeyValuePair<string, int>> m_RaceEndGifts;



	public RaceCallToAction m_RaceCallToAction = RaceCallToAction.Replay;



	/// <summary>
	/// Backed by local storage, so the setting survives restarts. RegisterGhost and
	/// UpdatePlayerStats both read it.
	/// </summary>
	public bool PlayAsAI
	{
		get
		{
			return LocalStorage.Instance.GetBool("PlayAsAI");
		}
		set
		{
			LocalStorage.Instance.SetBool("PlayAsAI", value);
		}
	}


	//SNS RELATED STUFF
	public bool IsFacebookProcessed;

	public static bool DailyMissionsShow;

#region "AD Implementation"
	//Race starts with video ad
	bool _ShowStartAd = true;
	public bool ShowStartAd 
	{
		get { return _ShowStartAd; }
		set 
		{ 
			_ShowStartAd = value; 
			Util.Log ("Setting ShowStartAd to " + value);
		}
	}
#endregion "AD Implementation"
	int m_PreRaceTountShownCount;

	bool m_IsShowingPostRaceTaunt = false;
	bool m_IsReloading = false;

	/// <summary>
	/// Screens register a handler through SetBackButtonPressedCallback. Update calls it when Escape
	/// is pressed.
	/// </summary>
	public static Action BackButtonPressed
	{
		get;
		private set;
	}

	public static void SetBackButtonPressedCallback(Action callback)
	{
		BackButtonPressed = callback;
	}

	int m_PhotonChatReconnectTryCount = 0;

	// Constants for taunts display time
	float PRE_RACE_TAUNT_DISPLAY_DURACTION = 1.5f;
	float POST_RACE_TAUNT_DISPLAY_DURACTION = 2.5f;
	public bool m_ShowAllPlayersTaunts = true;
	/// <summary>
	/// Holds players waiting for a post-race bubble. The newest entry is shown first and removed
	/// once it is shown.
	/// </summary>
	List<PlayerController> m_PostRaceTauntPlayerList = new List<PlayerController>(4);

	void Awake()
	{
		Util.Log ("[Game Manager] - Awake : " + DateTime.Now.ToString("HH:mm:ss"));
		// Set before LoadGameDetails runs, because code reached from there may go through
		// Instance.
		Instance = this;
		ShowStartAd = true;

		LoadGameDetails ();
		Util.Log ("[Game Manager] - After LoadGameDetails");
		// Keeps this object and its state through scene changes. This is why OnLevelWasLoaded must
		// reset the per-level lists.
		DontDestroyOnLoad(gameObject);

		DFPInterstitialHouseAdProvider.Initialize();
		June.Ads.AdManager.Video.Init(gameObject);
		June.Ads.AdManager.Interstitial.Init(gameObject);

		Settings.IsLoadGreedyAtlas0 = false;
		Settings.IsLoadGreedyBubbleAtlas = false;
		Settings.IsLoadGreedyPowerUpAtlas = false;
	}

	// Loads the persistent game data like Settings , Player etc. The games local data.
	void LoadGameDetails()
	{
		Util.Log ("[Game Manager] - LoadGameDetails");
		PodiumLeagueVisited = false;

		IsFacebookProcessed = false;

		DailyMissionsShow = false;

		PushNotificationManager.Register ();

		June.Api.BraleLiaApi.OnNewVersionAvailable += OnNewVersionAvailable;

		InAppPurchase = June.Payments.PurchaseManager.Instance;

		if (June.Api.BraleLiaApi.IsNewVersionAvailable) {			
			OnNewVersionAvailable ();
		}

		// Captured here before gameplay can change the time scale, so it can serve as the value to
		// restore later.
		m_fDefaultTimeScale = Time.timeScale;

		Util.Log ("[Game Manager] - Loading Power Distribution List");
		// Goes through the property setter, so the AI interface also gets the default
		// distribution.
		m_PowerCollectionControlList = Util.DeSerializeFromResource<List<PowerStruct>>("PowerDistributionAll");
		
		//Add an empty GameObject named MessengerHelper to support SendMessage with two parameters
		if(FindObjectOfType(typeof(MessengerHelper))==null)
		{
			GameObject m = new GameObject("MessengerHelper");
			m.AddComponent<MessengerHelper>();
			
			Messenger.AssignMessengerHelper(m);
		}
		
		Application.targetFrameRate = 60;
		
		AttachEventListeners();
		// Gravity is configured as a positive magnitude and applied downward along Y. For example,
		// 20 becomes (0, -20, 0).
		Physics.gravity = new Vector3(0, -m_fGravity, 0);

		June.Analytics.AnalyticsManager.Init ();

		// The push-service registration happens only after the sync reports success.
		June.Api.BraleLiaApi.SyncData (RegisterOneSignal);
	}

	void RegisterOneSignal(bool status) {
		Util.Log ("RegisterOneSignal : status :" + status);
		if (status)
			PushNotificationManager.RegisterOneSignal ();
	}

	void Start()
	{
		// Routes every log message to HandleException, which saves storage when the message is an
		// exception.
		Application.RegisterLogCallback (new Application.LogCallback(HandleException));
		m_PlayerStats.m_iTotalCoins = PlayerProfile.Coins;

		InitLordaRio();
	}

	private  void InitLordaRio()
	{
		LordaRio.License.Check();
	}


	void OnDestroy()
	{
		June.Api.BraleLiaApi.OnNewVersionAvailable -= OnNewVersionAvailable;
	}

	// Update is called once per frame
	void Update ()
	{
		// A pending new version takes priority over all other back handling, and the update prompt
		// is shown instead.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (June.Api.BraleLiaApi.IsNewVersionAvailable) {
				OnNewVersionAvailable ();
				return;
			}

			if(m_GameState == GameState.GamePlay || m_GameState == GameState.Pause)
			{				
				BackButtonPressed ();
			}
			else if (BackButtonPressed != null)
			{
				BackButtonPressed ();
			}
			else
			{
				SceneManager.PopScene (false);
			}

			// A native alert open at the same moment is treated as dismissed with its negative
			// button text, which lets its callback run with false.
			if(Etcetera.m_IsShowingNativePopup)
			{
				Util.Log("[GameManager] Update Etcetera.m_IsShowingNativePopup == true");
				NativeAlertPopupCallback(_NegativeButtonText ?? string.Empty);
			}
		}
	}

	public List<PlayerController> m_InGamePlayers = new List<PlayerController>();

	void OnLevelWasLoaded(int levelNo)
	{
		// Player controllers from the previous scene are gone by now. Spawn callbacks rebuild the
		// list for the new level.
		m_InGamePlayers.Clear();		
		
		PopulatePlatforms();
	}


	void PopulatePlatforms()
	{
		m_CurrentLevelPlatformTransformList.Clear();
		m_CurrentLevelPlatforms.Clear();

		// Finds every active Platform in the new scene. Both lists are filled in the same order,
		// so index i refers to the same platform in each.
		Platform[] platformsArray = FindObjectsOfType(typeof(Platform)) as Platform[];

		if (platformsArray.Length > 0)
		{
			for(int index = 0; index < platformsArray.Length; index++)
			{
				m_CurrentLevelPlatformTransformList.Add(platformsArray[index].transform);

				m_CurrentLevelPlatforms.Add(platformsArray[index]);
			}
		}
	}	
	
	public void DeleteAllLocalData()
	{
		// Acts only when the flag was set beforehand, and clears the flag afterwards, so one
		// request wipes the data once.
		if(m_bDeleteSaveData)
		{
			// Initialize all SaveData like Settings , Player profile etc.
			RestoreToFactoryDefaults();
			
			// Saving everything.
			PlayerProfile.Save();
			
			// Settigns flag to delete 
			m_bDeleteSaveData = false;
		}
	}
	
	void AttachEventListeners()
	{
		// Marking these message names as permanent is intended to keep their listeners registered
		// across scene loads.
		Messenger.MarkAsPermanent("StartRace");
		Messenger.MarkAsPermanent("LevelComplete");
		Messenger.MarkAsPermanent("UpdatePlayerStats");
	}

	/// <summary>
	/// Called for the locally spawned player. It also resets the per-race taunt counters and queue
	/// so a new race starts clean.
	/// </summary>
	public void PlayerSpawnComplete(GameObject go)
	{
		PlayerController controller = go.GetComponent<PlayerController>();
		m_InGamePlayers.Add(controller);
		m_IngameHumanPlayer = controller;
		m_PreRaceTountShownCount = 0;
		m_IsShowingPostRaceTaunt = false;
		m_PostRaceTauntPlayerList.Clear();
	}
	public void RegisterGhost(GameObject go)
	{
		PlayerController gController = go.GetComponent<PlayerController>();
		m_InGamePlayers.Add(gController);

		// When playing as AI, the ghost that carries the local profile's name becomes the tracked
		// human player.
		if(Instance.PlayAsAI && gController.m_PlayerInfo.m_sPlayerName == PlayerProfile.PlayerName)
		{	
			m_IngameHumanPlayer = gController;
		}
	}	

	public void ShowPreRaceTaunts()
	{
		this.CancelInvoke("ShowPreRaceTaunts");
		// With per-player taunts off, only the human's bubble is shown, for 2 seconds (1.5 + 0.5),
		// and nothing is rescheduled.
		if(!m_ShowAllPlayersTaunts)
		{
			//Show Taunt for player only
			TauntInfo humanTaunt = TauntPackManager.GetTauntFor(m_IngameHumanPlayer.m_PlayerInfo.m_sCharacterName, "Start");
			m_IngameHumanPlayer.ShowSpeechBubble(humanTaunt.GetCustomTaunt(m_IngameHumanPlayer.m_PlayerInfo.m_sPlayerName), PRE_RACE_TAUNT_DISPLAY_DURACTION+0.5f);
			return;
		}

		if(m_PreRaceTountShownCount >= m_InGamePlayers.Count)
			return;

		// Handles one player per call: the loop shows the bubble for the player at the counter and
		// breaks straight away. With 4 players, four calls 1.5 s apart show indices 0, 1, 2 and 3,
		// and the counter then reaches 4 and stops the chain.
		for (int playerIdx = m_PreRaceTountShownCount; playerIdx < m_InGamePlayers.Count; playerIdx++)
		{
			PlayerController player = m_InGamePlayers[playerIdx];
			TauntInfo pTaunt = TauntPackManager.GetTauntFor(player.m_PlayerInfo.m_sCharacterName, "Start");
			player.ShowSpeechBubble(pTaunt.GetCustomTaunt(player.m_PlayerInfo.m_sPlayerName), PRE_RACE_TAUNT_DISPLAY_DURACTION);
			m_PreRaceTountShownCount = playerIdx;
			break;
		}
		m_PreRaceTountShownCount ++;

		if(m_PreRaceTountShownCount < m_InGamePlayers.Count)
			Invoke("ShowPreRaceTaunts", PRE_RACE_TAUNT_DISPLAY_DURACTION);
	}

	/// <summary>
	/// Queues the player. If no bubble is on screen the queue starts at once; otherwise the running
	/// chain picks the player up later.
	/// </summary>
	public void ShowPostRaceTaunt(PlayerController player)
	{
		m_PostRaceTauntPlayerList.Add(player);
		if(m_IsShowingPostRaceTaunt)
			return;
		ShowPostRaceTaunt();
	}

	void ShowPostRaceTaunt()
	{
		this.CancelInvoke("ShowPostRaceTaunt");
		if((m_PostRaceTauntPlayerList == null) || (m_PostRaceTauntPlayerList.Count == 0))
			return;

		m_IsShowingPostRaceTaunt = true;
		PlayerController player = m_PostRaceTauntPlayerList[m_PostRaceTauntPlayerList.Count-1];
		// Ranks below 2 pick the "Win" taunt. Every other rank picks "Loose".
		string pAnimName = (player.m_iPlayerCurrentRank < 2) ? "Win" : "Loose";
		TauntInfo pTaunt = TauntPackManager.GetTauntFor(player.m_PlayerInfo.m_sCharacterName, pAnimName);
		player.ShowSpeechBubble(pTaunt.GetCustomTaunt(player.m_PlayerInfo.m_sPlayerName), POST_RACE_TAUNT_DISPLAY_DURACTION);

		m_PostRaceTauntPlayerList.Remove(player);
		// After the bubble's 2.5 s duration, PostRaceTauntShown frees the flag and, if more
		// players are queued, shows the next one 0.5 s later.
		Invoke("PostRaceTauntShown", POST_RACE_TAUNT_DISPLAY_DURACTION);
	}

	void PostRaceTauntShown()
	{
		this.CancelInvoke("PostRaceTauntShown");
		m_IsShowingPostRaceTaunt = false;
		if((m_PostRaceTauntPlayerList != null) && (m_PostRaceTauntPlayerList.Count > 0))
			Invoke("ShowPostRaceTaunt", 0.5f);
	}

	public void UpdatePlayerStats(List<PodiumData> list)
	{
		// The time chart gets a copy of the incoming list, so later changes to the caller's list
		// do not affect it.
		m_TimeChart.Clear ();

		for(int i = 0; i < list.Count; ++i)
		{
			m_TimeChart.Add(list[i]);
		}

		if (m_GameStats != null)
		{
			foreach (PodiumData podiumData in list)
			{
				// Entries without a user name are skipped for every stat update, including the
				// podium times.
				if (podiumData == null || podiumData.m_PlayerInfo == null || string.IsNullOrEmpty(podiumData.m_PlayerInfo.m_sUserName))
					continue;

				// Positions 1 to 4 write the finishing times of those places into the human's
				// stats. Any other position stores no time.
				switch (podiumData.m_iFinishedPosition)
				{
					case 1:
						m_HumanStats.time_p1 = podiumData.m_fFinishedTime;
						break;
					case 2:
						m_HumanStats.time_p2 = podiumData.m_fFinishedTime;
						break;
					case 3:
						m_HumanStats.time_p3 = podiumData.m_fFinishedTime;
						break;
					case 4:
						m_HumanStats.time_p4 = podiumData.m_fFinishedTime;
						break;
				}

				// Only the entry tagged "Player" sets the human's own ending position and time.
				if (podiumData.m_sPlayerTag == "Player")
				{
					m_HumanStats.ending_pos = podiumData.m_iFinishedPosition;
					m_HumanStats.player_time = podiumData.m_fFinishedTime;
				}
			}

			var playerStats = new List<GameStats>();
			foreach (var kv in m_GameStats)
			{
				playerStats.Add (kv.Value);
			}

			// Game-over handling and reward calculation run only when not playing as AI.
			if (!PlayAsAI) 
			{
				GameStats.HandleGameOver (playerStats);
				PlayerProfile.CalculateRaceEndRewards (m_HumanStats.ending_pos, m_HumanStats);
			}
			// Clearing the stats makes a repeated call update only the time chart and skip the
			// stats and rewards.
			m_GameStats = null;
		}
	}

	// Change's gameState to the required one
	public void ChangeGameState(GameState gameState)
	{
		m_GameState = gameState;
	}

	// Loads the required level (scene)
	public void ChangeLevel(int levelNumber)
	{
		m_CurrentGamePlayLevelNumber = levelNumber;

		LevelInfo levelInfo = LevelManager.GetLevelInfoByLevelNumber(levelNumber);
		m_CurrentWeatherType = levelInfo.WeatherType;
        // Goes through the property setter, so the AI gets the level's power distribution before
        // the loading scene starts.
        m_PowerCollectionControlList = levelInfo.PowerDistribution;
		Application.LoadLevel("Loading");
	}

	// Loads the loading scene
	public void ChangeScene(string sceneName)
	{
		Application.LoadLevel("Loading");
	}
		
	// Gets the next level to play
	public int GetRandomLevelToPlay()
	{
		LevelInfo level = LevelManager.GetNextLevelToPlay();
		return level.LevelNumber;
	}
	
	// Pauses the game by changing the state to Pause.
	public void PauseGame()
	{
		m_GameState = GameState.Pause;
	}

	// Resumes the game by changing the state to GamePlay.
	public void ResumeGame()
	{
		m_GameState = GameState.GamePlay;
	}	

	public LevelStats GetLevelStats(int levelNumber)
	{
		// Returns the first stats entry for the level number. The result is null when no entry
		// matches, assuming the helper behaves like its LINQ namesake.
		return Util.FirstOrDefault(m_LevelStatsList, ls => ls.m_iLevelNumber == levelNumber);
	}



	public void StartMenuMusic()
	{
        // Plays only when music is enabled and not already playing, so repeated calls don't
        // restart the track.
        if(Settings.IsBackgroundMusicOn && !m_bIsMenuMusicPlaying == true)
		{
			AudioSource audioSource = GetComponent<AudioSource>();
			audioSource.volume = 1f;
			audioSource.Play();
			m_bIsMenuMusicPlaying = true;			
		}	
	}

	public void StopMenuMusic()
	{
		GetComponent<AudioSource>().Stop();
		m_bIsMenuMusicPlaying = false;
	}

	void OnApplicationQuit()
	{
		Util.Log ("OnApplicationQuit");
		LocalStorage.Instance.SaveWithHash();
	}

	protected void HandleException(string condition, string stackTrace, LogType type)
	{
		if (type == LogType.Exception)
		{
			Util.Log("[GameManager] Unhandled exception occured");
			// Storage is saved on any unhandled exception, so progress made up to the crash is
			// kept.
			LocalStorage.Instance.SaveWithHash();
		}
	}
	void OnApplicationFocus(bool focus)
	{
		Util.Log ("*** OnApplicationFocus - " + focus);
	}

	void OnApplicationPause(bool pause)
	{
		Util.Log ("*** OnApplicationPause - " + pause);
		if(pause)
		{
			
			NinjumpRaceApplicationToBackground();
		}
		else
		{
			NinjumpRaceApplicationToForeground();
		}
	}

	public static System.DateTime LAST_ON_FOCUS_TIMESTAMP = System.DateTime.Now;
	public static System.DateTime ON_BACKGROUND_TIMESTAMP = System.DateTime.Now;
	
	void NinjumpRaceApplicationToBackground()
	{
		GCM.SetApplicationPaused ();
		// While a native popup or an in-app purchase has the app in the background, the analytics
		// session stop, the broadcast and the save are skipped.
		if (Etcetera.m_IsShowingNativePopup || m_IsDoingInAppPurchase)
			return;

		if (null != GoogleAnalyticsV4.instance)
			GoogleAnalyticsV4.instance.StopSession ();

		June.MessageBroker.Publish ("//app/to_background");
		Util.Log ("*** NinjumpRaceApplicationToBackground () ");
		
		ON_BACKGROUND_TIMESTAMP = System.DateTime.Now;
		// The background timestamp is set just before saving storage, so the saved state matches
		// the moment the app was left.
		LocalStorage.Instance.SaveWithHash();
	}

	void CheckForLaunchNotification()
	{
		Util.Log ("[GameManager] CheckForLaunchNotification");
		this.CancelInvoke("CheckForLaunchNotification");
		if(null != PushNotificationManager.LaunchNotification)
		{
			Util.Log ("[GameManager] CheckForLaunchNotification Changing Scene");
			// Runs 1 s after the app returns to the foreground. It switches scene only if a launch
			// notification was recorded.
			SceneManager.CheckLaunchOptionsAndLoadScene ();
		}
	}
	
	void NinjumpRaceApplicationToForeground()
	{
		GCM.SetApplicationStarted ();

		Util.Log ("*** ChotaBheemRaceApplicationToForeground () IMMERSIVE MODE ");
		Etcetera.EnableImmersiveMode();
		// Immersive mode is applied before the early return, so it is restored even when a popup
		// or purchase caused the pause.
		if(Etcetera.m_IsShowingNativePopup || m_IsDoingInAppPurchase)
			return;

		if (null != GoogleAnalyticsV4.instance)
			GoogleAnalyticsV4.instance.StartSession ();

		if (June.Api.BraleLiaApi.IsNewVersionAvailable) {			
			OnNewVersionAvailable ();
		}

		June.MessageBroker.Publish ("//app/to_foreground");
		
		LAST_ON_FOCUS_TIMESTAMP = System.DateTime.Now;
		PushNotificationManager.CheckIfLaunchedViaNotification ();

		June.Analytics.AnalyticsManager.Init ();

		this.Invoke("CheckForLaunchNotification", 1.0f);

		// Failed storage validation wipes local data and re-creates the profile with defaults.
		if( !LocalStorage.Instance.ValidateStorage() )	
		{
			RestoreToFactoryDefaults();
		}
		
		June.Payments.PurchaseManager.Instance.RequestProductData();	
	}

	void ReloadGame()
	{
		// Cancels every pending Invoke on this object and undoes a frozen time scale, so no timer
		// from the old session fires after the splash scene loads.
		m_IsReloading = true;
		CancelInvoke();
		if(Time.timeScale == 0)
			Time.timeScale = m_fDefaultTimeScale;
		SceneManager.PopScenesTill("MainMenu");
		Application.LoadLevel("SplashScene");
	}

	public void Neutralizer(NeutralizerObject sender)
	{
		// Does nothing in multiplayer mode.
		if(m_GameMode == GameMode.Multiplayer)
			return;

		string str = string.Empty;
		float xPos = sender.m_Player.transform.position.x;
		float posDiff = 0;
		float playerImmunityTime = sender.m_Player.m_PlayerAttributes.m_TimeFreezeTime;
		float rangeFactor = 0;
		bool slowdownHappened = false;
		foreach(PlayerController other in m_InGamePlayers)
		{
			if(sender.m_Player.m_iPlayerID != other.m_iPlayerID)
			{
				// A positive gap means the opponent is behind the sender. Within 250 units, or
				// ahead, the full freeze applies. Otherwise the factor falls by 0.2 per 1000
				// units, so a gap of 1000 gives 0.8, and it must stay above 0.3, which means a gap
				// under 3500. With a 5 s freeze time, a gap of 1000 freezes that opponent for 4 s.
				posDiff = xPos - other.transform.position.x;
				if(posDiff <= 250f)
					rangeFactor = 1f;
				else
					rangeFactor = 1f - (posDiff/5000);
				if(rangeFactor > 0.3f)
				{
					playerImmunityTime = sender.m_Player.m_PlayerAttributes.m_TimeFreezeTime * rangeFactor;
					other.Neutralize(PowerUpType.TimeFreeze, playerImmunityTime);
					slowdownHappened = true;
				}
			}
		}
		sender.m_Player.transform.BroadcastMessage("PowerHit", PowerUpType.TimeFreeze, SendMessageOptions.DontRequireReceiver);
		// The slow effect is removed after the duration of the last opponent affected, or after
		// the sender's full freeze time when none was affected.
		if(slowdownHappened || sender.m_Player.transform.CompareTag("Player"))
		{
			Messenger.Broadcast<bool>("TimeSlowEffect", true);
			CancelInvoke("RemoveTimeSlowEffect");
			Invoke("RemoveTimeSlowEffect", playerImmunityTime);
		}
		if(sender.m_Player != null && sender.m_Player.tag == "Player")
		{
			str = Messeges.YOU_SLOWED_TIME;
		}
		else
		{
			str = string.Format(Messeges.OPPONENT_SLOWED_TIME, sender.m_Player.m_PlayerInfo.m_sUserName);
		}
		Messenger.Broadcast<string>("UpdateConsoleWindow", str);
	}

	void RemoveTimeSlowEffect()
	{
		CancelInvoke("RemoveTimeSlowEffect");
		Messenger.Broadcast<bool>("TimeSlowEffect", false);
	}

	/// <summary>
	/// Time trial uses the local prefabs. Every other mode uses the network prefabs, and the AI
	/// flag picks the AI variant in both cases.
	/// </summary>
	public GameObject GetGenericPlayerPrefabByMode(GameMode gameMode, bool isPlayerAI)
	{
		if(gameMode == GameMode.TimeTrial)
		{
			if(isPlayerAI)
				return (GameObject)Resources.Load("Characters/GenericAIPlayer");
			else
				return (GameObject)Resources.Load("Characters/GenericPlayer");
		}
		if(isPlayerAI)
			return (GameObject)Resources.Load("Characters/GenericAINetworkPlayer");
		else
			return (GameObject)Resources.Load("Characters/GenericNetworkPlayer");
	}

	public SkeletonDataAsset GetSkeletonDataByName(string characterName)
	{
		SkeletonDataAsset skelAsset = AssetManager.Instance.GetSkeletonDataForCharacter (characterName);
		return skelAsset;
	}

	public GameObject GetPlayerPrefab(PlayerInfo playerInfo, GameMode gameMode, bool isPlayerAI)
	{
		GameObject playerPrefab = GetGenericPlayerPrefabByMode(gameMode, isPlayerAI);

		// Getting compnents
		PlayerController controller = playerPrefab.GetComponent<PlayerController>();

		return playerPrefab;
	}

	/// <summary>
	/// If the instance already carries player info, that info wins and the passed argument is
	/// replaced. Weapon, skeleton, character data and trail are then all taken from that one
	/// source.
	/// </summary>
	public void SetPlayerInstance(PlayerInfo playerInfo, GameObject playerInstance)
	{
		PlayerController playerController = playerInstance.GetComponent<PlayerController>();
		if(playerController.m_PlayerInfo == null)
		{
			playerController.m_PlayerInfo = playerInfo;
		}
		else
		{
			playerInfo = playerController.m_PlayerInfo;
		}
		playerController.m_CurrentWeapon = WeaponManager.GetWeaponById(playerInfo.m_WeaponID);
		SkeletonDataAsset skelAsset = GetSkeletonDataByName(playerInfo.m_sCharacterAtlas);
		SkeletonAnimation skel = playerController.m_Body.GetComponent<SkeletonAnimation>();
		skel.skeletonDataAsset = skelAsset;
		// The skeleton is reset after its data asset is swapped, so the new character's data is
		// used before the idle animation and skin are set.
		skel.Reset();

		Character character = CharacterManager.GetCharacterByName(playerController.m_PlayerInfo.m_sCharacterName);

		if (null != playerController.m_PlayerIndicator)
		{
			Vector3 position = playerController.m_PlayerIndicator.transform.localPosition;
			// The indicator is raised by the character's height offset relative to its current
			// local position. Calling this twice on one instance adds the offset twice.
			position.y += character.HeightOffset;

			playerController.m_PlayerIndicator.transform.localPosition = position;
		}

		skel.state.SetAnimation (0, "Idle", true);
		skel.state.TimeScale = 0.3f;
		SetSkin(skel, playerController.m_CurrentWeapon);

		// trail holding code for trail color and particles

		if(!string.IsNullOrEmpty(character.Trail))
		{
			GameObject trail =
				(GameObject)Resources.Load(string.Format("Prefabs/{0}", character.Trail));

			GameObject instance = (GameObject)Instantiate(trail);
			ParticleSystem ps = instance.GetComponent<ParticleSystem> ();
			// If the trail prefab has a ParticleSystem on its root, the root becomes the trail
			// effect. Otherwise the first child particle system's object is stored, and the whole
			// instance is still attached to the player at the local origin.
			if(null != ps)
			{
				playerController.m_PlayerTrailEffect = instance;
				playerController.m_PlayerTrailEffect.transform.parent = playerController.transform;
				playerController.m_PlayerTrailEffect.transform.localPosition = Vector3.zero;
			}
			else
			{
				ps = instance.GetComponentInChildren<ParticleSystem>();
				playerController.m_PlayerTrailEffect = ps.gameObject;

				instance.transform.parent = playerController.transform;
				instance.transform.localPosition = Vector3.zero;
			}
				
			// Passing 8 gives a divider of 8 on low-end devices. For example, 100 max particles
			// become 12 after integer division.
			SetParticleCountForCurrentDevice(instance, false, 8);
			
			playerController.EnablePlayerTrail(false);
		}

		// Setting the player scale after creating player
		Vector3 localScale = playerController.m_Body.transform.localScale;
		// Only X and Y take the character's body scale. Z keeps the prefab's value.
		localScale.x = localScale.y = character.BodyScale;
		playerController.m_Body.transform.localScale = localScale;
	}
	
	public void SetSkin(SkeletonAnimation skeletonAnim, Weapon weapon)
	{
		// The skin is chosen by the weapon's skin name, so each weapon maps to one skeleton skin.
		skeletonAnim.skeleton.SetSkin(weapon.SkinName);
	}
	
	public Material GetPlayerTrailMaterialByName(string characterName)
	{
		// Trail materials are matched by the name pattern character name plus "Trail". The method
		// returns null when none matches.
		string materialName = characterName + "Trail";
		foreach (Material trailMaterial in m_PlayerTrailMaterials)
		{
			if ((trailMaterial).name == materialName)
			{
				return trailMaterial;
			}
		}
		return null;
	}

	public static void RestoreToFactoryDefaults()
	{
		Util.LogError ("[!!! WARNING !!!] Restoring to Factory Defaults");
		Util.Log("[Game Manager] - In RestoreToFactoryDefaults");
		// Deletes all stored keys and then re-initialises the profile and sound settings. PlayAsAI
		// and other stored flags fall back to their defaults.
		LocalStorage.Instance.DeleteAll();
		PlayerProfile.Initialize();
		Settings.IsBackgroundMusicOn = true;
		Settings.IsSoundFxOn = true;
	}
	
	public void AssignNewPowerToPlayer(PlayerController player, bool IsInitialPower)
	{		
		Power IncomingPower = new Power();
		
		if(m_IsPlayingTutorialMap)
		{
			// In the tutorial the local player always gets a homing rocket. Other players get one
			// of indices 1 to 3 of the chain, that is Shield, TimeFreeze or Shuriken.
			if(player.CompareTag("Player"))
				IncomingPower.m_PowerType = PowerUpType.HomingRocket;
			else
			{
				int[] powerChain = new int[] {(int)PowerUpType.HomingRocket, (int)PowerUpType.Shield, (int)PowerUpType.TimeFreeze, (int)PowerUpType.Shuriken};
				int selectedPowIndex = UnityEngine.Random.Range(1, powerChain.Length);
				PowerUpType selectedPowerType = (PowerUpType)powerChain[selectedPowIndex];
				IncomingPower.m_PowerType = selectedPowerType;
				player.AssignNewPower(IncomingPower);
			}
			player.AssignNewPower(IncomingPower);
			return;
		}
		
		int finalValue = 0;


		// When retaining power is on, a player already holding a power gets nothing new.
		if(player.m_CurrentPower.m_PowerType != PowerUpType.None && Instance.m_bRetainPower == true)
		{
			return; // If the player already has a powerup, dont give him another powerup.
		}
		
		if(IsInitialPower)
		{
			PowerUpType[] initialPowerChain = new PowerUpType[] {PowerUpType.Shield, PowerUpType.HomingRocket, PowerUpType.PortalGun, PowerUpType.SuperRun, PowerUpType.Shuriken};
			// An integer Random.Range excludes its upper bound, so the index runs from 1 to 4,
			// picking HomingRocket, PortalGun, SuperRun or Shuriken.
			int selectedPowIndex = UnityEngine.Random.Range(1, initialPowerChain.Length);
			PowerUpType selectedPowerType = initialPowerChain[selectedPowIndex];
			IncomingPower.m_PowerType = selectedPowerType;
			player.AssignNewPower(IncomingPower);
			return;
		}
		
		
		if(m_bPowerCollectionProbability)
		{
			int playersCount = Instance.m_LobbyPlayers.Count;
			// Rank 1 uses table 0 and rank 2 uses table 1. The last rank, equal to the lobby size,
			// always uses table 3, whatever the lobby size.
			int selector = (playersCount == player.m_iPlayerCurrentRank) ? 3 : (player.m_iPlayerCurrentRank-1);
			
			List<Power> powerList = m_PowerCollectionControlList[selector].m_PowerList;			
			// Draws a value between 1 and the last band's maximum. The first band with min < value
			// ≤ max supplies the power. For example, with bands (0,40], (40,70] and (70,100], a
			// draw of 55 picks the second band.
			finalValue = UnityEngine.Random.Range(1, powerList[powerList.Count-1].m_fMax + 1);
			foreach(Power currentPower in powerList)
			{
				if(finalValue > currentPower.m_fMin && finalValue <= currentPower.m_fMax)
				{
					IncomingPower.m_PowerType = currentPower.m_PowerType;
					if(m_IsPlayingTutorialMap)
					{
						IncomingPower.m_PowerType = PowerUpType.HomingRocket;
					}
					player.AssignNewPower(IncomingPower);
					break;
				}
			}
		}
		else
		{
			// An integer Random.Range over 1 to 7 yields the enum values 1 to 6.
			PowerUpType thePower = (PowerUpType)UnityEngine.Random.Range(1, 7);
			IncomingPower.m_PowerType = thePower;
			player.AssignNewPower(IncomingPower);
		}
	}

	#region NATIVE POPUP
	string _PositiveButtonText = string.Empty;
	string _NegativeButtonText = string.Empty;
	
	public void ShowNativePopup(string icon, string title, string message, string positiveButtonText, string negativeButtonText, Action<bool> callback)
	{
		// Only one popup's callback and button texts are kept at a time. A second call before the
		// first is answered replaces them.
		_AlertPopupCallback = callback;
		
		_PositiveButtonText = positiveButtonText;
		_NegativeButtonText = negativeButtonText;
		
		Etcetera.m_IsShowingNativePopup = true;
		// Two buttons are shown only when both texts are set. Otherwise the one non-empty text is
		// used, and the last fallback is a single OK button.
		if (!string.IsNullOrEmpty(positiveButtonText) && !string.IsNullOrEmpty(_NegativeButtonText))
		{
			Etcetera.ShowAlert(title, message, positiveButtonText, negativeButtonText, NativeAlertPopupCallback);
		}
		else if (!string.IsNullOrEmpty(positiveButtonText))
		{
			Etcetera.ShowAlert(title, message, positiveButtonText, NativeAlertPopupCallback);
		}
		else if (!string.IsNullOrEmpty(negativeButtonText))
		{
			Etcetera.ShowAlert(title, message, negativeButtonText, NativeAlertPopupCallback);
		}
		else
		{
			Etcetera.ShowAlert(title, message, Messeges.OK, NativeAlertPopupCallback);
		}
	}
	
	private void NativeAlertPopupCallback(string pressedButton)
	{
		Util.Log("[GameManager] NativeAlertPopupCallback: " + pressedButton);
		Etcetera.m_IsShowingNativePopup = false;
		
		Util.Log("LAERT POSITIVE BUTTON " + _PositiveButtonText + " NEGATIVE BUTTON TEXT " + _NegativeButtonText + " PRESSED " + pressedButton + " CALL BACK " + _AlertPopupCallback);
		if (_AlertPopupCallback != null)
		{
			// A press counts as positive only when its text equals the stored positive text. For
			// example, with only a negative button, or only the OK fallback, the callback always
			// gets false.
			bool positive = (pressedButton == _PositiveButtonText) ? true : false;
			_AlertPopupCallback(positive);
		}
		
		// Reset the CallBack
		_PositiveButtonText = string.Empty;
		_NegativeButtonText = string.Empty; 
		_AlertPopupCallback = null;

	}
#endregion NATIVE POPUP

	public bool CheckAppUpdateAndChatStatus()
	{
		if (June.Api.BraleLiaApi.IsNewVersionAvailable)
		{
			Util.Log("[GameManager] CheckStatusOfAllServices- New version available");
			OnNewVersionAvailable();
			return false;
		}
		return true;
	}

	public void OnNewVersionAvailable()
	{
		// During active gameplay the update prompt is deferred. Update, the foreground handler and
		// CheckAppUpdateAndChatStatus show it again later.
		if (m_GameState == GameState.GamePlay) {
			return;
		}

		if(Time.timeScale == 0)
			Time.timeScale = m_fDefaultTimeScale;
		Etcetera.ShowAlert (Messeges.NEW_VERSION_TITLE, Messeges.NEW_VERSION_MESSAGE, Messeges.Update, OnUpdateAppTap);
	}

	public void OnUpdateAppTap(string actionButton)
	{
		Application.OpenURL(Etcetera.AppUrl);
	}

	public static void SetParticleCountForCurrentDevice(GameObject particleGo, bool changeEmmision = false, int factorOnLowEnddevice = 1)
	{
		// return for high-end devices that can handle good amount of particles
		if(!Settings.IsLowEndDevice)
			return;
		var isActive = particleGo.activeInHierarchy;

		// The object is activated for the duration of the lookup, because GetComponentsInChildren
		// skips inactive objects by default. Its earlier active state is restored afterwards.
		particleGo.SetActive (true);

		var divider = factorOnLowEnddevice;

		// With the default factor of 1, the divider becomes 6 on devices with 256 MB of memory or
		// less, and 4 on other low-end devices. Any other factor is used as given.
		if (factorOnLowEnddevice == 1) {
			if (SystemInfo.systemMemorySize <= 256)
				divider = 6;
			else if (Settings.IsLowEndDevice)
				divider = 4;
		}

		ParticleSystem[] particleSystems = particleGo.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem pSystem in particleSystems)
		{
			if(null != pSystem)
			{
				// Integer division lowers the limit. For example, 50 particles with a divider of 4
				// become 12. Emission is divided only when requested and only when it is above
				// zero.
				pSystem.maxParticles = pSystem.maxParticles / divider;
				if (changeEmmision && pSystem.emissionRate > 0)
					pSystem.emissionRate = pSystem.emissionRate / divider;
			}
		}

		particleGo.SetActive (isActive);
	}
}
