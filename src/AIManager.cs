using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The race's runner registry, one per map scene. On Awake it seats the race: the human and
/// m_AIPlayerCount AI runners as GameManager.m_LobbyPlayers, a GameStats entry for each of them in
/// GameManager.m_GameStats, and a runner at every m_SpawnPoints entry. Runners take their seat
/// with GetUnAssignedPlayerInfo in their own Awake. Decision points and trap junctions register
/// here in their Start; one frame after its own Start it broadcasts "ManagerInitiated", so the AI
/// runners read a complete list.
/// </summary>
public class AIManager : MonoBehaviour
{
	public static AIManager instance;

	public List<DecisionMakingPoint> m_ListofDecisionMakingPoints = new List<DecisionMakingPoint>();
	public List<Transform> m_TrapJunction = new List<Transform>();
	// Decision factors for power-up points, shared by every AI runner (see DecisionManager).
	public List<float> m_PowerUpsDecision = new List<float>();
	// Spawn points in seat order: the human first, then the AI runners.
	public List<Transform> m_SpawnPoints = new List<Transform>();
	public int m_AIPlayerCount = 3;

	void Awake()
	{
		instance = this;
		Messenger.AddListener<GameObject>("PlayerSpawnComplete", PlayerSpawnComplete);
		Messenger.AddListener<GameObject>("RegisterGhost", RegisterGhost);

		SeatPlayers();
		SpawnPlayers();
	}

	void Start()
	{
		StartCoroutine(AnnounceWhenReady());
	}

	IEnumerator AnnounceWhenReady()
	{
		yield return null;
		Messenger.Broadcast<GameObject>("ManagerInitiated", gameObject);
	}

	void OnDestroy()
	{
		Messenger.RemoveListener<GameObject>("PlayerSpawnComplete", PlayerSpawnComplete);
		Messenger.RemoveListener<GameObject>("RegisterGhost", RegisterGhost);
		if (instance == this)
			instance = null;
	}

	/// <summary>
	/// The first seat not yet taken of the asked kind: the human's for the player (false), an AI
	/// runner's for a ghost (true). Null when every such seat is taken.
	/// </summary>
	public PlayerInfo GetUnAssignedPlayerInfo(bool isGhost)
	{
		foreach (PlayerInfo info in GameManager.Instance.m_LobbyPlayers)
		{
			if (!info.IsAssigned && info.isAIPlayer == isGhost)
			{
				info.IsAssigned = true;
				return info;
			}
		}
		return null;
	}

	/// <summary>
	/// Moves the stored AI difficulty by delta, within 1..5.
	/// </summary>
	public static void ModifyAILevel(int delta)
	{
		PlayerProfile.CurrentAiLevel = Mathf.Clamp(PlayerProfile.CurrentAiLevel + delta, 1, 5);
	}

	void SeatPlayers()
	{
		GameManager gameManager = GameManager.Instance;
		LevelInfo level = gameManager.CurrentGamePlayLevelInfo;
		gameManager.m_LobbyPlayers.Clear();

		PlayerInfo human = new PlayerInfo();
		human.m_sUserName = PlayerProfile.Username;
		human.m_sPlayerName = PlayerProfile.PlayerName;
		human.m_sCharacterName = PlayerProfile.CurrentCharacterName;
		human.m_sCharacterAtlas = PlayerProfile.CurrentCharacterAtlas;
		human.m_sCharacterColor = PlayerProfile.CurrentCharacterColor;
		human.m_AvatarURL = PlayerProfile.AvatarPictureURL;
		Weapon weapon = PlayerProfile.CurrentCharacterWeapon;
		human.m_WeaponID = (null != weapon) ? weapon.Id : PlayerProfile.CurrentCharacter.DefaultWeaponId;
		human.AILevel = PlayerProfile.CurrentAiLevel;
		gameManager.m_LobbyPlayers.Add(human);

		List<string> seatedCharacters = new List<string>() { PlayerProfile.CurrentCharacterId };
		for (int i = 1; i <= m_AIPlayerCount; i++)
		{
			gameManager.m_LobbyPlayers.Add(CreateAIPlayer(i, level, seatedCharacters));
		}

		CreateGameStats(level);
	}

	/// <summary>
	/// AI seat index (1..m_AIPlayerCount) takes the level's AICharacterCSV entry at that place when
	/// it names a character not seated yet, else a character of the player's tier. The name and
	/// picture come from the next opponent when opponents are on. Its AI level is the level's
	/// AILevelCSV entry at that place (the level at the lowest difficulty), raised by the stored
	/// difficulty above 1, within 1..5.
	/// </summary>
	PlayerInfo CreateAIPlayer(int index, LevelInfo level, List<string> seatedCharacters)
	{
		Opponent opponent = OpponentsManager.GetNextOpponent(seatedCharacters);

		Character character = null;
		if (null != opponent && !string.IsNullOrEmpty(opponent.CharacterID) && OpponentsManager.OpponentsInstance.UseOpponentsCharacter)
			character = CharacterManager.GetCharacterById(opponent.CharacterID);
		string csvEntry = GetCSVEntry(null != level ? level.AICharacterCSV : null, index);
		if (null == character && null != csvEntry)
			character = CharacterManager.GetCharacterById(csvEntry) ?? CharacterManager.GetCharacterByName(csvEntry);
		if (null == character || seatedCharacters.Contains(character.Id))
			character = CharacterManager.GetCharacterByTier(PlayerProfile.CurrentCharacter.Tier, seatedCharacters);
		seatedCharacters.Add(character.Id);

		PlayerInfo info = new PlayerInfo();
		info.isAIPlayer = true;
		info.m_sCharacterName = character.Name;
		info.m_sCharacterAtlas = character.CharacterAtlas;
		info.m_sCharacterColor = character.RandomCharacterColorValue;
		info.m_WeaponID = WeaponManager.GetWeaponIDForAI(character.Id, index);
		if (string.IsNullOrEmpty(info.m_WeaponID))
			info.m_WeaponID = character.DefaultWeaponId;

		int seatLevel;
		if (!int.TryParse(GetCSVEntry(null != level ? level.AILevelCSV : null, index), out seatLevel))
			seatLevel = 1;
		info.AILevel = Mathf.Clamp(seatLevel + PlayerProfile.CurrentAiLevel - 1, 1, 5);

		if (null != opponent)
		{
			info.m_sPlayerName = opponent.UserName;
			info.m_sUserName = string.Format("{0}_{1}", opponent.UserName, opponent.ID);
			info.m_AvatarURL = opponent.AvatarURL;
		}
		else
		{
			info.m_sPlayerName = character.Name;
			info.m_sUserName = string.Format("AI_{0}", index);
		}
		return info;
	}

	static string GetCSVEntry(string csv, int index)
	{
		if (string.IsNullOrEmpty(csv))
			return null;
		string[] entries = csv.Split(',');
		return index <= entries.Length ? entries[index - 1].Trim() : null;
	}

	/// <summary>
	/// One GameStats per seat, keyed by user name, for the power pickups and the race-end rewards.
	/// </summary>
	void CreateGameStats(LevelInfo level)
	{
		GameManager gameManager = GameManager.Instance;
		gameManager.m_GameStats = new Dictionary<string, GameStats>();
		string sessionId = Guid.NewGuid().ToString();

		for (int i = 0; i < gameManager.m_LobbyPlayers.Count; i++)
		{
			PlayerInfo info = gameManager.m_LobbyPlayers[i];
			GameStats stats = new GameStats(sessionId);
			stats.is_ai = info.isAIPlayer;
			stats.is_multiplayer = gameManager.m_GameMode == GameMode.Multiplayer;
			stats.player_name = info.m_sPlayerName;
			stats.player_avatar = info.m_AvatarURL;
			stats.ai_level = info.AILevel.ToString();
			stats.starting_pos = i + 1;
			stats.start_timestamp = Util.ToUnixTimestamp(DateTime.UtcNow);
			if (null != level)
			{
				stats.level_name = level.Name;
				stats.level_map = level.MapName;
			}
			gameManager.m_GameStats[info.m_sUserName] = stats;
		}
	}

	/// <summary>
	/// A runner from the player prefab for every seat that has a spawn point. Instantiating runs
	/// the runner's Awake, which takes the next seat of its kind.
	/// </summary>
	void SpawnPlayers()
	{
		GameManager gameManager = GameManager.Instance;
		for (int i = 0; i < m_SpawnPoints.Count && i < gameManager.m_LobbyPlayers.Count; i++)
		{
			if (null == m_SpawnPoints[i])
				continue;

			PlayerInfo info = gameManager.m_LobbyPlayers[i];
			GameObject prefab = gameManager.GetPlayerPrefab(info, gameManager.m_GameMode, info.isAIPlayer);
			GameObject player = Instantiate(prefab, m_SpawnPoints[i].position, Quaternion.identity) as GameObject;
			gameManager.SetPlayerInstance(info, player);
		}
	}

	void PlayerSpawnComplete(GameObject player)
	{
		GameManager.Instance.PlayerSpawnComplete(player);
		ArmRunner(player);
	}

	void RegisterGhost(GameObject ghost)
	{
		GameManager.Instance.RegisterGhost(ghost);
		ArmRunner(ghost);
	}

	/// <summary>
	/// A runner placed in the scene rather than spawned here gets its seat's weapon.
	/// </summary>
	void ArmRunner(GameObject runner)
	{
		PlayerController controller = runner.GetComponent<PlayerController>();
		if (null == controller.m_CurrentWeapon && null != controller.m_PlayerInfo)
			controller.m_CurrentWeapon = WeaponManager.GetWeaponById(controller.m_PlayerInfo.m_WeaponID);
	}
}
