using System.Collections.Generic;

/// <summary>
/// A player level: its number, the XP needed to reach it and the cards it unlocks.
/// </summary>
public class PlayerLevelInfo : BaseModel
{
	public PlayerLevelInfo(IDictionary<string, object> doc) : base(doc)
	{
	}

	public int Level { get { return GetInt("level"); } }
	public int XP { get { return GetInt("xp"); } }
	public List<string> Cards { get { return GetStringList("cards"); } }

	public override string ToString()
	{
		return string.Format("[PlayerLevelInfo: Level={0}, XP={1}]", Level, XP);
	}
}
