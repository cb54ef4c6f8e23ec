/*
 * Adapts the FacebookSDK singleton to the game-hub base class, reading login state, user id and
 * name straight from the SDK. A LocalStorage flag marks a login in progress: Login sets it before
 * calling the SDK and clears it when the SDK answers. If a new instance finds the flag still set,
 * it clears it and, when the SDK already reports a logged-in user, loads the profile and then
 * raises the login event.
 */
namespace GameHub
{
	using System;
	using System.Collections.Generic;
	
	public class Facebook : IGameHub
	{
		// callback...
		private static bool _IsWaitingForCallback
		{
			get { return LocalStorage.Instance.GetBoolOrDefault("facebook_callback"); }
			set { LocalStorage.Instance.SetBool("facebook_callback", value); }
		}

		public Facebook(
			Action<string, Action<Player>> fetchPlayer, 
			Func<string> fetchId)
			: base(fetchPlayer, fetchId)
		{
            // Clearing the flag before checking the SDK means a pending login is recovered at most
            // once.
            var isWaitForCallback = _IsWaitingForCallback;
            Util.Log("[Facebook-GameHub] IsWaiting : " + isWaitForCallback);

            if (isWaitForCallback)
            {
                _IsWaitingForCallback = false;

                if (FacebookSDK.Instance.IsLoggedIn)
                {
                    // The profile argument is never read, so the load only delays LoginCallback
                    // until the SDK calls back.
                    FacebookSDK.Instance.LoadUserProfile((IDictionary<string, object> profile) =>
                    {
                        LoginCallback(true, string.Empty, fetchPlayer, fetchId, (state) =>
                        {
                            RaiseOnLogin(true, string.Empty);
                        });
                    });
                }
            }
        }

        public override GameHubType Type
		{
			get { return GameHubType.Facebook; }
		}

		public override bool IsLoggedIn
		{
			get { return FacebookSDK.Instance.IsLoggedIn; }
		}
		
		public override string Id
		{
			get { return FacebookSDK.Instance.UserId; }
		}

		public override string Alias
		{
			get { return FacebookSDK.Instance.Name; }
		}

		public override bool IsLoginViewPresent
		{
			get { return false; }
		}

		protected override void
		Login(Action<bool, string> callback)
		{
			// Stored in LocalStorage rather than a field, so the pending state survives a restart
			// during the SDK login and can be read by the constructor.
			_IsWaitingForCallback = true;

			FacebookSDK.Instance.Login((bool status) =>
			{
				_IsWaitingForCallback = false;

				if (callback != null) callback(status, null);

				RaiseOnLogin(status, null);
			});
		}
		
		public override void Logout()
		{
			base.Logout();
			FacebookSDK.Instance.Logout();
			RaiseOnLogout();
		}
		
		/// <summary>
		/// Intentionally empty, matching IsLoginViewPresent always being false.
		/// </summary>
		public override void ShowLoginView()
		{
		}
	}
}
