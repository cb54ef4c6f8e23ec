/*
 * Wraps the Android interstitial ad plugin. Setters store options, loadInterstitialAd sends them
 * to the native object and requests an ad, and showInterstitialAd and destroy pass straight
 * through. The native side reports back through the private string handlers on this GameObject.
 * These forward to the listener given to the latest load, or to the status listener. Options set
 * after a load only take effect on the next load.
 */
using UnityEngine;

public class ZaprInterstitialAdPlugin : MonoBehaviour {
	
	private AndroidJavaObject activityContext;
	
	private AndroidJavaObject zaprInterstitialPlugin;

	private bool isTestMode;
	
	private IZaprInterstitialAdListener listener;

	private IZaprAdStatusListener mAdStatusListener;
	
	private GameObject gameObj;
	
	private string gameObjName;
	
	private string backgroundColor = "#DD000000";// Default Black
	
	private int userAge = -1;
	
	private string customAdServerUrl;
	
	private bool permissionRequestEnabled;
	
	private string userGender;
	
	/// <summary>
	/// The activity and the native plugin are looked up once here and reused by every later call.
	/// </summary>
	public ZaprInterstitialAdPlugin (){
		activityContext = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		zaprInterstitialPlugin = new AndroidJavaObject("com.redbricklane.zapr.unity.banner.ZaprInterstitialPlugin");
	}
	
	public void loadInterstitialAd(string adUnitId, IZaprInterstitialAdListener interstitialListener){
		listener = interstitialListener;
		
		if(adUnitId != null){
			string gameObjectName = gameObject.name;
			
			// Test mode, server URL and permission request are sent only when set; the background
			// color is always sent.
			if(isTestMode){
				zaprInterstitialPlugin.Call("setTestModeEnabled", isTestMode);
			}
			if(customAdServerUrl != null){
				zaprInterstitialPlugin.Call("setAdServerUrl", customAdServerUrl);
			}		
			
			if(permissionRequestEnabled){
				zaprInterstitialPlugin.Call("setPermissionRequestEnabled", permissionRequestEnabled);
			}

			// An age of -1 means unset; user info is sent when either a valid age or a gender was
			// stored, so -1 or null can go out for the other value.
			if(userAge > 0 || userGender != null) {
				zaprInterstitialPlugin.Call("setUserInfo", userAge, userGender);
			}			
		
			zaprInterstitialPlugin.Call("setBackgroundColor",backgroundColor);
			
			// Passes this GameObject's name so that native callbacks can reach the handlers below.
			zaprInterstitialPlugin.Call("loadInterstitialAd", activityContext, adUnitId, gameObjectName);
		}
		else{
			// A null id only logs; the listener is still stored but gets no error.
			Debug.Log("AdUnit id is invalid");
		}
	}

	public void setAdStatusListener(IZaprAdStatusListener adStatusListener)
	{
		mAdStatusListener = adStatusListener;
	}

	public void showInterstitialAd(){
		zaprInterstitialPlugin.Call("showInterstitialAd");
	}
	
	public void destroy(){
		if(zaprInterstitialPlugin != null){
			zaprInterstitialPlugin.Call("destroyInterstitialAd");
		}
	}
	
	public void setLogLevel(string logLevel){
		if(logLevel != null){
			// Matching ignores case; names outside the six listed are dropped without a message.
			logLevel = logLevel.ToLower();
		
			if(logLevel.Equals("verbose") || logLevel.Equals("debug") || logLevel.Equals("info") || logLevel.Equals("warn") || logLevel.Equals("error") || logLevel.Equals("none")){
				zaprInterstitialPlugin.Call("setLogLevel",logLevel);
			}
		}
	}
	
	public void setTestModeEnabled(bool enableTestMode){
		isTestMode = enableTestMode;
	}

	public void setAdServerUrl(string adServerUrl)
	{
		customAdServerUrl = adServerUrl;
	}

	public void setInterstitialAdBackgroundColor(string colorString){
		backgroundColor = colorString;
	}	
	
	public void enableRuntimePermissionRequest(bool enable){
		permissionRequestEnabled = enable;
	}	
	
	public void setUserInfo(int age, string gender){
		// An age outside 1 to 119, or a null gender, leaves the earlier value in place.
		if(age > 0 && age < 120){
			userAge = age;
		}
		if(gender != null){
			userGender = gender;
		}
	}

	void onZaprInterstitialAdLoaded(string message){
		if(listener != null)
			listener.onInterstitialAdReady();
	}
	
	void onZaprInterstitialAdShown(string message){
		if(listener != null)
			listener.onInterstitialAdShown();
	}
	
	void onZaprInterstitialAdClicked(string message){
		if(listener != null)
			listener.onInterstitialAdClicked();
	}
	
	void onZaprInterstitialAdClosed(string message){
		if(listener != null)
			listener.onInterstitialAdClosed();
	}
	
	void onZaprFailedToLoadInterstitialAd(string message){
		if(listener != null)
			listener.onInterstitialAdError(message);
	}

	void onZaprAdAlreadyLoaded(string adUnitId)
	{
		if(mAdStatusListener != null)
			mAdStatusListener.onAdAlreadyLoaded(adUnitId);
	}

	void onZaprAdRequestBlocked(string response)
	{
		if(mAdStatusListener != null) {
			// Expects "code|message": a code that is not a number makes int.Parse throw, and a
			// response without '|' fails on the second index.
			string [] array = response.Split('|');
			mAdStatusListener.onAdRequestBlocked(int.Parse(array [0]), array [1]);
		}
	}
}
