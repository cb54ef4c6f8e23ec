/// <summary>
/// Where the game is: in the menus, racing, or paused in a race. Held in GameManager.m_GameState.
/// </summary>
public enum GameState
{
	Menu,
	GamePlay,
	Pause
}
