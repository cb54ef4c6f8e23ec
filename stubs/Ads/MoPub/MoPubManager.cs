// Stands in for the MoPub Unity SDK's MoPubManager: the object the SDK's events come through.
using System;
using UnityEngine;

public class MoPubManager : MonoBehaviour
{
	public static MoPubManager Instance { get; internal set; }

	public static event Action<string> OnSdkInitializedEvent;
	public static event Action<string> OnInterstitialLoadedEvent;
	/// <summary>
	/// Nothing in this class raises the failed, clicked, expired or leaving-application events, so
	/// their handlers never run here, while the SDK raises them when those things happen.
	/// </summary>
	public static event Action<string, string> OnInterstitialFailedEvent;
	public static event Action<string> OnInterstitialShownEvent;
	public static event Action<string> OnInterstitialClickedEvent;
	public static event Action<string> OnInterstitialDismissedEvent;
	public static event Action<string> OnInterstitialExpiredEvent;
	public static event Action<string> OnRewardedVideoLoadedEvent;
	public static event Action<string, string> OnRewardedVideoFailedEvent;
	public static event Action<string> OnRewardedVideoExpiredEvent;
	public static event Action<string> OnRewardedVideoShownEvent;
	public static event Action<string> OnRewardedVideoClickedEvent;
	public static event Action<string, string> OnRewardedVideoFailedToPlayEvent;
	public static event Action<string, string, float> OnRewardedVideoReceivedRewardEvent;
	public static event Action<string> OnRewardedVideoClosedEvent;
	public static event Action<string> OnRewardedVideoLeavingApplicationEvent;

	internal static void SdkInitialized(string id) { Raise(OnSdkInitializedEvent, id); }
	internal static void InterstitialLoaded(string id) { Raise(OnInterstitialLoadedEvent, id); }
	internal static void InterstitialShown(string id) { Raise(OnInterstitialShownEvent, id); }
	internal static void InterstitialDismissed(string id) { Raise(OnInterstitialDismissedEvent, id); }
	internal static void RewardedVideoLoaded(string id) { Raise(OnRewardedVideoLoadedEvent, id); }
	internal static void RewardedVideoShown(string id) { Raise(OnRewardedVideoShownEvent, id); }
	internal static void RewardedVideoClosed(string id) { Raise(OnRewardedVideoClosedEvent, id); }

	internal static void RewardedVideoReceivedReward(string id, string label, float amount)
	{
		if (OnRewardedVideoReceivedRewardEvent != null)
			OnRewardedVideoReceivedRewardEvent(id, label, amount);
	}

	internal static void RewardedVideoFailedToPlay(string id, string error)
	{
		if (OnRewardedVideoFailedToPlayEvent != null)
			OnRewardedVideoFailedToPlayEvent(id, error);
	}

	static void Raise(Action<string> handler, string adUnitId)
	{
		if (handler != null)
			handler(adUnitId);
	}
}
