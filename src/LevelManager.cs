/*
 * Loads the level list from the Levels array in the Levels resource on first access and keeps it
 * in a static instance that every lookup searches, returning the first match or null.
 * GetNextLevelToPlay steps through a fixed rotation of level numbers and persists its position in
 * LocalStorage, and the rain setting is persisted there too.
 */
using System.Collections.Generic;
using SimpleJson;
using System.Linq;
using P31;

public class LevelManager : BaseCollection<LevelInfo> {
	static LevelManager _Instance;

	public LevelManager(JsonArray levels) : base(levels, (d) => new LevelInfo(d)) {
	}

	public static IEnumerable<LevelInfo> AllLevels {
		get {
			if (_Instance == null) {
				LoadLevels();
			}
			return _Instance._Items;
		}
	}

	private static void LoadLevels() {
		IDictionary<string,object> doc = Util.DeSerializeJsonDocFromResource("Levels");
		if(doc != null && doc.ContainsKey("Levels")) {
			_Instance = new LevelManager((JsonArray)doc["Levels"]);
		}
	}

	public static LevelInfo GetLevelInfoByLevelNumber(int levelNo) {
		return AllLevels.FirstOrDefault(l=>l.LevelNumber==levelNo);
	}

    public static LevelInfo GetLevelByName(string name)
    {
        return AllLevels.FirstOrDefault(l => l.Name==name);
    }


    public static LevelInfo GetLevelByMapName(string mapName)
    {
        return AllLevels.FirstOrDefault(l => l.MapName == mapName);
    }

    public static LevelInfo TutorialLevel
    {
        get
        {
            return AllLevels.FirstOrDefault(l => l.Name == "Tutorial");
        }
    }

    public static LevelInfo GetNextLevelToPlay()
    {
        int LevelID = 1;
        {
            int index = LocalStorage.Instance.GetIntOrDefault("Last_Played_Level_index");

            // Advances past the last played slot and wraps after the 12th entry: a stored index of
            // 11 becomes 12, wraps to 0, and yields level 9.
            index = index + 1;

            if (index >= LevelBuffer.Length)
                index = 0;
            LevelID = (int)LevelBuffer[index];

            // Saving the new index makes the next call continue the rotation.
            LocalStorage.Instance.SetInt("Last_Played_Level_index", index);
        }
        return AllLevels.FirstOrDefault(l => l.LevelNumber == LevelID);
    }

    static int[] LevelBuffer = new int[]{9, 2, 8, 10, 3, 5, 9, 6, 4, 10, 1, 7};
    public static bool IsRainSelected
    {
        get
        {
            return LocalStorage.Instance.GetBool("is_rain_selected");
        }
        set
        {
            LocalStorage.Instance.SetBool("is_rain_selected", value);
        }
    }
}
