// Stands in for the Prime31 Etcetera plug-in (native alerts, permissions, immersive mode, app info): a device that grants its permissions.
using System;
using System.Collections.Generic;

public static class Etcetera
{
	public static class Permissions
	{
		public static readonly string[] ALL_PERMISSIONS = new string[] {
			"android.permission.RECORD_AUDIO",
			"android.permission.READ_PHONE_STATE",
			"android.permission.ACCESS_COARSE_LOCATION",
			"android.permission.WRITE_EXTERNAL_STORAGE",
			"android.permission.GET_ACCOUNTS"
		};
	}

	public static bool m_IsShowingNativePopup;

	// Store page of the installed app.
	public static string AppUrl = "market://details?id=com.zenlalio.beltarix.cbrace";

	// Stand-in only: what the device reports, settable by the host or a test.
	public static int AndroidSdkLevel = 23;
	public static string BundleVersion = "2.3";
	public static Dictionary<string, string> InstallAttribution = new Dictionary<string, string>() { { "pid", "organic" } };

	// Stand-in only: what the game asked the device to do.
	public static readonly List<string> RequestedPermissions = new List<string>();
	public static bool IsImmersiveMode;
	public static bool IsProgressDialogShown;
	public static string LastWebViewUrl;
	public static int RateUsCount;
	public static int SupportRequestCount;

	static readonly List<EtceteraAlert> m_Alerts = new List<EtceteraAlert>();

	// Stand-in only: the alert on top (the last shown and not yet answered), or null.
	public static EtceteraAlert CurrentAlert
	{
		get { return m_Alerts.Count > 0 ? m_Alerts[m_Alerts.Count - 1] : null; }
	}

	public static void ShowAlert(string title, string message, string button)
	{
		ShowAlert(title, message, new string[] { button }, null);
	}

	public static void ShowAlert(string title, string message, string button, Action<string> onButton)
	{
		ShowAlert(title, message, new string[] { button }, onButton);
	}

	public static void ShowAlert(string title, string message, string positiveButton, string negativeButton, Action<string> onButton)
	{
		ShowAlert(title, message, new string[] { positiveButton, negativeButton }, onButton);
	}

	static void ShowAlert(string title, string message, string[] buttons, Action<string> onButton)
	{
		m_Alerts.Add(new EtceteraAlert(title, message, buttons, onButton));
	}

	// Stand-in only: the user taps a button of the alert on top; the game hears it through its callback.
	public static void PressAlertButton(string text)
	{
		EtceteraAlert alert = CurrentAlert;
		if (alert == null || Array.IndexOf(alert.Buttons, text) < 0)
			throw new InvalidOperationException("No alert shows a button '" + text + "'");
		m_Alerts.Remove(alert);
		if (alert.m_OnButton != null)
			alert.m_OnButton(text);
	}

	// Stand-in only: forgets the alerts still shown.
	public static void ClearAlerts()
	{
		m_Alerts.Clear();
	}

	public static bool CheckIfPermissionGranted(string permission)
	{
		return true;
	}

	public static void RequestPermission(string[] permissions)
	{
		RequestedPermissions.AddRange(permissions);
	}

	public static void RequestAcctPermissions()
	{
		RequestedPermissions.Add("android.permission.GET_ACCOUNTS");
	}

	public static int GetAndroidDeviceSDKCode()
	{
		return AndroidSdkLevel;
	}

	public static string GetBundleVersion()
	{
		return BundleVersion;
	}

	public static IDictionary<string, string> GetInstallAttributionParams()
	{
		return new Dictionary<string, string>(InstallAttribution);
	}

	public static void EnableImmersiveMode()
	{
		IsImmersiveMode = true;
	}

	public static void HideProgressDialog()
	{
		IsProgressDialogShown = false;
	}

	public static void ShowWebView(string url)
	{
		LastWebViewUrl = url;
	}

	public static void ShowRateUs()
	{
		RateUsCount++;
	}

	// Opens the mail composer for the support address.
	public static void SendSupportRequest()
	{
		SupportRequestCount++;
	}
}
