/*
 * Spins its transform around the local direction axis at m_fMoveSpeed per second, but only while a
 * renderer reports it visible. Awake caches the transform, and Start turns a zero axis into
 * forward.
 */
using UnityEngine;

public class RotateScript : MonoBehaviour {
    public float m_fMoveSpeed;
    private Transform m_CachedTransform;
	// Use this for initialization
	void Start () {
        if (direction == Vector3.zero)
        {
            this.direction = Vector3.forward;
        }
	}

    public Vector3 direction;
    /// <summary>
    /// Stays false until OnBecameVisible fires, so nothing rotates before then.
    /// </summary>
    bool m_IsVisible;
    // Update is called once per frame
    void LateUpdate()
    {
        if (m_IsVisible) { 
        m_CachedTransform.RotateAroundLocal(direction, m_fMoveSpeed * Time.deltaTime);
        }
    }

    void Awake()
    {
        m_CachedTransform = transform;
    }

    void OnBecameVisible()
    {
        m_IsVisible = true;
    }

    void OnBecameInvisible()
    {
        m_IsVisible = false;
    }
}
