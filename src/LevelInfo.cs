/*
 * Level definition read from a record, exposing numbers, names, weather, AI setup, coin awards,
 * unlock rules and XP rates, plus per-level stats kept in LocalStorage. Comma-separated fields are
 * split on first access and cached. Power distributions are loaded from resources on demand and
 * cached separately for single-player and other modes. Two public fields, a checkpoint object and
 * a par time, are set from outside rather than from the record. The stats section builds storage
 * keys by formatting a key pattern with the level number.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelInfo : BaseModel
{
    /// <summary>
    /// Not part of the record; assigned externally.
    /// </summary>
    public GameObject CheckpointGameObject;
    
    string[] _AILevel;
    string[] _AICharacters;
    List<PowerStruct> _PowerDistributionSP;
    List<PowerStruct> _PowerDistributionMP;
    int[] _CoinsAwarded;
    
    /// <summary>
    /// Not read from the record; assigned externally.
    /// </summary>
    public float ParRaceTime;

    public LevelInfo(IDictionary<string, object> doc) : base(doc)
    {
    }

    public int LevelNumber
    {
        get
        {
            return GetInt("LevelNumber");
        }
    }

    public string LevelNumberStr
    {
        get
        {
            // Zero-padded to two digits: 7 gives "Level_07", 12 gives "Level_12", and 123 stays
            // "Level_123".
            return string.Format ("Level_{0:00}", LevelNumber);
        }
    }

    public string Name
    {
        get
        {
            return GetString("Name");
        }
    }

    public string MapName
    {
        get
        {
            return GetString("MapName");
        }
    }

    public WeatherType WeatherType
    {
        get
        {
            // Enum.Parse is case-sensitive here and throws if the text names no WeatherType
            // member. The value is parsed again on every access.
            return (WeatherType) System.Enum.Parse(typeof(WeatherType), GetString("WeatherType"));
        }
    }

    public int OtherLevel
    {
        get
        {
            return GetInt("OtherLevel");
        }
    }

    public string AILevelCSV
    {
        get
        {
            return GetString("AILevelCSV");
        }
    }
    
    public string[] AILevel
    {
        get
        {
            if(_AILevel == null)
            {
                // Split on commas only, with no trimming, so "Easy, Hard" gives "Easy" and "
                // Hard". The array is cached after the first call.
                _AILevel = AILevelCSV.Split(new char[]{','});
            }
            return _AILevel;
        }
    }

    public string AICharacterCSV
    {
        get
        {
            return GetString("AICharacterCSV");
        }
    }
    
    public string[] AICharacters
    {
        get
        {
            if(_AICharacters == null)
            {
                _AICharacters = AICharacterCSV.Split(new char[]{','});
            }
            return _AICharacters;
        }
    }

    public string PowerDistributionResource
    {
        get
        {
            return GetString("PowerDistributionResource");
        }
    }

    public List<PowerStruct> PowerDistribution
    {
        get
        {
            // The mode is checked on every access, and each mode keeps its own cache. Switching
            // modes returns that mode's list, loading it only the first time.
            if(GameManager.Instance.m_GameMode == GameMode.SinglePlayer)
            {
                if(_PowerDistributionSP == null)
                {
                    _PowerDistributionSP = Util.DeSerializeFromResource<List<PowerStruct>>(PowerDistributionResource);
                }
                return _PowerDistributionSP;
            }
            else
            {
                if(_PowerDistributionMP == null)
                {
                    // All non-single-player modes share one resource, "PowerDistributionAll",
                    // regardless of this level's PowerDistributionResource.
                    _PowerDistributionMP = Util.DeSerializeFromResource<List<PowerStruct>>("PowerDistributionAll");
                }
                return _PowerDistributionMP;
            }
        }
    }

    public string CoinsAwardedCSV
    {
        get
        {
            return GetString("CoinsAwardedCSV");
        }
    }

    public int[] CoinsAwarded
    {
        get
        {
            if(_CoinsAwarded == null)
            {
                // "10,20,30" gives {10, 20, 30}. Any piece that is not an integer, including the
                // empty one left by a trailing comma, makes Convert.ToInt32 throw FormatException.
                _CoinsAwarded = System.Array.ConvertAll<string, int>(CoinsAwardedCSV.Split(new char[]{','}), System.Convert.ToInt32);
            }
            return _CoinsAwarded;
        }
    }

    public int Sequence
    {
        get
        {
            return GetInt("Sequence");
        }
    }

    public int EnergyRequired
    {
        get
        {
            return GetInt("EnergyRequired");
        }
    }

    public bool IsInitiallyUnlocked
    {
        get
        {
            return GetBool("IsInitiallyUnlocked");
        }
    }

    public bool IsMultiplayerLevel
    {
        get
        {
            return GetBool("IsMultiplayerLevel");
        }
    }

    public int MultiplayerSequence
    {
        get
        {
            return GetInt("MultiplayerSequence");
        }
    }

    public int MinimumPositionToUnlock
    {
        get
        {
            return GetInt("MinimumPositionToUnlock");
        }
    }

    public int XPPerPowerCollected
    {
        get
        {
            return GetInt("XPPerPowerCollected");
        }
    }

    public int XPPerSecondsBelowPar
    {
        get
        {
            return GetInt("XPPerSecondsBelowPar");
        }
    }

    public int XPPerPowerHit
    {
        get
        {
            return GetInt("XPPerPowerHit");
        }
    }

    public int XPPerPowerHitBy
    {
        get
        {
            return GetInt("XPPerPowerHitBy");
        }
    }
    
    public int XPPerDeath
    {
        get
        {
            return GetInt("XPPerDeath");
        }
    }
    
    public bool IsBright
    {
        get
        {
            return GetBool("IsBright");
        }
    }

    #region Stats
    /// <summary>
    /// Formats the pattern with the level number, so "L{0}_time" for level 3 gives "L3_time".
    /// </summary>
    public string GetKey(string keyFormat)
    {
        return string.Format(keyFormat, LevelNumber);
    }

    /// <summary>
    /// Read-modify-write: a missing key starts from GetFloatOrDefault's default before the value is
    /// added.
    /// </summary>
    private void IncrementStat(string key, float value)
    {
        LocalStorage.Instance.SetFloat(key,
            LocalStorage.Instance.GetFloatOrDefault(key) + value);
    }

    public float this[string field]
    {
        get
        {
            // The field is appended to the level prefix and the whole string is used as the
            // pattern, so any placeholder in it is filled with the level number.
            string key = GetKey(LocalStorageKeys.LEVEL_FORMAT + field);
            return LocalStorage.Instance.GetFloatOrDefault(key);
        }
    }
    #endregion
}
