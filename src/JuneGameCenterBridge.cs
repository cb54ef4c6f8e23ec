/*
 * Turns Game Center login status strings into a static event. onNativeLoginCallback maps the
 * incoming string to GCLoginStatus and passes it to OnLoginCallback subscribers. The static
 * members for authentication state, player id, alias, login, login view and last error return
 * false or empty strings, and some of them also log.
 */
using System;
using Prime31;

public class JuneGameCenterBridge : AbstractManager
{
	public static event System.Action<GCLoginStatus> OnLoginCallback;
	
	private const string GC_LOGIN_STATUS_SUCCESS = "success";
	private const string GC_LOGIN_STATUS_VIEW_PRESENT = "login";
	private const string GC_LOGIN_STATUS_ERROR = "error";
	
	
	public enum GCLoginStatus
	{
		Success,
		LoginViewPresent,
		Error,
	}
	
	
	public void onNativeLoginCallback( string statusStr )
	{
		// Starts as Error, so any string other than the two known constants, including null, is
		// reported as Error.
		var gcLoginStatus = GCLoginStatus.Error;
		
		if (GC_LOGIN_STATUS_SUCCESS == statusStr)
		{
			gcLoginStatus = GCLoginStatus.Success;
		}
		else if(GC_LOGIN_STATUS_VIEW_PRESENT == statusStr)
		{
			gcLoginStatus = GCLoginStatus.LoginViewPresent;
		}

		Util.Log("[JuneGameCenterBridge] onNativeLoginCallback " + gcLoginStatus);
		
		// With no subscribers the status is only logged and then dropped.
		if (OnLoginCallback != null)
		{
			OnLoginCallback(gcLoginStatus);
		}
	}
	
	
	static JuneGameCenterBridge()
	{
		// Runs once before the class is first used, passing this type to the base class's
		// initialize.
		initialize( typeof( JuneGameCenterBridge ) );
	}

    public static bool IsAuthenticated
    {
		get
		{
			return false;
		}		
	}
	
    public static bool IsLoginViewPresent
    {
		get
		{
			return false;
		}		
	}
	
	public static string PlayerId
    {
        get
        {	
			string playerid = string.Empty;			

			return playerid;
        }
	}
	
	public static string PlayerAlias
    {
        get
        {
            string alias = string.Empty;			
			return alias;
        }
	}

	public static void
	Login()
	{
		Util.Log("[JuneGameCenterBridge] Login");
	}
	
	public static void ShowLoginView()
	{
		Util.Log("[JuneGameCenterBridge] ShowLoginView");
	}
	
	
	public static string
	GetLastError()
	{
		Util.Log("[JuneGameCenterBridge] GetLastError");
		return string.Empty;
	}
}
