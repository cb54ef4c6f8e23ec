using System;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// The game's single entry to Facebook: login, the user's profile and the share dialog. The SDK is
/// initialised on first use, and the logged-in user's id is kept under "facebook_user_id" so that
/// PlayerProfile.FacebookId outlives the session.
/// </summary>
public class FacebookSDK
{
	public const string SHARE_URL = "https://play.google.com/store/apps/details?id=com.zenlalio.beltarix.cbrace";
	static readonly string[] READ_PERMISSIONS = new string[] { "public_profile", "email", "user_friends" };

	static FacebookSDK _Instance;
	public static FacebookSDK Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = new FacebookSDK();
			}
			return _Instance;
		}
	}

	string _Name;

	/// <summary>
	/// The SDK is started as soon as the game first asks about Facebook, so a session from an
	/// earlier run is known by the time a popup checks IsLoggedIn.
	/// </summary>
	FacebookSDK()
	{
		Initialize(() => { });
	}

	public bool IsLoggedIn
	{
		get { return FB.IsInitialized && FB.IsLoggedIn; }
	}

	public string UserId
	{
		get { return IsLoggedIn ? Facebook.Unity.AccessToken.CurrentAccessToken.UserId : string.Empty; }
	}

	public string AccessToken
	{
		get { return IsLoggedIn ? Facebook.Unity.AccessToken.CurrentAccessToken.TokenString : string.Empty; }
	}

	/// <summary>
	/// Empty until the profile has been loaded after login.
	/// </summary>
	public string Name
	{
		get { return _Name ?? string.Empty; }
	}

	/// <summary>
	/// The callback gets true only when the user granted the login; the profile is loaded before
	/// it is called so that Name is known.
	/// </summary>
	public void Login(Action<bool> callback)
	{
		Initialize(() => {
			FB.LogInWithReadPermissions(READ_PERMISSIONS, (ILoginResult result) => {
				bool status = string.IsNullOrEmpty(result.Error) && !result.Cancelled && FB.IsLoggedIn;
				Util.Log("[FacebookSDK] Login: " + status + " " + result.Error);
				if (!status)
				{
					if (callback != null) callback(false);
					return;
				}
				LocalStorage.Instance.SetString("facebook_user_id", UserId);
				LoadUserProfile((IDictionary<string, object> profile) => {
					if (callback != null) callback(true);
				});
			});
		});
	}

	public void Logout()
	{
		if (FB.IsInitialized)
		{
			FB.LogOut();
		}
		_Name = null;
		LocalStorage.Instance.SetString("facebook_user_id", string.Empty);
	}

	/// <summary>
	/// Hands over the user's "me" document (id, name), or null when it cannot be read.
	/// </summary>
	public void LoadUserProfile(Action<IDictionary<string, object>> callback)
	{
		if (!IsLoggedIn)
		{
			if (callback != null) callback(null);
			return;
		}
		FB.API("/me?fields=id,name", HttpMethod.GET, (IGraphResult result) => {
			IDictionary<string, object> profile = string.IsNullOrEmpty(result.Error) ? result.ResultDictionary : null;
			if (profile != null && profile.ContainsKey("name"))
			{
				_Name = profile["name"].ToString();
			}
			if (callback != null) callback(profile);
		});
	}

	/// <summary>
	/// The callback gets true only when the link was posted, not when the dialog was cancelled.
	/// </summary>
	public void ShowShareDialog(Action<bool> callback)
	{
		Initialize(() => {
			FB.ShareLink(new Uri(SHARE_URL), "BraleLia Race", "Race with Bheem and friends!", null, (IShareResult result) => {
				bool status = string.IsNullOrEmpty(result.Error) && !result.Cancelled;
				Util.Log("[FacebookSDK] Share: " + status + " " + result.Error);
				if (callback != null) callback(status);
			});
		});
	}

	void Initialize(Action onReady)
	{
		if (FB.IsInitialized)
		{
			onReady();
		}
		else
		{
			FB.Init(() => onReady());
		}
	}
}
