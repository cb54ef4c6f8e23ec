/*
 * Drives zoom and framing from zoom points laid along the track. Start gathers the top-level
 * points under m_ZoomPointsParent and sorts them by x. While the race runs, each Update lets
 * ActivateZoomPoint find the interval the player is in and start a transition, which sets a target
 * zoom and asks CameraControl to tween its follow offset. m_Zooming and m_OffsetTransition block
 * further activations until ZoomLogic_1 reaches the target zoom and the offset tween calls
 * MovementDone. MoveTo, ZoomTo and MoveAndZoomTo run scripted moves and zooms through the same
 * MyUpdate, raising MoveComplete and ZoomComplete when they finish.
 */
using UnityEngine;
using System.Collections.Generic;
[ExecuteInEditMode]
public class CameraZoomManager : MonoBehaviour
{
    public static CameraZoomManager Instance;
    float m_CurrentZoomFactor;
    public Transform m_ZoomPointsParent;
    float m_LastZoomFactor;
    CameraControl m_Control;
    bool m_Zooming = false;
    bool m_Moving = false;
    bool m_OffsetTransition = false;
    Vector3 m_MoveToPosition;
    float m_fMoveSpeed;
    float m_ZoomSmoothingFactor;
    public List<ZoomPoint> m_ZoomPointList;
    float m_DefaultCameraZoom = 1f;
    public PlayerController m_Player;

    public System.Action MoveComplete;
    public System.Action ZoomComplete;
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        m_LastZoomFactor = m_DefaultCameraZoom;
        m_CurrentZoomFactor = m_DefaultCameraZoom;
        foreach (Transform child in m_ZoomPointsParent)
        {
            ZoomPoint ZPoint = child.GetComponent<ZoomPoint>();

            if (ZPoint.m_Type == ZoomPoint.ZoomPointType.Cluster)
            {
                foreach (ZoomPoint z in ZPoint.m_ZoomPointCluster)
                {
                    // Parenting cluster members under their cluster point means any that were
                    // direct children of m_ZoomPointsParent no longer are, so the second pass
                    // lists only top-level points.
                    z.transform.SetParent(ZPoint.transform);
                }
            }


        }
        m_ZoomPointList.Clear();
        foreach (Transform child in m_ZoomPointsParent)
        {
            ZoomPoint ZPoint = child.GetComponent<ZoomPoint>();
            m_ZoomPointList.Add(ZPoint);

        }
        // The comparer truncates the x difference to int, so points less than 1 unit apart compare
        // equal; 10.4 against 10.9 gives -0.5, which becomes 0.
        m_ZoomPointList.Sort(delegate (ZoomPoint z1, ZoomPoint z2) { return (int)(z1.transform.position.x - z2.transform.position.x); });

        // Needs CameraControl.instance to exist; the player may still be null here, and Update
        // keeps asking for it.
        m_Player = CameraControl.instance.GetFollowingController();
        m_Control = CameraControl.instance;
    }
    public void AssignDefaultZoom(float defaultZoom)
    {
        m_DefaultCameraZoom = defaultZoom;
        foreach (Transform child in m_ZoomPointsParent)
        {
            ZoomPoint ZPoint = child.GetComponent<ZoomPoint>();

            if (ZPoint.m_Type == ZoomPoint.ZoomPointType.Cluster)
            {
                foreach (ZoomPoint z in ZPoint.m_ZoomPointCluster)
                {
                    // A factor of exactly 1 means use the default: with a default of 0.9 such
                    // points become 0.9, and a later call cannot change them again because they
                    // are no longer 1.
                    z.m_ZoomFactor = z.m_ZoomFactor == 1f ? m_DefaultCameraZoom : z.m_ZoomFactor;
                }
            }
            ZPoint.m_ZoomFactor = ZPoint.m_ZoomFactor == 1f ? m_DefaultCameraZoom : ZPoint.m_ZoomFactor;
        }
    }
    public void DeactivateZoomPoints()
    {
        // Clearing m_Active lets every point fire again when the player next enters its interval.
        foreach (ZoomPoint Z in m_ZoomPointList)
        {
            Z.m_Active = false;
            if (Z.m_Type == ZoomPoint.ZoomPointType.Cluster)
            {
                foreach (ZoomPoint z in Z.m_ZoomPointCluster)
                {
                    z.m_Active = false;
                }
            }
        }
    }
    void Update()
    {
        // Zoom points are checked only until the race finishes; scripted moves and zooms in
        // MyUpdate carry on after that.
        if (m_Player != null && !CameraControl.instance.m_RaceFinished)
        {
            ActivateZoomPoint();
        }
        else if (null == m_Player)
        {
            m_Player = CameraControl.instance.GetFollowingController();
        }
        MyUpdate();
    }
    public void ActivateZoomPoint()
    {
        if (m_Zooming) return;

        int zpCount = m_ZoomPointList.Count;

        // Each point is paired with the next, so the last point only bounds the final interval and
        // never fires, and fewer than two points do nothing. With points at x 0, 100 and 200 and
        // the player at 150, the point at 100 activates and the point at 0 has its flag cleared.
        for (int i = zpCount - 1, j = 0; j < i; j++)
        {
            ZoomPoint previousZoomPoint = null;

            ZoomPoint zoomPoint = m_ZoomPointList[j];
            ZoomPoint nextZoomPoint = m_ZoomPointList[j + 1];
            if (j > 0)
            {
                previousZoomPoint = m_ZoomPointList[j - 1];
            }
            Vector3 zoomPointPosition = zoomPoint.transform.position;
            Vector3 nextZoomPointPosition = nextZoomPoint.transform.position;


            if (m_Player.transform.position.x > zoomPointPosition.x)
            {
                // m_Active stops a point from re-firing while the player stays in its interval,
                // and m_Zooming, set by the transition, stops any other point from firing in the
                // same frame.
                if (m_Player.transform.position.x < nextZoomPointPosition.x && !zoomPoint.m_Active && !m_Zooming && !m_Moving && !m_OffsetTransition)
                {
                    if (zoomPoint.m_Type == ZoomPoint.ZoomPointType.Cluster)
                    {
                        ZoomPoint ActualZoomPoint = FindClosestZoomPointInCluster(zoomPoint);
                        InitiateTransition(ActualZoomPoint);
                        zoomPoint.m_Active = true;
                    } else
                    {
                        InitiateTransition(zoomPoint);
                        zoomPoint.m_Active = true;
                    }
                    if (previousZoomPoint != null)
                    {
                        previousZoomPoint.m_Active = false;
                    }
                }
            }
        }
    }
    void InitiateTransition(ZoomPoint targetZoomPoint)
    {
        // A zoom factor of 0 falls back to the default, and a smoothing of zero or less falls back
        // to 0.3 per second.
        m_CurrentZoomFactor = targetZoomPoint.m_ZoomFactor == 0f ? m_DefaultCameraZoom : targetZoomPoint.m_ZoomFactor;
        m_ZoomSmoothingFactor = targetZoomPoint.m_ZoomSmoothing > 0f ? targetZoomPoint.m_ZoomSmoothing : 0.3f;

        CameraControl.instance.ApplyOffsetToFollowTransform(targetZoomPoint.m_CameraOffset, targetZoomPoint.m_OffsetTransitionTime, MovementDone);

        m_Zooming = true;
        m_OffsetTransition = true;
    }

    ZoomPoint FindClosestZoomPointInCluster(ZoomPoint zoomPoint)
    {
        // Sorts the cluster list in place by distance to the player, with the same int truncation;
        // the cluster needs at least one member.
        zoomPoint.m_ZoomPointCluster.Sort(delegate (ZoomPoint z1, ZoomPoint z2) { return (int)(Vector3.Distance(z1.transform.position, m_Player.transform.position) - Vector3.Distance(z2.transform.position, m_Player.transform.position)); });
        return zoomPoint.m_ZoomPointCluster[0];
    }

    public void ZoomingDone()
    {
        m_Zooming = false;
        m_LastZoomFactor = m_CurrentZoomFactor;
    }

    /// <summary>
    /// Passed to ApplyOffsetToFollowTransform as the completion callback; the next activation can
    /// start once the zoom has also finished.
    /// </summary>
    void MovementDone()
    {
        m_OffsetTransition = false;
    }
    public void MyUpdate()
    {
        if (m_Zooming)
        {
            ZoomLogic_1();
        }
        if (m_Moving)
        {
            MoveLogic_1();
        }
    }

    void ZoomLogic_1()
    {
        // MoveTowards changes the zoom linearly at m_ZoomSmoothingFactor per second, so going from
        // 1.0 to 0.7 at 0.3 takes one second; it lands exactly on the target, so the Approximately
        // test ends the zoom.
        float SmoothFactor = Mathf.MoveTowards(tk2dCamera.Instance.ZoomFactor, m_CurrentZoomFactor, m_ZoomSmoothingFactor * Time.smoothDeltaTime);
        CameraControl.instance.SetZoomFactor(SmoothFactor);
        if (Mathf.Approximately(m_CurrentZoomFactor, tk2dCamera.Instance.ZoomFactor))
        {
            m_Zooming = false;
            if (ZoomComplete != null)
            {
                ZoomComplete();
            }
        }
    }

    void MoveLogic_1()
    {
        // Moves toward the position last set by MoveTo or MoveAndZoomTo.
        m_Control.transform.position = Vector3.MoveTowards(m_Control.transform.position, m_MoveToPosition, m_fMoveSpeed * Time.smoothDeltaTime);
        // Within 0.001 units the move counts as finished, and MoveComplete fires once.
        if (Vector3.Distance(m_Control.transform.position, m_MoveToPosition) < 0.001f)
        {
            m_Moving = false;
            if (MoveComplete != null)
            {
                MoveComplete();
            }
        }
    }

    public void ZoomTo(float zoomFactor )
    {
        // Reuses the smoothing factor last set by InitiateTransition or MoveAndZoomTo.
        m_CurrentZoomFactor = zoomFactor;
        m_Zooming = true;
    }

    public void MoveTo(Vector3 position , float moveSpeed = 100f )
    {
        m_MoveToPosition = position;
        m_fMoveSpeed = moveSpeed;
        // Speed is in world units per second, so the default of 100 covers 100 units in one
        // second.
        m_Moving = true;
    }

    /// <summary>
    /// Sets both targets, so movement and zoom run in parallel in MyUpdate and each raises its own
    /// event when done.
    /// </summary>
    public void MoveAndZoomTo (Vector3 position, float zoomFactor = 1f , float smoothingFactor = 0.3f ,float movespeed = 100f)
    {
        print ("CameraZoomManager : MoveAndZoomTo  " + position + " ZoomFactor " + zoomFactor);
        m_ZoomSmoothingFactor = smoothingFactor;
        m_CurrentZoomFactor = zoomFactor;
        m_MoveToPosition = position;
        m_fMoveSpeed = movespeed;

        m_Zooming = true;
        m_Moving = true;
    }
}
