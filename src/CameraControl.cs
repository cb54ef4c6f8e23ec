/*
 * Runs the race camera as a Unity component that other code reaches through the static instance.
 * Awake subscribes to Messenger events and loads the music clip. Start sizes a single tk2d
 * resolution override from the screen, places the camera near the "SpawnPoint4" object and passes
 * the resulting zoom to CameraZoomManager as its default. After "PlayerSpawnComplete" supplies the
 * player, Update eases the camera toward the player's "FollowTransform" child, caps x at
 * m_FinishLineCameraStopPoint and halts for good near that point once the race ends.
 * CameraZoomManager changes the framing through ApplyOffsetToFollowTransform and SetZoomFactor,
 * and the "StopCamera" and "EnableCamera" messages disable and enable the component.
 */
using UnityEngine;
using System;
public class CameraControl : MonoBehaviour
{
    public static bool m_IsEZParallax = false;
    public EZParallax m_ParallaxController;
    public static CameraControl instance;
    public bool m_RaceStarted;
    public bool m_RaceFinished;
    public bool m_CameraMovementStopped;
    public bool m_StopParallaxAtFinishLine;
    /// <summary>
    /// Player transform assigned by PlayerSpawnComplete; Update does nothing while it is null.
    /// </summary>
    [HideInInspector] public Transform m_Target;
    [HideInInspector] public Transform m_ThisTransform;
    [HideInInspector] public Transform m_FollowTransform;
    /// <summary>
    /// World x the camera may not pass, because Update clamps against it with Mathf.Min; until
    /// something assigns it, its default of 0 caps x at 0.
    /// </summary>
    [HideInInspector] public float m_FinishLineCameraStopPoint;
    public Transform m_CameraTopRight;
    private PlayerController m_FollowController;
    private bool m_Update;
    public GameObject m_LastSpawnPoint;
    private AudioSource _AudioSourceComponent;
    private Camera m_MainCamera;
    private bool m_EffectStarted;
    private Vector3 m_FinishlineOffset;
    private Vector2 m_CameraExtents;
    private float m_DefaultZoomFactor;
    /// <summary>
    /// Local position of FollowTransform captured at spawn; offsets are added to it, and Update
    /// restores it once the race has finished.
    /// </summary>
    private Vector3 m_FollowTransformOriginalPosition;
    /// <summary>
    /// Per-second rate of the vertical ease in Update; it drifts toward 20 during fast falls and
    /// back toward 5 otherwise, and it also widens the finish stop tolerance.
    /// </summary>
    private float m_UpdateDelta = 5f;
    private Action m_MoveFinishedCallback;
    #region Music
    private static int _TRACK_INDEX = 0;
    private static string[] _TRACKS = new[]
    {
      "music_ingame",
   };
    private static string _RESOURCE_FOLDER = "RaceMusic";

    private static string _TRACK_RESOURCE_PATH
    {
        get
        {
            return string.Format("{0}/{1}", _RESOURCE_FOLDER, _TRACKS[_TRACK_INDEX]);
        }
    }
    #endregion
    private void Awake()
    {
        // Each listener added here is removed again in OnDestroy, so every subscription has a
        // matching unsubscribe.
        instance = this;
        Messenger.AddListener<GameObject>("StopCamera", StopCamera);
        Messenger.AddListener<GameObject>("PlayerSpawnComplete", PlayerSpawnComplete);
        Messenger.AddListener<GameObject>("EnableCamera", EnableCamera);
        _AudioSourceComponent = GetComponent<AudioSource>();
        LoadBGMusic();
        // Passing true deactivates DestroyOnLowEndDevice children instead of destroying them; on
        // devices that are not low end nothing changes.
        DestroyObjectsOnLowEndDevice(true);
    }

    private void DestroyObjectsOnLowEndDevice(bool disable = false)
    {
        if (Settings.IsLowEndDevice == false) // Optimise loading only for low end devices
        {
            return;
        }
        DestroyOnLowEndDevice[] destroyObjects = GetComponentsInChildren<DestroyOnLowEndDevice>();

        for (int i = 0; i < destroyObjects.Length; i++)
        {
            if (disable == false)
            {
                Destroy(destroyObjects[i].gameObject);
            }
            else
            {
                destroyObjects[i].gameObject.SetActive(false);
            }
        }
    }
    void OnDestroy()
    {
        instance = null;
        Messenger.RemoveListener<GameObject>("StopCamera", StopCamera);
        Messenger.RemoveListener<GameObject>("PlayerSpawnComplete", PlayerSpawnComplete);
        Messenger.RemoveListener<GameObject>("EnableCamera", EnableCamera);
    }
    public void Start()
    {
        m_ThisTransform = transform;
        m_RaceStarted = false;
        m_MainCamera = GetComponent<Camera>();

        // The override array must exist with one entry before SetAndroidCameraResolution writes a
        // scale into element 0.
        tk2dCamera.Instance.resolutionOverride = new tk2dCameraResolutionOverride[1];
        tk2dCamera.Instance.resolutionOverride[0] = new tk2dCameraResolutionOverride();
        tk2dCamera.Instance.resolutionOverride[0].width = Screen.width;
        tk2dCamera.Instance.resolutionOverride[0].height = Screen.height;

        Rect Extents = tk2dCamera.Instance.ScreenExtents;
        m_CameraExtents = new Vector2(Extents.right * 0.5f, Extents.top * 0.5f);

        SetAndroidCameraResolution();

        m_LastSpawnPoint = GameObject.Find("SpawnPoint4");
        // The camera starts 250 units left of the spawn point and 450 below it, keeping its own z;
        // GameObject.Find returns null when no object has that name, and this line would then
        // throw.
        tk2dCamera.Instance.transform.position = new Vector3(m_LastSpawnPoint.transform.position.x - 250, m_LastSpawnPoint.transform.position.y - 450f, tk2dCamera.Instance.transform.position.z);

        tk2dCamera.Instance.UpdateCameraMatrix();
        if (Settings.IsBackgroundMusicOn) _AudioSourceComponent.Stop();
        ScreenFade.Fade(Color.white, 1f, 0f, 1f, 0f);

        if (null != m_Target && null != m_Target.GetComponent<PlayerController>())
        {
            m_FollowController = m_Target.GetComponent<PlayerController>();
        }

        if (m_ParallaxController)
        {
            m_IsEZParallax = true;
        }
        // This must run after SetAndroidCameraResolution, which sets m_DefaultZoomFactor; zoom
        // points left at a factor of 1 take this value.
        if (null != CameraZoomManager.Instance)
        {
            CameraZoomManager.Instance.AssignDefaultZoom(m_DefaultZoomFactor);
        }
    }

    /// <summary>
    /// Height bands are tested in order and the first match wins: for a 960×640 screen, height 640
    /// misses the two lower bands, then the width ≤ 960 and height ≤ 640 test gives 0.43 before the
    /// 600–650 band is reached. Screens 1001 to 1024 wide also get a 0.8 zoom.
    /// </summary>
    public void SetIPhoneCameraResolution()
    {
        if (Screen.height >= 320 && Screen.height < 480)
            tk2dCamera.Instance.resolutionOverride[0].scale = 0.36f;
        else if (Screen.height >= 480 && Screen.height < 600)
            tk2dCamera.Instance.resolutionOverride[0].scale = 0.5f;
        else if (Screen.width <= 960 && Screen.height <= 640)  //4S
            tk2dCamera.Instance.resolutionOverride[0].scale = 0.43f;
        else if (Screen.height >= 600 && Screen.height < 650)	//5/5S
            tk2dCamera.Instance.resolutionOverride[0].scale = 0.48f;
        else if (Screen.height >= 650 && Screen.height < 1000) //6/6S
            tk2dCamera.Instance.resolutionOverride[0].scale = 0.54f;
        else if (Screen.height >= 1000 && Screen.height < 1200) //6S+/6+
            tk2dCamera.Instance.resolutionOverride[0].scale = 0.75f;
        else if (Screen.height <= 1600) //vivo Y17
            tk2dCamera.Instance.resolutionOverride[0].scale = 0.88f;
        else if (Screen.height > 1600)
            tk2dCamera.Instance.resolutionOverride[0].scale = 1f;


        if (Screen.width > 1000 && Screen.width <= 1024) tk2dCamera.Instance.ZoomFactor = 0.8f;

        m_DefaultZoomFactor = tk2dCamera.Instance.ZoomFactor;

    }

    /// <summary>
    /// Height bands are tested in order, some split further by dpi; a height of 720 lands in
    /// 650–1000 and gets 0.54. A height of 1440 at a dpi between 300 and 490 matches no branch and
    /// keeps the scale the new override started with. Widths 1001 to 1024 set zoom 0.9, and the
    /// resulting zoom is kept as the default.
    /// </summary>
    public void SetAndroidCameraResolution()
    {
        if (Screen.height >= 160 && Screen.height <= 240 && Screen.dpi <= 125f) //ZTE V881 Phone.
            tk2dCamera.Instance.resolutionOverride[0].scale = 0.18f;
        else if (Screen.height >= 320 && Screen.height <= 480 && Screen.dpi <= 166f)
            tk2dCamera.Instance.resolutionOverride[0].scale = 0.28f; //sony t3
        else if (Screen.height >= 320 && Screen.height <= 480) //Most older or cheap phones
            tk2dCamera.Instance.resolutionOverride[0].scale = 0.36f;
        else if (Screen.height > 480 && Screen.height < 600)
            tk2dCamera.Instance.resolutionOverride[0].scale = 0.43f;
        else if (Screen.height >= 600 && Screen.height < 650)
            tk2dCamera.Instance.resolutionOverride[0].scale = 0.58f;
        else if (Screen.height >= 650 && Screen.height < 1000)
            tk2dCamera.Instance.resolutionOverride[0].scale = 0.54f;
        else if (Screen.height >= 1000 && Screen.height < 1200)
            tk2dCamera.Instance.resolutionOverride[0].scale = 0.8f;
        else if (Screen.height >= 1200 && Screen.height < 1400)
            tk2dCamera.Instance.resolutionOverride[0].scale = 1.06f;
        else if (Screen.height >= 1400 && Screen.height < 1440) //Z Play
            tk2dCamera.Instance.resolutionOverride[0].scale = 1.12f;
        else if (Screen.height >= 1440 && Screen.height < 1500 && Screen.dpi > 490f) //Samsung S6 res is height: 1440
            tk2dCamera.Instance.resolutionOverride[0].scale = 1.06f;
        else if (Screen.height >= 1440 && Screen.dpi < 300f) //Samsung S6 res is height: 1440
            tk2dCamera.Instance.resolutionOverride[0].scale = 0.9f;

        Util.Log("Camera Scale : " + tk2dCamera.Instance.resolutionOverride[0].scale);
        //Android unknown phone resolution
        if (Screen.width > 1000 && Screen.width <= 1024) tk2dCamera.Instance.ZoomFactor = 0.9f;

        m_DefaultZoomFactor = tk2dCamera.Instance.ZoomFactor;

    }
    /// <summary>
    /// PlayerSpawnComplete assigns m_Target together with m_FollowTransform and m_FollowController,
    /// so the null check here also covers the two fields used below.
    /// </summary>
    void Update()
    {
        if (null != m_Target && !m_CameraMovementStopped)
        {
            Vector3 player_pos = Camera.main.WorldToViewportPoint(m_Target.position);

            // After the finish, offsets are dropped and the camera halts once it is within
            // tolerance of the stop point on x and of the follow point on y; nothing here clears
            // m_CameraMovementStopped, so the halt is permanent.
            if (m_RaceFinished && !m_CameraMovementStopped)
            {
                m_FollowTransform.localPosition = m_FollowTransformOriginalPosition;
                // For example, at 60 fps with m_UpdateDelta at 5, the tolerance is 20 + 0.0167 × 5
                // ≈ 20.08 units.
                float stopOffsetDist = 20f + Time.deltaTime * m_UpdateDelta;
                if (Mathf.Abs(m_ThisTransform.position.x - m_FinishLineCameraStopPoint) <= stopOffsetDist)
                {
                    if (Mathf.Abs(m_ThisTransform.position.y - m_FollowTransform.position.y) <= stopOffsetDist)
                    {
                        m_CameraMovementStopped = true;
                        return;
                    }
                }
            }

            if (m_RaceStarted && !m_CameraMovementStopped)
            {
                Vector3 newPos = m_FollowTransform.position;

                // Each frame x covers deltaTime × 5 of the remaining gap, about 8% at 60 fps, and
                // Mathf.Min stops it from passing the finish-line stop point.
                newPos.x = Mathf.Min(Mathf.Lerp(m_ThisTransform.position.x, newPos.x, Time.deltaTime * 5f), m_FinishLineCameraStopPoint);

                
                // A fast fall (airborne with vertical speed below -200) ramps the vertical rate
                // toward 20 so the camera keeps up; otherwise the rate relaxes back toward 5 at
                // half the ramp speed.
                if (!m_FollowController.controller.isGrounded && m_FollowController.movement.verticalSpeed < -200)
                {
                    m_UpdateDelta = Mathf.Lerp(m_UpdateDelta, 20, Time.deltaTime * 4f);
                    newPos.y = Mathf.Lerp(m_ThisTransform.position.y, newPos.y, Time.deltaTime * m_UpdateDelta);
                }
                else
                {
                    m_UpdateDelta = Mathf.Lerp(m_UpdateDelta, 5, Time.deltaTime * 2f);
                    newPos.y = Mathf.Lerp(m_ThisTransform.position.y, newPos.y, Time.deltaTime * m_UpdateDelta);
                }

                newPos.z = m_ThisTransform.position.z;
                m_ThisTransform.position = newPos;
            }
        }
    }

    private float GetDistanceFromGround()
    {
        RaycastHit groundObject;
        Physics.Raycast(m_FollowTransform.position, Vector3.down, out groundObject, 4000);

        if (null == groundObject.transform)
        {
            return 0f;
        }

        float playerDistanceFromGround = m_FollowTransform.position.y - groundObject.transform.position.y;

        return playerDistanceFromGround;
    }

    private void StopCamera(GameObject go)
    {
        // Unity's overloaded comparison is false for a destroyed object, so the change is skipped
        // then; a disabled component gets no Update calls, which freezes the follow.
        if (this != null) this.GetComponent<CameraControl>().enabled = false;

        if (m_RaceFinished && m_IsEZParallax && m_ParallaxController != null && m_StopParallaxAtFinishLine)
        {
            m_ParallaxController.m_mainCamera = null;
        }
    }

    private void EnableCamera(GameObject go)
    {
        if (this != null) this.GetComponent<CameraControl>().enabled = true;
    }

    enum _ZoomType
    {
        None,
        ZoomIn,
        ZoomOut
    }

    private void EnableParallaxBackground()
    {
        // Cancels any pending Invoke of this method, so a direct call is not followed by a repeat.
        CancelInvoke("EnableParallaxBackground");

        if (m_IsEZParallax && m_ParallaxController != null)
        {
            m_ParallaxController.AssignCamera(gameObject, false);
            // This uses m_Target, so it must run after PlayerSpawnComplete assigns it.
            m_ParallaxController.AssignPlayer(m_Target.gameObject, true);
        }
    }

    public void MoveParallaxBGToFinishLine(Vector3 pos)
    {
        m_ParallaxController.m_previousCameraPosition = pos;
        m_ParallaxController.m_StopUpdate = true;
        m_ParallaxController.MoveBGToPosition(pos);
    }

    public void PlayerSpawnComplete(GameObject player)
    {
        if (instance != null && this.gameObject != null && this.gameObject.activeInHierarchy)
        {
            m_Target = player.transform;
            // Transform.Find returns null when the player has no child named FollowTransform, and
            // the .transform access would then throw.
            m_FollowTransform = m_Target.Find("FollowTransform").transform;

            EnableParallaxBackground();

            m_FollowController = player.GetComponent<PlayerController>();
            // Captured before any offset tween, so it is the base for ApplyOffsetToFollowTransform
            // and for the reset at the finish.
            m_FollowTransformOriginalPosition = m_FollowTransform.localPosition;
        }
    }

    public void PlaySoundEffect(AudioClip clip)
    {
        if (null == _AudioSourceComponent) _AudioSourceComponent = GetComponent<AudioSource>();
        if (Settings.IsSoundFxOn) _AudioSourceComponent.PlayOneShot(clip);
    }

    public void StartBgMusic()
    {
        if (Settings.IsBackgroundMusicOn) _AudioSourceComponent.Play();
    }

    private void LoadBGMusic()
    {
        // The index is static, so it carries over between instances; with one track, (0 + 1) % 1
        // keeps it at 0.
        _TRACK_INDEX = (_TRACK_INDEX + 1) % _TRACKS.Length;
        _AudioSourceComponent.clip = Resources.Load(_TRACK_RESOURCE_PATH, typeof(AudioClip)) as AudioClip;
        _AudioSourceComponent.volume = 0.5f;
    }

    private void FadeIn(float deltaTime)
    {
        if (_AudioSourceComponent.volume < 0.2f)
        {
            _AudioSourceComponent.volume += 0.1f * deltaTime;
        }
    }
    /// <summary>
    /// Fades once a second starting now; from the 0.5 set at load, about thirteen 0.04 steps reach
    /// zero. Each call adds another repeating invoke, and the final CancelInvoke stops all of them.
    /// </summary>
    public void FadeOutMusic()
    {
        InvokeRepeating("FadeOut", 0f, 1f);
    }

    /// <summary>
    /// The same fade after a delay, but at ten steps a second, so it takes about 1.3 seconds from
    /// 0.5.
    /// </summary>
    public void FadeOutMusic(float startInSeconds)
    {
        InvokeRepeating("FadeOut", startInSeconds, 0.1f);
    }

    private void FadeOut()
    {
        if (_AudioSourceComponent.volume > 0f)
        {
            _AudioSourceComponent.volume -= 0.04f;
        }
        else
        {
            CancelInvoke("FadeOut");
        }
    }

    public bool IsPointInViewPort(Vector3 point)
    {
        if (null == m_MainCamera) return false;
        Vector3 screenPos = m_MainCamera.WorldToViewportPoint(point);

        // Only x is tested, so y is ignored and a point counts as visible from the left edge out
        // to two viewport widths.
        if (screenPos.x < 0 || screenPos.x > 2f) return false;
        return true;
    }

    public void ApplyOffsetToFollowTransform(Vector3 offset, float duration, Action moveFinished = null)
    {
        // A duration of zero or less becomes 1 second.
        duration = duration > 0f ? duration : 1f;
        m_MoveFinishedCallback = moveFinished;
        // The offset is added to the spawn-time local position, not the current one, so successive
        // offsets replace each other rather than add up; offset (0, 50) from an original of (10,
        // 0) targets (10, 50).
        Vector3 newPos = m_FollowTransformOriginalPosition + offset;

        // Stopping the running tween first means its completion never arrives, so its callback,
        // already overwritten above, is dropped.
        iTween.Stop(m_FollowTransform.gameObject);
        iTween.MoveTo(m_FollowTransform.gameObject, iTween.Hash(
           "x", newPos.x,
           "y", newPos.y,
           "easetype", "easeInQuad",
           "islocal", true,
           "time", duration,
           "oncomplete", "OffsetFollowTweenComplete",
           "oncompletetarget", gameObject
           ));
    }

    public void SetZoomFactor(float zoom)
    {
        tk2dCamera.Instance.ZoomFactor = zoom;
    }

    public void CameraMoveTo(float zoomFactor = 1f)
    {
        CameraZoomManager.Instance.ZoomTo(zoomFactor);
    }

    private void AfterMove()
    {
        CameraZoomManager.Instance.MoveComplete -= this.AfterMove;
        // Unsubscribes itself first so it runs once per subscription, then zooms to 1.3.
        CameraZoomManager.Instance.ZoomTo(1.3f);
    }

    private void OffsetFollowTweenComplete()
    {
        // Cleared before the call so one tween completion fires the callback once.
        Action moveFinished = m_MoveFinishedCallback;
        m_MoveFinishedCallback = null;
        if (moveFinished != null)
        {
            moveFinished();
        }
    }

    public PlayerController GetFollowingController()
    {
        // Null until a player spawns; CameraZoomManager polls this until it gets one.
        return m_FollowController;
    }
}
