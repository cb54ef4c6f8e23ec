/*
 * Drives a two-state button: IsLoggedIn swaps the localized label between the login and logout
 * texts, IsEnabled switches the BoxCollider and dims the sprite, and ShowMessage puts any
 * localized key on the label.
 */
using UnityEngine;

public class FacebookLoginButton : MonoBehaviour {
	
	public UISprite m_ButtonImage;
	public UILabel m_ButtonLabel;

    private bool m_bIsLoggedIn = false;
    private bool m_bIsEnabled = false;

    // Properties
    public bool IsLoggedIn
    {
        set
        {
            m_bIsLoggedIn = value;
            m_ButtonLabel.text = ScriptLocalization.Get (m_bIsLoggedIn ? "Logout" : "Log in to Facebook");
        }
        get
        {
            return m_bIsLoggedIn;
        }
    }

    public bool IsEnabled
    {
        set
        {
            m_bIsEnabled = value;
            // With the collider off the button gets no taps; the 0.6 alpha only makes that state
            // visible.
            GetComponent<BoxCollider>().enabled = m_bIsEnabled;
            m_ButtonImage.alpha = m_bIsEnabled ? 1.0f : 0.6f;
        }
        get
        {
            return m_bIsEnabled;
        }
    }
	
	// Use this for initialization
	void Start () {}
	
	public void ShowMessage(string message)
	{
		m_ButtonLabel.text = ScriptLocalization.Get(message);
	}
}
