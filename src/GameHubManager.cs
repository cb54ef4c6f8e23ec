/*
 * Holds static game-hub instances and wraps keychain access for a stored username and a Game
 * Center id and alias. Every keychain read or write catches any exception, logs it and returns
 * null or false, so callers see a failure as a missing value or a false result. The static
 * constructor runs Init, which builds only the Facebook and GooglePlay hubs, each given an API
 * lookup and a getter for the player's stored id; GameCenter and GameCircle are left null.
 */
using UnityEngine;

public class GameHubManager
{
	/// <summary>
	/// Keychain entry names; values already saved under one of these names are no longer found if
	/// it changes.
	/// </summary>
	private const string USERNAME_KEYCHAIN_KEY = "cbRaceUsername";
    private const string GAME_CENTER_ID_KEYCHAIN_KEY = "njDashGameCenterId";
    private const string GAME_CENTER_ALIAS_KEYCHAIN_KEY = "njDashGameCenterAlias";

	/// <summary>
	/// Public and mutable, and Init replaces Facebook and GooglePlay each time it is called.
	/// </summary>
	public static GameHub.IGameHub GameCenter = null;
	public static GameHub.IGameHub Facebook = null;
	public static GameHub.IGameHub GooglePlay = null;
	public static GameHub.IGameHub GameCircle = null;
	
	/// <summary>
	/// Runs before the first use of any static member, so the hubs are built before any caller can
	/// read them.
	/// </summary>
	static GameHubManager()
	{
		Util.Log("[GameHubManager] - Ctor");
		Init();
	}

    public static bool IsUsernamePresentInKeyChain
	{
		// An empty string counts as absent, which is exactly what ClearKeyChain writes.
		get { return !string.IsNullOrEmpty(UsernameInKeyChain); }
	}
	
	public static string UsernameInKeyChain
	{
		get
		{
            string usernameInKeyChain = null;

            try
            {
                usernameInKeyChain = JuneKeyChain.GetStringFromKeyChain(USERNAME_KEYCHAIN_KEY);
            }
            catch(System.Exception ex)
            {
                Debug.LogError("[GameHubManager] Cannot fetch username from keychain: " + ex.Message);

                usernameInKeyChain = null;
            }
            return usernameInKeyChain;
		}
	}

    public static bool SetUsernameInKeyChain(string username)
    {
        try
        {
            JuneKeyChain.SetStringInKeyChain(USERNAME_KEYCHAIN_KEY, username);
            return true;
        }
        catch (System.Exception ex)
        {
            Debug.LogError("[GameHubManager] Cannot save username to keychain: " + ex.Message);
        }
        return false;
    }
	
	public static string GameCenterIdInKeyChain
	{
		get
		{
            string gameCenterId = null;

            try
            {
                gameCenterId = JuneKeyChain.GetStringFromKeyChain(GAME_CENTER_ID_KEYCHAIN_KEY);
            }
            catch (System.Exception ex)
            {
                Debug.LogError("[GameHubManager] Cannot fetch gameCenterId from keychain: " + ex.Message);

                gameCenterId = null;
            }
            return gameCenterId;
        }
	}
	
	public static string GameCenterAliasInKeyChain
	{
		get
		{
            string gameCenterAlias = null;

            try
            {
                gameCenterAlias = JuneKeyChain.GetStringFromKeyChain(GAME_CENTER_ALIAS_KEYCHAIN_KEY);
            }
            catch (System.Exception ex)
            {
                Debug.LogError("[GameHubManager] Cannot fetch gameCenterAlias from keychain: " + ex.Message);

                gameCenterAlias = null;
            }
            return gameCenterAlias;
        }
	}

    /// <summary>
    /// The two writes are separate: if the alias write throws, the id has already been stored and
    /// the method still returns false.
    /// </summary>
    public static bool SetGameCenterValuesInKeyChain(string gameCenterId, string gameCenterAlias)
    {
        try
        {

            JuneKeyChain.SetStringInKeyChain(GAME_CENTER_ID_KEYCHAIN_KEY, gameCenterId);
            JuneKeyChain.SetStringInKeyChain(GAME_CENTER_ALIAS_KEYCHAIN_KEY, gameCenterAlias);
            return true;
        }
        catch (System.Exception ex)
        {
            Debug.LogError("[GameHubManager] Cannot save gameCenter values to keychain: " + ex.Message);
        }
        return false;
    }
    
    /// <summary>
    /// Kept in LocalStorage rather than the keychain, so ClearKeyChain leaves it unchanged.
    /// </summary>
    public static bool IgnoreGameCenter
    {
        get { return LocalStorage.Instance.GetBoolOrDefault("game_center_ignore"); }
        set { LocalStorage.Instance.SetBool("game_center_ignore", value); }
    }

    /// <summary>
    /// Overwrites the entries with empty strings instead of removing them; the results are ignored,
    /// so a failed write is only logged.
    /// </summary>
    public static void ClearKeyChain()
    {
        SetUsernameInKeyChain(string.Empty);
        SetGameCenterValuesInKeyChain(string.Empty, string.Empty);
    }
	
	public static void Init()
	{
		// The lambdas read PlayerProfile each time they run, so the hub gets the current stored id
		// rather than the value at Init time.
		Facebook = new GameHub.Facebook(NinjumpAPI.GetPlayerByFacebookId, () => PlayerProfile.FacebookId);
		GooglePlay = new GameHub.GooglePlay(NinjumpAPI.GetPlayerByGooglePlayId, () => PlayerProfile.GooglePlayId);
	}
}
