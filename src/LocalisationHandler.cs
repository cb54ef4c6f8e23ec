/*
 * Opens and closes a popup with one tween: ShowPanel removes any pending disable callback so an
 * earlier HidePanel cannot hide the reopened panel, and HidePanel reverses the tween and
 * deactivates the panel once it ends.
 */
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
		popupPanel.SetActive (true);
	    EventDelegate.Remove(anim.onFinished, new EventDelegate.Callback(this.disablePanel));
	    anim.PlayForward();
    }

    public void HidePanel()
    {
	    anim.PlayReverse();
        EventDelegate.Add(anim.onFinished, new EventDelegate.Callback(this.disablePanel), true);
	}

    public void disablePanel()
    {
        popupPanel.SetActive(false);
    }
	// Update is called once per frame
	void Update () {
	
	}

}
