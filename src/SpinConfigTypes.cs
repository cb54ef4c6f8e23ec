/// <summary>
/// String constants for spin type values, the kind of value compared with SpinConfig.Type.
/// </summary>
public class SpinConfigTypes
{
    public const string Free = "free";
    public const string Game = "game";
    public const string Mission = "mission";
}
