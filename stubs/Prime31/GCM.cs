// Stands in for the Prime31 GCM (push notification) plug-in facade: registers the device and keeps whether the app is in the foreground.
using System;
using System.Collections.Generic;
using SdkStandIn;

public static class GCM
{
	// Stand-in only: true between SetApplicationStarted and SetApplicationPaused; the notification that opened the app (null: none).
	public static bool IsApplicationStarted;
	public static IDictionary<string, object> LaunchNotification;

	static string m_RegistrationId;

	public static void SetApplicationStarted()
	{
		IsApplicationStarted = true;
	}

	public static void SetApplicationPaused()
	{
		IsApplicationStarted = false;
	}

	// The device gets its registration id from the push service; it arrives on the next frame.
	public static void Register(string senderId, Action<string> onRegistered)
	{
		if (m_RegistrationId == null)
			m_RegistrationId = "APA91b" + Guid.NewGuid().ToString("N");
		SdkCallbacks.Post(delegate {
			if (onRegistered != null)
				onRegistered(m_RegistrationId);
		});
	}

	public static IDictionary<string, object> GetLaunchNotification()
	{
		return LaunchNotification;
	}
}
