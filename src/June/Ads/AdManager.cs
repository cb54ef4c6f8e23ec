/*
 * Loads the per-app ad settings list and routes each ad request to one of two static managers,
 * video or interstitial, by comparing the ad type string with "Video". CurrentApp names the
 * package whose AdSettingConfig is treated as current; CurrentConfig looks it up on each read, and
 * the sorted and filtered lookups and the update calls all go through it. ShowAd prefers a ready
 * video and falls back to an interstitial only when the current config allows that backup;
 * otherwise it fails at once. The static flags isShowingAd, isShowingInterstitial and isPaused are
 * shared state, set when a show starts and cleared from the manager callbacks, with follow-up work
 * marshalled to the main thread through the dispatcher.
 */
using System;
using System.Collections.Generic;
using June.Analytics;

namespace June.Ads
{
    public class AdManager : BaseConfig<AdManager, AdSettingConfig>
    {
        /// <summary>
        /// Both managers are created once when the class is initialised and shared by every static
        /// method below.
        /// </summary>
        public static readonly IAdManager Interstitial = new InterstitialManager();
        public static readonly IAdManager Video = new VideoManager();

        /// <summary>
        /// Holds the list returned by the singleton's Items on first read; Clear sets it back to
        /// null so the next read fetches Items again.
        /// </summary>
        static List<AdSettingConfig> _AdConfigList;

        /// <summary>
        /// Resource path, root key and item converter are what the base class is given to build
        /// Items; each element becomes an AdSettingConfig.
        /// </summary>
        public override string ResourceName
        {
            get
            {
                return "jsons/adconfigsettings";
            }
        }

        public override string RootKey
        {
            get
            {
                return "adconfigsettings";
            }
        }

        public override Func<IDictionary<string, object>, AdSettingConfig> ItemConverter
        {
            get
            {
                return (IDictionary<string, object> doc) => new AdSettingConfig(doc);
            }
        }

        /// <summary>
        /// Overridden with an empty body, so calling Save writes nothing.
        /// </summary>
        public override void Save()
        {
        }

        public static List<AdSettingConfig> AdConfigList {
            get {
                if (_AdConfigList == null) {
                    _AdConfigList = AdManager.Instance.Items;
                }
                return _AdConfigList;
            }
        }

        /// <summary>
        /// Returns the first entry whose package matches exactly, or null when none does.
        /// CurrentConfig relies on this, which is why several methods check it for null.
        /// </summary>
        public static AdSettingConfig GetConfigForApp(string pkg)
        {
            return AdConfigList.FirstOrDefault(i => i.Package == pkg);
        }

        public static AdSettingConfig GetConfigForAppName(string name)
        {
            return AdConfigList.FirstOrDefault(i => i.AppName == name);
        }

        /// <summary>
        /// Only the first entry with the given package is updated; the loop stops there even if
        /// later entries share the package.
        /// </summary>
        public static void UpdateConfigDetails(string pkg, string provider, string adType, string adId, string adKey,string Screen)
        {
            var configList = AdConfigList;
            for (int i = 0; i < configList.Count; i++)
            {
                if (configList[i].Package == pkg)
                {
                    configList[i].UpdateAdConfigByAdTypeAndProv(provider, adType, adId, adKey,Screen);
                    break;
                }
            }
        }
        /// <summary>
        /// The base state is cleared before the static cache, so the next AdConfigList read takes
        /// Items again.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            _AdConfigList = null;
        }

        // UTILITY

        public static AdSettingConfig CurrentConfig
        {
            // Not cached: each read resolves CurrentApp again, so a change to CurrentApp takes
            // effect immediately.
            get
            {
                return GetConfigForApp(CurrentApp);
            }
        }

        /// <summary>
        /// Switches by display name. It returns false when the current app already has that name;
        /// otherwise it sets CurrentApp to the package of the first config carrying the name and
        /// returns true.
        /// </summary>
        public static bool ChangeAppWithName(string name)
        {
            if(CurrentConfig.AppName != name)
            {
                CurrentApp = GetConfigForAppName(name).Package;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true only when the package actually changes. No lookup is made, so CurrentConfig
        /// becomes null if no config has that package.
        /// </summary>
        public static bool ChangeApp(string pkg)
        {
            if(CurrentApp != pkg)
            {
                CurrentApp = pkg;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Initial package that selects the current config until ChangeApp or ChangeAppWithName
        /// replaces it.
        /// </summary>
        public static string CurrentApp = "com.zenlalio.beltarix.cbrace";

        public static void Init()
        {
        }

        /// <summary>
        /// Same update as the package overload, but applied to the current app's config.
        /// </summary>
        public static void UpdateConfigDetails(string provider, string adType, string adId,string adKey,string Screen)
        {
            Util.LogError("[UpdateConfigDetails] prov: " + provider + " adType: " + adType + " adId: " + adId);
            
                CurrentConfig.UpdateAdConfigByAdTypeAndProv(provider, adType, adId, adKey,Screen);
        }

        /// <summary>
        /// The argument order is swapped on the way through: GetConfig takes the provider first and
        /// the ad type second.
        /// </summary>
        public static AdConfig GetAdConfigByAdTypeAndProv(string adType, string provider)
        {
            return CurrentConfig.GetConfig(provider,adType);
        }

        /// <summary>
        /// Filters the current config to one ad type and sorts ascending by Priority, so priorities
        /// 3, 1, 2 come back as 1, 2, 3.
        /// </summary>
        public static List<AdConfig> GetConfigsByAdTypeAndPriority(string adType)
        {
            var list = CurrentConfig.GetConfigForType(adType);

            list.Sort(Util.GetComparisonAscending((AdConfig a) => a.Priority));
            return list;
        }

        /// <summary>
        /// Sorting happens before inactive entries are dropped; the result holds only configs whose
        /// IsActive is true.
        /// </summary>
        public static List<AdConfig> GetActiveConfigsByType(string adType)
        {
            return GetConfigsByAdTypeAndPriority(adType).FilterList(i=>i.IsActive);
        }

        /// <summary>
        /// Returns the active configs of every ad type for the current app, lowest Priority first.
        /// </summary>
        public static List<AdConfig> GetActiveConfigsByPriority()
        {
            var list = CurrentConfig.AdConfigList.FilterList(config => config.IsActive == true);

            list.Sort(Util.GetComparisonAscending((AdConfig a) => a.Priority));
            return list;
        }

        /// <summary>
        /// Returns whether the game can show an ad
        /// </summary>
        /// <value><c>true</c> if this instance can show ad; otherwise, <c>false</c>.</value>

        public static bool CanWatchAd
        {
            get {
				// Any one of no network, nothing ready or a video already playing blocks a new ad.
				if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable || !IsReady || VideoManager.IsPlayingVideo)
				{
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Returns whether the game can show a video or interstitial ad
        /// </summary>
        /// <value><c>true</c> if observable instance is ready; otherwise, <c>false</c>.</value>
        public static bool IsReady
        {
            get
            {
                var shouldShowInter = true;
                var vr = Video.IsReady;
                var ir = Interstitial.IsReady;
                // && binds tighter than ||, so this reads as: video ready, or interstitial ready
                // with a current config that allows the interstitial backup. With video not ready,
                // interstitial ready and ShowInterBackup false, the result is false.
                return vr || ir && CurrentConfig!= null && CurrentConfig.ShowInterBackup == shouldShowInter;
            }
        }

        /// <summary>
        /// Refreshes the provider lists of the interstitial and video managers
        /// </summary>
        public static void RefreshProviderList()
        {
            Interstitial.RefreshProviderList();
            Video.RefreshProviderList ();
        }

        /// <summary>
        /// Attempts to cache an ad from the specified provider
        /// </summary>
        /// <param name="provider">Provider.</param>
        /// <param name="adType">Ad type.</param>
        /// <param name="callback">Callback.</param>
        public static void FetchAdForProv(string provider, string adType, Action<bool, string> callback, bool shouldRefresh = true)
        {
            // Only the exact string "Video" selects the video manager. Any other value, including
            // a differently cased "video" or null, goes to the interstitial manager.
            if (adType == "Video")
            {
                Video.FetchAdForProv(provider, callback, shouldRefresh);
            }
            else
            {
                Interstitial.FetchAdForProv(provider, callback, shouldRefresh);
            }
        }

        public static void FetchAd(string adType, Action<bool, string> callback)
        {
            if (adType == "Video")
            {
                Video.FetchAd(callback);
            }
            else
            {
                Interstitial.FetchAd(callback);
            }
        }

        /// <summary>
        /// Video is always refreshed; the interstitial manager is refreshed only when the current
        /// config allows it as a backup.
        /// </summary>
        public static void RefreshAds()
        {
            Video.Refresh();
            if (CurrentConfig != null && CurrentConfig.ShowInterBackup)
            {
                Interstitial.Refresh();
            }
        }

        //This method is used to cache ad provider by adType
        public static void FetchAd(Action<bool, string> callback)
        {
            // When the interstitial backup is enabled, the same callback is handed to both
            // managers.
            FetchAd("Video", callback);
            if (CurrentConfig != null && CurrentConfig.ShowInterBackup)
            {
                FetchAd("Interstitial", callback);
            }
        }
            
		/// <summary>
		/// Attempts to Initialize the ad provider by adType
		/// </summary>
		/// <param name="provider">Provider.</param>
		/// <param name="adType">Ad type.</param>
		/// <param name="config">Config.</param>
		public static void InitAdProvider(string provider, string adType, AdConfig config)
        {
            // Same "Video" routing rule as FetchAdForProv.
            if (adType == "Video")
            {
                Video.InitAdProvider(provider, config);
            }
            else
            {
                Interstitial.InitAdProvider(provider, config);
            }
        }

        /// <summary>
        /// Determines whether the specified provider and adType is ready.
        /// </summary>
        /// <returns><c>true</c> if is ready the specified provider adType; otherwise, <c>false</c>.</returns>
        /// <param name="provider">Provider.</param>
        /// <param name="adType">Ad type.</param>
        public static bool IsAdProviderReady(string provider, string adType)
        {
            if (adType == "Video")
            {
                return Video.IsProvReady(provider);
            }
            return Interstitial.IsProvReady(provider);
        }

        /// <summary>
        /// Attempts to show an ad using the specified provider and adType
        /// </summary>
        /// <param name="provider">Provider.</param>
        /// <param name="adType">Ad type.</param>
        /// <param name="callback">Callback.</param>
		public static void ShowAdForProv(string provider, string adType, Action<bool> callback, Action closeCallBack)
        {
			if (adType == "Video")
			{
                Util.Log("[ADMANAGER-V] Show Ad: " + provider);
				Video.ShowAdForProv(provider, callback, closeCallBack);
			}
			else
			{
                Util.Log("[ADMANAGER-I] Show Ad: " + provider);
                Interstitial.ShowAdForProv(provider, callback, closeCallBack);
			}

        }

        /// <summary>
        /// Attempts to show the first available ad
        /// </summary>
        /// <param name="callback">Callback.</param>
        public static void ShowAd(Action<bool> callback, Action closeCallBack, string via)
        {
            // Video takes precedence. The interstitial branch is used only when no video is ready
            // and the current config allows the backup; otherwise the callback gets false at once,
            // on the calling thread.
            if(Video.IsReady)
            {
                var prov = Video.FirstReadyProvider;

                Util.Log("[ADMANAGER-V] Show Ad: " + prov);
                
                var parameters = new Dictionary<string, object>
                {
                    {"VIA", via},
                    {"PROV", prov},
                    {"TYPE", "VIDEO"}
                };
                // The started counter is bumped before the show call, so it counts attempts
                // whether or not the video completes.
                PlayerProfile.VideoStarted++; 

                isShowingAd = true;
                // In the status handler, ads are refreshed on whatever thread the manager calls
                // back on. Analytics, counters, the alert and the caller's callback then run on
                // the main thread. isShowingAd is cleared before the caller's callback, so that
                // callback already sees it false.
                Video.ShowAd(status => {
                    Util.Log("[ADMANAGER-V] Show Ad status: " + status);
				RefreshAds();
                    Dispatcher.Instance.ToMainThread(() =>
                            {
                            if (status)
                            {
                                    MessageBroker.Publish(AnalyticsManager.EventSubscribeMessages.Video_Watched, parameters);
                                    Video.AdWatchCount++;
                                    PlayerProfile.VideoCompleted++;
                                   
                            }
                            else
                            {
                                                   // A false status is treated as an unfinished video,
                                                   // and the player is shown a localized alert.
                                                   Etcetera.ShowAlert(ScriptLocalization.Get("Alert"), ScriptLocalization.Get("You need to watch the entire video."), "OK");
                            }
                            
                           isShowingAd = false;

                            if (callback != null)
                            {
                                callback(status);
                            }
                        });
                }, () => {
                    // The close handler clears the flag immediately and marshals only the caller's
                    // close callback to the main thread.
                    isShowingAd = false;
                        Dispatcher.Instance.ToMainThread(() =>
                           {
                            if (closeCallBack != null)
                            {
                                closeCallBack();
                            }
                           });
                });
                // Published after ShowAd returns, with the same parameter dictionary that is later
                // sent with Video_Watched.
                MessageBroker.Publish(AnalyticsManager.EventSubscribeMessages.Video_Started, parameters);
            }
            else if(Interstitial.IsReady && CurrentConfig != null && CurrentConfig.ShowInterBackup)
            {
                var prov = Interstitial.FirstReadyProvider;
                Util.Log("[ADMANAGER-I] Show Ad: " + prov);

                var parameters = new Dictionary<string, object>
                {
                    {"VIA", via},
                    {"PROV", prov},
                    {"TYPE", "INTER"}
                };

                isShowingAd = true;
                // The interstitial flag is cleared only by the close handler, not by the status
                // handler.
                isShowingInterstitial = true;
                Interstitial.ShowAd(status => {
                    Util.Log("[ADMANAGER-I] Show Ad status: " + status);
                        // Unlike the video branch, the refresh here runs on the main thread.
                        Dispatcher.Instance.ToMainThread(() =>
                            {
                    	    
                            RefreshAds();
                    isShowingAd = false;
                            if (status)
                            {
                                PlayerProfile.InterstialStarted++;
                            }
                            if (callback != null)
                            {
                                callback(status);
                            }
                        });
                }, () => {
                    isShowingAd = false;
                    isShowingInterstitial = false;
                        Dispatcher.Instance.ToMainThread(() =>
                            {
                            if (closeCallBack != null)
                            {
                                closeCallBack();
                            }
                           });
                });
                Util.Log("[ADMANAGER-I] Show Ad: " + prov);
                PlayerProfile.InterstialStarted++;
            }
            else
            {
                // Both flags are reset even though nothing was shown, so a true left over from an
                // earlier show does not survive.
                isShowingAd = false;
                isShowingInterstitial = false;
                if (callback != null)
                {
                    callback(false);
                }
            }
        }

        /// <summary>
        /// Variant without a via tag or close callback. Here Video_Started goes out before the show
        /// call, and the flags are cleared in the status handler because there is no close handler.
        /// </summary>
        public static void ShowAd(Action<bool> callback)
        {
            // Reset up front so a failed or skipped attempt leaves the flag false.
            isShowingAd = false;
            if (Video.IsReady)
            {
                var prov = Video.FirstReadyProvider;

                var parameters = new Dictionary<string, object>
                {
                    {"PROV", prov},
                    {"TYPE", "VIDEO"}
                };

                MessageBroker.Publish(AnalyticsManager.EventSubscribeMessages.Video_Started, parameters);
                isShowingAd = true;
                PlayerProfile.VideoStarted++;
                Video.ShowAd(status => {
                        Dispatcher.Instance.ToMainThread(() =>
                            {
                    	    RefreshAds();
                            isShowingAd = false;
                            if (status)
                            {
                                Video.AdWatchCount++;
                                PlayerProfile.VideoCompleted++;
								MessageBroker.Publish(AnalyticsManager.EventSubscribeMessages.Video_Watched, parameters);
                            }
                            else 
                            { 
                               Etcetera.ShowAlert(ScriptLocalization.Get("Alert"), ScriptLocalization.Get("You need to watch the entire video."), "OK");
                            }
                            if (callback != null)
                            {
                                callback(status);
                            }
                        });
                });
            }
            else if (Interstitial.IsReady && CurrentConfig != null && CurrentConfig.ShowInterBackup)
            {
                var prov = Interstitial.FirstReadyProvider;
                isShowingAd = true;
                isShowingInterstitial = true;
                var parameters = new Dictionary<string, object>
                {
                    {"PROV", prov},
                    {"TYPE", "INTER"}
                };
                // The interstitial path publishes the same Video_Started event, distinguished only
                // by TYPE INTER.
                MessageBroker.Publish(AnalyticsManager.EventSubscribeMessages.Video_Started, parameters);
                Interstitial.ShowAd(status =>
                {
                    Dispatcher.Instance.ToMainThread(() =>
                        {
                            isShowingAd = false;
                            RefreshAds();
                            isShowingInterstitial = false;
                            if (callback != null)
                            {
                                callback(status);
                            }
                        });
                });
            }
            else
            {
                isShowingAd = false;
                isShowingInterstitial = false;
                if (callback != null)
                {
                    callback(false);
                }
            }
        }

        /// <summary>
        /// Coroutine form of the completion bookkeeping. It yields one frame at a time while
        /// isPaused is true, then clears the flags, refreshes ads, updates counters and calls the
        /// callback. With a true status, "Interstitial" bumps the interstitial counter and any
        /// other type updates the video counters; any type other than "Video" is tagged INTER, and
        /// only "Video" shows the alert on failure.
        /// </summary>
        static System.Collections.IEnumerator AdCompleted(string type, string Prov, bool status, Action<bool> callback, string via)
        {
            while (isPaused)
            {
                yield return null;
            }
            
            var parameters = new Dictionary<string, object>
            {
                {"VIA", via},
                {"PROV", Prov},
                {"TYPE", (type == "Video") ? "VIDEO" : "INTER"}
            };
            isShowingAd = false;
            RefreshAds();
            isShowingInterstitial = false;
            if (status)
            {
                if (type == "Interstitial")
                {
                    PlayerProfile.InterstialStarted++;

                }
                else
                {
                    Video.AdWatchCount++;
                    PlayerProfile.VideoCompleted++;
                    MessageBroker.Publish(AnalyticsManager.EventSubscribeMessages.Video_Watched, parameters);
                }
                
            }
            else if (type == "Video")
            { 
               Etcetera.ShowAlert(ScriptLocalization.Get("Alert"), ScriptLocalization.Get("You need to watch the entire video."), "OK");
            }
            
            if (callback != null)
            {
                callback(status);
            }

            yield return null;
        }
        
        /// <summary>
        /// Pause the ad state
        /// </summary>
        /// <param name="pauseStatus">If set to <c>true</c> pause status.</param>
        public static void Pause(bool pauseStatus)
        {
            Util.Log("[ADMANAGER] Pause: " + pauseStatus);
            // The flag is set before the managers are closed, so AdCompleted keeps waiting while
            // paused and continues on a frame after resume.
            isPaused = pauseStatus;
            // On resume, both managers are asked to close any ad still open.
            if (!pauseStatus)
            {
                Video.CloseAd();
                Interstitial.CloseAd();
            }
        }

        /// <summary>
        /// Shared show-state flags; each ShowAd branch sets or clears them, and being public and
        /// static they can be read or changed from anywhere.
        /// </summary>
        public static bool isShowingAd = false;
        public static bool isShowingInterstitial = false;
        public static bool isPaused = false;
    }

}
