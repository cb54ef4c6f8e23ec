// Stand-in for the Google Play Games sign-in hub: the sign-in service is not here, so no account is ever signed in
// and a login reports failure.
namespace GameHub
{
	using System;

	public class GooglePlay : IGameHub
	{
		public GooglePlay(Action<string, Action<Player>> fetchPlayer, Func<string> fetchId)
			: base(fetchPlayer, fetchId)
		{
		}

		public override GameHubType Type { get { return GameHubType.GooglePlay; } }
		public override bool IsLoggedIn { get { return false; } }
		public override string Id { get { return null; } }
		public override string Alias { get { return null; } }
		public override bool IsLoginViewPresent { get { return false; } }

		protected override void Login(Action<bool, string> callback)
		{
			if (callback != null) callback(false, "not signed in");
			RaiseOnLogin(false, "not signed in");
		}

		public override void ShowLoginView()
		{
		}
	}
}
