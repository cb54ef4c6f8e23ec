using System;

namespace Schema
{
	/// <summary>
	/// The league types from the lowest up.
	/// </summary>
	public class LeagueType
	{
		private static readonly string[] Types = { "bronze", "silver", "gold", "jade", "platinum", "champions" };

		/// <summary>
		/// The league's place in Types, ignoring case; -1 for an unknown type.
		/// </summary>
		public static int LeagueIndex(string leagueType)
		{
			for (int i = 0; i < Types.Length; i++)
			{
				if (string.Compare(Types[i], leagueType, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return i;
				}
			}
			return -1;
		}
	}
}
