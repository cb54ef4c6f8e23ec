// Stands in for the MoPub Unity SDK's Android API: ads load, and when shown play to their end; events come through MoPubManager on the next frames.
using System.Collections.Generic;
using SdkStandIn;

public class MoPubAndroid : MoPubBase
{
	/// <summary>
	/// Always loads, unlike the MoPub SDK, whose request can fail; keywords are ignored.
	/// </summary>
	public static void RequestInterstitialAd(string adUnitId, string keywords = "", string userDataKeywords = "")
	{
		SdkCallbacks.Post(delegate {
			m_LoadedInterstitials.Add(adUnitId);
			MoPubManager.InterstitialLoaded(adUnitId);
		});
	}

	public static void ShowInterstitialAd(string adUnitId)
	{
		if (!m_LoadedInterstitials.Remove(adUnitId))
			return;
		SdkCallbacks.Post(
			delegate { MoPubManager.InterstitialShown(adUnitId); },
			delegate { MoPubManager.InterstitialDismissed(adUnitId); });
	}

	public static void RequestRewardedVideo(string adUnitId, List<MediationSetting> mediationSettings = null, string keywords = null,
		string userDataKeywords = null, double latitude = 99999.0, double longitude = 99999.0, string customerId = null)
	{
		SdkCallbacks.Post(delegate {
			m_LoadedVideos.Add(adUnitId);
			MoPubManager.RewardedVideoLoaded(adUnitId);
		});
	}

	public static bool HasRewardedVideo(string adUnitId)
	{
		return m_LoadedVideos.Contains(adUnitId);
	}

	public static List<Reward> GetAvailableRewards(string adUnitId)
	{
		// A fixed reward for any ad unit; the SDK reports the unit's set-up rewards.
		return new List<Reward>() { new Reward() { Label = "Coins", Amount = 1f } };
	}

	public static void ShowRewardedVideo(string adUnitId, string customData = null)
	{
		if (!m_LoadedVideos.Remove(adUnitId))
		{
			SdkCallbacks.Post(delegate { MoPubManager.RewardedVideoFailedToPlay(adUnitId, "No rewarded video loaded"); });
			return;
		}
		SdkCallbacks.Post(
			delegate { MoPubManager.RewardedVideoShown(adUnitId); },
			delegate { MoPubManager.RewardedVideoReceivedReward(adUnitId, "Coins", 1f); },
			delegate { MoPubManager.RewardedVideoClosed(adUnitId); });
	}
}
