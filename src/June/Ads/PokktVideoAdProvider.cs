/*
 * Wraps the Pokkt SDK's rewarded video behind IAdProvider. Init configures the SDK once, using the
 * ids from the AdConfig or the placeholder constants when none is given, and also sets the player
 * name and the view settings. Refresh caches a rewarded ad for AdScreen, and ShowAd plays it.
 * Results come back only through the SDK's static VideoAd events. Caching events answer the stored
 * fetch callback and set the ready flag; completion, skip and show failure answer the stored show
 * callback; and close answers the close callback.
 */
using Pokkt;
using Pokkt.Extensions;
using Pokkt.Models;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace June.Ads
{
    /// <summary>
    /// Pokkt rewarded video adapter. Ad events are subscribed in the constructor rather than in
    /// Init, so every instance receives events even before it is initialized, and those of the
    /// other instance's ads too: each callback is cleared once it has answered.
    /// </summary>
    public class PokktVideoAdProvider : IAdProvider
    {
        /// <summary>
        /// Fallback values that Init uses only when no AdConfig is passed.
        /// </summary>
        public const string APPLICATION_ID = "YOUR_POKKT_APPLICATION_ID";
        public const string SECURITY_KEY = "YOUR_POKKT_SECURITY_KEY";
        public const string ScreenName = "Home";
        /// <summary>
        /// Picks which AdManager entry Group reads; the parameterless constructor leaves it at the
        /// enum's default value.
        /// </summary>
        AdContentType CurrentAdType;
        /// <summary>
        /// Set by a caching success and cleared by a caching failure and by every end-of-show
        /// event: failure, skip, completion and close.
        /// </summary>
        bool _IsReady = false;

        bool _IsInitialized;

        public string AdId;
        public string AdKey;
        public string AdScreen;
        /// <summary>
        /// Pending result of the current show, replaced by each ShowAd and cleared once an end
        /// event answers it.
        /// </summary>
        Action<bool> _ShowAdCallback;
        Action _AdClosedCallback;

        /// <summary>
        /// Kept after answering, so it is called again on every later caching event, including one
        /// from a Refresh not started by FetchAd.
        /// </summary>
        Action<bool, string> _AdFetchCallback;

        /// <summary>
        /// Chains to the parameterless constructor so that the SDK events are subscribed with
        /// either constructor.
        /// </summary>
        public PokktVideoAdProvider(AdContentType type) : this()
        {
            CurrentAdType = type;
        }

        public PokktVideoAdProvider()
        {
            AddEvents();
        }

        ~PokktVideoAdProvider()
        {
            RemoveEvents();
        }

        public bool IsSupported
        {
            get { return true; }
        }

        public int Group
        {
            get
            {
                AdConfig config = null;
                // Reads the Interstitial or Video AdConfig for this provider according to the
                // type; with no matching config the group falls back to 1.
                if (CurrentAdType == AdContentType.Interstitial)
                {
                    config = AdManager.GetAdConfigByAdTypeAndProv("Interstitial", Name);
                }
                else
                {
                    config = AdManager.GetAdConfigByAdTypeAndProv("Video", Name);
                }
                return config != null ? config.Group : 1;
            }
        }

        public string Name
        {
            get { return "pokkt"; }
        }

        public bool IsInitialized
        {
            get { return _IsInitialized; }
        }

        public bool IsReady
        {
            get
            {
                if (!IsSupported)
                {
                    return false;
                }
                return _IsReady;
            }
        }

        public bool IsActive
        {
            get
            {
                AdConfig config = AdManager.GetAdConfigByAdTypeAndProv("Video", Name);
                return config != null ? config.IsActive : false;
            }
        }

        public AdConfig Config { get; set; }

        public void Init(GameObject go, AdConfig config)
        {
            // Repeat calls keep the first configuration, and any later config argument is ignored.
            if (!_IsInitialized)
            {
                Config = config;

                // Each value comes from the config whenever one is present, even if that field is
                // null or empty; the constants are used only when config itself is null.
                AdId = Config != null ? Config.AdId : APPLICATION_ID;
                AdKey = Config != null ? Config.AdKey : SECURITY_KEY;
                AdScreen = Config != null ? Config.AdScreen : ScreenName;

                Util.Log("[POKKT-V] Initialize: " + AdId);
                Pokkt.PokktAds.SetPokktConfig(AdId, AdKey, PokktExtensionProvider.GetExtension(), false);
                Pokkt.PokktAds.SetThirdPartyUserId(PlayerProfile.FullName);

                // Viewer settings: the back button is disabled, and skipping is allowed after the
                // default skip time of 5, behind a yes/no confirmation with the labels below.
                var config1 = new PokktAdViewConfig()
                {
                    BackButtonDisabled = true,
                    DefaultSkipTime = 5,
                    ShouldAllowSkip = true,
                    ShouldAllowMute = true,
                    ShouldConfirmSkip = true,
                    SkipConfirmMessage = "Do you want to skip the video?",
                    SkipConfirmYesLabel = "Okay",
                    SkipConfirmNoLabel = "Nope",
                    SkipTimerMessage = "Must watch for ## seconds"
                };
                Pokkt.PokktAds.SetAdViewConfig(config1);

                // Set last, so the guard above closes only after all the SDK calls have run.
                _IsInitialized = true;
            }
        }

        public void Refresh()
        {
            Util.Log("[PokktVideoAdProvider] Refresh ");
            // Does nothing before Init; the caching result arrives later through
            // AdCachingCompleted or AdCachingFailed.
            if (IsInitialized)
            {
                if (!IsSupported)
                {
                    return;
                }
                Pokkt.PokktAds.VideoAd.CacheRewarded(AdScreen);
            }
        }

        public void FetchAd(Action<bool, string> callback, bool canRefresh)
        {
            // The callback is stored even when canRefresh is false, so it answers a caching
            // already in progress or one started later by Refresh.
            _AdFetchCallback = callback;
            if (canRefresh)
            {
                Refresh();
            }
        }

        public void ShowAd(IDictionary<string, object> config, Action<bool> callback)
        {
            // Before Init the call returns without ever invoking callback.
            if (IsInitialized)
            {
                _ShowAdCallback = callback;
                Util.Log("[PokktVideoAdProvider] ShowAd ");
                if (!IsSupported)
                {
                    if (callback != null)
                    {
                        callback(false);
                    }
                    return;
                }

                // Shows without checking IsReady; if nothing is cached, the result only arrives
                // through AdFailedToShow, which reports false to the show callback.
                Pokkt.PokktAds.VideoAd.ShowRewarded(AdScreen);
            }
        }

        /// <summary>
        /// Same flow as the two-argument overload, but it also stores closeCallback, which AdClosed
        /// invokes.
        /// </summary>
        public void ShowAd(IDictionary<string, object> config, Action<bool> callback, Action closeCallback)
        {
            if (IsInitialized)
            {
                _ShowAdCallback = callback;
                _AdClosedCallback = closeCallback;

                Util.Log("[PokktVideoAdProvider] ShowAd ");
                if (!IsSupported)
                {
                    if (callback != null)
                    {
                        callback(false);
                    }
                    return;
                }

                Pokkt.PokktAds.VideoAd.ShowRewarded(AdScreen);
            }
        }

        /// <summary>
        /// Does nothing; a show ends through the SDK's own events.
        /// </summary>
        public void CloseAd()
        {
        }

        /// <summary>
        /// Called from the constructor; it hooks the SDK's static events, so every live instance
        /// handles every video ad event.
        /// </summary>
        private void AddEvents()
        {
            PokktAds.VideoAd.AdCachingCompletedEvent += AdCachingCompleted;
            PokktAds.VideoAd.AdCachingFailedEvent += AdCachingFailed;
            PokktAds.VideoAd.AdDisplayedEvent += AdDisplayed;
            PokktAds.VideoAd.AdFailedToShowEvent += AdFailedToShow;
            PokktAds.VideoAd.AdSkippedEvent += AdSkipped;
            PokktAds.VideoAd.AdCompletedEvent += AdCompleted;
            PokktAds.VideoAd.AdClosedEvent += AdClosed;
            PokktAds.VideoAd.AdGratifiedEvent += AdGratified;
        }
        private void RemoveEvents()
        {
            PokktAds.VideoAd.AdCachingCompletedEvent -= AdCachingCompleted;
            PokktAds.VideoAd.AdCachingFailedEvent -= AdCachingFailed;
            PokktAds.VideoAd.AdDisplayedEvent -= AdDisplayed;
            PokktAds.VideoAd.AdFailedToShowEvent -= AdFailedToShow;
            PokktAds.VideoAd.AdSkippedEvent -= AdSkipped;
            PokktAds.VideoAd.AdCompletedEvent -= AdCompleted;
            PokktAds.VideoAd.AdClosedEvent -= AdClosed;
            PokktAds.VideoAd.AdGratifiedEvent -= AdGratified;
        }

        // Ad events
        void AdCachingCompleted(string screenName, bool isRewarded, float vc)
        {
            Util.Log("AdCachingCompleted");
            // The fetch callback runs before _IsReady is set, so IsReady read inside it still
            // returns the previous value.
            if (_AdFetchCallback != null)
            {
                _AdFetchCallback(true, string.Empty);
            }
            _IsReady = true;
        }

        void AdCachingFailed(string screenName, bool isRewarded, string message)
        {
            Util.Log("AdCachingFailed");
            // The SDK's message is passed through as the fetch error text.
            if (_AdFetchCallback != null)
            {
                _AdFetchCallback(false, message);
            }
            _IsReady = false;
        }

        void AdDisplayed(string screenName, bool isRewarded)
        {
            Util.Log("AdDisplayed");
        }

        void AdFailedToShow(string screenName, bool isRewarded, string message)
        {
            Util.Log("AdFailedToShow");
            _IsReady = false;
            // Clearing after answering means only the first of failure, skip or completion reaches
            // the caller for one show.
            if (_ShowAdCallback != null)
            {
                _ShowAdCallback(false);
                _ShowAdCallback = null;
            }
        }

        /// <summary>
        /// A skip reports false.
        /// </summary>
        void AdSkipped(string screenName, bool isRewarded)
        {
            Util.Log("AdSkipped");
            _IsReady = false;
            Util.Log("[PokktVideoAdProvider] AdSkipped ");
            if (_ShowAdCallback != null)
            {
                _ShowAdCallback(false);
                _ShowAdCallback = null;
            }
        }

        /// <summary>
        /// Completion reports true.
        /// </summary>
        void AdCompleted(string screenName, bool isRewarded)
        {
            Util.Log("AdCompleted");
            _IsReady = false;
            Util.Log("[PokktVideoAdProvider] AdCompleted ");
            if (_ShowAdCallback != null)
            {
                _ShowAdCallback(true);
                _ShowAdCallback = null;
            }
        }

        void AdClosed(string screenName, bool isRewarded)
        {
            Util.Log("AdClosed");
            // Only the close callback is answered here; the show result comes from completion,
            // skip or failure.
            _IsReady = false;
            Util.Log("[PokktVideoAdProvider] AdClosed ");
            if (_AdClosedCallback != null)
            {
                _AdClosedCallback();
                _AdClosedCallback = null;
            }
        }

        /// <summary>
        /// Logs only; the show result is decided by AdCompleted, not by the reward amount.
        /// </summary>
        void AdGratified(string screenName, float reward)
        {
            Util.Log("AdGratified");
        }
    }
}
