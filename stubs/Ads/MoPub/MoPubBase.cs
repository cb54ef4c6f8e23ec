// Stands in for the MoPub Unity SDK's MoPubBase (SDK start, ad unit set-up and its configuration types).
using System.Collections.Generic;
using UnityEngine;
using SdkStandIn;

public class MoPubBase
{
	public class AdvancedBidder
	{
	}

	public class MediationSetting
	{
	}

	public class RewardedNetwork
	{
	}

	public class Reward
	{
		public string Label;
		public float Amount;
	}

	public class SdkConfiguration
	{
		public string AdUnitId;
		public AdvancedBidder[] AdvancedBidders;
		public MediationSetting[] MediationSettings;
		public RewardedNetwork[] NetworksToInit;
	}

	internal static readonly HashSet<string> m_LoadedInterstitials = new HashSet<string>();
	internal static readonly HashSet<string> m_LoadedVideos = new HashSet<string>();

	// Starts the SDK: its manager object appears now, the initialized event comes on the next frame.
	public static void InitializeSdk(SdkConfiguration sdkConfiguration)
	{
		if (MoPubManager.Instance == null)
		{
			GameObject go = new GameObject("MoPubManager");
			Object.DontDestroyOnLoad(go);
			MoPubManager.Instance = go.AddComponent<MoPubManager>();
		}
		string adUnitId = sdkConfiguration.AdUnitId;
		SdkCallbacks.Post(delegate { MoPubManager.SdkInitialized(adUnitId); });
	}

	public static void LoadInterstitialPluginsForAdUnits(string[] adUnitIds)
	{
	}

	public static void LoadRewardedVideoPluginsForAdUnits(string[] adUnitIds)
	{
	}
}
