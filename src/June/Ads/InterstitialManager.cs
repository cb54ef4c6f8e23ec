/*
 * Manages interstitial ads: it builds one IAdProvider per active config name from AdManager,
 * initializes each with the manager's GameObject, and shows ads through the base class's tier
 * selection. Init stores the GameObject, fills the provider list and runs a first Refresh, in that
 * order, because providers are initialized with managerObject. Refresh loads one tier per call,
 * then advances RefreshGroup, skipping empty tiers and waiting out the base class cooldown. ShowAd
 * and CloseAd pass through to the chosen provider or to every provider.
 */
namespace June.Ads
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class InterstitialManager : IAdManager
    {
        private List<IAdProvider>   _Providers;
        private List<AdConfig>      _ActiveAdConfigList;

        public InterstitialManager()
        {

        }
        public override string AdType => AdManagerType.Interstitial;

        /// <summary>
        /// Created on first read, so callers and the base class never see a null list.
        /// </summary>
        public override List<IAdProvider> Providers {
            get 
            {
                if (_Providers == null)
                    _Providers = new List<IAdProvider>();
                return _Providers;
            }
        }

        /// <summary>
        /// Reads _Providers directly, so callers must have created the list first;
        /// RefreshProviderList and InitAdProvider both do.
        /// </summary>
        IAdProvider AddProvider(string providerName)
        {
            // Only add if it does not exist
            var provider = Util.FirstOrDefault(_Providers, p => p.Name == providerName);
            if (provider != null)
                return provider;

            UnityEngine.Debug.LogError("AddProvider Interstitial : " + providerName);
            // Names with no case here return null and add nothing, so that config is skipped.
            switch (providerName)
            {
                case June.Ads.Providers.InMobi: // Inmobi 
                    provider = new InmobiAdProvider(AdContentType.Interstitial);
                    break;
                case June.Ads.Providers.Pokkt: // Pokkt 
                    provider = new PokktVideoAdProvider();
                    break;
                case June.Ads.Providers.IronSource: //IronSource 
                    provider = new IronSourceAdProvider(AdContentType.Interstitial);
                    break;
                case June.Ads.Providers.Zapr:
                    provider = new ZaprInterstitialProvider();
                    break;
                case June.Ads.Providers.MobVista:
                    provider = new MobVistaAdProvider(AdContentType.Interstitial);
                    break;
                case June.Ads.Providers.MobVistaVInter:
                    provider = new MobVistaAdVinterProvider(AdContentType.Interstitial);
                    break;
                case June.Ads.Providers.MoPub:
                    provider = new MoPubProvider(AdContentType.Interstitial);
                    break;
                default:
                    break;

            }

            if (provider != null)
                _Providers.Add(provider);

            return provider;
        }
        // Add providers
        public override void RefreshProviderList()
        {
            var configs = AdManager.GetActiveConfigsByType(AdType);
            if (_Providers == null)
                _Providers = new List <IAdProvider>();

            // Only configs that are active and whose name is not already present create a
            // provider; existing ones are not re-initialized.
            foreach(var config in configs)
            {
                // Add new providers only
                var existing = Util.FirstOrDefault(_Providers, item => item.Name == config.ProviderName);

                if (existing == null && config.IsActive)
                {
                    var adProvider = AddProvider(config.ProviderName);
                    if (adProvider != null)
                    {
                        Util.Log("[INTERMANAGER] Init - " + (managerObject == null));
                        // Uses managerObject, which is only set by Init, so a call before Init
                        // passes null.
                        adProvider.Init(managerObject, config);
                    }
                }

            }
        }

        List<AdConfig> ActiveAdConfigList
        {
            get
            {
                if (_ActiveAdConfigList == null)
                    _ActiveAdConfigList = AdManager.GetActiveConfigsByType(AdType);
                return _ActiveAdConfigList;
            }
        }

        public override void Init(GameObject go)
        {
            // Must come before RefreshProviderList, which hands managerObject to each new
            // provider.
            managerObject = go;
            Util.LogError("[INTERMANAGER] Init - " + (managerObject == null));
            RefreshProviderList();
            Refresh();
        }

		public override void InitAdProvider(string providerName, AdConfig config)
		{
			if (_Providers == null)
				_Providers = new List<IAdProvider>();

			// Only add if it does not exist
			var provider = AddProvider(providerName);

			if (provider != null)
				provider.Init(managerObject, config);
		}
		
        public override void Refresh()
        {
            Util.LogError("[INTERMANAGER] Refresh -  " + RefreshGroup + " Prov: " + RefreshGroupProviders.Count);

            // All four conditions must hold: the current tier has providers, some provider is
            // initialized, and the cooldown has passed.
            if (RefreshGroupProviders != null && RefreshGroupProviders.Count > 0 && IsInitialized && CanRefresh)
            {
                RefreshTime = Util.CurrentUTCTimestamp;
                // Only active members that are not already loaded are refreshed, so a ready ad is
                // not replaced.
                for (var i = 0; i < RefreshGroupProviders.Count; i++)
                    if (!RefreshGroupProviders[i].IsReady && RefreshGroupProviders[i].IsActive)
                        RefreshGroupProviders[i].Refresh();
                // Advances to the next tier and wraps; e.g. with maxTiers 2 the groups go 1, 2, 1.
                RefreshGroup++;
                if (RefreshGroup > AdManager.CurrentConfig.maxTiers)
                    RefreshGroup = 1;
                // Clears the cache so the next read filters for the new group.
                RefreshGroupProviders = null;
            }
            else
            {
                // this means group is empty, need to check if there are other groups that are available
                // we need to make sure each provider is refreshed unless there are too many providers
                if (RefreshGroupProviders == null || RefreshGroupProviders.Count == 0) // just update the group
                {
                    // Resetting the stamp opens CanRefresh at once, so the next call can load the
                    // next tier without waiting.
                    RefreshTime = 0;
                    RefreshGroup++;
                    if (RefreshGroup > AdManager.CurrentConfig.maxTiers)
                        RefreshGroup = 1;
                    RefreshGroupProviders = null;
                    Util.LogError("[INTERMANAGER] Refresh Group is updated");
                }

                // Only logs the reason; a cooldown block and an empty tier both end in the final
                // message.
                if (CanRefresh && !IsInitialized)
                    Util.LogError("[INTERMANAGER] Refresh, Not Initialized");
                else if (CanRefresh && (Providers == null || Providers.Count == 0))
                    Util.LogError("[INTERMANAGER] Refresh, No Providers ");
                else
                    Util.LogError("[INTERMANAGER] Cannot refresh yet.");
            }
        }

        // Default ShowAd Method
        public override void ShowAd(Action<bool> callback)
        {
            if (Providers != null && Providers.Count > 0)
            {
                Util.Log("[INTERMANAGER] ShowAd - " + Providers.Count);
                // When no provider is loaded nothing is shown and the callback gets false.
                var ready = GetReadyProvider();

                if (ready != null)
                {
                    // Passes null as the provider config, and the two-argument overload leaves the
                    // provider's close callback as it was.
                    ready.ShowAd(null, callback);
                }
                else if (callback != null)
                    callback(false);
            }
            else
            {
                Util.Log("[INTERMANAGER] ShowAd, No Providers or Not Initialized");
                if (callback != null)
                    callback(false);
            }

        }

        // Default ShowAd Method
        public override void ShowAd(Action<bool> callback, Action closeCallback)
        {
            if (Providers != null && Providers.Count > 0)
            {
                Util.Log("[INTERMANAGER] ShowAd - " + Providers.Count);
                var ready = GetReadyProvider();

                if (ready != null)
                {
                    // The close callback goes to the chosen provider, which calls it whenever the
                    // ad is dismissed.
                    ready.ShowAd(null, callback, closeCallback);
                }
                else if (callback != null)
                    callback(false);
            }
            else
            {
                Util.Log("[INTERMANAGER] ShowAd, No Providers or Not Initialized");
                if (callback != null)
                    callback(false);
            }
        }

        /// <summary>
        /// Forwards to every provider whether or not it is showing.
        /// </summary>
        public override void CloseAd()
        {
            if (Providers != null && Providers.Count > 0)
            {
                for (var i = 0; i < Providers.Count; i++)
                {
                    Providers[i].CloseAd();
                }
            }
        }
    }
}
