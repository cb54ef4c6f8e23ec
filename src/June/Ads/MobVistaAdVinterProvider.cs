/*
 * Drives the Mintegral SDK as an IAdProvider in the same way as the other Mintegral provider, but
 * interstitials go through Mintegral's interstitial-video calls and events. Init stores the
 * config, initializes the SDK, picks the ad unit and registers the handlers. Refresh requests an
 * ad, the load events answer FetchAd's callback, and the show and close events answer ShowAd's
 * callbacks. IsActive and Group read the Config saved by Init instead of querying AdManager. When
 * a rewarded video closes, any non-null reward counts as success. The show callback is static and
 * shared by all instances of this class.
 */
using System;
using AppsMgr;
using Fabric.Answers;
using UnityEngine;

namespace June.Ads
{
    public class MobVistaAdVinterProvider : IAdProvider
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
        /// Static, so it is one slot for all instances of this class. Handlers invoke it once and
        /// then set it to null.
        /// </summary>
        static Action<bool> _ShowAdCallback;
        Action _AdClosedCallback;
        Action<bool, string> _AdFetchCallback;
        bool _IsInitialized = false;

        /// <summary>
        /// Interstitial readiness: set by a load event, and cleared by a load failure, show, show
        /// failure or close.
        /// </summary>
        bool _isReady = false;

        public string AdId, AdKey, AdScreen;
        public MobVistaAdVinterProvider(AdContentType type)
        {
            CurrentAdType = type;
        }
        ~MobVistaAdVinterProvider()
        {
        }

        public bool IsSupported
        {
            get { return true; }
        }

        public string Name
        {
            // Provider key "mobvvi"; in this class it is not used to look up the config.
            get { return "mobvvi"; }
        }

        public bool IsInitialized
        {
            get { return _IsInitialized; }
        }

        public bool IsReady
        {
            get
            {
                // Before Init AdScreen is empty, so both ad types report not ready.
                if (CurrentAdType == AdContentType.Video && !string.IsNullOrEmpty(AdScreen))
                    return Mintegral.isVideoReadyToPlay(AdScreen);
                else if ((CurrentAdType == AdContentType.Interstitial && !string.IsNullOrEmpty(AdScreen)))
                    return _isReady;
                else
                    return false;
            }
        }
        /// <summary>
        /// Reads the config saved by Init, so the provider is inactive before Init and after an
        /// Init with a null config.
        /// </summary>
        public bool IsActive
        {
            get
            {
                if (Config != null)
                {
                    return Config.IsActive;
                }
                return false;
            }
        }

        /// <summary>
        /// Defaults to group 1 under the same conditions that make IsActive false.
        /// </summary>
        public int Group
        {
            get
            {
                if (Config != null)
                {
                    return Config.Group;
                }
                return 1;
            }
        }

        public AdConfig Config
        {
            get;
            set;
        }

        public void Init(GameObject go, AdConfig config)
        {
            if (!_IsInitialized)
            {
                // Set first, so any later Init is a no-op.
                _IsInitialized = true;
                Config = config;
                AdId = Config != null ? Config.AdId : AppId;
                AdKey = Config != null ? Config.AdKey : APIKey;
                Mintegral.initMTGSDK(AdId, AdKey);

                if (CurrentAdType == AdContentType.Video)
                {
                    AdScreen = Config != null ? Config.AdScreen : VideoId;

                    string[] placements = new string[1];
                    placements[0] = AdScreen;

                    MintegralManager.onRewardedVideoLoadedEvent += HandleMVAdDidLoad;
                    MintegralManager.onRewardedVideoFailedEvent += HandleMVAdFailedLoad;
                    MintegralManager.onRewardedVideoClosedEvent += HandleMVAdClosed;
                    MintegralManager.onRewardedVideoShownFailedEvent += HandleMVAdShownFailed;
                    Util.Log("[mobvvi-V] Init ");
                    Mintegral.loadRewardedVideoPluginsForAdUnits(placements);
                }
                else
                {
                    AdScreen = Config != null ? Config.AdScreen : InterId;
                    // The interstitial-video unit info carries only the unit id.
                    MTGInterstitialVideoInfo[] interstitialVideoObject = new MTGInterstitialVideoInfo[1];
                    MTGInterstitialVideoInfo adObject;
                    adObject.adUnitId = AdScreen;
                    interstitialVideoObject[0] = adObject;

                    // These handlers take the SDK's message string; only the load and show failure
                    // handlers use it, for logging and the fetch result.
                    MintegralManager.onInterstitialVideoLoadedEvent += HandleInterLoaded;
                    MintegralManager.onInterstitialVideoFailedEvent += HandleInterLoadFailed;
                    MintegralManager.onInterstitialVideoShownEvent += HandleInterShown;
                    MintegralManager.onInterstitialVideoShownFailedEvent += HandleInterShownFailed;
                    MintegralManager.onInterstitialVideoDismissedEvent += HandleInterClosed;

                    // The unit is registered here, and the actual ad request waits for Refresh.
                    Mintegral.loadInterstitialVideoPluginsForAdUnits(interstitialVideoObject);
                }
            }
        }

        
        private void LoadInterstitial()
        {
            Util.Log("[mobvvi] LoadInterstitial ");
            Mintegral.requestInterstitialVideoAd(AdScreen);
        }
        private void LoadVideo()
        {
            Util.Log("[mobvvi] LoadVideo ");
            Mintegral.requestRewardedVideo(AdScreen);
        }
        public void Refresh()
        {

            Util.Log("[mobvvi] Refresh ");
			// Before Init or while offline nothing is requested and no callback is invoked.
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
        /// shouldRefresh defaults to true. The callback replaces any earlier one and stays stored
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

                if (IsReady)
                {
                    Util.Log("[mobvvi]  ShowAd");

                    if (CurrentAdType == AdContentType.Video)
                    {
                        // The outcome arrives through HandleMVAdClosed or HandleMVAdShownFailed.
                        Mintegral.showRewardedVideo(AdScreen, "rewardid", "userId");
                    }
                    else
                    {
                        // The outcome arrives through HandleInterShown or HandleInterShownFailed.
                        Mintegral.showInterstitialVideoAd(AdScreen);
                    }
                }
                else
                {
                    // Cleared before the callback runs, so if the callback starts another ShowAd,
                    // the newly stored callback is not wiped afterwards.
                    _ShowAdCallback = null;
                    if (callback != null)
                    {
                        callback.Invoke(false);
                    }
                }
            }
        }

        public void ShowAd(System.Collections.Generic.IDictionary<string, object> config, Action<bool> callback, Action closeCallback)
        {
            if (IsInitialized)
            {
                // The close callback stays stored after it runs and fires again on later closes.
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
                    Util.Log("[mobvvi]  ShowAd");

                    if (CurrentAdType == AdContentType.Video)
                    {
                        Mintegral.showRewardedVideo(AdScreen, "rewardid", "userId");
                    }
                    else
                    {
                        Mintegral.showInterstitialVideoAd(AdScreen);
                    }
                }
                else
                {
                    _ShowAdCallback = null;
                    if (callback != null)
                    {
                        callback.Invoke(false);
                    }
                }
            }
        }
        public void CloseAd()
        {
        }

        private void HandleMVAdDidLoad(string str)
        {
			Util.Log("[mobvvi-V]  HandleMVAdDidLoad");
			if (_AdFetchCallback != null)
            {
                _AdFetchCallback.Invoke(true, string.Empty);
            }
        }

        private void HandleMVAdFailedLoad(string str)
        {
			Util.Log("[mobvvi-V]  HandleMVAdFailedLoad");
			if (_AdFetchCallback != null)
            {
                _AdFetchCallback.Invoke(false, str);
            }
        }

        /// <summary>
        /// Any non-null reward counts as a successful view, with no conversion check. A null reward
        /// leaves the show callback pending, and the close callback runs in either case.
        /// </summary>
        private void HandleMVAdClosed(MintegralManager.MTGRewardData reward)
        {
            if (reward != null)
            {
                Util.Log("[mobvvi-V]  HandleMVAdClosed : Shown");

                if (_ShowAdCallback != null)
                {
                    _ShowAdCallback.Invoke(true);
                    _ShowAdCallback = null;
                }
            }
            if (_AdClosedCallback != null)
            {
                _AdClosedCallback.Invoke();
            }
        }

        /// <summary>
        /// A show failure reports false but does not run the close callback.
        /// </summary>
        private void HandleMVAdShownFailed(string err)
        {
            Util.Log("[mobvvi-V]  HandleMVAdShownFailed: " + err);
            if (_ShowAdCallback != null)
            {
                _ShowAdCallback.Invoke(false);
                _ShowAdCallback = null;
            }
        }
        private void HandleInterLoaded(string msg)
        {
            Util.Log("[mobvvi-I] HandleInterLoaded ");
            // Set before the fetch callback, so a ShowAd issued from within it sees IsReady as
            // true.
            _isReady = true;
            if (_AdFetchCallback != null)
            {
                _AdFetchCallback.Invoke(true, string.Empty);
            }
        }

        private void HandleInterLoadFailed(string err)
        {
            Util.Log("[mobvvi-I] HandleInterLoadFailed: " + err);
            _isReady = false;
            if (_AdFetchCallback != null)
            {
                _AdFetchCallback.Invoke(false, err);
            }
        }

        private void HandleInterShown(string msg)
        {
            Util.Log("[mobvvi-I] HandleInterShown: ");
            // The shown ad is used up, so the next ShowAd needs another successful load.
            _isReady = false;
            if (_ShowAdCallback != null)
            {
                _ShowAdCallback.Invoke(true);
                _ShowAdCallback = null;
            }
        }

        private void HandleInterClosed(string msg)
        {
            Util.Log("[mobvvi-I] HandleInterClosed ");
            // Also cleared on close, in case no shown event came before it.
            _isReady = false;
            if (_AdClosedCallback != null)
            {
                _AdClosedCallback.Invoke();
            }
        }

        private void HandleInterShownFailed(string err)
        {
            Util.Log("[mobvvi-I] HandleInterShownFailed: " + err);
            // A failed show discards the loaded ad as well, so a new Refresh is needed before
            // showing again.
            _isReady = false;
            if (_ShowAdCallback != null)
            {
                _ShowAdCallback.Invoke(false);
                _ShowAdCallback = null;
            }
        }
    }
}
