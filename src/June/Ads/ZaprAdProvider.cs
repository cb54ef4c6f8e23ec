/*
 * Wraps the Zapr video plugin behind IAdProvider and receives its results as the plugin's
 * IZaprVideoAdListener. Init adds the video and data plugin components to the given GameObject and
 * starts the data service. Refresh, and FetchAd through it, load an ad for AdId with this object
 * as listener. onVideoAdReady sets the ready flag and answers the fetch callback, and ShowAd plays
 * only when ready, otherwise answering false at once. Finishing answers the show callback with
 * true, an error answers both fetch and show with false, and closing the player answers the close
 * callback.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace June.Ads
{
    public class ZaprAdProvider : IAdProvider, IZaprVideoAdListener
    {
        public const string VIDEO_AD_ID = "YOUR_ZAPR_VIDEO_AD_ID";
        private ZaprVideoAdPlugin videoPlugin;
        private ZaprDataSdkPlugin zaprDataPlugin;
        /// <summary>
        /// Readable trace of the last step, overwritten by Init, Refresh and the listener methods.
        /// </summary>
        public string status;
        bool _IsInitialized = false;
        bool _IsReady = false;
        bool _IsFinished = false;

        public string AdId;
        public string AdKey;
        public string AdScreen;

        /// <summary>
        /// Static, so it is shared by every ZaprAdProvider: a ShowAd on any instance replaces it,
        /// and whichever instance's plugin finishes answers the callback that is stored.
        /// </summary>
        static Action<bool> _ShowAdCallback;
        Action _AdClosedCallback;
        /// <summary>
        /// Not cleared after answering, so it also receives errors raised during a later playback.
        /// </summary>
        Action<bool, string> _AdFetchCallback;

        public ZaprAdProvider()
        {
             
        }

        ~ZaprAdProvider()
        {
        }

        public bool IsSupported { get { return true; } }

        public string Name { get { return "zapr"; } }

        public bool IsInitialized { get { return _IsInitialized; } }

        public bool IsReady { get { return _IsReady; } }

        public bool IsActive
        {
            get
            {
                AdConfig config = AdManager.GetAdConfigByAdTypeAndProv("Video", Name);
                return config != null ? config.IsActive : false;
            }
        }

        public int Group
        {
            get
            {
                AdConfig config = AdManager.GetAdConfigByAdTypeAndProv("Video", Name);
                return config != null ? config.Group : 1;
            }
        }

        public AdConfig Config { get; set; }

        public void Init(GameObject go, AdConfig config)
        {
            if (!_IsInitialized)
            {
                status = "[Zapr] Init";
                Util.Log(" [ZAPR-V] : Init");
                // Both components go on the caller's GameObject, so their lifetime follows that
                // object.
                videoPlugin = go.AddComponent<ZaprVideoAdPlugin>();
                zaprDataPlugin = go.AddComponent<ZaprDataSdkPlugin>();
                zaprDataPlugin.startZaprService();
                videoPlugin.enableVideoAdCloseButton(false);
                _IsInitialized = true;
                Config = config;

                // Falls back to VIDEO_AD_ID only when config is null; AdKey and AdScreen are left
                // unset.
                AdId = Config != null ? Config.AdId : VIDEO_AD_ID; 
            }
        }

        public void Refresh()
        {
            Util.Log("[ZaprAdProvider] Refresh ");
            if (IsInitialized)
            {
                // No load is attempted while the device reports no network, and a pending fetch
                // callback then gets no answer.
                if (!IsSupported || Application.internetReachability == NetworkReachability.NotReachable)
                {
                    return;
                }
                loadVideoAd();
                status = "[Zapr] Refresh";
            }
        }

        /// <summary>
        /// shouldRefresh defaults to true; with false, the callback waits for a load started
        /// elsewhere.
        /// </summary>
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
                Util.Log("[Zapr-V] ShowAd : " + this.AdId);
                if (!IsSupported)
                {
                    if (callback != null)
                    {
                        callback(false);
                    }
                    return;
                }
                // When ready, the start is counted in the player profile before the plugin is
                // asked to play; otherwise the stored callback is cleared and told false at once.
                if (IsReady)
                {
                    PlayerProfile.ZaprStarted += 1;
                    videoPlugin.showVideoAd();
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
        /// Same flow as the two-argument overload, plus the close callback that onVideoPlayerClosed
        /// invokes; when not ready, the close callback stays stored.
        /// </summary>
        public void ShowAd(IDictionary<string, object> config, Action<bool> callback, Action closeCallback)
        {
            if (IsInitialized)
            {
                _ShowAdCallback = callback;
                _AdClosedCallback = closeCallback;
                Util.Log("[Zapr-V] ShowAd : " + this.AdId);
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
                    PlayerProfile.ZaprStarted += 1;
                    videoPlugin.showVideoAd();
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

        /// <summary>
        /// Does nothing before Init creates the plugin; the log level is set to none before each
        /// load.
        /// </summary>
        public void loadVideoAd()
        {
            if (videoPlugin != null)
            {
                Util.Log("[ZaprAdProvider] loadVideoAd");
                videoPlugin.setLogLevel("none");
                videoPlugin.loadVideoAd(this.AdId, this);
            }
        }
        
        // IZaprVideoAdListener interface
        public void onVideoAdReady(string vastXML)
        {
            Util.Log("[ZaprAdProvider] onVideoAdReady");
            status = "[Zapr] isReady:True";
            // _IsReady becomes true before the fetch callback runs.
            _IsReady = true;
            if (_AdFetchCallback != null)
            {
                _AdFetchCallback(true, string.Empty);
            }
        }

        /// <summary>
        /// Resets the finished flag for the new playback.
        /// </summary>
        public void onVideoAdStarted()
        {
            _IsFinished = false;
            Util.Log("[ZaprAdProvider] onVideoAdStarted");
        }

        public void onVideoAdClicked()
        {
            Util.Log("[ZaprAdProvider] onVideoAdClicked");
        }

        public void onVideoAdFinished()
        {
            // Reaching the end is the success case: the completion count goes up, and the show
            // callback gets true and is then cleared.
            Util.Log("[ZaprAdProvider] onVideoAdFinished");
            _IsReady = false;
            _IsFinished = true;
            PlayerProfile.ZaprCompleted += 1;
            if (_ShowAdCallback != null)
            {
                _ShowAdCallback(true);
            }
            _ShowAdCallback = null;
            status = "[Zapr] onVideoAdFinished";
        }

        /// <summary>
        /// Closing is reported apart from the result, which onVideoAdFinished or onVideoAdError
        /// gives.
        /// </summary>
        public void onVideoPlayerClosed()
        {
            Util.Log("[ZaprAdProvider] onVideoPlayerClosed");
            if (_AdClosedCallback != null)
            {
                _AdClosedCallback();
            }
            _AdClosedCallback = null;
        }

        /// <summary>
        /// An error can occur during either load or playback, so both the fetch and show callbacks
        /// are told of the failure. The ready flag is cleared.
        /// </summary>
        public void onVideoAdError(string error)
        {
            Util.Log("[ZaprAdProvider] onVideoAdError Error: " + error);
            _IsReady = false;
            if (_AdFetchCallback != null)
            {
                _AdFetchCallback(false, error);
            }
            if (_ShowAdCallback != null)
            {
                _ShowAdCallback(false);
            }
            _ShowAdCallback = null;
            status = "[Zapr] onVideoAdError: " + error;
        }
        /// <summary>
        /// Required by the listener interface; the VAST response is not used.
        /// </summary>
        public void onResponseReceived(string vastXML)
        {

        }
    }
}
