// Stand-in for the game's server: JSON text to plain dictionaries, lists and numbers, and back.
using System.Collections.Generic;
using System.Text.Json;

namespace GameServer
{
	public static class Json
	{
		public static object Parse(string text)
		{
			using (JsonDocument doc = JsonDocument.Parse(text))
			{
				return Convert(doc.RootElement);
			}
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> d = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
						d[p.Name] = Convert(p.Value);
					return d;
				case JsonValueKind.Array:
					List<object> l = new List<object>();
					foreach (JsonElement i in e.EnumerateArray())
						l.Add(Convert(i));
					return l;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number:
					long n;
					if (e.TryGetInt64(out n))
						return n;
					return e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Write(object value)
		{
			return JsonSerializer.Serialize(value);
		}
	}
}
