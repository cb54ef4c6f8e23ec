namespace InMobiAds.Common
{
	using System;
    using InMobiAds.Api;

	/// <summary>
	/// This IInterstitialClient interface defines a generic InMobi Interstitial Ad unit.
	/// </summary>
	internal interface IInterstitialClient
	{
		/// <summary>
		/// Occurs when the Ad is ready to be displayed.
		/// </summary>
		event EventHandler<EventArgs> OnAdReceived;

		/// <summary>
		/// Occurs when a new ad is loaded successfully.
		/// </summary>
		event EventHandler<EventArgs> OnAdLoadSucceeded;

		/// <summary>
		/// Occurs when a new ad request fails.
		/// </summary>
		event EventHandler<AdLoadFailedEventArgs> OnAdLoadFailed;

		/// <summary>
		/// Occurs when a new ad display failed.
		/// </summary>
		event EventHandler<EventArgs> OnAdDisplayFailed;

		/// <summary>
		///  Occurs before a full screen view is to be presented.
		/// </summary>
		event EventHandler<EventArgs> OnAdWillDisplay;

		/// <summary>
		///  Occurs after a full screen view is presented.
		/// </summary>
		event EventHandler<EventArgs> OnAdDisplayed;

		/// <summary>
		/// Occurs when the modal web view is dismissed. May be followed
		/// by a call to <see cref="OnUserLeftApplication"/>.
		/// </summary>
		event EventHandler<EventArgs> OnAdDismissed;

		/// <summary>
		/// Occurs when the ad requires the app be paused. This is caused by user
		/// interaction like <see cref="OnAdDisplayed"/> and
		/// <see cref="OnUserLeftApplication"/>.
		/// </summary>
		event EventHandler<AdInteractionEventArgs> OnAdInteraction;

		/// <summary>
		/// Occurs when the user has left the app context.
		/// </summary>
		event EventHandler<EventArgs> OnUserLeftApplication;

		/// <summary>
		/// Occurs when a reward action has been completed - rewards the user.
		/// </summary>
		event EventHandler<AdRewardActionCompletedEventArgs>
			OnAdRewardActionCompleted;

		/// <summary>
		/// Creates an interstitial ad with a specific <paramref name="placementId"/>
		/// </summary>
		/// <param name="placementId">The placement id for the ad</param>
		void CreateInterstitialAd(string placementId);

		/// <summary>
		/// Loads the interstitial ad with the supplied information.
		/// </summary>
		void LoadAd ();

		/// <summary>
		/// Determines whether the current interstitial impression
		/// has not yet been displayed
		/// </summary>
		/// <returns>
		/// A value indicating whether the current ad request has already been displayed
		/// </returns>
		bool IsReady ();

		/// <summary>Presents the interstitial modally.</summary>
        void Show();

		/// <summary>
		/// Sets the list of keywords that empower InMobi to serve relevant Ads
		/// </summary>
		/// <param name="keywords">List of comma separated keywords to be enabled</param>
		void SetKeywords (string keywords);
	}
}
