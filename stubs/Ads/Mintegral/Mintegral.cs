// Stands in for the Mintegral (MobVista) Unity SDK's calls: ads load on request and, when shown, play to their end; events come through MintegralManager.
public class Mintegral
{
	/// <summary>
	/// This stub ignores both arguments and starts nothing, unlike the Mintegral SDK, which
	/// initializes itself with the app id and API key; the request methods below never check for
	/// it.
	/// </summary>
	public static void initMTGSDK(string appId, string apiKey)
	{
	}

	public static void loadRewardedVideoPluginsForAdUnits(string[] adUnitIds)
	{
	}

	public static void loadInterstitialPluginsForAdUnits(MTGInterstitialInfo[] infos)
	{
	}

	public static void loadInterstitialVideoPluginsForAdUnits(MTGInterstitialVideoInfo[] infos)
	{
	}

	public static void requestRewardedVideo(string adUnitId)
	{
		MintegralManager.VideoLoads(adUnitId);
	}

	public static bool isVideoReadyToPlay(string adUnitId)
	{
		return MintegralManager.m_ReadyVideos.Contains(adUnitId);
	}

	public static void showRewardedVideo(string adUnitId, string rewardId, string userId)
	{
		MintegralManager.VideoPlays(adUnitId);
	}

	public static void requestInterstitialAd(string adUnitId)
	{
		MintegralManager.InterstitialLoads(adUnitId);
	}

	public static void showInterstitialAd(string adUnitId)
	{
		MintegralManager.InterstitialPlays(adUnitId);
	}

	public static void requestInterstitialVideoAd(string adUnitId)
	{
		MintegralManager.InterstitialVideoLoads(adUnitId);
	}

	public static void showInterstitialVideoAd(string adUnitId)
	{
		MintegralManager.InterstitialVideoPlays(adUnitId);
	}
}
