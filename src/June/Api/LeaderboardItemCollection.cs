using SimpleJson;

namespace June.Api
{
	/// <summary>
	/// The rows of one leaderboard page, in rank order.
	/// </summary>
	public class LeaderboardItemCollection : BaseCollection<LeaderboardItem>
	{
		public LeaderboardItemCollection(JsonArray items) : base(items, doc => new LeaderboardItem(doc)) { }
	}
}
