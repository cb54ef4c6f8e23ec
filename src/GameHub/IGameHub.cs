namespace GameHub
{
	using System;

	/// <summary>
	/// Base of the sign-in hubs. A hub says whether its account is signed in and, after a login,
	/// works out whether that account belongs to the player on this device.
	/// </summary>
	public abstract class IGameHub
	{
		public event Action<bool, string> OnLogin;
		public event Action OnLogout;

		public GameHubState State { get; private set; }

		/// <summary>
		/// fetchPlayer finds the server player linked to a hub account id; fetchId gives the hub id
		/// this device has stored. The hub hands both to LoginCallback when a login completes.
		/// </summary>
		protected IGameHub(Action<string, Action<Player>> fetchPlayer, Func<string> fetchId)
		{
			State = GameHubState.None;
		}

		public abstract GameHubType Type { get; }
		public abstract bool IsLoggedIn { get; }
		public abstract string Id { get; }
		public abstract string Alias { get; }
		public abstract bool IsLoginViewPresent { get; }

		protected abstract void Login(Action<bool, string> callback);
		public abstract void ShowLoginView();

		public virtual void Logout()
		{
			UpdateState(GameHubState.None);
		}

		public void UpdateState(GameHubState state)
		{
			Util.Log("[GameHub] " + Type + " state: " + state);
			State = state;
		}

		protected void RaiseOnLogin(bool status, string message)
		{
			if (OnLogin != null)
			{
				OnLogin(status, message);
			}
		}

		protected void RaiseOnLogout()
		{
			if (OnLogout != null)
			{
				OnLogout();
			}
		}

		/// <summary>
		/// A hub id equal to the stored one is this player's; any other id is looked up on the
		/// server, and an account that already belongs to another player is a conflict.
		/// </summary>
		protected void LoginCallback(bool status, string message, Action<string, Action<Player>> fetchPlayer, Func<string> fetchId, Action<GameHubState> callback)
		{
			if (!status)
			{
				UpdateState(GameHubState.Failed);
				callback(State);
			}
			else if (Id == fetchId())
			{
				UpdateState(GameHubState.Success);
				callback(State);
			}
			else
			{
				fetchPlayer(Id, (Player player) => {
					bool isOtherPlayer = player != null && !string.IsNullOrEmpty(PlayerProfile.Username) && player.Username != PlayerProfile.Username;
					UpdateState(isOtherPlayer ? GameHubState.Conflict : GameHubState.Success);
					callback(State);
				});
			}
		}
	}
}
