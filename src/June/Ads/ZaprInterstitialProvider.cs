/*
 * Wraps the Zapr interstitial plugin behind IAdProvider and receives its results through
 * IZaprInterstitialAdListener. Init adds the plugin component to the given GameObject. Refresh,
 * and FetchAd through it, load an ad for AdId with this object as listener. onInterstitialAdReady
 * sets the ready flag and answers the fetch callback, and ShowAd shows only when ready. The close
 * event or the error event answers the show callback with true or false. IsActive and Group read
 * the Interstitial config entry under the name this class shares with the Zapr video provider.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace June.Ads
{
    public class ZaprInterstitialProvider : IAdProvider, IZaprInterstitialAdListener
    {
        public const string VIDEO_AD_ID = "";
        ZaprInterstitialAdPlugin interstitialPlugin;

        bool _IsInitialized = false;
        bool _IsReady = false;
        bool _IsFinished = false;
        public string AdId;
        public string AdKey;
        public string AdScreen;
        /// <summary>
        /// Static, so every ZaprInterstitialProvider shares one pending show result, and the last
        /// ShowAd on any instance sets it.
        /// </summary>
        static Action<bool> _ShowAdCallback;
        Action _AdClosedCallback;
        /// <summary>
        /// Kept after answering, so an error during a later show also reports false to it.
        /// </summary>
        Action<bool, string> _AdFetchCallback;

        public ZaprInterstitialProvider()
        {
        }

        /// <summary>
        /// The finalizer calls destroy on the plugin, once Init has created it.
        /// </summary>
        ~ZaprInterstitialProvider()
        {
            if (interstitialPlugin != null)
            {
                interstitialPlugin.destroy();
            }
        }

        public bool IsSupported { get { return true; } }
        /// <summary>
        /// Same name as ZaprAdProvider; the ad type passed to AdManager tells their configs apart.
        /// </summary>
        public string Name { get { return "zapr"; } }
        public bool IsInitialized { get { return _IsInitialized; } }
        public bool IsReady { get { return _IsReady; } }

        public bool IsActive
        {
            get
            {
                AdConfig config = AdManager.GetAdConfigByAdTypeAndProv("Interstitial", Name);
                return config != null ? config.IsActive : false;
            }
        }

        public int Group
        {
            get
            {
                AdConfig config = AdManager.GetAdConfigByAdTypeAndProv("Interstitial", Name);
                return config != null ? config.Group : 1;
            }
        }

        public AdConfig Config { get; set; }

        public void Init(GameObject go, AdConfig config)
        {
            // Repeat calls are ignored, and the first GameObject and config stay in use.
            if (!_IsInitialized)
            {
                interstitialPlugin = go.AddComponent<ZaprInterstitialAdPlugin>();
                _IsInitialized = true;
                Config = config;
                AdId = Config != null ? Config.AdId : string.Empty;
                Util.Log("[ZAPR-I] Init ");
            }
        }

        private void LoadAd()
        {
            Util.Log("[ZAPR-I] LoadAd");
            // Reached only from Refresh after the IsInitialized check, so the plugin exists here.
            interstitialPlugin.loadInterstitialAd(AdId, this);
        }

        public void Refresh()
        {
            Util.Log("[ZAPR-I] Refresh ");
            if (IsInitialized)
            {
                // No load happens while offline, and a pending fetch callback then gets no answer.
                if (!IsSupported || Application.internetReachability == NetworkReachability.NotReachable)
                {
                    return;
                }
                LoadAd();
            }
        }

        public void FetchAd(Action<bool, string> callback, bool shouldRefresh = true)
        {
            _AdFetchCallback = callback;
            if (shouldRefresh)
            {
                Refresh();
            }
        }

        public void ShowAd(IDictionary<string, object> config, Action<bool> callback)
        {
            if (IsInitialized)
            {
                _ShowAdCallback = callback;
                Util.Log("[Zapr-I] ShowAd : " + this.AdId);
                if (!IsSupported)
                {
                    if (callback != null)
                    {
                        callback(false);
                    }
                    return;
                }
                // When not ready nothing is shown and the caller is told at once.
                if (IsReady)
                {
                    interstitialPlugin.showInterstitialAd();
                }
                else
                {
                    _ShowAdCallback = null;
                    if (callback != null)
                    {
                        callback(false);
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as the two-argument overload, also storing the close callback for
        /// onInterstitialAdClosed.
        /// </summary>
        public void ShowAd(IDictionary<string, object> config, Action<bool> callback, Action closeCallback)
        {
            if (IsInitialized)
            {
                _ShowAdCallback = callback;
                _AdClosedCallback = closeCallback;

                Util.Log("[Zapr-I] ShowAd : " + this.AdId);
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
                    interstitialPlugin.showInterstitialAd();
                }
                else
                {
                    _ShowAdCallback = null;
                    if (callback != null)
                    {
                        callback(false);
                    }
                }
            }
        }

        public void CloseAd()
        {
        }


        public void onInterstitialAdReady()
        {
            Util.Log("[ZAPR-I] onInterstitialAdReady ");
            // _IsReady is set before the fetch callback runs, so the callback sees IsReady as
            // true.
            _IsReady = true;
            if (_AdFetchCallback != null)
            {
                _AdFetchCallback(true, string.Empty);
            }
        }

        public void onInterstitialAdShown()
        {
            Util.Log("[ZAPR-I] onInterstitialAdShown ");
        }

        public void onInterstitialAdClicked()
        {
            Util.Log("[ZAPR-I] onInterstitialAdClicked ");
        }
        /// <summary>
        /// Closing counts as success: the show callback gets true and is cleared, then the close
        /// callback runs. The ready flag drops only after both, so a callback that reads IsReady
        /// still sees true.
        /// </summary>
        public void onInterstitialAdClosed()
        {
            Util.Log("[ZAPR-I] onInterstitialAdClosed ");
            if (_ShowAdCallback != null)
            {
                _ShowAdCallback(true);
                _ShowAdCallback = null;
            }
            if (_AdClosedCallback != null)
            {
                _AdClosedCallback();
            }
            _IsReady = false;
        }

        /// <summary>
        /// An error reaches both callbacks, since it may come from loading or from showing; the
        /// show callback is cleared, and the fetch callback is kept.
        /// </summary>
        public void onInterstitialAdError(string error)
        {
            Util.Log("[ZAPR-I] onInterstitialAdError ");
            if (_ShowAdCallback != null)
            {
                _ShowAdCallback(false);
                _ShowAdCallback = null;
            }
            _IsReady = false;
            if (_AdFetchCallback != null)
            {
                _AdFetchCallback(false, error);
            }
        }
    }
}
