// Stands in for the Pokkt Unity SDK's PokktAds: rewarded videos cache on request and, when shown, play to their end; events arrive on the next frames.
using System;
using System.Collections.Generic;
using Pokkt.Extensions;
using Pokkt.Models;
using SdkStandIn;

namespace Pokkt
{
	public static class PokktAds
	{
		/// <summary>
		/// This and the next two setters have empty bodies and ignore their arguments, whereas the
		/// Pokkt SDK is configured by them.
		/// </summary>
		public static void SetPokktConfig(string appId, string securityKey, IPokktExtension extension, bool isDebug)
		{
		}

		public static void SetThirdPartyUserId(string userId)
		{
		}

		public static void SetAdViewConfig(PokktAdViewConfig config)
		{
		}

		public static class VideoAd
		{
			public static event Action<string, bool, float> AdCachingCompletedEvent;
			public static event Action<string, bool, string> AdCachingFailedEvent;
			public static event Action<string, bool> AdDisplayedEvent;
			public static event Action<string, bool, string> AdFailedToShowEvent;
			public static event Action<string, bool> AdSkippedEvent;
			public static event Action<string, bool> AdCompletedEvent;
			public static event Action<string, bool> AdClosedEvent;
			public static event Action<string, float> AdGratifiedEvent;

			static readonly HashSet<string> m_Cached = new HashSet<string>();

			/// <summary>
			/// Caching always succeeds here; the SDK can raise AdCachingFailedEvent instead.
			/// </summary>
			public static void CacheRewarded(string screenName)
			{
				SdkCallbacks.Post(delegate {
					m_Cached.Add(screenName);
					if (AdCachingCompletedEvent != null)
						AdCachingCompletedEvent(screenName, true, 1f);
				});
			}

			public static void ShowRewarded(string screenName)
			{
				if (!m_Cached.Remove(screenName))
				{
					SdkCallbacks.Post(delegate {
						if (AdFailedToShowEvent != null)
							AdFailedToShowEvent(screenName, true, "No ad cached for " + screenName);
					});
					return;
				}
				SdkCallbacks.Post(
					delegate { Raise(AdDisplayedEvent, screenName); },
					delegate {
						Raise(AdCompletedEvent, screenName);
						if (AdGratifiedEvent != null)
							AdGratifiedEvent(screenName, 1f);
					},
					delegate { Raise(AdClosedEvent, screenName); });
			}

			static void Raise(Action<string, bool> handler, string screenName)
			{
				if (handler != null)
					handler(screenName, true);
			}
		}
	}
}
