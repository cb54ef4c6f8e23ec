/*
 * Describes an ad source that is set up with a game object and config, reports its state, fetches
 * ads and shows them, with outcomes returned through callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace June.Ads
{
	public interface IAdProvider
	{

		string Name { get; }

		bool IsInitialized { get; }

		bool IsReady { get; }

		bool IsActive { get; }

		int Group { get; }

		void Init(GameObject go, AdConfig config);

		void Refresh();

		void ShowAd(IDictionary<string, object> config, Action<bool> callback);

		/// <summary>
		/// Same as above, but also takes a callback for when the ad closes.
		/// </summary>
		void ShowAd(IDictionary<string, object> config, Action<bool> callback, Action closeCallback);

        void FetchAd(Action<bool, string> callback, bool shouldRefresh = true);
        
        AdConfig Config { get; set; }

        void CloseAd();
		
	}
}
