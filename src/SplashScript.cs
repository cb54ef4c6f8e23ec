using UnityEngine;
using System.Collections;

public class SplashScript : MonoBehaviour
{
    private int PROGRESS_WIDTH = 490;

    public GameObject m_PermissionPopUp;
    public GameObject m_PermissionOkButton;
    private AsyncOperation m_AsyncOperation;
    public UISprite m_ProgressBar;
    public GameObject m_Logo;
    public GameObject m_JaltavanLogo;
    public GameObject m_Presents;

    private void Awake()
    {
        //Initialize global things
        Dispatcher.Initialize();
        // Need to be called as Awake
        SetQualitySettingForCurrentDevice();
    }

    private void Start()
    {
        m_PermissionPopUp.SetActive(false);
        UIEventListener.Get(m_PermissionOkButton).onClick += PermissionOkButtonOnTap;
        GCM.SetApplicationStarted();
        // Only the first five entries of ALL_PERMISSIONS are checked.
        bool granted1 = Etcetera.CheckIfPermissionGranted(Etcetera.Permissions.ALL_PERMISSIONS[0]);
        bool granted2 = Etcetera.CheckIfPermissionGranted(Etcetera.Permissions.ALL_PERMISSIONS[1]);
        bool granted3 = Etcetera.CheckIfPermissionGranted(Etcetera.Permissions.ALL_PERMISSIONS[2]);
        bool granted4 = Etcetera.CheckIfPermissionGranted(Etcetera.Permissions.ALL_PERMISSIONS[3]);
        bool granted5 = Etcetera.CheckIfPermissionGranted(Etcetera.Permissions.ALL_PERMISSIONS[4]);
        if (granted1 == false || granted2 == false || granted3 == false || granted4 == false || granted5 == false)
        {
            // On Android 6.0 (SDK 23) and later, a missing permission opens the popup and start-up
            // waits for it. Older devices grant permissions at install, so start-up goes straight
            // on.
            if (Etcetera.GetAndroidDeviceSDKCode() >= 23)
            {
                m_PermissionPopUp.SetActive(true);
                return;
            }
        }
        GameInit();
    }

    private void GameInit()
    {
        CancelInvoke("GameInit");

        // Move logo slightly to the center
        Util.Log(" GameInit Call");
        m_JaltavanLogo.SetActive(false);
        m_Presents.SetActive(false);

        Vector3 currPos = m_Logo.transform.localPosition;
        currPos.x = 260;
        currPos.y = -210;
        m_Logo.transform.localPosition = currPos;
        m_Logo.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);

        // Enable Immersive Mode
        Etcetera.EnableImmersiveMode();

        // Check and clear facebook cache
        CheckAndClearFBCache();

        //Call Registration
        PushNotificationManager.Register();

        June.Analytics.AnalyticsManager.Init();
        June.MessageBroker.Publish("//app/to_foreground");
        GameObject gameManager = GameObject.Find("GameManager");
        if(gameManager != null) 
        {
            Util.LogError("Splash] Destroying GameManager **************************");
            Destroy(gameManager);
        }

        // Leave player in initial scene for a few sec
        m_AsyncOperation = null;
        // 50 is the bar's minimum width. Update() keeps it between 50 and PROGRESS_WIDTH.
        m_ProgressBar.SetDimensions(50, m_ProgressBar.height);
        
        if (LocalStorage.Instance.HasKey("current_character") == false)
        {
            Util.Log(" PlayerProfile.Initialize() " + Util.CurrentUTCTimestamp);
            PlayerProfile.Initialize();
        }
        else if (LocalStorage.Instance.ValidateStorage() == false)
        {
            // A stored version of 1.3 or later, or the is_updated flag, means the data should
            // already carry a valid hash. A failed check then wipes it. Older installs are
            // re-hashed once and flagged.
            if (LocalStorage.Instance.HasKey("is_updated") || (LocalStorage.Instance.HasKey("current_app_version") && float.Parse(LocalStorage.Instance.GetString("current_app_version"), System.Globalization.CultureInfo.InvariantCulture) >= 1.3f))
            {
                Debug.LogError("*********LOCAL STORAGE HACKED****************");
                LocalStorage.Instance.DeleteAll();
                PlayerProfile.Initialize();
            }
            else
            {
                // Possibly This can be migration from older version of the app
                // In that case set is_updated key
                Debug.LogError("*********MIGRATE DATA****************");
                LocalStorage.Instance.SetInt("is_updated", 1);
                LocalStorage.Instance.SaveWithHash();
            }
        }
        // Trigger garbage collection to free up space
        System.GC.Collect();

        StartLoadingProject();
        OpponentsManager.RequestNewOpponents();
    }

    private void PermissionOkButtonOnTap(GameObject go)
    {
        m_PermissionPopUp.SetActive(false);
        Etcetera.RequestPermission(Etcetera.Permissions.ALL_PERMISSIONS);
        // This gives the permission dialog a second before start-up goes on, whatever the player
        // answers.
        Invoke("GameInit", 1f);
    }

    private void StartLoadingProject()
    {
        CancelInvoke("StartLoadingProject");

        // Only perform async loading of next scene once
        if (m_AsyncOperation != null) return;

        StartCoroutine(LoadMainMenu());
    }

    private IEnumerator LoadMainMenu()
    {
        m_AsyncOperation = Application.LoadLevelAsync("MainMenu");
        yield return m_AsyncOperation;
    }

    private void Update()
    {
        if (m_AsyncOperation != null)
        {
            // Unity reports progress up to about 0.9 while loading. At 0.5 the bar is 245 px wide.
            m_ProgressBar.SetDimensions((int)Mathf.Clamp(PROGRESS_WIDTH * m_AsyncOperation.progress, 50, PROGRESS_WIDTH), m_ProgressBar.height);
        }
    }

    /// <summary>
    /// This method sets the quality level according to the device's graphics and memory.
    /// </summary>
    private void SetQualitySettingForCurrentDevice()
    {
        // If device supports metal architecture, we treat it as a high end device
        if (SystemInfo.graphicsDeviceVersion.StartsWith("Metal") || SystemInfo.systemMemorySize >= 1024)
        {
            // highest quality setting
            QualitySettings.SetQualityLevel(QualitySettings.names.Length - 1, true);
        }
        // If the player has low memory, we set the quality to the lowest level
        // Deals with devices having uses ram lower than 512 mb
        else if (SystemInfo.systemMemorySize <= 512)
        {
            QualitySettings.SetQualityLevel(0, true);
        }
    }

    private void CheckAndClearFBCache()
    {
        try
        {
            int lastCachedTimestamp = LocalStorage.Instance.GetIntOrDefault("fb_cache_cleared_timestamp");
            int diff = Util.CurrentUTCTimestamp - lastCachedTimestamp;

            // The cache is cleared once the last clear is more than a day (86400 s) old. This
            // method never writes the timestamp, and any error skips the clear.
            if (diff > 86400)
            {
                FacebookPictureDownloader.ClearFBCache("fbcache");
            }
        }
        catch
        {
        }
    }
}
