// Stand-in for the MiniJSON script under the namespace LordaRio.MiniJSON. The game only imports the namespace;
// Json reads and writes through the SimpleJson stand-in.
namespace LordaRio.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			return SimpleJson.SimpleJson.DeserializeObject(json);
		}

		public static string Serialize(object obj)
		{
			return SimpleJson.SimpleJson.SerializeObject(obj);
		}
	}
}
