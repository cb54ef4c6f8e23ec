using System.Collections.Generic;

namespace Schema
{
	/// <summary>
	/// Text shown for each friend status (PlayerFriendStatus values).
	/// </summary>
	public class PlayerFriend
	{
		public static Dictionary<int, string> StatusMessages = new Dictionary<int, string>()
		{
			{ (int)PlayerFriendStatus.Offline, "Offline" },
			{ (int)PlayerFriendStatus.Online, "Online" },
			{ (int)PlayerFriendStatus.Racing, "Racing" }
		};
	}
}
