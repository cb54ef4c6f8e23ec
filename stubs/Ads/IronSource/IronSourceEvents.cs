// Stands in for the IronSource Unity SDK's IronSourceEvents: the SDK's events, raised on the next frames.
using System;
using SdkStandIn;

public class IronSourceEvents
{
	public static event Action onInterstitialAdReadyEvent;
	public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
	public static event Action onInterstitialAdOpenedEvent;
	public static event Action onInterstitialAdShowSucceededEvent;
	public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
	public static event Action onInterstitialAdClickedEvent;
	public static event Action onInterstitialAdClosedEvent;
	public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
	public static event Action onRewardedVideoAdOpenedEvent;
	public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
	public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
	public static event Action onRewardedVideoAdClosedEvent;

	static IronSource Agent
	{
		get { return IronSource.Agent; }
	}

	internal static void VideoLoads()
	{
		SdkCallbacks.Post(delegate { Availability(true); });
	}

	/// <summary>
	/// Interstitials always load here; the real SDK raises onInterstitialAdLoadFailedEvent when a
	/// load fails.
	/// </summary>
	internal static void InterstitialLoads()
	{
		SdkCallbacks.Post(delegate {
			Agent.m_IsInterstitialReady = true;
			Raise(onInterstitialAdReadyEvent);
		});
	}

	internal static void InterstitialPlays()
	{
		if (!Agent.m_IsInterstitialReady)
		{
			SdkCallbacks.Post(delegate { Raise(onInterstitialAdShowFailedEvent, new IronSourceError(509, "Show Fail - No ads to show")); });
			return;
		}
		Agent.m_IsInterstitialReady = false;
		SdkCallbacks.Post(
			delegate { Raise(onInterstitialAdOpenedEvent); Raise(onInterstitialAdShowSucceededEvent); },
			delegate { Raise(onInterstitialAdClosedEvent); });
	}

	// The video plays to its end, rewards, closes, and the next one loads.
	internal static void VideoPlays()
	{
		if (!Agent.m_IsVideoAvailable)
		{
			SdkCallbacks.Post(delegate { Raise(onRewardedVideoAdShowFailedEvent, new IronSourceError(509, "Show Fail - No ads to show")); });
			return;
		}
		// This stub always rewards and then reloads a shown video, whereas the real SDK rewards
		// only a video watched to its end, and its reload can fail.
		SdkCallbacks.Post(
			delegate { Availability(false); Raise(onRewardedVideoAdOpenedEvent); },
			delegate { Raise(onRewardedVideoAdRewardedEvent, new IronSourcePlacement()); },
			delegate { Raise(onRewardedVideoAdClosedEvent); },
			delegate { Availability(true); });
	}

	static void Availability(bool available)
	{
		Agent.m_IsVideoAvailable = available;
		Raise(onRewardedVideoAvailabilityChangedEvent, available);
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
