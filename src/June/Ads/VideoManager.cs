/*
 * Manages rewarded-video ad providers for the Video ad type. It builds one provider per active
 * config name through a name-to-class switch, initializes each with the Unity GameObject given to
 * Init, and refreshes providers one numbered tier at a time. Init must run first, since it stores
 * the GameObject that RefreshProviderList and InitAdProvider pass to each new provider. Showing an
 * ad first triggers a tier refresh, then hands the callbacks to whichever provider
 * GetReadyProvider returns, answering false when there is none.
 */
using UnityEngine;
using System.Collections.Generic;

namespace June.Ads {
    public class VideoManager : IAdManager {

        /// <summary>
        /// Created lazily by the Providers getter or by RefreshProviderList. It holds at most one
        /// provider per name, because both RefreshProviderList and AddProvider look for an existing
        /// name before adding.
        /// </summary>
        private List<IAdProvider> _Providers;

        #region Public API
        public static bool IsPlayingVideo = false;
        /// <summary>
        /// In this class only ShowAd writes this, and always with the same fixed label, whether or
        /// not an ad is actually shown.
        /// </summary>
        public static string LastWatchedProvider { get; private set; }
        public VideoManager() {

        }
        public override string AdType {
            get {
                return "Video";
            }
        }
        #endregion

        /// <summary>
        /// Never returns null, since the list is created on first read. This is also what lets
        /// AddProvider append to _Providers directly after its lookup.
        /// </summary>
        public override List<IAdProvider> Providers {
            get {
                if (_Providers == null) {
                    _Providers = new List<IAdProvider>();
                }
                return _Providers;
            }
        }

        /// <summary>
        /// Returns the existing provider with this name, otherwise constructs one from the switch
        /// and appends it. An unrecognized name yields null and nothing is added. The new provider
        /// is not initialized here, so callers run Init with the manager GameObject and config.
        /// </summary>
        private IAdProvider AddProvider (string providerName) {
            var provider = Util.FirstOrDefault<IAdProvider>(Providers, (p) => p.Name == providerName);
            if (provider != null) {
                return provider;
            }

            Debug.LogError("AddProvider Video : " + providerName);

            switch (providerName) {
                case "zapr":
                    provider = new ZaprAdProvider();
                    break;
                case "inmobi":
                    provider = new InmobiAdProvider(AdContentType.RewardedVideo);
                    break;
                case "pokkt":
                    provider = new PokktVideoAdProvider();
                    break;
                case "iron":
                    provider = new IronSourceAdProvider(AdContentType.RewardedVideo);
                    break;
                case "mobv":
                    provider = new MobVistaAdProvider(AdContentType.RewardedVideo);
                    break;
                case "mop":
                    provider = new MoPubProvider(AdContentType.RewardedVideo);
                    break;
                default:
                    break;
            }

            if (provider != null) {
                _Providers.Add(provider);
            }

            return provider;
        }

        public override void RefreshProviderList() {
            var configs = AdManager.GetActiveConfigsByType(AdType); //Ads Config

            if (_Providers == null) {
                _Providers = new List<IAdProvider>();
            }

            foreach (var config in configs) {
                var p = Util.FirstOrDefault<IAdProvider>(_Providers, (item) => item.Name == config.ProviderName);
                // Names already in the list are skipped. Calling this again after the configs
                // change only adds newly listed active providers, and existing ones are neither
                // removed nor reinitialized here.
                if (p == null && config.IsActive) {
                    var newProvider = AddProvider(config.ProviderName);
                    if (newProvider != null) {
                        newProvider.Init(managerObject, config);
                    }
                }
            }
        }

        public override void Init(GameObject go) {
            // Stored before RefreshProviderList because each new provider is initialized with this
            // object.
            managerObject = go;

            Util.Log("[VideoManager] Init - " + Providers.Count);
            RefreshProviderList();
            Refresh();
        }

        public override void InitAdProvider(string providerName, AdConfig config) {
            var provider = AddProvider(providerName);
            if (provider != null) {
                provider.Init(managerObject, config);
            }
        }

        public override void Refresh() {
            Util.LogError("[VideoManager] Refresh -  " + RefreshGroup + " Prov: " +RefreshGroupProviders.Count);
            // A tier is refreshed only when it has providers, the manager is initialized and
            // CanRefresh allows it. Within the tier, only providers that are active and not yet
            // ready are asked to load.
            if ((RefreshGroupProviders != null) && (RefreshGroupProviders.Count > 0) && IsInitialized && CanRefresh) {
                RefreshTime = Util.CurrentUTCTimestamp;
                for (int i = 0; i < RefreshGroupProviders.Count; i++) {
                    if (!RefreshGroupProviders[i].IsReady && RefreshGroupProviders[i].IsActive) {
                        RefreshGroupProviders[i].Refresh();
                    }
                }
                // Tiers advance cyclically: with maxTiers 3, group 3 becomes 4, which wraps back
                // to 1.
                RefreshGroup++;
                if (RefreshGroup > AdManager.CurrentConfig.maxTiers) {
                    RefreshGroup = 1;
                }
                RefreshGroupProviders = null;
            } else {
                // An empty tier is skipped by zeroing RefreshTime and advancing to the next tier.
                // A non-empty tier that cannot refresh yet keeps its place.
                if ((RefreshGroupProviders == null) || (RefreshGroupProviders.Count == 0)) {
                    RefreshTime = 0;
                    RefreshGroup++;
                    if (RefreshGroup > AdManager.CurrentConfig.maxTiers) {
                        RefreshGroup = 1;
                    }
                    RefreshGroupProviders = null;
                }
                if (CanRefresh) {
                    Util.LogError("[VideoManager] Refresh, No Providers or Not Initialized");
                } else {
                    Util.LogError("[VideoManager] Cannot refresh yet.");
                }
            }
        }

        public override void ShowAd(System.Action<bool> callback) {
            LastWatchedProvider = "Vmax";
            if ((Providers != null) && (Providers.Count > 0)) {
                Util.Log("[VideoManager] ShowAd - " + Providers.Count);
                // Asks the current tier to load before picking. If no provider is ready, nothing
                // is shown and the callback gets false.
                RefreshNonReadyProviders();
                var provider = GetReadyProvider();
                if (provider != null) {
                    provider.ShowAd(null, callback);
                } else if (callback != null) {
                    callback(false);
                }
            } else {
                Util.Log("[VideoManager] ShowAd, No Providers or Not Initialized");
                if (callback != null) {
                    callback(false);
                }
            }
        }

        /// <summary>
        /// Same flow as the single-callback overload, but it also forwards closeCallback to the
        /// chosen provider.
        /// </summary>
        public override void ShowAd(System.Action<bool> callback, System.Action closeCallback) {
            LastWatchedProvider = "Vmax";
            if ((Providers != null) && (Providers.Count > 0)) {
                Util.Log("[VideoManager] ShowAd - " + Providers.Count);
                RefreshNonReadyProviders();
                var provider = GetReadyProvider();
                if (provider != null) {
                    provider.ShowAd(null, callback, closeCallback);
                } else if (callback != null) {
                    callback(false);
                }
            } else {
                Util.Log("[VideoManager] ShowAd, No Providers or Not Initialized");
                if (callback != null) {
                    callback(false);
                }
            }
        }

        /// <summary>
        /// Refreshes only the current tier, not every provider. Providers outside that tier keep
        /// their state until their tier comes round.
        /// </summary>
        void RefreshNonReadyProviders() {
            Refresh();
        }

        /// <summary>
        /// Asks every provider to close, regardless of which one showed the ad.
        /// </summary>
        public override void CloseAd() {
            if ((Providers != null) && (Providers.Count > 0)) {
                for (int i = 0; i < Providers.Count; i++) {
                    Providers[i].CloseAd();
                }
            }
        }
    }
}
