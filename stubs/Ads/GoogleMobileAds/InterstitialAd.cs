// Stands in for Google Mobile Ads' InterstitialAd (DFP): loads, and when shown opens and is closed; events arrive on the next frames.
using System;
using SdkStandIn;

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		readonly string m_AdUnitId;
		bool m_IsLoaded;
		bool m_IsDestroyed;

		public InterstitialAd(string adUnitId)
		{
			m_AdUnitId = adUnitId;
		}

		/// <summary>
		/// This stub's load always succeeds and never raises OnAdFailedToLoad, which the real SDK
		/// raises when a load fails.
		/// </summary>
		public void LoadAd(AdRequest request)
		{
			SdkCallbacks.Post(delegate {
				if (m_IsDestroyed)
					return;
				m_IsLoaded = true;
				Raise(OnAdLoaded);
			});
		}

		public bool IsLoaded()
		{
			return m_IsLoaded;
		}

		public void Show()
		{
			if (!m_IsLoaded || m_IsDestroyed)
				return;
			m_IsLoaded = false;
			SdkCallbacks.Post(delegate { Raise(OnAdOpening); }, delegate { Raise(OnAdClosed); });
		}

		public void Destroy()
		{
			m_IsDestroyed = true;
			m_IsLoaded = false;
		}

		void Raise(EventHandler<EventArgs> handler)
		{
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
	}
}
