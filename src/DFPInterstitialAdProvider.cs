using System;
using GoogleMobileAds.Api;

/// <summary>
/// Google DFP interstitial: one ad unit, loaded on request and shown once per load.
/// </summary>
public static class DFPInterstitialAdProvider
{
	public const string INTER_AD_UNIT_ID = "YOUR_DFP_INTERSTITIAL_AD_UNIT_ID";

	public static event Action OnAdClosed;
	public static event Action OnAdFailedToLoad;

	static InterstitialAd _Interstitial;

	public static bool IsLoaded
	{
		get { return _Interstitial != null && _Interstitial.IsLoaded(); }
	}

	public static void Initialize()
	{
		if (_Interstitial == null)
		{
			CreateAndLoadInterstitial();
		}
	}

	/// <summary>
	/// A shown ad cannot be shown again, so each load starts from a new interstitial.
	/// </summary>
	public static void CreateAndLoadInterstitial()
	{
		if (_Interstitial != null)
		{
			_Interstitial.Destroy();
		}
		_Interstitial = new InterstitialAd(INTER_AD_UNIT_ID);
		_Interstitial.OnAdClosed += HandleAdClosed;
		_Interstitial.OnAdFailedToLoad += (sender, args) => HandleAdFailedToLoad(args.Message);
		_Interstitial.LoadAd(new AdRequest.Builder().Build());
	}

	public static void ShowInterstitialAd()
	{
		if (IsLoaded)
		{
			_Interstitial.Show();
		}
	}

	static void HandleAdClosed(object sender, EventArgs args)
	{
		Util.Log("[DFP] Interstitial closed");
		if (OnAdClosed != null)
		{
			OnAdClosed();
		}
	}

	static void HandleAdFailedToLoad(string message)
	{
		Util.Log("[DFP] Interstitial failed to load: " + message);
		if (OnAdFailedToLoad != null)
		{
			OnAdFailedToLoad();
		}
	}
}
