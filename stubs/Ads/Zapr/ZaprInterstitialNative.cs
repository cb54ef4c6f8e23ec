// Stands in for the Zapr Android library's interstitial that the in-tree ZaprInterstitialAdPlugin calls through the Java
// bridge: an ad loads and, when shown, is shown and closed; it reports by message to the named object, as the native
// side's UnitySendMessage does, on the next frames.
using UnityEngine;

namespace SdkStandIn
{
	internal class ZaprInterstitialNative
	{
		internal const string ClassName = "com.redbricklane.zapr.unity.banner.ZaprInterstitialPlugin";

		string m_GameObjectName;
		bool m_IsLoaded;

		internal void Call(string methodName, object[] args)
		{
			if (methodName == "loadInterstitialAd")
			{
				string adUnitId = (string)args[1];
				m_GameObjectName = (string)args[2];
				SdkCallbacks.Post(delegate {
					m_IsLoaded = !string.IsNullOrEmpty(adUnitId);
					Send(m_IsLoaded ? "onZaprInterstitialAdLoaded" : "onZaprFailedToLoadInterstitialAd", m_IsLoaded ? adUnitId : "AdUnitId is invalid");
				});
			}
			else if (methodName == "showInterstitialAd" && m_IsLoaded)
			{
				m_IsLoaded = false;
				SdkCallbacks.Post(delegate { Send("onZaprInterstitialAdShown", string.Empty); }, delegate { Send("onZaprInterstitialAdClosed", string.Empty); });
			}
		}

		void Send(string methodName, string message)
		{
			GameObject target = GameObject.Find(m_GameObjectName);
			if (target != null)
				target.SendMessage(methodName, message, SendMessageOptions.DontRequireReceiver);
		}
	}
}
