using System.Collections.Generic;
using SimpleJson;

namespace June.Api
{
	/// <summary>
	/// The player's owned items: the raw array kept in the player document under one key, each entry
	/// made by ItemOwned.GetItemOwnedDoc.
	/// </summary>
	public class ItemsOwned
	{
		private IDictionary<string, object> _Record;
		private string _Key;

		public ItemsOwned(IDictionary<string, object> record, string key)
		{
			_Record = record;
			_Key = key;
		}

		public JsonArray GetRaw()
		{
			object items;
			if (!_Record.TryGetValue(_Key, out items) || !(items is JsonArray))
			{
				JsonArray array = new JsonArray();
				if (items is IEnumerable<object>)
				{
					array.AddRange((IEnumerable<object>)items);
				}
				_Record[_Key] = array;
				return array;
			}
			return (JsonArray)items;
		}

		public void UpdateRaw(JsonArray items)
		{
			_Record[_Key] = items ?? new JsonArray();
		}
	}
}
