/*
 * Key/value setting record whose value can be read as text or parsed into an int, float or bool. A
 * builder indexes a JSON array of such settings by key.
 */
using System.Collections.Generic;
using SimpleJson;

public class DeviceSetting : BaseModel
{
    public DeviceSetting(IDictionary<string, object> doc) : base(doc)
    {
    }

    public string Key
    {
        get
        {
            return GetString(Schema.DeviceSetting.Key);
        }
    }

    public string Value
    {
        get
        {
            return GetAsString(Schema.DeviceSetting.Value);
        }
    }

	public int ValueAsInt
	{
		get
		{
			// Empty or unparseable text gives 0, so "12" gives 12 and "12.5" gives 0.
			int value = 0;
			if(!string.IsNullOrEmpty(Value))
			{
				int.TryParse(Value, out value);
			}
			return value;
		}
	}

	public float ValueAsFloat
	{
		get
		{
			float value = 0f;
			if(!string.IsNullOrEmpty(Value))
			{
				// float.TryParse uses the current culture, so the decimal separator follows the
				// device locale; empty or unparseable text gives 0.
				float.TryParse(Value, out value);
			}
			return value;
		}
	}

	public bool ValueAsBool
	{
		get
		{
			bool value = false;
			if(!string.IsNullOrEmpty(Value))
			{
				// Only "true" or "false", in any letter case, parse. Anything else, such as "1",
				// gives false.
				bool.TryParse(Value, out value);
			}
			return value;
		}
	}

    public override string ToString()
    {
        return string.Format ("[DeviceSetting: Key={0}, Value={1}] {2}", Key, Value, SimpleJson.SimpleJson.SerializeObject(_Record));
    }

   /// <summary>
   /// Builds the lookup. A null array gives an empty dictionary, and entries that are not objects
   /// are skipped.
   /// </summary>
   public static Dictionary<string, DeviceSetting> GetDeviceSettingsFromJson(JsonArray array)
    {
        Dictionary<string, DeviceSetting> dict =  new Dictionary<string, DeviceSetting>();
        if(array != null)
        {
            foreach(var item in array)
            {
                var doc = item as IDictionary<string, object>;
                if(doc != null)
                {
                    var setting = new DeviceSetting(doc);
                    // The first setting for a key wins, and later duplicates are dropped without
                    // notice.
                    if(setting != null && !dict.ContainsKey(setting.Key))
                    {
                        Util.Log(setting.ToString());
                        dict.Add(setting.Key, setting);
                    }
                }                
            }
        }
        return dict;
    }
}
