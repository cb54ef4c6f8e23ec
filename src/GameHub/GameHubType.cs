namespace GameHub
{
	/// <summary>
	/// The account service behind a hub.
	/// </summary>
	public enum GameHubType
	{
		Facebook,
		GooglePlay
	}
}
