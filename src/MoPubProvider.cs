/*
 * Adapts the MoPub Android SDK to IAdProvider for one ad type, rewarded video or interstitial,
 * chosen in the constructor. Init picks the ad unit id, initializes the SDK if its manager has no
 * instance, loads the plugins for that unit and subscribes to the manager's static events.
 * Requests wait for OnSdkInitializedEvent, which marks the SDK ready and calls Refresh. Load
 * events set readiness and answer the fetch callback. A shown interstitial answers true. A
 * rewarded video answers true on reward, and false on play failure or on a close without a reward.
 */
using June.Ads;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class MoPubProvider : IAdProvider
{
    /// <summary>
    /// Video or Interstitial; it decides the fallback id, the plugins loaded, the events
    /// subscribed, the request and show calls, and how IsReady is computed.
    /// </summary>
    AdContentType CurrentAdType;

    public string AdId;
    public string AdKey;
    public string AdScreen;
    Action<bool> _ShowAdCallback;
    Action _AdClosedCallback;

    Action<bool, string> _AdFetchCallback;
    /// <summary>
    /// Read by IsReady only for interstitials; rewarded video readiness is asked of the SDK
    /// instead.
    /// </summary>
    bool _IsReady = false;

    public const string VIDEO_PLACEMENTID = "YOUR_MOPUB_VIDEO_AD_UNIT_ID";
    public const string INTER_PLACEMENTID = "YOUR_MOPUB_INTERSTITIAL_AD_UNIT_ID";

    /// <summary>
    /// Set by OnSdkInitializedEvent; until then Refresh requests nothing and IsReady is false.
    /// </summary>
    bool _IsSDKInitialized;

    /// <summary>
    /// Data plugin component, added to the GameObject only for the video type.
    /// </summary>
    ZaprDataSdkPlugin zaprDataPlugin;

    bool _IsInitialized;

    /// <summary>
    /// The only constructor, so every instance has an explicit ad type.
    /// </summary>
    public MoPubProvider(AdContentType type)
    {
        CurrentAdType = type;
    }

    public AdConfig Config { get; set; }
    public void Init(GameObject go, AdConfig config)
    {
        // Later calls keep the first config and do not subscribe a second time.
        if (!_IsInitialized)
        {
            Config = config;
            Util.Log("[MOP] Initialize ");
            if (CurrentAdType == AdContentType.Video)
            {
                Util.Log("[MOP] Video ");
                AdId = Config != null ? Config.AdId : VIDEO_PLACEMENTID;
            }
            else
            {
                Util.Log("[MOP] Interstitial ");
                AdId = Config != null ? Config.AdId : INTER_PLACEMENTID;
            }

            // The SDK is initialized only when its manager has no instance yet, so a second
            // provider created after that relies on the first one's initialization and ad unit.
            if (MoPubManager.Instance == null)
            {
                MoPubAndroid.InitializeSdk(new MoPubBase.SdkConfiguration()
                {
                    AdUnitId = AdId,
                    AdvancedBidders = new MoPubBase.AdvancedBidder[] { },
                    NetworksToInit = new MoPubBase.RewardedNetwork[] { },
                    MediationSettings = new MoPubBase.MediationSetting[] { }
                });
            }

            // For video, the Zapr data service is also started and the rewarded plugins are loaded
            // for this single ad unit; interstitials load only the interstitial plugins.
            if (CurrentAdType == AdContentType.Video)
            {
                if (zaprDataPlugin == null)
                {
                    zaprDataPlugin = go.AddComponent<ZaprDataSdkPlugin>();
                }

                Util.Log("[MOP] startZaprService ");
                zaprDataPlugin.startZaprService();
                MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(new string[] { AdId });
            }
            else
            {
                MoPubAndroid.LoadInterstitialPluginsForAdUnits(new string[] { AdId });
            }

            // Listeners are attached after the flag is set, so the Refresh run by
            // OnSdkInitializedEvent passes the IsInitialized check.
            _IsInitialized = true;

            setUpListeners();
        }
    }

    /// <summary>
    /// Every instance subscribes to the static manager events, and the handlers act on every event
    /// of their family whatever its adUnitId.
    /// </summary>
    private void setUpListeners()
    {
        // Subscribed for both types, so each instance requests its first ad once the SDK reports
        // ready.
        MoPubManager.OnSdkInitializedEvent += OnSdkInitializedEvent;

        if (CurrentAdType == AdContentType.Interstitial)
        {
            MoPubManager.OnInterstitialLoadedEvent += OnInterstitialLoadedEvent;
            MoPubManager.OnInterstitialFailedEvent += OnInterstitialFailedEvent;
            MoPubManager.OnInterstitialShownEvent += OnInterstitialShownEvent;
            MoPubManager.OnInterstitialClickedEvent += OnInterstitialClickedEvent;
            MoPubManager.OnInterstitialDismissedEvent += OnInterstitialDismissedEvent;
            MoPubManager.OnInterstitialExpiredEvent += OnInterstitialExpiredEvent;
        }
        else
        {
            MoPubManager.OnRewardedVideoLoadedEvent += OnRewardedVideoLoadedEvent;
            MoPubManager.OnRewardedVideoFailedEvent += OnRewardedVideoFailedEvent;
            MoPubManager.OnRewardedVideoExpiredEvent += OnRewardedVideoExpiredEvent;
            MoPubManager.OnRewardedVideoShownEvent += OnRewardedVideoShownEvent;
            MoPubManager.OnRewardedVideoClickedEvent += OnRewardedVideoClickedEvent;
            MoPubManager.OnRewardedVideoFailedToPlayEvent += OnRewardedVideoFailedToPlayEvent;
            MoPubManager.OnRewardedVideoReceivedRewardEvent += OnRewardedVideoReceivedRewardEvent;
            MoPubManager.OnRewardedVideoClosedEvent += OnRewardedVideoClosedEvent;
            MoPubManager.OnRewardedVideoLeavingApplicationEvent += OnRewardedVideoLeavingApplicationEvent;
        }
    }

    public void Refresh()
    {
        Util.Log("[MOP] Refresh " + IsInitialized);
        if (IsInitialized)
        {
            // While offline or before the SDK is ready, nothing is requested, and the fetch
            // callback gets no answer until a later Refresh.
            if (!IsSupported || Application.internetReachability == NetworkReachability.NotReachable)
            {
                return;
            }

            if (_IsSDKInitialized)
            {
                if (CurrentAdType == AdContentType.Video)
                {
                    Util.Log("[MOP] - V request ad " + IsInitialized);
                    MoPubAndroid.RequestRewardedVideo(AdId);
                }
                else
                {
                    Util.Log("[MOP] - I request ad " + IsInitialized);
                    MoPubAndroid.RequestInterstitialAd(AdId);
                }
            }
        }
    }
    /// <summary>
    /// When the ad is not ready nothing is shown and the callback gets false.
    /// </summary>
    public void ShowAd(IDictionary<string, object> config, Action<bool> callback)
    {
        Util.Log("[MOP] ShowAd : " + IsInitialized);
        if (IsInitialized)
        {
            _ShowAdCallback = callback;
            if (!IsSupported)
            {
                if (callback != null)
                {
                    callback(false);
                }
                return;
            }
            // IsReady already requires _IsSDKInitialized, so on this path the show helpers always
            // get past their own check.
            if (IsReady)
            {
                if (CurrentAdType == AdContentType.Video)
                {
                    Util.Log("[MOP - V] ShowAd : " + this.AdId);
                    ShowVideoAd();
                }
                else
                {
                    Util.Log("[MOP - I] ShowAd : " + this.AdId);
                    ShowInterstitialAd();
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
    /// <summary>
    /// Same flow as the two-argument overload, also storing the close callback; when not ready, the
    /// close callback stays stored for a later close event.
    /// </summary>
    public void ShowAd(IDictionary<string, object> config, Action<bool> callback, Action closeCallback)
    {
        if (IsInitialized)
        {
            _ShowAdCallback = callback;
            _AdClosedCallback = closeCallback;

            if (!IsSupported)
            {
                if (callback != null)
                {
                    callback(false);
                }
                return;
            }
            if (IsReady)
            {
                if (CurrentAdType == AdContentType.Video)
                {
                    Util.Log("[MOP - V] ShowAd : " + this.AdId);
                    ShowVideoAd();
                }
                else
                {
                    Util.Log("[MOP - I] ShowAd : " + this.AdId);
                    ShowInterstitialAd();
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

    /// <summary>
    /// _IsReady is cleared right after the show request, so one load cannot be shown twice as an
    /// interstitial.
    /// </summary>
    void ShowInterstitialAd()
    {
        Util.Log("[MOP - I] ShowInterstitialAd ");
        if (_IsSDKInitialized)
        {
            MoPubAndroid.ShowInterstitialAd(AdId);
            _IsReady = false;
        }
    }

    /// <summary>
    /// Clears _IsReady too, although IsReady for video asks the SDK instead.
    /// </summary>
    void ShowVideoAd()
    {
        Util.Log("[[MOP - V] ShowVideoAd ");
        if (_IsSDKInitialized)
        {
            MoPubAndroid.ShowRewardedVideo(AdId);
            _IsReady = false;
        }
    }

    public void CloseAd()
    {
    }

    /// <summary>
    /// With shouldRefresh false, the callback only waits for a load already requested, such as the
    /// one OnSdkInitializedEvent starts.
    /// </summary>
    public void FetchAd(Action<bool, string> callback, bool shouldRefresh = true)
    {
        _AdFetchCallback = callback;
        if (shouldRefresh)
        {
            Refresh();
        }
    }

    public bool IsSupported { get { return true; } }
    public string Name { get { return "mop"; } }
    /// <summary>
    /// Starts from the Video entry and swaps in the Interstitial entry for that type; with no entry
    /// the group is 1.
    /// </summary>
    public int Group
    {
        get
        {
            AdConfig config = AdManager.GetAdConfigByAdTypeAndProv("Video", Name);
            if (CurrentAdType == AdContentType.Interstitial)
            {
                config = AdManager.GetAdConfigByAdTypeAndProv("Interstitial", Name);
            }
            return config != null ? config.Group : 1;
        }
    }
    public bool IsInitialized { get { return _IsInitialized; } }
    public bool IsReady
    {
        get
        {
            // For example, a video provider after SDK readiness returns HasRewardedVideo(AdId),
            // while an interstitial provider returns _IsReady as set by its load, failure and show
            // events.
            if (!IsInitialized || !_IsSDKInitialized) return false;
            if (CurrentAdType == AdContentType.Video)
            {
                return MoPubAndroid.HasRewardedVideo(AdId);
            }
            return _IsReady;
        }
    }
    public bool IsActive
    {
        get
        {
            // Reads the entry that matches the ad type; false when there is none.
            AdConfig config = null;
            if (CurrentAdType == AdContentType.Interstitial)
            {
                config = AdManager.GetAdConfigByAdTypeAndProv("Interstitial", Name);
            }
            else
            {
                config = AdManager.GetAdConfigByAdTypeAndProv("Video", Name);
            }
            return config != null ? config.IsActive : false;
        }
    }

    #region SDK events

    /// <summary>
    /// Marks the SDK usable and issues the first request straight away through Refresh.
    /// </summary>
    void OnSdkInitializedEvent(string adUnitId)
    {
        Util.Log("[MOP]- OnSdkInitializedEvent");
        _IsSDKInitialized = true;
        Refresh();
    }

    // Interstitials
    void OnInterstitialLoadedEvent(string adUnitId)
    {
        Util.Log("[MOP]- OnInterstitialLoadedEvent: " + adUnitId);
        _IsReady = true;
        if (_AdFetchCallback != null)
        {
            _AdFetchCallback(true, string.Empty);
        }
    }

    void OnInterstitialFailedEvent(string adUnitId, string error)
    {
        // For unit X failing with error E the text ends in "X: E"; with a null or empty error the
        // colon part is left out.
        var message = "[MOP]- Failed to load interstitial ad unit " + adUnitId;
        if (!string.IsNullOrEmpty(error))
        {
            message += ": " + error;
        }

        Util.LogError(message);
        _IsReady = false;

        if (_AdFetchCallback != null)
        {
            _AdFetchCallback(false, message);
        }
    }

    /// <summary>
    /// For interstitials the show callback is answered as soon as the ad appears, not when it is
    /// dismissed.
    /// </summary>
    void OnInterstitialShownEvent(string adUnitId)
    {
        Util.Log("[MOP]-  OnInterstitialShownEvent: " + adUnitId);
        _IsReady = false;
        if (_ShowAdCallback != null)
        {
            _ShowAdCallback(true);
            _ShowAdCallback = null;
        }
    }

    void OnInterstitialClickedEvent(string adUnitId)
    {
        Util.Log("[MOP]- OnInterstitialClickedEvent: " + adUnitId);
    }

    void OnInterstitialDismissedEvent(string adUnitId)
    {
        Util.Log("[MOP]- OnInterstitialDismissedEvent: " + adUnitId);
        InvokeAdClosedCallback();
    }

    /// <summary>
    /// The field is cleared before the call, so a close callback that starts another ShowAd keeps
    /// the new close callback it stores.
    /// </summary>
    private void InvokeAdClosedCallback()
    {
        Action closeCallback = _AdClosedCallback;
        _AdClosedCallback = null;
        if (closeCallback != null)
        {
            closeCallback();
        }
    }

    void OnInterstitialExpiredEvent(string adUnitId)
    {
        // Logs only; the ready flag stays as it was.
        Util.Log("[MOP]- OnInterstitialExpiredEvent: " + adUnitId);
    }

    // Video
    void OnRewardedVideoLoadedEvent(string adUnitId)
    {
        Util.Log("[MOP]- OnRewardedVideoLoadedEvent: " + adUnitId);
        var allRewards = MoPubAndroid.GetAvailableRewards(adUnitId);
        _IsReady = true;

        if (_AdFetchCallback != null)
        {
            _AdFetchCallback(true, string.Empty);
        }
    }

    void OnRewardedVideoFailedEvent(string adUnitId, string error)
    {
        var message = "[MOP]- Failed to load rewarded video ad unit " + adUnitId;
        if (!string.IsNullOrEmpty(error))
        {
            message += ": " + error;
        }

        Util.LogError(message);
        _IsReady = false;

        if (_AdFetchCallback != null)
        {
            _AdFetchCallback(false, message);
        }
    }

    void OnRewardedVideoExpiredEvent(string adUnitId)
    {
        Util.Log("[MOP]-OnRewardedVideoExpiredEvent: " + adUnitId);
    }

    void OnRewardedVideoShownEvent(string adUnitId)
    {
        Util.Log("[MOP]-OnRewardedVideoShownEvent: " + adUnitId);
        // Only clears the ready flag; the show result waits for a reward, a play failure or a
        // close.
        _IsReady = false;
    }

    void OnRewardedVideoClickedEvent(string adUnitId)
    {
        Util.Log("[MOP]-OnRewardedVideoClickedEvent: " + adUnitId);
    }

    void OnRewardedVideoFailedToPlayEvent(string adUnitId, string error)
    {
        Util.Log("[MOP]-OnRewardedVideoFailedToPlayEvent: " + error);
        _IsReady = false;
        if (_ShowAdCallback != null)
        {
            _ShowAdCallback(false);
            _ShowAdCallback = null;
        }
    }

    void OnRewardedVideoReceivedRewardEvent(string adUnitId, string label, float amount)
    {
        // A reward is the success case; the label and amount are only logged.
        Util.Log("OnRewardedVideoReceivedRewardEvent for ad unit id " + adUnitId + " currency:" + label + " amount:" + amount);
        _IsReady = false;
        if (_ShowAdCallback != null)
        {
            _ShowAdCallback(true);
            _ShowAdCallback = null;
        }
    }

    void OnRewardedVideoClosedEvent(string adUnitId)
    {
        Util.Log("OnRewardedVideoClosedEvent: " + adUnitId);
        // If no reward or play failure answered first, closing reports false; the callback is
        // detached before the call so it runs only once, and then the close callback runs.
        if (_ShowAdCallback != null)
        {
            Action<bool> showCallback = _ShowAdCallback;
            _ShowAdCallback = null;
            showCallback(false);
        }
        InvokeAdClosedCallback();
    }

    void OnRewardedVideoLeavingApplicationEvent(string adUnitId)
    {
        Util.Log("OnRewardedVideoLeavingApplicationEvent: " + adUnitId);
    }
    #endregion

}
