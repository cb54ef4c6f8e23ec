// Stands in for the IronSource Unity SDK's agent: a rewarded video is available after init, interstitials load on request, and shown ads play to their end.
public class IronSource
{
	static readonly IronSource m_Agent = new IronSource();

	public static IronSource Agent
	{
		get { return m_Agent; }
	}

	internal bool m_IsInitialized;
	internal bool m_IsInterstitialReady;
	internal bool m_IsVideoAvailable;

	public void setUserId(string userId)
	{
	}

	public void shouldTrackNetworkState(bool track)
	{
	}

	public void init(string appKey)
	{
		if (!m_IsInitialized)
		{
			m_IsInitialized = true;
			IronSourceEvents.VideoLoads();
		}
	}

	public void loadInterstitial()
	{
		IronSourceEvents.InterstitialLoads();
	}

	public bool isInterstitialReady()
	{
		return m_IsInterstitialReady;
	}

	public bool isRewardedVideoAvailable()
	{
		return m_IsVideoAvailable;
	}

	public void showInterstitial(string placementName)
	{
		IronSourceEvents.InterstitialPlays();
	}

	public void showRewardedVideo(string placementName)
	{
		IronSourceEvents.VideoPlays();
	}
}
