/*
 * Wraps the Android rewarded video plugin. Setters store options, loadVideoAd sends them with the
 * load request, and cacheVideoAd, showVideoAd and destroy call the native object directly. Native
 * events arrive as string messages on this GameObject's handlers. These forward to the reward
 * listener from the latest load, or to the status listener, and do nothing when that listener is
 * null. An invalid ad unit id is also reported to the listener.
 */
using UnityEngine;

public class ZaprRewardedVideoAdPlugin : MonoBehaviour {
	
	private AndroidJavaObject activityContext;
	
	private AndroidJavaObject zaprRewardedVideoAdPlugin;
	
	private bool isTestMode;
	
	private IZaprRewardedVideoAdListener rewardListener;

	private IZaprAdStatusListener mAdStatusListener;

	private bool isPreCachingEnabled = true;
	
	private int userAge = -1;
	
	private string customAdServerUrl;
	
	private bool isCloseButtonEnabled;

	private bool permissionRequestEnabled;
	
	private string userGender;
	
	/// <summary>
	/// The activity and the native plugin are looked up once here and reused by every later call.
	/// </summary>
	public ZaprRewardedVideoAdPlugin(){
		activityContext = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		zaprRewardedVideoAdPlugin = new AndroidJavaObject("com.redbricklane.zapr.unity.video.ZaprRewardedVideoPlugin");
	}

	public void loadVideoAd(string adUnitId,IZaprRewardedVideoAdListener rewardVideoAdListener)
	{
		rewardListener = rewardVideoAdListener;
		if(adUnitId != null){

			// This GameObject's name is sent with the load so that native callbacks can reach the
			// handlers below.
			string gameObjectName = gameObject.name;
			
			if(isTestMode){
				zaprRewardedVideoAdPlugin.Call("setTestModeEnabled", isTestMode);
			}
			
			// Pre-caching is on by default, so the setting is sent only when it is switched off.
			if(!isPreCachingEnabled) {
				zaprRewardedVideoAdPlugin.Call("setPreCachingEnabled", isPreCachingEnabled);
			}
			
			if(customAdServerUrl != null) {
				zaprRewardedVideoAdPlugin.Call("setAdServerUrl", customAdServerUrl);
			}			
			
			if(permissionRequestEnabled){
				zaprRewardedVideoAdPlugin.Call("setPermissionRequestEnabled", permissionRequestEnabled);
			}			

			// The age stays -1 until a valid age is set; a valid age or a gender sends both
			// values, so -1 or null can go out for the other.
			if(userAge > 0 || userGender != null) {
				zaprRewardedVideoAdPlugin.Call("setUserInfo", userAge, userGender);
			}			
			
			// The close-button state is always sent, and it is false unless enabled.
			zaprRewardedVideoAdPlugin.Call("enableVideoAdCloseButton", isCloseButtonEnabled);
			zaprRewardedVideoAdPlugin.Call("loadVideoAd", activityContext, adUnitId, gameObjectName);
		}
		else{
			Debug.Log("AdUnit Id is invalid");
			if(rewardVideoAdListener != null){
				// A null ad unit id is reported through the listener passed to this call as well
				// as logged.
				rewardVideoAdListener.onRewardVideoError("AdUnitId is invalid");
			}
		}		
	}

	public void setAdStatusListener(IZaprAdStatusListener adStatusListener)
	{
		mAdStatusListener = adStatusListener;
	}

	public void cacheVideoAd(){
		zaprRewardedVideoAdPlugin.Call("cacheVideoAd");
	}

	public void showVideoAd(){
		zaprRewardedVideoAdPlugin.Call("showVideoAd");
	}
	
	public void destroy(){
		if(zaprRewardedVideoAdPlugin != null){
			zaprRewardedVideoAdPlugin.Call("destroyVideoAd");
		}
	}
	
	public void setLogLevel(string logLevel){
		if(logLevel != null){
			logLevel = logLevel.ToLower();
		
			// The level is lowercased first; other level names are dropped without a message.
			if(logLevel.Equals("verbose") || logLevel.Equals("debug") || logLevel.Equals("info") || logLevel.Equals("warn") || logLevel.Equals("error") || logLevel.Equals("none")){
				zaprRewardedVideoAdPlugin.Call("setLogLevel",logLevel);
			}
		}
	}

	public void setPreCachingEnabled(bool enablePreCaching)
	{
		isPreCachingEnabled = enablePreCaching;
	}

	public void setTestModeEnabled(bool enableTestMode){
		isTestMode = enableTestMode;
	}

	public void setAdServerUrl(string adServerUrl)
	{
		customAdServerUrl = adServerUrl;
	}
	
	public void enableVideoAdCloseButton(bool enable){
		isCloseButtonEnabled = enable;
	}
	
	public void enableRuntimePermissionRequest(bool enable){
		permissionRequestEnabled = enable;
	}
	
	public void setUserInfo(int age, string gender){
		// An age outside 1 to 119, or a null gender, keeps what was stored before.
		if(age > 0 && age < 120){
			userAge = age;
		}
		if(gender != null){
			userGender = gender;
		}
	}
	
	void onZaprRewardVideoAdResponseReceived(string vastXml){
		if(rewardListener != null)
			rewardListener.onRewardVideoResponseReceived(vastXml);
	}
	
	void onZaprRewardVideoAdReady(string vastXml){
		if(rewardListener != null)
			rewardListener.onRewardVideoReady(vastXml);
	}
	
	void onZaprRewardVideoAdStarted(string message){
		if(rewardListener != null)
			rewardListener.onRewardVideoStarted();
	}
	
	void onZaprRewardVideoAdClicked(string message){
		if(rewardListener != null)
			rewardListener.onRewardVideoClicked();
	}
	
	void onZaprRewardVideoAdFinished(string message){
		if(rewardListener != null)
			rewardListener.onRewardVideoFinished();
	}
	
	void onZaprRewardVideoPlayerClosed(string message){
		if(rewardListener != null)
			rewardListener.onRewardVideoPlayerClosed();
	}
	
	void onZaprRewardVideoAdError(string error){
		if(rewardListener != null)
			rewardListener.onRewardVideoError(error);
	}
	
	void onZaprRewardVideoAdGratified(string response){
		if(rewardListener != null) {
			// The response is expected as "name|amount"; an amount that is not a number throws,
			// and double.Parse uses the invariant culture.
			string [] array = response.Split('|');
			rewardListener.onRewardVideoGratified(array [0], double.Parse(array [1], System.Globalization.CultureInfo.InvariantCulture));
		}
	}

	void onZaprRewardVideoAdAlreadyLoaded(string adUnitId)
	{
		if(mAdStatusListener != null)
			mAdStatusListener.onAdAlreadyLoaded(adUnitId);
	}

	void onZaprRewardVideoAdRequestBlocked(string response)
	{
		if(mAdStatusListener != null) {
			// The response format is "code|message": a code that is not a number throws in
			// int.Parse, and a missing '|' fails on the second index.
			string [] array = response.Split('|');
			mAdStatusListener.onAdRequestBlocked(int.Parse(array [0]), array [1]);
		}
	}
}
