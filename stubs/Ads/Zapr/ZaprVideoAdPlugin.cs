// Stands in for the Zapr Unity SDK's ZaprVideoAdPlugin: a video loads and, when shown, plays to its end; the listener hears it on the next frames.
using UnityEngine;
using SdkStandIn;

public class ZaprVideoAdPlugin : MonoBehaviour
{
	const string VAST = "<VAST version=\"3.0\"/>";

	IZaprVideoAdListener m_Listener;
	bool m_IsReady;

	public void setLogLevel(string logLevel)
	{
	}

	public void enableVideoAdCloseButton(bool enable)
	{
	}

	public void loadVideoAd(string adUnitId, IZaprVideoAdListener listener)
	{
		m_Listener = listener;
		SdkCallbacks.Post(delegate {
			if (m_Listener == null)
				return;
			if (string.IsNullOrEmpty(adUnitId))
			{
				m_Listener.onVideoAdError("AdUnitId is invalid");
				return;
			}
			m_IsReady = true;
			m_Listener.onResponseReceived(VAST);
			m_Listener.onVideoAdReady(VAST);
		});
	}

	public void showVideoAd()
	{
		if (m_Listener == null)
			return;
		if (!m_IsReady)
		{
			SdkCallbacks.Post(delegate { m_Listener.onVideoAdError("Video ad is not ready"); });
			return;
		}
		m_IsReady = false;
		SdkCallbacks.Post(
			delegate { m_Listener.onVideoAdStarted(); },
			delegate { m_Listener.onVideoAdFinished(); },
			delegate { m_Listener.onVideoPlayerClosed(); });
	}
}
