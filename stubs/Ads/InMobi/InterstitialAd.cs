// Stands in for the InMobi Unity SDK's InterstitialAd: loads, and when shown displays and is dismissed; events arrive on the next frames.
using System;
using SdkStandIn;

namespace InMobiAds.Api
{
	public class InterstitialAd
	{
		public event EventHandler<EventArgs> OnAdReceived;
		public event EventHandler<EventArgs> OnAdLoadSucceeded;
		public event EventHandler<AdLoadFailedEventArgs> OnAdLoadFailed;
		public event EventHandler<EventArgs> OnAdDisplayFailed;
		public event EventHandler<EventArgs> OnAdWillDisplay;
		public event EventHandler<EventArgs> OnAdDisplayed;
		public event EventHandler<EventArgs> OnAdDismissed;
		public event EventHandler<AdInteractionEventArgs> OnAdInteraction;
		public event EventHandler<EventArgs> OnUserLeftApplication;

		// Stand-in only: the placement the ad was made for.
		public readonly string PlacementId;
		bool m_IsReady;

		public InterstitialAd(string placementId)
		{
			PlacementId = placementId;
		}

		public void LoadAd()
		{
			SdkCallbacks.Post(delegate {
				m_IsReady = true;
				Raise(OnAdReceived);
				Raise(OnAdLoadSucceeded);
			});
		}

		public void Show()
		{
			if (!m_IsReady)
			{
				SdkCallbacks.Post(delegate { Raise(OnAdDisplayFailed); });
				return;
			}
			m_IsReady = false;
			SdkCallbacks.Post(delegate { Raise(OnAdWillDisplay); Raise(OnAdDisplayed); }, Played, delegate { Raise(OnAdDismissed); });
		}

		// The ad has played to its end.
		protected virtual void Played()
		{
		}

		protected void Raise(EventHandler<EventArgs> handler)
		{
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
	}
}
