namespace Schema
{
	/// <summary>
	/// The data sets the server sends for the client to keep in its files.
	/// </summary>
	public class Data
	{
		public enum DataType
		{
			GameElements,
			PlayerLevels
		}
	}
}
