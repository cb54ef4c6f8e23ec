using System;
using System.Collections.Generic;

/// <summary>
/// Registers the device for push notifications through GCM and remembers the notification that
/// opened the app. The registration id is kept under "push_token" and reaches the game's server as
/// BraleLiaApi.DeviceToken with each player sync.
/// </summary>
public static class PushNotificationManager
{
	public const string GCM_SENDER_ID = "YOUR_GCM_SENDER_ID";

	static bool _IsRegistering;

	public static string NotificationIdentifier
	{
		get { return LocalStorage.Instance.GetStringOrDefault("push_token"); }
	}

	/// <summary>
	/// The payload of the notification the player tapped to open the app, or null.
	/// </summary>
	public static IDictionary<string, object> LaunchNotification { get; private set; }

	/// <summary>
	/// Asks GCM once for a registration id; a device that already has one keeps it.
	/// </summary>
	public static void Register()
	{
		Register(null);
	}

	/// <summary>
	/// Runs once the player is known to the server (after a successful sync). An id that arrives
	/// only now is sent to the server at once instead of waiting for the next sync.
	/// </summary>
	public static void RegisterOneSignal()
	{
		Register(() => June.Api.BraleLiaApi.SyncData(null));
	}

	public static void CheckIfLaunchedViaNotification()
	{
		LaunchNotification = GCM.GetLaunchNotification();
	}

	static void Register(Action onNewIdentifier)
	{
		if (_IsRegistering || !string.IsNullOrEmpty(NotificationIdentifier))
		{
			return;
		}
		_IsRegistering = true;
		GCM.Register(GCM_SENDER_ID, (string registrationId) => {
			_IsRegistering = false;
			Util.Log("[PushNotificationManager] Registered: " + registrationId);
			if (!string.IsNullOrEmpty(registrationId))
			{
				LocalStorage.Instance.SetString("push_token", registrationId);
				if (onNewIdentifier != null)
				{
					onNewIdentifier();
				}
			}
		});
	}
}
