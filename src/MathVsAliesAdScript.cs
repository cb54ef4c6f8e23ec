/*
 * Plays a timed promotional animation for another game, then lets the player open its store
 * listing or close the panel. Start launches the coroutine and wires up both buttons. The
 * coroutine first points the device back button at this script and hides every piece, then reveals
 * them step by step, ending with the close button. Closing, by tap or back button, returns the
 * back-button callback to the main menu target, shows the bubble ad button again and deactivates
 * this panel.
 */
using UnityEngine;
using System.Collections;

public class MathVsAliesAdScript : MonoBehaviour {

	public GameObject m_BubbleAdButton;
	public GameObject m_CloseButton;
	public GameObject m_Bheem;
	public GameObject m_Ufo;
	public GameObject m_UfoRays;
	public UISprite m_sprt_Friends;
	public GameObject m_MathVsAlieButton;
	public GameObject m_SpeechBubble;
	public GameObject spr_InstallButton;
	
	
	public MainMenu m_Target;
	// Use this for initialization
	void Start () {
		StartCoroutine(PlayNatineAdAnimation());
		UIEventListener.Get(m_MathVsAlieButton).onClick += MathVsAlieButtonOnTap;
		UIEventListener.Get(m_CloseButton).onClick += CloseButtonOnTap;
	}
	
	private void BackButtonPressed () {
		// The back button does nothing until the animation has enabled the close button, so the ad
		// can't be dismissed part-way through the sequence.
		if (!m_CloseButton.activeInHierarchy) {
			return;
		}
		
		GameObject go = null;
		// The close handler never reads its argument, so null is passed.
		CloseButtonOnTap(go);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public IEnumerator PlayNatineAdAnimation() {
		// This replaces the menu's back-button handler until CloseButtonOnTap puts it back.
		GameManager.SetBackButtonPressedCallback(BackButtonPressed);
		m_Bheem.SetActive(false);
		m_SpeechBubble.SetActive(false);
		m_MathVsAlieButton.SetActive(false);
		m_CloseButton.SetActive(false);
		
		m_sprt_Friends.spriteName = "Humans_Characters";
		m_sprt_Friends.MakePixelPerfect();
		
		// Zero-duration tweens set alpha to 0 at once, hiding these sprites so that later tweens
		// can fade them in.
		TweenAlpha.Begin(m_sprt_Friends.gameObject, 0.0f, 0.0f).method = UITweener.Method.Linear;
		TweenAlpha.Begin(spr_InstallButton, 0.0f, 0.0f).method = UITweener.Method.Linear;
		TweenAlpha.Begin(m_UfoRays, 0.0f, 0.0f).method = UITweener.Method.Linear;
		
		// The UFO starts to the upper left at zero scale, then grows to full size over 0.7 s while
		// it moves toward the centre.
		m_Ufo.transform.localPosition = new Vector3(-320.0f, 150.0f, 0.0f);
		m_Ufo.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		yield return new WaitForSeconds(0.1f);
		TweenAlpha.Begin(m_sprt_Friends.gameObject, 0.2f, 1.0f).method = UITweener.Method.Linear;
		
		yield return new WaitForSeconds(0.5f);
		
		TweenPosition.Begin(m_Ufo, 0.7f, new Vector3(0.0f, 20.0f, 0.0f)).method = UITweener.Method.Linear;
		TweenScale.Begin(m_Ufo, 0.7f, new Vector3(1.0f, 1.0f, 1.0f)).method = UITweener.Method.Linear;
		
		yield return new WaitForSeconds(1.0f);
		
		TweenAlpha.Begin(m_UfoRays, 0.5f, 1.0f).method = UITweener.Method.Linear;
		
		yield return new WaitForSeconds(0.5f);
		
		// The friends sprite switches to the alien art once the rays are fully shown, and the rays
		// then dim to 0.6 alpha over 1 s.
		m_sprt_Friends.spriteName = "Aliens_Characters";
		m_sprt_Friends.MakePixelPerfect();
		
		TweenAlpha.Begin(m_UfoRays, 1.0f, 0.6f).method = UITweener.Method.Linear;
		
		yield return new WaitForSeconds(1.5f);
		
		m_Bheem.SetActive(true);
		// Bheem and the game button are placed far to the right and tweened to the origin, so they
		// slide in from that side.
		m_Bheem.transform.localPosition = new Vector3(1200.0f, 0.0f, 0.0f);
		TweenPosition.Begin(m_Bheem, 0.5f, new Vector3(0.0f, 0.0f, 0.0f)).method = UITweener.Method.EaseOut;
		
		yield return new WaitForSeconds(1.5f);
		
		m_SpeechBubble.SetActive(true);
		
		yield return new WaitForSeconds(1.5f);
		
		m_MathVsAlieButton.SetActive(true);
		m_MathVsAlieButton.transform.localPosition = new Vector3(1500.0f, 0.0f, 0.0f);
		TweenPosition.Begin(m_MathVsAlieButton, 0.5f, new Vector3(0.0f, 0.0f, 0.0f)).method = UITweener.Method.EaseIn;
		
		yield return new WaitForSeconds(1.0f);
		
		TweenAlpha.Begin(spr_InstallButton, 0.5f, 1.0f).method = UITweener.Method.Linear;
		yield return new WaitForSeconds(1.0f);
		// The close button is enabled last, and BackButtonPressed checks for it before it allows a
		// close.
		m_CloseButton.SetActive(true);
	}
	
	private void MathVsAlieButtonOnTap(GameObject go) {
		// A tap event is published before the store listing opens.
		June.MessageBroker.Publish("//more_game/cb_math_native_tap");
		string sLink = "https://play.google.com/store/apps/details?id=com.example.cbmath&referrer=utm_source%3Dcbrace%26utm_medium%3Dbubble";
		Application.OpenURL(sLink);
	}
	
	private void CloseButtonOnTap(GameObject go) {
		GameManager.SetBackButtonPressedCallback(m_Target.BackButtonPressed);
		m_BubbleAdButton.SetActive(true);
		gameObject.SetActive(false);
	}
}
