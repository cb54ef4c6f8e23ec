/*
 * Takes a screenshot one second after start: it plays a white fade, renders the camera into a
 * render texture during LateUpdate and saves it as a PNG in persistent storage. It then loads the
 * file back into this object's UITexture and shows the first two child objects.
 */
using System.IO;
using System.Collections;
using UnityEngine;

public class CaptureScreen : MonoBehaviour {
    public Camera m_camera;
    public RenderTexture m_RT;
    bool m_takeScreenshot;
    string filename = "njdashwin.png"; 

    void Start () {
        Invoke("TakeScreenshot", 1f);
    }

    public void TakeScreenshot()
    {
        ScreenFade.Fade(Color.white, 1, 0, 0.5f, 0, true);
        m_takeScreenshot = true;
    }

    public void ShareScreenshot()
    {
    }

	void LateUpdate()
    {
        if (m_takeScreenshot)
        {
            // Creates a 24-bit RGB texture with no mipmaps, sized to match the render texture.
            Texture2D tex = new Texture2D(m_RT.width, m_RT.height, TextureFormat.RGB24, false);

            m_camera.Render();

            // ReadPixels copies from the active RenderTexture, so m_RT is made active just for the
            // read and then cleared.
            RenderTexture.active = m_RT;
            tex.ReadPixels(new Rect(0, 0, m_RT.width, m_RT.height), 0, 0);
            RenderTexture.active = null;

            byte[] bytes = tex.EncodeToPNG();
            File.WriteAllBytes(Application.persistentDataPath + "/" + filename, bytes);

            Destroy(tex);

            m_takeScreenshot = false;

            ShowScreenshot();
        }
    }

    void ShowScreenshot()
    {
        // Checks the file again every second until it exists, then loads it.
        if (!File.Exists(Application.persistentDataPath + "/" + filename))
        {
            Invoke("ShowScreenshot", 1f);

            return;
        }

        StartCoroutine(LoadScreenshot());
    }

    IEnumerator LoadScreenshot()
    {
        WWW www = new WWW("file://" + Application.persistentDataPath + "/" + filename);
        yield return www;
        // A load error is only logged; the texture is still assigned, and both children are still
        // shown.
        if (www.error != null )
            Debug.LogError("WWW Error: " + www.error);

        GetComponent<UITexture>().mainTexture = www.texture;
        transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(1).gameObject.SetActive(true);
    }
}
