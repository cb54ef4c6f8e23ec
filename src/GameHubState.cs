/// <summary>
/// Where a hub's account stands with the game's server: not yet linked, linked to this player,
/// a failed login, or linked to another player than the one on this device.
/// </summary>
public enum GameHubState
{
	None,
	Success,
	Failed,
	Conflict
}
