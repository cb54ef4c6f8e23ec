using UnityEngine;
public class LocalisationHandler : MonoBehaviour {

    public GameObject popupPanel;
    public GameObject switchLanguageBtn;
    public TweenPosition anim;
    public GameObject closeBtn;
	// Use this for initialization
	void Start () {
	}

    public void ShowPanel()
    {
		// The panel must be active before the tween plays, or the slide-in would run on a hidden
		// object.
		popupPanel.SetActive (true);
	    anim.PlayForward();
    }

    public void HidePanel()
    {
	    anim.PlayReverse();
        // The panel is switched off only once the reverse tween finishes, so the slide-out stays
        // visible.
        anim.AddOnFinished(new EventDelegate.Callback(this.disablePanel));
	}

    public void disablePanel()
    {
        popupPanel.SetActive(false);
    }
	// Update is called once per frame
	void Update () {
	
	}

}
