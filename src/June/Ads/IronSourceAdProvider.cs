/*
 * Wraps the IronSource SDK as an IAdProvider, and each instance serves either rewarded video or
 * interstitial ads, as chosen by the constructor's AdContentType. Init reads the ad config, or the
 * built-in fallbacks, initializes the SDK once per instance and subscribes the SDK events for that
 * ad type. FetchAd and ShowAd store caller callbacks, and those event handlers later invoke them.
 * The show callback is static, so the video and interstitial instances share one pending slot and
 * the last ShowAd on either replaces it. Refresh and ShowAd do nothing until Init has run;
 * IsActive and Group come from AdManager config looked up by Name.
 */
using System;
using AppsMgr;
using Fabric.Answers;
using UnityEngine;

namespace June.Ads
{
    public class IronSourceAdProvider : IAdProvider
    {
        /// <summary>
        /// App key passed to the SDK when Init receives a null config; a non-null config supplies
        /// its own AdKey instead.
        /// </summary>
        public const string KEY = "YOUR_IRONSOURCE_APP_KEY";
        /// <summary>
        /// Placement shown for rewarded video when Init receives a null config; interstitials fall
        /// back to "DefaultInterstitial" instead.
        /// </summary>
        public const string PLACEMENTID = "DefaultRewardedVideo";
        /// <summary>
        /// Fixed at construction and tested by every branch. IsReady, Init and ShowAd treat any
        /// value other than Video as interstitial, while IsActive, Group and Refresh treat any
        /// value other than Interstitial as video.
        /// </summary>
        AdContentType CurrentAdType;
        /// <summary>
        /// Static, so it is one slot for all instances of this class. ShowAd overwrites it, and the
        /// result handlers invoke it once and set it to null so a later event cannot report the
        /// same show twice.
        /// </summary>
        static Action<bool> _ShowAdCallback;
        /// <summary>
        /// Stored only by the three-argument ShowAd and never cleared, so every later close event
        /// invokes the most recent one.
        /// </summary>
        Action _AdClosedCallback;
        /// <summary>
        /// Set by FetchAd, replacing any earlier callback, and never cleared after it fires. It can
        /// therefore be called many times, for instance on each video availability change.
        /// </summary>
        Action<bool, string> _AdFetchCallback;
        /// <summary>
        /// Holds the last lifecycle message, written by Init and several video handlers.
        /// </summary>
        public string status;

        /// <summary>
        /// Set at the start of Init and never reset, so Init runs its body at most once per
        /// instance.
        /// </summary>
        bool _IsInitialized = false;
        /// <summary>
        /// Filled by Init: AdId is the placement passed to the show calls and AdKey the app key
        /// passed to the SDK's init. AdScreen is never assigned in this class.
        /// </summary>
        public string AdId, AdKey, AdScreen;
        public IronSourceAdProvider(AdContentType type)
        {
            CurrentAdType = type;
        }

        ~IronSourceAdProvider()
        {
            Util.Log(" [IronSourceVideoAd] : Supersonic.Agent.start");
        }

        public bool IsSupported
        {
            get { return true; }
        }

        public string Name
        {
            // Provider key that, together with the ad type, selects this provider's AdConfig in
            // AdManager.
            get { return "iron"; }
        }

        public bool IsInitialized
        {
            get { return _IsInitialized; }
        }

        /// <summary>
        /// Asks the SDK on every read instead of caching a flag, so readiness always reflects the
        /// SDK's current state.
        /// </summary>
        public bool IsReady
        {
            get
            {
                if (CurrentAdType == AdContentType.Video)
                {
                    Util.Log("[IronSourceVideoAd] : isRewardedVideoAvailable () " + IronSource.Agent.isRewardedVideoAvailable());
                    return IronSource.Agent.isRewardedVideoAvailable();
                }
                else
                {
                    Util.Log("[IronSourceVideoAd] : isInterstitialReady () " + IronSource.Agent.isInterstitialReady());
                    return IronSource.Agent.isInterstitialReady();
                }
            }
        }

        /// <summary>
        /// Looks the config up on every read, so changes in AdManager apply at once. With no
        /// matching config the provider counts as inactive.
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

        /// <summary>
        /// Same lookup as IsActive; when no config is found the group defaults to 1.
        /// </summary>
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
        /// config may be null, in which case the constants above supply the placement and the app
        /// key.
        /// </summary>
        public void Init(GameObject go, AdConfig config)
        {
            if (!_IsInitialized)
            {
                // Set before any SDK call, so a second Init is a no-op even if it passes a
                // different config.
                _IsInitialized = true;
				status = "[IronSource] Init";
                // The device's unique identifier becomes the SDK user id.
                string uuid = SystemInfo.deviceUniqueIdentifier;
                IronSource.Agent.setUserId(uuid);
                string key = KEY;
                Config = config;
                if (CurrentAdType == AdContentType.Video)
                {
                    // With a null config a video instance gets AdId "DefaultRewardedVideo" and
                    // AdKey KEY. A non-null config supplies both values, whatever they contain.
                    AdId = Config != null ? Config.AdId : PLACEMENTID;
                }
                else
                {
                    AdId = Config != null ? Config.AdId : "DefaultInterstitial";
                }
                AdKey = Config != null ? Config.AdKey : key;
                Util.LogError(" [IronSource] : Supersonic.Agent.start: " + (Config != null ? Config.ToString() : "null"));
                Util.LogError(" [IronSource] : appKey :" + AdKey + " uniqueUserId : " + uuid);
				// Each ad type subscribes only its own SDK events, so a video instance never
				// reacts to interstitial events and the reverse.
				if (CurrentAdType == AdContentType.Video)
                {
                    // Network-state tracking is switched on only for video instances.
                    IronSource.Agent.shouldTrackNetworkState(true);
                    IronSource.Agent.init(AdKey);
                    IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
                    IronSourceEvents.onRewardedVideoAdOpenedEvent += SupersonicEvents_onRewardedVideoAdOpenedEvent; ;
                    IronSourceEvents.onRewardedVideoAdShowFailedEvent += SupersonicEvents_AdFailed;
                    IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
					IronSourceEvents.onRewardedVideoAdClosedEvent += SupersonicEvents_onRewardedVideoAdClosedEvent;
				}
                else
                {
                    IronSource.Agent.init(AdKey);
                    IronSourceEvents.onInterstitialAdReadyEvent += InterstitialReadyEvent;
                    IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialLoadFailedEvent;
                    IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialShowSuccessEvent;
                    IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialShowFailEvent;
                    IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
                    IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
                    IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
                }
            }
        }

        /// <summary>
        /// Removes exactly the handlers that Init added for the same ad type, so the two lists must
        /// be changed together.
        /// </summary>
        private void OnDestroy()
        {
            if (CurrentAdType == AdContentType.Video)
            {
				IronSourceEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
				IronSourceEvents.onRewardedVideoAdOpenedEvent -= SupersonicEvents_onRewardedVideoAdOpenedEvent; ;
				IronSourceEvents.onRewardedVideoAdShowFailedEvent -= SupersonicEvents_AdFailed;
				IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= VideoAvailabilityChangedEvent;
				IronSourceEvents.onRewardedVideoAdClosedEvent -= SupersonicEvents_onRewardedVideoAdClosedEvent;
			}
			else
			{
                IronSourceEvents.onInterstitialAdReadyEvent -= InterstitialReadyEvent;
                IronSourceEvents.onInterstitialAdLoadFailedEvent -= InterstitialLoadFailedEvent;
                IronSourceEvents.onInterstitialAdShowSucceededEvent -= InterstitialShowSuccessEvent;
                IronSourceEvents.onInterstitialAdShowFailedEvent -= InterstitialShowFailEvent;
                IronSourceEvents.onInterstitialAdClickedEvent -= InterstitialAdClickedEvent;
                IronSourceEvents.onInterstitialAdOpenedEvent -= InterstitialAdOpenedEvent;
                IronSourceEvents.onInterstitialAdClosedEvent -= InterstitialAdClosedEvent;
            }
        }

        /// <summary>
        /// Only interstitials are requested here. For video nothing is loaded, and a pending fetch
        /// is answered by VideoAvailabilityChangedEvent or by SupersonicEvents_AdFailed. The method
        /// does nothing before Init or while the device reports no network.
        /// </summary>
        public void Refresh()
        {
            if (IsInitialized && IsSupported && Application.internetReachability != NetworkReachability.NotReachable)
            {
                Util.Log("[IronSource] Refresh ");
                if (CurrentAdType == AdContentType.Interstitial)
                {
                    IronSource.Agent.loadInterstitial();
                }
            }
        }

        /// <summary>
        /// The callback receives (ready, message): true with an empty string when an ad is
        /// available, otherwise false with a description. With canRefresh false the callback is
        /// only stored.
        /// </summary>
        public void FetchAd(Action<bool, string> callback, bool canRefresh)
        {
            _AdFetchCallback = callback;
            if (canRefresh)
            {
                Refresh();
            }
        }

        /// <summary>
        /// When IsReady is false nothing is shown and the callback gets false.
        /// </summary>
        public void ShowAd(System.Collections.Generic.IDictionary<string, object> config, Action<bool> callback)
        {
            // Before Init the call does nothing and the callback is never invoked.
            if (IsInitialized)
            {
                // Stored before the ready check so the SDK event handlers can deliver the result
                // later.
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
                    if (CurrentAdType == AdContentType.Video)
                    {
                        Util.Log("[IronSource-V] ShowAd: " + AdId );
                        // The result arrives asynchronously: RewardedVideoAdRewardedEvent reports
                        // true and SupersonicEvents_AdFailed reports false.
                        IronSource.Agent.showRewardedVideo(AdId);
                    }
                    else
                    {
                        Util.Log("[IronSource-I] ShowAd : " + AdId);
                        // Success is reported by whichever of InterstitialShowSuccessEvent or
                        // InterstitialAdOpenedEvent fires first; InterstitialShowFailEvent reports
                        // false.
                        IronSource.Agent.showInterstitial(AdId);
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
        /// Works like the two-argument overload but also stores closeCallback, which runs on each
        /// later close event. The two-argument overload leaves any earlier close callback in place.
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
                    if (CurrentAdType == AdContentType.Video)
                    {
                        Util.Log("[IronSource-V] ShowAd: " + AdId);
                        IronSource.Agent.showRewardedVideo(AdId);
                    }
                    else
                    {
                        Util.Log("[IronSource-I] ShowAd : " + AdId);
                        IronSource.Agent.showInterstitial(AdId);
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
        /// The reward event is the only path that reports rewarded-video success. A video that is
        /// opened and closed without this event leaves the show callback pending.
        /// </summary>
        void RewardedVideoAdRewardedEvent(IronSourcePlacement ssp)
        {
            Util.Log(" [IronSourceVideoAd] : RewardedVideoAdRewardedEvent");

            // Together with IronSourceStarted in the opened handler, this counts rewarded videos
            // that were started against those that were rewarded.
            PlayerProfile.IronSourceCompleted++;

            if (_ShowAdCallback != null)
            {
                _ShowAdCallback.Invoke(true);
                _ShowAdCallback = null;
            }
            status = "[IronSourceVideoAd] RewardedVideoAdRewardedEvent";
        }

        void SupersonicEvents_onRewardedVideoAdOpenedEvent()
        {
			PlayerProfile.IronSourceStarted++;
		}

        /// <summary>
        /// Runs the stored close callback and keeps it, so it also runs on later closes.
        /// </summary>
        void SupersonicEvents_onRewardedVideoAdClosedEvent()
        {
            if (_AdClosedCallback != null)
            {
                _AdClosedCallback.Invoke();
            }
        }
        /// <summary>
        /// err must be non-null, because its description is read before anything else.
        /// </summary>
        void SupersonicEvents_AdFailed(IronSourceError err)
        {
            Util.Log("[IronSourceVideoAd] SupersonicEvents_AdFailed: " + err.getDescription());
            status = "[IronSourceVideoAd] SupersonicEvents_AdFailed: " + err.getDescription();

            // Only codes 510, 520 and 526 are reported to the fetch callback; every show failure
            // is logged, stored in status and reported to the pending show callback.
            if (_AdFetchCallback != null)
            {
                //No Ads to show at this point, No  Internet Connection, Init Failed, Adapter Init/No ads
                if (err.getCode() == 510 || err.getCode() == 520 || err.getCode() == 526)
                {
                    _AdFetchCallback.Invoke(false, err.getDescription());
                }
            }
            if (_ShowAdCallback != null)
            {
                // After this the slot is null, so a late reward event cannot report true for the
                // same show.
                _ShowAdCallback.Invoke(false);
                _ShowAdCallback = null;
            }
        }
        /// <summary>
        /// Example: available false gives the fetch callback (false, "No ad available"), and true
        /// gives (true, "").
        /// </summary>
        void VideoAvailabilityChangedEvent(bool available)
        {
            Util.Log("[IronSourceVideoAd] VideoAvailabilityChangedEvent: " + available);

            status = "[IronSourceVideoAd] VideoAvailabilityChangedEvent: " + available;
            //This change notifies your application if there is an available rewarded video placement or not.
            if (_AdFetchCallback != null)
            {
                _AdFetchCallback.Invoke(available, available ? string.Empty : "No ad available");
            }
        }

        void RewardedVideoAdShowFailedEvent(IronSourceError error)
        {
            Util.Log("[IronSourceVideoAd]  RewardedVideoAdShowFailedEvent: " + error.getDescription());
        }

        #region Interstitial Callback Handlers

        void InterstitialInitSuccessEvent()
        {
            Util.Log("[IronSource] InterstitialInitSuccessEvent");
        }

        /// <summary>
        /// Every interstitial load failure reaches the fetch callback with the SDK's description;
        /// the video path passes only three error codes on.
        /// </summary>
        void InterstitialLoadFailedEvent(IronSourceError error)
        {
            Util.Log("[IronSource] InterstitialLoadFailedEvent, code: "
                + error.getCode() + ", description : " + error.getDescription());

            if (_AdFetchCallback != null)
            {
                _AdFetchCallback.Invoke(false, error.getDescription());
            }
        }
        //Invoked when the Interstitial Ad Unit has opened. This is the impression indication. 
        void InterstitialShowSuccessEvent()
        {
            Util.Log("[IronSource] InterstitialShowSuccessEvent");
            // Clearing here turns InterstitialAdOpenedEvent, which also reports success, into a
            // no-op for the same show, and the same holds the other way round.
            if (_ShowAdCallback != null)
            {
                _ShowAdCallback.Invoke(true);
                _ShowAdCallback = null;
            }
        }
        // Invoked when the ad fails to show.
        // @param description - string - contains information about the failure.
        void InterstitialShowFailEvent(IronSourceError error)
        {
            Util.Log("[IronSource] InterstitialShowFailEvent, code :  "
                + error.getCode() + ", description : " + error.getDescription());
            if (_ShowAdCallback != null)
            {
                _ShowAdCallback.Invoke(false);
                _ShowAdCallback = null;
            }
        }

        // Invoked when end user clicked on the interstitial ad
        void InterstitialAdClickedEvent()
        {
            Util.Log("[IronSource] InterstitialAdClickedEvent");
        }

        //Invoked when the interstitial ad closed and the user goes back to the application screen.
        void InterstitialAdClosedEvent()
        {
            Util.Log("[IronSource] InterstitialAdClosedEvent");
            // The close callback is kept, so later interstitial closes run it again.
            if (_AdClosedCallback != null)
            {
                _AdClosedCallback.Invoke();
            }
        }
        //Invoked when the Interstitial initialization process has failed, 
        //the "Interstitial is ready" functionality will be available in case the 
        //init failed only once the init completes successfully
        //@param description - string - contains information about the failure.

        void InterstitialInitFailEvent(IronSourceError error)
        {
            Util.Log("[IronSource] InterstitialInitFailEvent, code :  "
                + error.getCode() + ", description : " + error.getDescription());
        }
        #endregion

        #region IronSource callback events method

        //Invoked when the Interstitial is Ready to 
        //shown after load function is called
        void InterstitialReadyEvent()
        {
            Util.Log("[IronSource] InterstitialReadyEvent");
            // Answers the fetch started by Refresh's loadInterstitial.
            if (_AdFetchCallback != null)
            {
                _AdFetchCallback.Invoke(true, string.Empty);
            }
        }

        // Invoked when the Interstitial Ad Unit has opened. This is the impression indication. 
        void InterstitialAdOpenedEvent()
        {
            if (_ShowAdCallback != null)
            {
                _ShowAdCallback.Invoke(true);
                _ShowAdCallback = null;
            }
        }
        #endregion

    }
}
