/*
 * Adapts a static interstitial wrapper to the IAdProvider contract. Init(GameObject) initialises
 * the wrapper and subscribes to its closed and failed-to-load events, Refresh loads a new
 * interstitial, and ShowAd stores the caller's callbacks before showing. When the wrapper later
 * raises an event, the handlers report the result through those stored callbacks, and the
 * finalizer removes the subscriptions.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace June.Ads
{

	public class DFPProvider: IAdProvider
	{

		private Action<bool> _ShowAdCallback;
		private Action _AdClosedCallback;
		private bool _IsInitialized;

		public DFPProvider ()
		{
		}

		public string Name {
			get {
				return "dfp";
			}
		}

		public void Init (GameObject go, AdConfig config)
		{
		}

		public void FetchAd (Action<bool, string> callback, bool shouldRefresh = true)
		{
		}

		public void CloseAd ()
		{
		}

		public int Group {
			get {
				return 1;
			}
		}

		public AdConfig Config { get; set; }

		public bool IsInitialized {
			get {
				return _IsInitialized;                
			}
		}

		#region iads

		// every provider implements the below methods

		public bool IsReady {
			get {
				// Ready exactly when the wrapper reports a loaded interstitial.
				return DFPInterstitialAdProvider.IsLoaded;
			}
		}

		public bool IsActive
		{
			get
			{
                // Looks up this provider's Interstitial entry in the current app's config.
                return AdManager.GetAdConfigByAdTypeAndProv("Interstitial",Name).IsActive;
			}
		}

		public void Init (GameObject go)
		{
            DFPInterstitialAdProvider.Initialize();
            DFPInterstitialAdProvider.OnAdClosed += HandleOnAdClosed;
            DFPInterstitialAdProvider.OnAdFailedToLoad += HandleOnAdFailedToLoad;
            _IsInitialized = true;
		}

        public void Refresh()
		{
            DFPInterstitialAdProvider.CreateAndLoadInterstitial();
		}

        public void ShowAd (IDictionary<string, object> config, Action<bool> callback)
		{
            // This overload leaves in place any close callback stored by an earlier call.
            _ShowAdCallback = callback;
            Debug.Log ("[DFP] ShowAd");
            DFPInterstitialAdProvider.ShowInterstitialAd();
		}

		public void ShowAd (IDictionary<string, object> config, Action<bool> callback, Action closeCallback)
		{
			_ShowAdCallback = callback;
			_AdClosedCallback = closeCallback;
			DFPInterstitialAdProvider.ShowInterstitialAd ();
		}

		#endregion

		~DFPProvider ()
		{
            DFPInterstitialAdProvider.OnAdClosed -= HandleOnAdClosed;
            DFPInterstitialAdProvider.OnAdFailedToLoad -= HandleOnAdFailedToLoad;
		}

		void HandleOnAdFailedToLoad ()
		{
			if (_ShowAdCallback != null) {
				_ShowAdCallback (false);
			}
		}

		/// <summary>
		/// A closed ad counts as success: the show callback gets true before the close callback
		/// runs. Stored callbacks are not cleared, so a later event reaches the most recently
		/// stored ones.
		/// </summary>
		void HandleOnAdClosed ()
		{
			if (_ShowAdCallback != null) {
				_ShowAdCallback (true);
			}
			if (_AdClosedCallback != null) {
				_AdClosedCallback ();
			}
		}
	}
}
