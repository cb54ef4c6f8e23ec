/*
 * Shows an avatar picture in a UITexture and plays a random "searching" animation while no picture
 * is shown. DisplayImage shows the placeholder first, then asks FacebookPictureDownloader for a
 * local or remote picture. OnImageLoaded later swaps in the result and sets the state to Loaded.
 * StartSearch loads a face sheet split into a 4x4 grid of quarter-size cells, and Update jumps to
 * a random cell on each tick while searching. Reset and OnDestroy drop the callback registered
 * under the current URL.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PicSetter : MonoBehaviour {

    public UITexture m_FacebookTexture;

    public Texture2D m_nopic;

    public List<string> m_UiFaces;
    
    private float m_yOff = 0;

    public float m_fps = 10.0f;

    private string m_AvatarURL;

    /// <summary>
    /// Both tweens are read from this GameObject in Awake; Reset, DisplayImage and StartSearch use
    /// them without null checks.
    /// </summary>
    private TweenScale m_ScaleAnimation;
    private TweenPosition m_MoveAnimation;

    private Texture2D m_randompics ;

    int m_index = -1;

    enum STATE
    {
        Searching,
        Loaded,
    }

    STATE m_state;
	void Awake () 
    {
        m_state = STATE.Loaded;

        m_ScaleAnimation = GetComponent<TweenScale>();
        m_MoveAnimation = GetComponent<TweenPosition>();

        ChooseSearchAnimationImage();
	}

    void ChooseSearchAnimationImage()
    {
        // The face sheet is picked once per component, so each StartSearch reuses the same
        // texture.
        int imgIndex = UnityEngine.Random.Range(0, m_UiFaces.Count - 1);
        m_randompics = Resources.Load(string.Format("UIFaces/{0}", m_UiFaces[imgIndex])) as Texture2D;
    }

    void Start () 
    {
	}

    void OnDestroy()
    {
        FacebookPictureDownloader.RemoveCallbackForKey(this.m_AvatarURL);
    }

    void OnDisable()
    {
    }

    public void Reset()
    {
        m_ScaleAnimation.enabled = false;
        m_MoveAnimation.enabled = false;
        
        m_ScaleAnimation.ResetToBeginning();
        m_MoveAnimation.ResetToBeginning();

        // Setting the transform to the tweens' start values makes the item look rewound at once,
        // not only when the tweens next play.
        transform.localScale = m_ScaleAnimation.from;
        transform.localPosition = m_MoveAnimation.from;

        if (!String.IsNullOrEmpty(m_AvatarURL))
        {
            FacebookPictureDownloader.RemoveCallbackForKey(this.m_AvatarURL);    
        } 
    }
    public void DisplayImage(string avatarURL)
    {
        m_AvatarURL = avatarURL;       
        // The placeholder stays visible until OnImageLoaded runs. The full uvRect undoes the
        // quarter-cell crop left by a search.
        m_FacebookTexture.mainTexture = m_nopic;
        m_FacebookTexture.uvRect = new Rect(0, 0, 1, 1);
        m_state = STATE.Loaded;

        if (!String.IsNullOrEmpty(avatarURL))
        {
            // A value without "http" is passed to GetLocalPicture as a key, not downloaded.
            if (!avatarURL.Contains("http"))
            {
                FacebookPictureDownloader.GetLocalPicture(avatarURL, this.OnImageLoaded);
            }
            else
            {
                FacebookPictureDownloader.DownloadPictureFromURL(avatarURL, this.OnImageLoaded);
            }   
        }

        m_ScaleAnimation.PlayForward();
        m_MoveAnimation.PlayForward();
    }

    public void ScaleDown(int newValue)
    {
        m_FacebookTexture.SetDimensions(newValue, newValue);
    }

    public void ScaleDownFrame(int newValue)
    {
        // Assumes the first child holds the frame's UITexture.
        GameObject frame = transform.GetChild(0).gameObject;
        frame.GetComponent<UITexture>().SetDimensions(newValue, newValue);
    }

    public void MoveX(float newValue)
    {
        // The two-argument Vector3 sets z to 0.
        transform.localPosition = new Vector3(newValue, transform.localPosition.y);
    }

    public void MoveY(float newValue)
    {
        transform.localPosition = new Vector3(transform.localPosition.x, newValue);
    }

    public void StartSearch()
    {
        //also reset scale and position
        transform.localScale = m_ScaleAnimation.from;
        transform.localPosition = m_MoveAnimation.from;

        m_FacebookTexture.mainTexture = m_randompics ;

        float[] yVarArray = { 0, 0.25f, 0.5f, 0.75f };
        m_yOff = yVarArray[UnityEngine.Random.Range(0, 3)];
        // Starts on a quarter-size cell in the second column, at one of the listed row offsets.
        m_FacebookTexture.uvRect = new Rect(0.25f, m_yOff, 0.25f, 0.25f);
        m_state = STATE.Searching;
    }

    void Update()
    {
        switch (m_state)
        {
            case STATE.Searching:
                {
                    m_fps = 10.0f;
                    // With the rate at 10, the integer part of t changes every 0.1 s. The % 16
                    // wraps the counter, so a new cell is only chosen when the tick changes.
                    float t = Time.time * m_fps;
                    int n = ((int)t) % 16;
                    if (n != m_index)
                    {
                        m_index = n;
                        n = UnityEngine.Random.Range(0, 15);

                        // Maps a cell number to grid offsets. For example, n = 6 gives x = 2 ×
                        // 0.25 = 0.5 and y = 1 × 0.25 = 0.25.
                        float xOff = (n % 4) * 0.25f;
                        float yOff = (n / 4) * 0.25f;
                        m_FacebookTexture.uvRect = new Rect(xOff, yOff, 0.25f, 0.25f);
                    }
                }
                break;
            case STATE.Loaded:
                {
                }
                break;
        }
    }

    private void OnImageLoaded(Texture2D texture)
    {
        // A null texture falls back to the placeholder. Both branches end in Loaded, which stops
        // the cell cycling in Update.
        if (null == texture)
        {
            m_FacebookTexture.mainTexture = m_nopic;
            
            m_FacebookTexture.uvRect = new Rect(0, 0, 1, 1);
            m_state = STATE.Loaded;
        }
        else
        {
            m_FacebookTexture.mainTexture = texture;
            m_FacebookTexture.uvRect = new Rect(0, 0, 1, 1);
            m_state = STATE.Loaded;
        }
    }
}
