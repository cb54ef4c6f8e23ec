/*
 * Reads and writes a player's stats in the BaseModel record through short keys, and derives level,
 * win rate and the current-player check from them. Static helpers turn a JSON array or a
 * dictionary keyed by position numbers into a list of stats. UpdatePlayerStats merges another
 * record in place without adding keys.
 */
using SimpleJson;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using UnityEngine;

[System.Serializable]
public class PlayerStat : BaseModel
{
    public PlayerStat() : base(new Dictionary<string, object>()) { }
    public PlayerStat(IDictionary<string, object> stat) : base(stat) { }

    public string Username  { get { return GetString("id"); } }
    /// <summary>
    /// Falls back to Username when the stored name is null or empty.
    /// </summary>
    public string Name      { get { string name = GetString("nm"); return string.IsNullOrEmpty(name) ? Username : name; } }

    public int Jade
    {
        get { return this.GetInt("jade"); }
        set { Set("jade", value); }
    }

    public int Coins
    {
        get { return this.GetInt("coin"); }
        set { Set("coin", value); }
    }

    public int Medals
    {
        get { return this.GetInt("md"); }
        // Each assignment is logged before it is stored.
        set { Debug.Log("[PlayerStat] Update Medals: " + value); Set("md", value); }
    }

    public int XP
    {
        get { return this.GetInt("xp"); }
        set { Set("xp", value); }
    }

    public int Trophies
    {
        get { return this.GetInt("tr"); }
        set { Set("tr", value); }
    }

    public int   RacesTotal
    {
        get { return this.GetInt("rt"); }
        set { Set("rt", value); }
    }

    public int   RacesWon
    {
        get { return this.GetInt("rw"); }
        set { Set("rw", value); }
    }

    public float WinPercentage
    {
        get
        {
            // With RacesTotal 0 this returns 0. Example: 3 of 4 won gives 75.
            if (RacesTotal == 0) return 0f;
            return RacesWon / (float)RacesTotal * 100f;
        }
    }
    
    public int   Hits
    {
        get { return this.GetInt("ht"); }
        set { Set("ht", value); }
    }

    public int   Deaths
    {
        get { return this.GetInt("dt"); }
        set { Set("dt", value); }
    }

    public string CurrentCharacter
    {
        get { return this.GetString("ch"); }
        set { Set("ch", value); }
    }

    public string CurrentCharacterAtlas
    {
        get { return CharacterManager.GetCharacterById(CurrentCharacter).CharacterAtlas; }
    }

    public string CurrentCharacterColour
    {
        get { return this.GetString("cl"); }
        set { Set("cl", value); }
    }

    public string ShieldType
    {
        get { return this.GetString("sh"); }
        set { Set("sh", value); }
    }

    /// <summary>
    /// Compares usernames case-insensitively against PlayerProfile, so "Bob" and "bob" count as the
    /// same player.
    /// </summary>
    public bool IsCurrentPlayer { get { return 0 == string.Compare(Username, PlayerProfile.Username, true); } }
    
    /// <summary>
    /// Level and progress are derived from XP through PlayerLevelManager each time and are never
    /// stored.
    /// </summary>
    public int Level { get { return PlayerLevelManager.GetPlayerLevelInfoByXP(XP).Level; } }
    public float LevelCompletionPercentage { get { return PlayerLevelManager.GetLevelCompletionPercentage(XP); } }

    public string AvatarURL { get { return GetString("av"); } }

    public int DailyMissionCompleted { get { return GetInt("dmc"); } }
    public int DailyMissionRewarded { get { return GetInt("dmr"); } }

    public bool UpdatePlayerStats(IDictionary<string, object> playerStats)
    {
        foreach(KeyValuePair<string, object> statEntry in playerStats)
        {
            // Only keys already in this record are overwritten. A key that exists only in the
            // input is ignored, so this call never adds new stats.
            if(_Record.ContainsKey(statEntry.Key))
            {
                _Record[statEntry.Key] = statEntry.Value;
            }
        }

        // Returns true in every case.
        return true;
    }

    public bool UpdatePlayerStats(PlayerStat playerStats)
    {
        // Applies the other stat's whole record under the same existing-keys-only rule.
        return UpdatePlayerStats(playerStats._Record);
    }

    public static List<PlayerStat> GetPlayerStatsFromJSON(JsonArray docs)
    {
        List<PlayerStat> _PlayerStats = new List<PlayerStat>();

        foreach (System.Object obj in docs)
        {
            // Each element is cast to a dictionary, so a non-dictionary element throws
            // InvalidCastException.
            _PlayerStats.Add(new PlayerStat((System.Collections.Generic.IDictionary<string, object>)obj));
        }

        return _PlayerStats;
    }

    public static List<PlayerStat> GetPlayerStatsFromJSON(IDictionary<string, object> docs)
    {
        List<PlayerStat> playerStatList = new List<PlayerStat>();

        // Reads keys "1", "2" and so on up to the dictionary's size, which keeps numeric order.
        // For example, keys 1, 2 and 5 give Count 3, so 3 is checked and missing and 5 is never
        // reached, which yields two stats.
        for(int i = 1; i <= docs.Count; ++i)
        {
            string statKey = i.ToString();
            if (docs.ContainsKey(statKey))
            {
                playerStatList.Add(new PlayerStat((System.Collections.Generic.IDictionary<string, object>)docs[statKey]));
            }
        }

        return playerStatList;
    }

    public override string ToString()
    {
        return string.Format("[PlayerStat: Username={0}, Jade={1}, Coins={2}, Medals={3}, XP={4}, Trophies={5}, RacesTotal={6}, RacesWon={7}, WinPercentage={8}, Hits={9}, Deaths={10}, CurrentCharacter={11}, CurrentCharacterAtlas={12}, CurrentCharacterColour={13}, ShieldType={14}, IsCurrentPlayer={15}, Level={16}, LevelCompletionPercentage={17}]"
            , Username, Jade, Coins, Medals, XP, Trophies, RacesTotal, RacesWon, WinPercentage, Hits, Deaths, CurrentCharacter, CurrentCharacterAtlas, CurrentCharacterColour, ShieldType, IsCurrentPlayer, Level, LevelCompletionPercentage);
    }
}
