/*
 * Popup offering coins for watching a rewarded video. Start hooks both buttons and narrows the
 * layout if the message and button overflow the background. Watching hides the popup, then shows
 * an ad if one is ready; a completed view grants the reward, saves, refreshes coins on the
 * game-over popup, publishes analytics and syncs, otherwise an alert says the whole video is
 * needed.
 */
using System.Collections.Generic;
using June;
using June.Api;
using June.Ads;
using June.Analytics;
using UnityEngine;

public class VideoForCoinsScript : MonoBehaviour {
	public UITexture m_BackgroundTexture;
	public UILabel m_Message;
	public GameObject m_WatchVideoButton;
	public GameObject m_TapToContinue;

	public GameOverPopupScript m_Target;

	// Use this for initialization
	void Start () {
		UIEventListener.Get(m_WatchVideoButton).onClick += new UIEventListener.VoidDelegate(WatchVideoButtonOnTap);
		UIEventListener.Get(m_TapToContinue).onClick += new UIEventListener.VoidDelegate(TapToContinueOnTap);
		AdjustScale();
	}

	void TapToContinueOnTap(GameObject go) {
		gameObject.SetActive(false);
	}

	void WatchVideoButtonOnTap(GameObject go) {
		Util.Log("[VideoForCoins] WatchVideoButtonOnTap Show Ad");
		// The popup is hidden before the ready check, so it closes whether or not an ad can play.
		gameObject.SetActive(false);
        if (AdManager.Video.IsReady)
        {
            string provider = AdManager.Video.FirstReadyProvider;
			// curr_runs counts the run in progress, e.g. RacesTotal 4 gives "5".
			Dictionary<string, object> parameters = new Dictionary<string, object>() { { "VIA", "STORE" }, { "PROV", provider } , { "curr_runs",(PlayerProfile.RacesTotal + 1).ToString()}, { "curr_missions",PlayerProfile.RacesPlayedForCurrentMission.ToString()}};
			MessageBroker.Publish(AnalyticsManager.EventSubscribeMessages.Video_Started, parameters);
            
			// The callback's status picks the branch: true grants the reward, false only shows the
			// alert.
			AdManager.Video.ShowAd((bool status) => {
				Util.Log("[MainMenu] VideoAdManager.Show Callback hasCompleted:" + status);
                if (status)
                {
                    PlayerProfile.RewardVideoWatched();
                    PlayerProfile.Save();
					
					// m_Target is dereferenced here, so it must be assigned in the inspector
					// before an ad completes.
					m_Target.UpdateCoins ();
					
					parameters.Clear();
					parameters = new Dictionary<string, object>() { { "type", "GetCoins" }, { "provider", provider } };
					MessageBroker.Publish("//video/end_screen_videoad_completed", parameters);
					BraleLiaApi.SyncData(null);
					
					parameters.Clear();
					parameters = new Dictionary<string, object>() { { "VIA", "STORE" }, { "PROV", provider } , { "curr_runs",(PlayerProfile.RacesTotal + 1).ToString()}, { "curr_missions",PlayerProfile.RacesPlayedForCurrentMission.ToString()}};
					MessageBroker.Publish(AnalyticsManager.EventSubscribeMessages.Video_Watched, parameters);
					
					// The amount in this text is a fixed literal, not read from the profile.
					Etcetera.ShowAlert(ScriptLocalization.Get("Coins"),
					                   "You got " + 20 + " coins!",
					                   "Awesome");
                }
                else
                {
                    Etcetera.ShowAlert(ScriptLocalization.Get("Coins"),
                    	ScriptLocalization.Get("You need to watch the entire video to get your reward."),
                        "OK");
                }
            });
        }
        else
        {
			// No ad is ready: the player sees nothing and the ad manager is asked to refresh.
			AdManager.Video.Refresh();
        }
	}

	void AdjustScale() {
		int totalWidth = m_BackgroundTexture.width;
		int contentWidth = GetTotalContentWidth();
		Util.Log("totalWidth: " + totalWidth + " contentWidth: " + contentWidth);
		// Example: background 900, content 1000; moving the message 50 left lowers content to 950,
		// still too wide, so the message shrinks by 50 + 40 = 90.
		if (contentWidth >= totalWidth) {
			//first adjust the space a bit
			Vector3 newPosition = m_Message.transform.localPosition;
			newPosition.x -= 50;
			m_Message.transform.localPosition = newPosition;
			newPosition = m_WatchVideoButton.transform.localPosition;
			// The button's position is not part of GetTotalContentWidth, so this shift only widens
			// the gap and does not lower the measured width.
			newPosition.x += 40;
			m_WatchVideoButton.transform.localPosition = newPosition;
			//recalculate total width
			contentWidth = GetTotalContentWidth();
			//now use difference to adjust message width as its left aligned
			if (contentWidth >= totalWidth) {
				m_Message.width -= ((contentWidth - totalWidth) + 40);
			}
		}
	}

	int GetTotalContentWidth() {
		// Measured width = button bounds width + message width + message x + 50.
		int contentWidth = (int)(NGUIMath.CalculateRelativeWidgetBounds(m_WatchVideoButton.transform).size.x) + m_Message.width;
		contentWidth += ((int)m_Message.transform.localPosition.x + 50);
		return contentWidth;
	}
}
