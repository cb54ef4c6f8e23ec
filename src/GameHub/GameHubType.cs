namespace GameHub
{
	/// <summary>
	/// The account service behind a hub. Facebook is the only hub the game creates.
	/// </summary>
	public enum GameHubType
	{
		Facebook
	}
}
