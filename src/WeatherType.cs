/// <summary>
/// Weather of a level. LevelInfo parses the "WeatherType" value of the level data with
/// Enum.Parse, so the names here are the ones the data uses.
/// </summary>
public enum WeatherType
{
	Normal,
	Rainy
}
