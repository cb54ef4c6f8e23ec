/*
 * Puts an image into the UITexture m_Sprite at runtime. Start runs LoadImage, which uses a cached
 * android.png under Application.persistentDataPath when present, and otherwise downloads it with
 * WWW, shows it and writes the downloaded bytes to that path. DownloadImg and LoadImage1 are other
 * coroutines that download into a Texture2D; Start does not run them.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class RunTImeLoadImage : MonoBehaviour {

    public UITexture m_Sprite;

    /// <summary>
    /// Read only by LoadImage1; DownloadImg uses its own local address.
    /// </summary>
    public string url = "http://images.earthcam.com/ec_metros/ourcams/fridays.jpg";

    // Use this for initialization
    void Start ()
    {
        StartCoroutine(LoadImage());
	}

    IEnumerator DownloadImg()
    {
        string url = "http://images.earthcam.com/ec_metros/ourcams/fridays.jpg";

        Texture2D texture = new Texture2D(1, 1);
        WWW www = new WWW(url);

        yield return www;

        www.LoadImageIntoTexture(texture);

        print(" texture : " + texture.format);

        m_Sprite.mainTexture = texture;
    }

    public Texture2D LoadPNG(string filePath)
    {
        // Returns null when the file does not exist.
        Texture2D tex = null;
        if (File.Exists(filePath))
        {
            byte[] fileData = File.ReadAllBytes(filePath);
            tex = new Texture2D(2, 2);
            tex.LoadImage(fileData); //..this will auto-resize the texture dimensions.
        }
        return tex;
    }

    IEnumerator LoadImage()
    {
        // Yields once, so the file check runs after Start has returned.
        yield return new WaitForSeconds(0);

        if (File.Exists(Application.persistentDataPath + "/android.png"))
        {
            m_Sprite.mainTexture = LoadPNG(Application.persistentDataPath + "/android.png");
        }
        else
        {
            print("LoadImage 1 ");
            string url = "http://simpleicon.com/wp-content/uploads/android.png";
            WWW www = new WWW(url);

            yield return www;

            // On a download error the coroutine stops without changing the texture or writing the
            // cache.
            if (!string.IsNullOrEmpty(www.error))
                yield break;

            print("LoadImage 2 ");
            m_Sprite.mainTexture = www.texture;

            print("LoadImage 3 ");
            File.WriteAllBytes(Application.persistentDataPath + "/android.png", www.bytes);

            print("LoadImage 4 ");
        }
    }




    IEnumerator LoadImage1()
    {
        // Waits four seconds before downloading into the 4x4 texture created below.
        yield return new WaitForSeconds(4);

        TextureFormat format = TextureFormat.DXT1;
        Texture2D texture = new Texture2D(4, 4, format, false );

        {
            WWW www = new WWW(url);

            yield return www;

            www.LoadImageIntoTexture(texture);

            

        }

        m_Sprite.mainTexture = texture;
    }

    


}
