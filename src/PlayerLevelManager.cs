using System.Collections.Generic;
using SimpleJson;

/// <summary>
/// Player levels by XP, read from "PlayerLevel" (the server's copy under
/// Application.persistentDataPath when there is one, else the resource), sorted by XP.
/// </summary>
public static class PlayerLevelManager
{
	private const string FILE_NAME = "PlayerLevel";

	private static List<PlayerLevelInfo> _Levels;

	private static List<PlayerLevelInfo> Levels
	{
		get
		{
			if (_Levels == null)
				Load();
			return _Levels;
		}
	}

	public static void Load()
	{
		IDictionary<string, object> doc = Util.DeSerializeJsonDocFromCacheOrResource(FILE_NAME);
		JsonArray array = doc != null && doc.ContainsKey(FILE_NAME) ? doc[FILE_NAME] as JsonArray : null;
		List<PlayerLevelInfo> levels = new List<PlayerLevelInfo>(new BaseCollection<PlayerLevelInfo>(array, (itemDoc) => new PlayerLevelInfo(itemDoc)));
		levels.Sort(Util.GetComparisonAscending<PlayerLevelInfo, int>(l => l.XP));
		_Levels = levels;
	}

	public static PlayerLevelInfo CurrentPlayerLevel
	{
		get { return GetPlayerLevelInfoByXP(PlayerProfile.XP); }
	}

	/// <summary>
	/// The highest level whose XP is reached; null when the XP reaches none.
	/// </summary>
	public static PlayerLevelInfo GetPlayerLevelInfoByXP(int xp)
	{
		PlayerLevelInfo result = null;
		foreach (PlayerLevelInfo level in Levels)
		{
			if (level.XP > xp)
				break;
			result = level;
		}
		return result;
	}

	/// <summary>
	/// How far the XP has come from its level towards the next, 0 to 1; 1 at the top level.
	/// </summary>
	public static float GetLevelCompletionPercentage(int xp)
	{
		PlayerLevelInfo current = GetPlayerLevelInfoByXP(xp);
		int index = current != null ? Levels.IndexOf(current) : -1;
		if (index + 1 >= Levels.Count)
			return Levels.Count > 0 ? 1f : 0f;
		int from = current != null ? current.XP : 0;
		int to = Levels[index + 1].XP;
		return to > from ? (float)(xp - from) / (to - from) : 1f;
	}

	public static bool HasLeveledUp(int oldXp, int newXp)
	{
		PlayerLevelInfo before = GetPlayerLevelInfoByXP(oldXp);
		PlayerLevelInfo after = GetPlayerLevelInfoByXP(newXp);
		return after != null && (before == null || after.Level > before.Level);
	}

	/// <summary>
	/// The level that unlocks the card; 0 when no level lists it.
	/// </summary>
	public static int GetUnlockLevelForCard(string cardId)
	{
		foreach (PlayerLevelInfo level in Levels)
		{
			if (level.Cards.Contains(cardId))
				return level.Level;
		}
		return 0;
	}
}
