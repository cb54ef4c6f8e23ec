/*
 * Wraps downloaded game data, either player levels or game elements, and writes it to a file under
 * the app's persistent data path. Persist looks up the handler registered for the record's Type.
 * Each handler checks the type, writes the dictionary, and only after a successful write records
 * the current data version from device settings and reloads the matching manager. Each factory
 * method wraps a server array under a key equal to the file name its handler writes.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System;
using SimpleJson;

public class Data : BaseModel
{
    /// <summary>
    /// Only these two types have handlers. Calling Persist with any other Type makes the indexer
    /// throw KeyNotFoundException.
    /// </summary>
    static readonly Dictionary<Schema.Data.DataType, Func<Data, bool>> DATA_HANDLERS = new Dictionary<Schema.Data.DataType, Func<Data, bool>>
    {
        {Schema.Data.DataType.PlayerLevels, PersistPlayerLevels}, 
        {Schema.Data.DataType.GameElements, PersistGameElements}
    };

    public Data(IDictionary<string, object> doc, Schema.Data.DataType dataType) : base(doc)
    {
        this.Type = dataType;
    }

    public IDictionary<string, object> DataDictionary
    {
        get
        {
            // Returns the record field itself, so the handlers write exactly what the model holds.
            return _Record;
        }
    }
    public Schema.Data.DataType Type
    {
        get;
        private set;
    }

    public bool Save()
    {
        return Persist(this);
    }

	public static bool Persist(Data data)
	{
		// A null record yields false without reaching any handler.
		return data != null ? DATA_HANDLERS[data.Type](data) : false;
	}

	public static bool PersistGameElements(Data data)
	{
		bool status = false;
		// A handler given a record of the wrong type returns false without writing anything.
		if(data != null && data.Type == Schema.Data.DataType.GameElements && data.DataDictionary != null)
		{
			Debug.Log("[Data] Persisting GameElements");
			status = PersistData("InGameElements", data.DataDictionary);
			if(status)
			{
				// The version update and the reload happen only on a successful write. A failed
				// write leaves the stored version and the loaded data as they were.
				NinjumpAPI.SetCurrentDataVersionForGameElements(NinjumpAPI.DeviceSettings.GameElementVersion);
				GameElementManager.Load();
			}
		}
		return status;
	}

	public static bool PersistPlayerLevels(Data data)
	{
		bool status = false;
		if(data != null && data.Type == Schema.Data.DataType.PlayerLevels && data.DataDictionary != null)
		{
			Debug.Log("[Data] Persisting PlayerLevels");
			status = PersistData("PlayerLevel", data.DataDictionary);
			if(status)
			{
				NinjumpAPI.SetCurrentDataVersionForPlayerLevels(NinjumpAPI.DeviceSettings.PlayerLevelVersion);
				PlayerLevelManager.Load();
			}
		}
		return status;
	}

	private static bool PersistData(string fileName, IDictionary<string, object> data)
	{
		string filePath = Path.Combine(Application.persistentDataPath, fileName);
		Debug.Log("[Data] Persisting to file: " + filePath);
		// The result is whatever Util.SerializeJsonDocToFile reports.
		return Util.SerializeJsonDocToFile(filePath, data, null);
	}
    
    public static Data GetDataFromPlayerLevelResponse(JsonArray array)
    {
		// The key matches the file name that PersistPlayerLevels writes, "PlayerLevel".
		IDictionary<string, object> dataDictionary = new Dictionary<string, object> { {"PlayerLevel", array }};
        return new Data(dataDictionary, Schema.Data.DataType.PlayerLevels);
    }

    public static Data GetDataFromGameElementResponse(JsonArray array)
    {
        IDictionary<string, object> dataDictionary = new Dictionary<string, object> {{"InGameElements", array }};
        return new Data(dataDictionary, Schema.Data.DataType.GameElements);
    }
}
