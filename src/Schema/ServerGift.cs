namespace Schema
{
	/// <summary>
	/// Keys of a gift the server holds for a player.
	/// </summary>
	public class ServerGift
	{
		public const string Id = "id";
		public const string Username = "un";
		public const string GiftType = "gt";
		public const string GiftValue = "gv";
		public const string CreatedTimeStamp = "cts";
	}
}
