// Stands in for the Mintegral (MobVista) Unity SDK's MintegralManager: the SDK's events, raised on the next frames.
using System;
using System.Collections.Generic;
using SdkStandIn;

public class MintegralManager
{
	public class MTGRewardData
	{
		public bool converted;
		public string rewardAmount;
	}

	public static event Action<string> onRewardedVideoLoadedEvent;
	public static event Action<string> onRewardedVideoFailedEvent;
	public static event Action<string> onRewardedVideoShownFailedEvent;
	public static event Action<MTGRewardData> onRewardedVideoClosedEvent;
	public static event Action onInterstitialLoadedEvent;
	public static event Action<string> onInterstitialFailedEvent;
	public static event Action onInterstitialShownEvent;
	public static event Action<string> onInterstitialShownFailedEvent;
	public static event Action onInterstitialDismissedEvent;
	public static event Action<string> onInterstitialVideoLoadedEvent;
	public static event Action<string> onInterstitialVideoFailedEvent;
	public static event Action<string> onInterstitialVideoShownEvent;
	public static event Action<string> onInterstitialVideoShownFailedEvent;
	public static event Action<string> onInterstitialVideoDismissedEvent;

	internal static readonly HashSet<string> m_ReadyVideos = new HashSet<string>();
	static readonly HashSet<string> m_ReadyInterstitials = new HashSet<string>();
	static readonly HashSet<string> m_ReadyInterstitialVideos = new HashSet<string>();

	/// <summary>
	/// Loads always succeed here, so onRewardedVideoFailedEvent is never raised, unlike the real
	/// SDK when a load fails.
	/// </summary>
	internal static void VideoLoads(string id)
	{
		SdkCallbacks.Post(delegate { m_ReadyVideos.Add(id); Raise(onRewardedVideoLoadedEvent, id); });
	}

	/// <summary>
	/// A shown video here always closes as converted with reward amount "1", whatever the user
	/// does; in the real SDK converted is false when the video was not watched through.
	/// </summary>
	internal static void VideoPlays(string id)
	{
		if (!m_ReadyVideos.Remove(id))
			SdkCallbacks.Post(delegate { Raise(onRewardedVideoShownFailedEvent, "No video ready for " + id); });
		else
			SdkCallbacks.Post(delegate { }, delegate { Raise(onRewardedVideoClosedEvent, new MTGRewardData() { converted = true, rewardAmount = "1" }); });
	}

	internal static void InterstitialLoads(string id)
	{
		SdkCallbacks.Post(delegate { m_ReadyInterstitials.Add(id); Raise(onInterstitialLoadedEvent); });
	}

	internal static void InterstitialPlays(string id)
	{
		if (!m_ReadyInterstitials.Remove(id))
			SdkCallbacks.Post(delegate { Raise(onInterstitialShownFailedEvent, "No interstitial ready for " + id); });
		else
			SdkCallbacks.Post(delegate { Raise(onInterstitialShownEvent); }, delegate { Raise(onInterstitialDismissedEvent); });
	}

	internal static void InterstitialVideoLoads(string id)
	{
		SdkCallbacks.Post(delegate { m_ReadyInterstitialVideos.Add(id); Raise(onInterstitialVideoLoadedEvent, id); });
	}

	internal static void InterstitialVideoPlays(string id)
	{
		if (!m_ReadyInterstitialVideos.Remove(id))
			SdkCallbacks.Post(delegate { Raise(onInterstitialVideoShownFailedEvent, "No interstitial video ready for " + id); });
		else
			SdkCallbacks.Post(delegate { Raise(onInterstitialVideoShownEvent, id); }, delegate { Raise(onInterstitialVideoDismissedEvent, id); });
	}

	static void Raise(Action handler)
	{
		if (handler != null)
			handler();
	}

	static void Raise<T>(Action<T> handler, T value)
	{
		if (handler != null)
			handler(value);
	}
}
