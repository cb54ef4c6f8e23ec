using System;
using System.Collections.Generic;
using System.Globalization;
using SimpleJson;

/// <summary>
/// A player's standing on one level's leaderboard: the player's row, best time and which of the
/// level's challenges were met. JuneDragablePanel knows it as Leaderboard (a name June.Api.Leaderboard
/// takes elsewhere).
/// </summary>
public class LevelLeaderboard : BaseModel
{
	public LevelLeaderboard(IDictionary<string, object> doc) : base(doc) { }

	public int NoOfLevels { get { return GetInt("nl"); } }

	public int Row { get { return GetInt("rw"); } }

	public double BestTime { get { return Convert.ToDouble(this["bt"] ?? 0, CultureInfo.InvariantCulture); } }

	public bool[] ChallengesCount
	{
		get
		{
			JsonArray challenges = Get<JsonArray>("cc") ?? new JsonArray();
			bool[] met = new bool[challenges.Count];
			for (int i = 0; i < met.Length; i++)
			{
				met[i] = Convert.ToBoolean(challenges[i], CultureInfo.InvariantCulture);
			}
			return met;
		}
	}
}
