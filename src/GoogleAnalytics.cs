/*
 * Sends screen views and events to the Google Analytics Measurement Protocol as fire-and-forget
 * HTTP GET requests. The static constructor captures the screen size and device identifier once,
 * and every request reuses them. Both calls do nothing while the device reports no network
 * reachability.
 */
using UnityEngine;
using System.Net;
using System;

public class GoogleAnalytics
{
	public const string propertyID = "YOUR_GA_PROPERTY_ID";
	public const string appName = "NJDash";

	static string screenRes;
	static string clientID;

    /// <summary>
    /// Runs once before first use, so later changes in screen size are not reflected in screenRes.
    /// </summary>
    static GoogleAnalytics ()
    {
		GoogleAnalytics.screenRes = Screen.width + "x" + Screen.height;
		GoogleAnalytics.clientID = SystemInfo.deviceUniqueIdentifier;
    }
 
	public static void LogScreen (string title)
    {
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			title = WWW.EscapeURL (title);
			string url = "http://www.google-analytics.com/collect?v=1&ul=en-us&t=appview&sr=" + GoogleAnalytics.screenRes
				+ "&an=" + WWW.EscapeURL (GoogleAnalytics.appName) + "&a=YOUR_GA_ACCOUNT_ID&tid=" + GoogleAnalytics.propertyID
				+ "&aid=com.zenlalio.beltarix.cbrace&cid=" + WWW.EscapeURL (GoogleAnalytics.clientID) + "&_u=.sB&av=" + NinjumpAPI.APP_VERSION + "&_v=ma1b3"
				+ "&cd=" + title + "&qt=2500&z=185";
			// The request runs as a Job with an empty callback, so the response is ignored.
			Job.Create (Util.ExecuteGetCommand (url, (www) => { }));
		}
	}

	/// <summary>
	/// Builds an event hit with category "e", the escaped eventName as action and the escaped
	/// paramString in the ev field; el carries the fixed text in eventLabelKey. Returns early once
	/// m_DisableGoogleAnalytics is set. Any exception thrown while building or starting the request
	/// sets that flag, so later calls are skipped while it stays set.
	/// </summary>
	public static void LogEvent(string eventName, string paramString)
	{
		// Google analytics call will start hanging if fails - Tired of failed call hanging the app.
		if (Application.internetReachability != NetworkReachability.NotReachable) {
            if (Settings.m_DisableGoogleAnalytics)
            {
                return;
            }
            try
            {
                eventName = WWW.EscapeURL(eventName);
                paramString = WWW.EscapeURL(paramString);

                int version = 1;
                string trackingId = GoogleAnalytics.propertyID;
                string clientId = GoogleAnalytics.clientID;
                string hitType = "event";
                string _event = "e";
                string eventActionV = eventName;
                string eventLabelKey = "l";
                string eventLabelV = paramString;
				string url = string.Format("http://www.google-analytics.com/collect?v={0}&tid={1}&cid={2}&t={3}&ec={4}&ea={5}&el={6}&ev={7}",
                    version, trackingId, clientId, hitType,
                    _event, eventActionV, eventLabelKey, eventLabelV);

                Job.Create(Util.ExecuteGetCommand(url, (www) => { }));
            }
            catch (System.Exception)
            {
                // Do this in case an exception other than WebException is thrown. GA sometimes throws "InvalidOperationException: Already Connecting" as well
                Settings.m_DisableGoogleAnalytics = true;
                Util.Log("Failed GoogleAnalytics LogEvent. Disabling GoogleAnalytics");
            }
		}
    }
}
