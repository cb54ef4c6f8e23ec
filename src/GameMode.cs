/// <summary>
/// The kind of race. Every race the game starts is a SinglePlayer race against the AI runners.
/// WinningPoint hands out the podiums and ends the race under the name CareerMode, so that name
/// is the same mode as SinglePlayer. HUDManager starts the countdown, shows the power icons and
/// freezes time on pause for that race under the name MultiPlayer, the race with other runners, so
/// that name is the same mode too. Multiplayer, GhostRelay and TimeTrial are the online and legacy
/// modes that only some branches still test for.
/// </summary>
public enum GameMode
{
	SinglePlayer,
	Multiplayer,
	GhostRelay,
	TimeTrial,
	CareerMode = SinglePlayer,
	MultiPlayer = SinglePlayer
}
