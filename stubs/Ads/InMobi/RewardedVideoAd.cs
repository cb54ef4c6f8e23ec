// Stands in for the InMobi Unity SDK's RewardedVideoAd: as the interstitial, and a completed reward action before dismissal.
using System;

namespace InMobiAds.Api
{
	public class RewardedVideoAd : InterstitialAd
	{
		public event EventHandler<AdRewardActionCompletedEventArgs> OnAdRewardActionCompleted;

		public RewardedVideoAd(string placementId) : base(placementId)
		{
		}

		protected override void Played()
		{
			if (OnAdRewardActionCompleted != null)
				OnAdRewardActionCompleted(this, new AdRewardActionCompletedEventArgs());
		}
	}
}
