// Stands in for the Facebook Unity SDK entry point (Facebook.Unity.FB): logs in a local user, shares, answers "me" queries; callbacks arrive on the next frame.
using System;
using System.Collections.Generic;
using SdkStandIn;

namespace Facebook.Unity
{
	public static class FB
	{
		/// <summary>
		/// No call in this class checks IsInitialized, whereas the Facebook SDK throws when used
		/// before FB.Init has run.
		/// </summary>
		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		public static void Init(InitDelegate onInitComplete = null)
		{
			SdkCallbacks.Post(delegate {
				IsInitialized = true;
				if (onInitComplete != null)
					onInitComplete();
			});
		}

		// The local user accepts every permission asked for.
		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			SdkCallbacks.Post(delegate {
				AccessToken token = new AccessToken("EAAStandIn" + Guid.NewGuid().ToString("N"), FacebookStandIn.UserId,
					DateTime.UtcNow.AddDays(60), permissions ?? new string[] { "public_profile" });
				AccessToken.CurrentAccessToken = token;
				Dictionary<string, object> data = new Dictionary<string, object>() {
					{ "user_id", token.UserId }, { "access_token", token.TokenString } };
				Answer(callback, new ResultBase(data) { AccessToken = token });
			});
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
		}

		// The share dialog is posted by the user.
		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			FacebookStandIn.SharedLinks.Add(contentURL);
			SdkCallbacks.Post(delegate {
				string postId = FacebookStandIn.UserId + "_" + FacebookStandIn.SharedLinks.Count;
				Answer(callback, new ResultBase(new Dictionary<string, object>() { { "postId", postId } }) { PostId = postId });
			});
		}

		// Graph queries about the logged-in user: "me" (id, name) and "me/friends" (none).
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
		{
			SdkCallbacks.Post(delegate {
				string path = (query ?? string.Empty).TrimStart('/').Split('?')[0];
				Dictionary<string, object> data = null;
				// The method is ignored; other paths, or any path while logged out, answer an
				// error result, not a Graph response.
				if (IsLoggedIn && path == "me")
					data = new Dictionary<string, object>() { { "id", FacebookStandIn.UserId }, { "name", FacebookStandIn.UserName } };
				else if (IsLoggedIn && path == "me/friends")
					data = new Dictionary<string, object>() { { "data", new List<object>() } };
				Answer(callback, data != null ? new ResultBase(data) : new ResultBase("Unsupported graph request: " + query));
			});
		}

		// No app link opened the app.
		public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
		{
			SdkCallbacks.Post(delegate { Answer(callback, new ResultBase(new Dictionary<string, object>())); });
		}

		static void Answer<T>(FacebookDelegate<T> callback, ResultBase result) where T : IResult
		{
			if (callback != null)
				callback((T)(IResult)result);
		}

		public static class Mobile
		{
			public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback = null)
			{
				SdkCallbacks.Post(delegate {
					AccessToken old = AccessToken.CurrentAccessToken;
					if (old == null)
					{
						Answer(callback, new ResultBase("No access token to refresh"));
						return;
					}
					// Keeps the token string and only pushes the expiry forward, while the SDK
					// asks Facebook for a refreshed token.
					AccessToken.CurrentAccessToken = new AccessToken(old.TokenString, old.UserId, DateTime.UtcNow.AddDays(60), old.Permissions);
					Answer(callback, new ResultBase(new Dictionary<string, object>() { { "access_token", old.TokenString } }) { AccessToken = AccessToken.CurrentAccessToken });
				});
			}

			// No deferred app link is waiting.
			public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback = null)
			{
				SdkCallbacks.Post(delegate { Answer(callback, new ResultBase(new Dictionary<string, object>())); });
			}
		}
	}
}
