/// <summary>
/// LocalStorage keys shared by several classes. LEVEL_FORMAT is followed by a field name and then
/// formatted with the level number.
/// </summary>
public static class LocalStorageKeys
{
	public const string DATA_VERSION = "data_version";
	public const string DATA_VERSION_GAME_ELEMENT = "data_version_game_element";
	public const string DATA_VERSION_PLAYER_LEVEL = "data_version_player_level";
	public const string FIRST_WIN = "first_win";
	public const string GOOGLE_PLAY_ID = "google_play_id";
	public const string LEADERBOARD_SYNC_DATA = "leaderboard_sync_data";
	public const string LEVEL_FORMAT = "level_{0}_";
	public const string LOOSE_STREAK = "loose_streak";
	public const string TOTAL_DEATHS = "total_deaths";
	public const string TOTAL_HITS = "total_hits";
	public const string WIN_STREAK = "win_streak";
}
