/*
 * Wraps the InMobi SDK behind IAdProvider so an ad manager can load and show either one
 * interstitial or one rewarded video, chosen by the AdContentType passed to the constructor. Init
 * creates the plugin and the single ad object for that type, and subscribes the Handle methods to
 * its events. Refresh and FetchAd start a load, and the load handlers set _IsReady and report to
 * the stored fetch callback. ShowAd stores the show and close callbacks and calls Show, and the
 * display, dismiss, failure and reward handlers then report the outcome. Init must run first:
 * until then IsReady is false and Refresh and ShowAd do nothing.
 */
using System;
using System.Collections.Generic;
using InMobiAds.Api;
using June.Ads;
using UnityEngine;

public class InmobiAdProvider : IAdProvider
{
    #region constants
    /// <summary>
    /// Placement and account ids used when Init gets no config; a config's AdScreen takes
    /// precedence for the placement.
    /// </summary>
    public const string INTER_PLACEMENTID   = "YOUR_INTERSTITIAL_PLACEMENT_ID";
    public const string ACC_ID              = "YOUR_INMOBI_ACCOUNT_ID";
	public const string VIDEO_PLACEMENTID   = "YOUR_VIDEO_PLACEMENT_ID";
    #endregion

    #region Methods
    /// <summary>
    /// Set once by Init and never cleared, so a second Init call is ignored.
    /// </summary>
    bool _IsInitialized;
    public string AdId;
    public string AdKey;
    public string AdScreen;

    /// <summary>
    /// Result callback for the current ShowAd; the display, display-failed and reward handlers
    /// invoke it once and then null it so it cannot fire twice.
    /// </summary>
    static         Action<bool>     _ShowAdCallback;
    private        Action           _AdClosedCallback;
    /// <summary>
    /// Kept after each call, so every later load success or failure also reaches the last callback
    /// passed to FetchAd.
    /// </summary>
    private        Action<bool, string>  _AdFetchCallback;

    /// <summary>
    /// Fixed at construction; any value other than Interstitial is handled as a rewarded video
    /// throughout.
    /// </summary>
    AdContentType               CurrentAdType;
    InterstitialAd              interstitialAd = null;
    RewardedVideoAd             rewardedVideoAd = null;
    private InMobiPlugin        inmobiPlugin;

    public InmobiAdProvider(AdContentType type)
    {
        CurrentAdType = type;
    }

    public AdConfig Config { get; set; } // saved config

    #endregion

    // Public Methods

    #region For Implementation
    public string Name { get { return "inmobi"; } }
    public bool IsInitialized { get { return _IsInitialized; } }
    /// <summary>
    /// Raised by the load-succeeded and ad-received handlers and lowered by load failure, display,
    /// dismissal and reward completion.
    /// </summary>
    private  bool _IsReady;
    public bool IsReady { get { if (!_IsInitialized) return false; return _IsReady; } }
    /// <summary>
    /// Looked up on every read, so a config change in AdManager takes effect without re-creating
    /// the provider; a missing config counts as inactive.
    /// </summary>
    public bool IsActive
    {
        get
        {
            AdConfig config = null;
            if (CurrentAdType == AdContentType.Interstitial)
                config = AdManager.GetAdConfigByAdTypeAndProv(AdManagerType.Interstitial, Name);
            else
                config = AdManager.GetAdConfigByAdTypeAndProv(AdManagerType.Video, Name);

            if (config != null)
                return config.IsActive;

            return false;
        }
    }
    /// <summary>
    /// Tier used by the managers to rank providers; with no config the provider falls into group 1.
    /// </summary>
    public int Group
    {
        get
        {
            AdConfig config = null;
            if (CurrentAdType == AdContentType.Interstitial)
                config = AdManager.GetAdConfigByAdTypeAndProv(AdManagerType.Interstitial, Name);
            else
                config = AdManager.GetAdConfigByAdTypeAndProv(AdManagerType.Video, Name);

            if (config != null)
                return config.Group;

            return 1;
        }
    }

	public void Init(GameObject go, AdConfig config)
	{
        // The flag is set before the ad objects exist, so IsInitialized is already true while this
        // setup runs.
        if (!_IsInitialized)
        {
            _IsInitialized = true;
			Config = config;
            Util.Log("[INMOBI] Init");

            if (inmobiPlugin == null)
                inmobiPlugin = new InMobiPlugin(ACC_ID);

            // Only one of the two ad objects is created, so the other stays null and later calls
            // check the type or null before using it.
            if (CurrentAdType == AdContentType.Interstitial)                
            {
                AdScreen = Config != null ? Config.AdScreen : INTER_PLACEMENTID;
                interstitialAd = new InterstitialAd(AdScreen);
				interstitialAd.OnAdLoadSucceeded += HandleOnAdLoadSucceeded;
				interstitialAd.OnAdLoadFailed += HandleAdLoadFailed;
                interstitialAd.OnAdDisplayed += HandleAdDisplayed;
                interstitialAd.OnAdDismissed += HandleAdDismissed;
                interstitialAd.OnAdInteraction += HandleAdInteraction;
                interstitialAd.OnUserLeftApplication += HandleUserLeftApplication;
                interstitialAd.OnAdReceived += HandleAdReceived;
                interstitialAd.OnAdDisplayFailed += HandleAdDisplayFailed;
                interstitialAd.OnAdWillDisplay += HandleAdWillDisplay;
            }
            else
            {
                AdScreen = Config != null ? Config.AdScreen : VIDEO_PLACEMENTID;
                rewardedVideoAd = new RewardedVideoAd(AdScreen);
                rewardedVideoAd.OnAdLoadSucceeded += HandleOnAdLoadSucceeded;
                rewardedVideoAd.OnAdLoadFailed += HandleAdLoadFailed;
                rewardedVideoAd.OnAdDisplayed += HandleAdDisplayed;
                rewardedVideoAd.OnAdDismissed += HandleAdDismissed;
                rewardedVideoAd.OnAdInteraction += HandleAdInteraction;
                rewardedVideoAd.OnUserLeftApplication += HandleUserLeftApplication;
                rewardedVideoAd.OnAdReceived += HandleAdReceived;
                rewardedVideoAd.OnAdDisplayFailed += HandleAdDisplayFailed;
                rewardedVideoAd.OnAdWillDisplay += HandleAdWillDisplay;
                // Only rewarded video raises a reward event, and its handler is what reports
                // success for video shows.
                rewardedVideoAd.OnAdRewardActionCompleted += HandleRewardActionCompleted;
            }
        }
	}

    /// <summary>
    /// Detaches every handler from whichever ad object was created, checking each one for null.
    /// </summary>
    ~InmobiAdProvider()
    {
        if (rewardedVideoAd != null)
        {
            rewardedVideoAd.OnAdLoadSucceeded -= HandleOnAdLoadSucceeded;
            rewardedVideoAd.OnAdLoadFailed -= HandleAdLoadFailed;
            rewardedVideoAd.OnAdDisplayed -= HandleAdDisplayed;
            rewardedVideoAd.OnAdDismissed -= HandleAdDismissed;
            rewardedVideoAd.OnAdInteraction -= HandleAdInteraction;
            rewardedVideoAd.OnUserLeftApplication -= HandleUserLeftApplication;
            rewardedVideoAd.OnAdReceived -= HandleAdReceived;
            rewardedVideoAd.OnAdDisplayFailed -= HandleAdDisplayFailed;
            rewardedVideoAd.OnAdWillDisplay -= HandleAdWillDisplay;
            rewardedVideoAd.OnAdRewardActionCompleted -= HandleRewardActionCompleted;
        }
        if (interstitialAd != null)
        {
            interstitialAd.OnAdLoadSucceeded -= HandleOnAdLoadSucceeded;
            interstitialAd.OnAdLoadFailed -= HandleAdLoadFailed;
            interstitialAd.OnAdDisplayed -= HandleAdDisplayed;
            interstitialAd.OnAdDismissed -= HandleAdDismissed;
            interstitialAd.OnAdInteraction -= HandleAdInteraction;
            interstitialAd.OnUserLeftApplication -= HandleUserLeftApplication;
            interstitialAd.OnAdReceived -= HandleAdReceived;
            interstitialAd.OnAdDisplayFailed -= HandleAdDisplayFailed;
            interstitialAd.OnAdWillDisplay -= HandleAdWillDisplay;
        }
    }

    public void Refresh()
    {
        if (IsInitialized)
        {
            // Without network the load is skipped silently, so no fetch callback fires for this
            // attempt.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                return;
            }
            // If the type is Interstitial but its ad object is null, control falls to the video
            // branch, where rewardedVideoAd is also null, so nothing loads.
            if (CurrentAdType == AdContentType.Interstitial && interstitialAd != null)
            {
                Util.Log("[INMOBI - I] Refresh ");
                interstitialAd.LoadAd();
            }
            else if (rewardedVideoAd != null)
            {
                Util.Log("[INMOBI - v] Refresh ");
                rewardedVideoAd.LoadAd();
            }
        }
    }


	// Show the ad
	public void ShowAd(IDictionary<string, object> config, Action<bool> callback)
	{
		Util.Log("[Inmobi] ShowAd : " + IsInitialized);
		// When the provider is not initialized, the callback is never invoked.
		if (IsInitialized)
		{
            // When no ad is loaded nothing is shown and the callback gets false.
            _ShowAdCallback = callback;
            // Show is only called on a loaded ad; the result arrives later through the display,
            // display-failed or reward handlers.
            if (IsReady)
            {
                if (CurrentAdType == AdContentType.Video)
                {
                    Util.Log("[Inmobi - V] ShowAd : " + AdId);
                    rewardedVideoAd.Show();
                }
                else
                {
                    Util.Log("[Inmobi - I] ShowAd : " + AdId);
                    interstitialAd.Show();
                }
            }
            else
            {
                // The stored callback is cleared after this direct call so a late SDK event cannot
                // report this request a second time.
                if (callback != null)
                {
                    callback(false);
                }
                _ShowAdCallback = null;
            }
		}

    }

    // Show the ad
    public void ShowAd(IDictionary<string, object> config, Action<bool> callback, Action closeCallback)
    {
        Util.Log("[INMOBI] ShowAd : " + IsInitialized);
        if (IsInitialized)
        {
            _ShowAdCallback = callback;
            // Invoked by HandleAdDismissed each time the ad closes, for both interstitial and
            // video.
            _AdClosedCallback = closeCallback;
            if (IsReady)
            {
                if (CurrentAdType == AdContentType.Video)
                {
                    Util.Log("[Inmobi - V] ShowAd : " + AdId);
                    rewardedVideoAd.Show();
                }
                else
                {
                    Util.Log("[Inmobi - I] ShowAd : " + AdId);
                    interstitialAd.Show();
                }
            }
            else
            {
                if (callback != null)
                {
                    callback(false);
                }
                _ShowAdCallback = null;
            }
        }

    }


    // Fetch ad
    public void FetchAd(Action<bool, string> callback, bool shouldRefresh = true)
	{
        // Replaces any earlier fetch callback; with shouldRefresh false the callback only waits
        // for a load started elsewhere.
        _AdFetchCallback = callback;
        if (shouldRefresh)
            Refresh();
    }


	// Close Ad
	public void CloseAd()
	{
	}
    #endregion

    #region ad callbacks

    /// <summary>
    /// Runs for either ad type, since both are wired to this handler in Init.
    /// </summary>
    public void HandleOnAdLoadSucceeded(object sender, EventArgs args)
    {
        _IsReady = true;
        if (CurrentAdType == AdContentType.Interstitial)
            Util.Log("[INMOBI-I] HandleOnAdLoadSucceeded");
        else
            Util.Log("[INMOBI-v] HandleOnAdLoadSucceeded");

        // Success is reported with an empty message; only the failure path carries text.
        if (_AdFetchCallback != null)
            _AdFetchCallback(true, string.Empty);
    }

    public void HandleAdLoadFailed(object sender, AdLoadFailedEventArgs args)
    {
        _IsReady = false;
        if (CurrentAdType == AdContentType.Interstitial)
            Util.Log("[INMOBI-I] HandleAdLoadFailed: " + args.Error);
        else
            Util.Log("[INMOBI-v] HandleAdLoadFailed: " + args.Error);

        // The SDK's error text is forwarded as the fetch message, e.g. callback(false,
        // args.Error).
        if (_AdFetchCallback != null)
            _AdFetchCallback(false, args.Error);
    }

    public void HandleAdDisplayed(object sender, EventArgs args)
    {
        // A shown ad is used up, so readiness drops until the next load.
        _IsReady = false;
        // Only interstitials report success on display; a video's success waits for
        // HandleRewardActionCompleted.
        if (CurrentAdType == AdContentType.Interstitial)
            if (_ShowAdCallback != null)
            {
                _ShowAdCallback(true);
                _ShowAdCallback = null;
            }
    }

    public void HandleAdDismissed(object sender, EventArgs args)
    {
        _IsReady = false;
        // The close callback is not cleared, so it also fires on later dismissals until ShowAd
        // replaces it.
        if (_AdClosedCallback != null)
            _AdClosedCallback();
    }

    public void HandleAdInteraction(object sender, AdInteractionEventArgs args)
    {
    }

    public void HandleUserLeftApplication(object sender, EventArgs args)
    {
        Util.Log("HandleUserLeftApplication event received");
    }

    public void HandleAdReceived(object sender, EventArgs args)
    {
        // Marks the ad ready like a load success but does not call the fetch callback.
        _IsReady = true;
        if (CurrentAdType == AdContentType.Interstitial)
            Util.Log("[INMOBI-I] HandleAdReceived");
        else
            Util.Log("[INMOBI-v] HandleAdReceived");
    }

    public void HandleAdWillDisplay(object sender, EventArgs args)
    {

    }
    /// <summary>
    /// Reports failure to the waiting show request; _IsReady is left as it was.
    /// </summary>
    public void HandleAdDisplayFailed(object sender, EventArgs args)
    {
        if (_ShowAdCallback != null)
        {
            _ShowAdCallback(false);
            _ShowAdCallback = null;
        }
    }

    /// <summary>
    /// Success for a rewarded video means the reward was earned, not just that the ad appeared.
    /// </summary>
    public void HandleRewardActionCompleted(object sender, AdRewardActionCompletedEventArgs args)
    {
        _IsReady = false;
        if (_ShowAdCallback != null)
        {
            _ShowAdCallback(true);
            _ShowAdCallback = null;
        }
    }

    #endregion
}
