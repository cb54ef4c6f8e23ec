// Stands in for the Zapr Unity SDK's listener interfaces (implemented by the game, called by the Zapr plug-in scripts).
public interface IZaprAdStatusListener
{
	void onAdAlreadyLoaded(string adUnitId);
	void onAdRequestBlocked(int code, string message);
}

public interface IZaprInterstitialAdListener
{
	void onInterstitialAdReady();
	void onInterstitialAdShown();
	void onInterstitialAdClicked();
	void onInterstitialAdClosed();
	void onInterstitialAdError(string error);
}

public interface IZaprRewardedVideoAdListener
{
	void onRewardVideoResponseReceived(string vastXml);
	void onRewardVideoReady(string vastXml);
	void onRewardVideoStarted();
	void onRewardVideoClicked();
	void onRewardVideoFinished();
	void onRewardVideoGratified(string currency, double amount);
	void onRewardVideoPlayerClosed();
	void onRewardVideoError(string error);
}

public interface IZaprVideoAdListener
{
	void onResponseReceived(string vastXml);
	void onVideoAdReady(string vastXml);
	void onVideoAdStarted();
	void onVideoAdClicked();
	void onVideoAdFinished();
	void onVideoPlayerClosed();
	void onVideoAdError(string error);
}
