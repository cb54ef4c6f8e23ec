using System;
using GoogleMobileAds.Api;

/// <summary>
/// The studio's own house ads, served through a DFP interstitial unit. It loads on Initialize and
/// loads the next ad as soon as one is closed, so the home bubble always has one at hand.
/// </summary>
public static class DFPInterstitialHouseAdProvider
{
	public const string HOUSE_AD_UNIT_ID = "YOUR_DFP_HOUSE_AD_UNIT_ID";

	static InterstitialAd _Interstitial;

	public static bool IsLoaded
	{
		get { return _Interstitial != null && _Interstitial.IsLoaded(); }
	}

	public static void Initialize()
	{
		if (_Interstitial == null)
		{
			Load();
		}
	}

	public static void ShowInterstitialAd()
	{
		if (IsLoaded)
		{
			_Interstitial.Show();
		}
	}

	static void Load()
	{
		if (_Interstitial != null)
		{
			_Interstitial.Destroy();
		}
		_Interstitial = new InterstitialAd(HOUSE_AD_UNIT_ID);
		_Interstitial.OnAdClosed += (sender, args) => Load();
		_Interstitial.LoadAd(new AdRequest.Builder().Build());
	}
}

// MainMenu imports the house ad provider under this name.
namespace JuneDFPInterstitialHouseAdProvider
{
}
