/*
 * Wraps the Mintegral SDK as an IAdProvider, and each instance handles either rewarded video or
 * interstitial ads for one ad unit. Init initializes the SDK, stores the unit id in AdScreen,
 * registers the event handlers and registers the unit. Refresh, usually reached through FetchAd,
 * then requests an ad, and the load events answer the fetch callback. ShowAd plays the ad, and its
 * show, failure and close events answer the show and close callbacks. Readiness comes from the SDK
 * for video but from the _isReady flag for interstitials. The show callback is static, so all
 * instances of this class share it.
 */
using System;
using AppsMgr;
using Fabric.Answers;
using UnityEngine;

namespace June.Ads
{
    public class MobVistaAdProvider : IAdProvider
    {
        /// <summary>
        /// Fallbacks used when Init gets a null config: AppId and APIKey go to initMTGSDK, and
        /// VideoId or InterId becomes the ad unit.
        /// </summary>
        public const string APIKey = "YOUR_MINTEGRAL_API_KEY";
        public const string AppId = "YOUR_MINTEGRAL_APP_ID";
        public const string VideoId = "YOUR_MINTEGRAL_VIDEO_UNIT_ID";
        public const string InterId = "YOUR_MINTEGRAL_INTERSTITIAL_UNIT_ID";

        AdContentType CurrentAdType;
        /// <summary>
        /// Static, so it is one slot for every instance of this class. Handlers invoke it once and
        /// then set it to null.
        /// </summary>
        static Action<bool> _ShowAdCallback;
        Action _AdClosedCallback;
        Action<bool, string> _AdFetchCallback;
        bool _IsInitialized = false;

        /// <summary>
        /// Interstitial readiness. A load event sets it, and a load failure, show, show failure or
        /// close clears it, so each loaded interstitial can be shown once before another Refresh.
        /// </summary>
        bool _isReady = false;

        /// <summary>
        /// AdId and AdKey initialize the SDK; AdScreen is the ad unit used in every load, readiness
        /// and show call.
        /// </summary>
        public string AdId, AdKey, AdScreen;
        public MobVistaAdProvider(AdContentType type)
        {
            CurrentAdType = type;
        }
        ~MobVistaAdProvider()
        {
            Util.Log(" [MobVistaAdProvider] : Supersonic.Agent.start");
        }

        public bool IsSupported
        {
            get { return true; }
        }

        public string Name
        {
            get { return "mobv"; }
        }

        public bool IsInitialized
        {
            get { return _IsInitialized; }
        }

        public bool IsReady
        {
            get
            {
                // Before Init AdScreen is empty, so readiness is false for both ad types.
                if (CurrentAdType == AdContentType.Video && !string.IsNullOrEmpty(AdScreen))
                    return Mintegral.isVideoReadyToPlay(AdScreen);
                else if ((CurrentAdType == AdContentType.Interstitial && !string.IsNullOrEmpty(AdScreen)))
                    return _isReady;
                else
                    return false;
            }
        }
        /// <summary>
        /// Looked up in AdManager under "mobv" on every read; a missing config makes the provider
        /// inactive, and Group then defaults to 1.
        /// </summary>
        public bool IsActive
        {
            get
            {
                AdConfig config = null;
                if (CurrentAdType == AdContentType.Interstitial)
                {
                    config = AdManager.GetAdConfigByAdTypeAndProv("Interstitial", Name);
                }
                else
                {
                    config = AdManager.GetAdConfigByAdTypeAndProv("Video", Name);
                }

                if (config != null)
                {
                    return config.IsActive;
                }
                return false;
            }
        }

        public int Group
        {
            get
            {
                AdConfig config = null;
                if (CurrentAdType == AdContentType.Interstitial)
                {
                    config = AdManager.GetAdConfigByAdTypeAndProv("Interstitial", Name);
                }
                else
                {
                    config = AdManager.GetAdConfigByAdTypeAndProv("Video", Name);
                }

                if (config != null)
                {
                    return config.Group;
                }
                return 1;
            }
        }

        public AdConfig Config
        {
            get;
            set;
        }

        /// <summary>
        /// config may be null, in which case the constants supply the app id, key and ad unit.
        /// </summary>
        public void Init(GameObject go, AdConfig config)
        {
            if (!_IsInitialized)
            {
                // Set first, so any later Init is a no-op even with a different config.
                _IsInitialized = true;
                Config = config;
                AdId = Config != null ? Config.AdId : AppId;
                AdKey = Config != null ? Config.AdKey : APIKey;

                // Each instance initializes the SDK before registering the unit for its own ad
                // type.
                Mintegral.initMTGSDK(AdId, AdKey);

                if (CurrentAdType == AdContentType.Video)
                {
                    AdScreen = Config != null ? Config.AdScreen : VideoId;

                    // The SDK takes an array of units, and this provider always passes exactly
                    // one.
                    string[] placements = new string[1];
                    placements[0] = AdScreen;

                    MintegralManager.onRewardedVideoLoadedEvent += HandleMVAdDidLoad;
                    MintegralManager.onRewardedVideoFailedEvent += HandleMVAdFailedLoad;
                    MintegralManager.onRewardedVideoClosedEvent += HandleMVAdClosed;
                    MintegralManager.onRewardedVideoShownFailedEvent += HandleMVAdShownFailed;
                    Util.Log("[MOBV-V] Init ");
                    // The unit is registered after the handlers are attached. Requesting an ad is
                    // left to Refresh.
                    Mintegral.loadRewardedVideoPluginsForAdUnits(placements);
                }
                else
                {
                    AdScreen = Config != null ? Config.AdScreen : InterId;
                    MTGInterstitialInfo[] interstitialObject = new MTGInterstitialInfo[1];
                    // Declared without new, so every field of the struct must be assigned before
                    // it is copied into the array.
                    MTGInterstitialInfo adObject;
                    adObject.adUnitId = AdScreen;
                    adObject.adCategory = MTGAdCategory.MTGAD_CATEGORY_ALL;
                    interstitialObject[0] = adObject;

                    Util.Log("[MOBV-I] Init ");

                    MintegralManager.onInterstitialLoadedEvent += HandleInterLoaded;
                    MintegralManager.onInterstitialFailedEvent += HandleInterLoadFailed;
                    MintegralManager.onInterstitialShownEvent += HandleInterShown;
                    MintegralManager.onInterstitialDismissedEvent += HandleInterClosed;
                    MintegralManager.onInterstitialShownFailedEvent += HandleInterShownFailed;

                    Mintegral.loadInterstitialPluginsForAdUnits(interstitialObject);
                }
            }
        }
        /// <summary>
        /// The outcome arrives through HandleInterLoaded or HandleInterLoadFailed.
        /// </summary>
        private void LoadInterstitial()
        {
            Util.Log("[MOBV] LoadInterstitial ");
            Mintegral.requestInterstitialAd(AdScreen);
        }
        /// <summary>
        /// The outcome arrives through HandleMVAdDidLoad or HandleMVAdFailedLoad.
        /// </summary>
        private void LoadVideo()
        {
            Util.Log("[MOBV] LoadVideo ");
            Mintegral.requestRewardedVideo(AdScreen);
        }
        public void Refresh()
        {
			Util.Log("[MOBV] Refresh ");
			// Before Init or while offline nothing is requested, and this call does not invoke the
			// stored fetch callback either.
			if (IsInitialized && IsSupported && Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (CurrentAdType == AdContentType.Interstitial)
                {
                    LoadInterstitial();
                }
                else
                {
                    LoadVideo();
                }
            }
        }

        /// <summary>
        /// shouldRefresh defaults to true. The callback replaces any earlier one and is not cleared
        /// after it fires.
        /// </summary>
        public void FetchAd(Action<bool, string> callback, bool shouldRefresh = true)
        {
            _AdFetchCallback = callback;
            if (shouldRefresh)
            {
                Refresh();
            }
        }


        public void ShowAd(System.Collections.Generic.IDictionary<string, object> config, Action<bool> callback)
        {
            if (IsInitialized)
            {
                _ShowAdCallback = callback;
                if (!IsSupported)
                {
                    if (callback != null)
                    {
                        callback.Invoke(false);
                    }
                    return;
                }

                // When the ad is not ready nothing is shown and the stored callback receives
                // false.
                if (IsReady)
                {
                    Util.Log("[MOB-V]  ShowAd");

                    if (CurrentAdType == AdContentType.Video)
                    {
                        // The reward id and user id are passed as the fixed literals shown. The
                        // result comes back through HandleMVAdClosed or HandleMVAdShownFailed.
                        Mintegral.showRewardedVideo(AdScreen, "rewardid", "userId");
                    }
                    else
                    {
                        // The result comes back through HandleInterShown or
                        // HandleInterShownFailed.
                        Mintegral.showInterstitialAd(AdScreen);
                    }
                }
                else
                {
                    if (callback != null)
                    {
                        callback.Invoke(false);
                    }
                    _ShowAdCallback = null;
                }
            }
        }

        /// <summary>
        /// Also stores closeCallback, which stays stored and runs on every later close event. The
        /// two-argument overload leaves it unchanged.
        /// </summary>
        public void ShowAd(System.Collections.Generic.IDictionary<string, object> config, Action<bool> callback, Action closeCallback)
        {
            if (IsInitialized)
            {
                _ShowAdCallback = callback;
                _AdClosedCallback = closeCallback;
                if (!IsSupported)
                {
                    if (callback != null)
                    {
                        callback.Invoke(false);
                    }
                    return;
                }

                if (IsReady)
                {
                    Util.Log("[MOB-V]  ShowAd");

                    if (CurrentAdType == AdContentType.Video)
                    {
                        Mintegral.showRewardedVideo(AdScreen, "rewardid", "userId");
                    }
                    else
                    {
                        Mintegral.showInterstitialAd(AdScreen);
                    }
                }
                else
                {
                    if (callback != null)
                    {
                        callback.Invoke(false);
                    }
                    _ShowAdCallback = null;
                }
            }
        }
        public void CloseAd()
        {
        }

        /// <summary>
        /// The string argument is not read here; every load event reports success to the fetch
        /// callback.
        /// </summary>
        private void HandleMVAdDidLoad(string str)
        {
			Util.Log("[MOB-V]  HandleMVAdDidLoad");
			if (_AdFetchCallback != null)
            {
                _AdFetchCallback.Invoke(true, string.Empty);
            }
        }

        /// <summary>
        /// The SDK's message becomes the failure text given to the fetch callback.
        /// </summary>
        private void HandleMVAdFailedLoad(string str)
        {
			Util.Log("[MOB-V]  HandleMVAdFailedLoad");
			if (_AdFetchCallback != null)
            {
                _AdFetchCallback.Invoke(false, str);
            }
        }

        /// <summary>
        /// Success is granted only when the SDK reports the view as converted; otherwise the show
        /// callback receives false, and the close callback still runs.
        /// </summary>
        private void HandleMVAdClosed(MintegralManager.MTGRewardData reward)
        {
            if (reward != null)
            {
                Util.Log("[MOB-V]  HandleMVAdClosed : Shown: " + reward.rewardAmount);

                if (reward.converted)
                {
                    if (_ShowAdCallback != null)
                    {
                        _ShowAdCallback.Invoke(true);
                        _ShowAdCallback = null;
                    }
                }
            }
            // Trace: with a converted reward the callback already got true and was set to null, so
            // this branch is skipped. With a null or unconverted reward the callback gets false
            // here.
            if (_ShowAdCallback != null)
            {
                _ShowAdCallback.Invoke(false);
                _ShowAdCallback = null;
            }
            // Runs after the show result, so callers learn the outcome before they are told of the
            // close.
            if (_AdClosedCallback != null)
            {
                _AdClosedCallback.Invoke();
            }
        }

        private void HandleMVAdShownFailed(string err)
        {
            Util.Log("[MOB-V]  HandleMVAdShownFailed: " + err);
            // A show failure does not run the close callback.
            if (_ShowAdCallback != null)
            {
                _ShowAdCallback.Invoke(false);
                _ShowAdCallback = null;
            }
        }

        private void HandleInterLoaded()
        {
            // Set before the fetch callback runs, so a ShowAd started from inside that callback
            // already sees IsReady as true.
            _isReady = true;
            Util.Log("[MOBV-I] HandleInterLoaded ");
            if (_AdFetchCallback != null)
            {
                _AdFetchCallback.Invoke(true, string.Empty);
            }
        }

        private void HandleInterLoadFailed(string err)
        {
            _isReady = false;
            Util.Log("[MOBV-I] HandleInterLoadFailed: " + err);
            if (_AdFetchCallback != null)
            {
                _AdFetchCallback.Invoke(false, err);
            }
        }

        private void HandleInterShown()
        {
            Util.Log("[MOBV-I] HandleInterShown: ");
            // The loaded ad is used up, so another ShowAd reports false until a new load succeeds.
            _isReady = false;
            if (_ShowAdCallback != null)
            {
                _ShowAdCallback.Invoke(true);
                _ShowAdCallback = null;
            }
        }

        private void HandleInterClosed()
        {
            Util.Log("[MOBV-I] HandleInterClosed ");
            // Cleared here as well, so a close without a prior shown event still ends readiness.
            _isReady = false;
            if (_AdClosedCallback != null)
            {
                _AdClosedCallback.Invoke();
            }
        }

        private void HandleInterShownFailed(string err)
        {
            // A failed show also discards the loaded ad, so a new Refresh is needed before the
            // next show.
            _isReady = false;
            Util.Log("[MOBV-I] HandleInterShownFailed: " + err);
            if (_ShowAdCallback != null)
            {
                _ShowAdCallback.Invoke(false);
                _ShowAdCallback = null;
            }
        }
    }
}
