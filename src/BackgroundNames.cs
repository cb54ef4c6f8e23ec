/// <summary>
/// Background sets, one per map scene (compared by name with LevelInfo.MapName), and Default for
/// every map without its own.
/// </summary>
public enum BackgroundNames
{
	Default,
	ChottaBheem_Tutorial,
	JungleMap
}
