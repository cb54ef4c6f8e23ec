/*
 * Scrolls this object along local x at m_fSpeed units per second and jumps it back to m_StartXPos
 * once it reaches m_EndXPos. The wrap assumes a positive speed with the start below the end.
 */
using UnityEngine;

public class SkyControl : MonoBehaviour {

    public float m_EndXPos;
    public float m_StartXPos;
    public float m_fSpeed;

    private Transform m_CachedTransform;

	// Use this for initialization
	void Start () {
        m_CachedTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 temp = m_CachedTransform.localPosition;
        temp.x += m_fSpeed * Time.deltaTime;

        if (temp.x >= m_EndXPos)
        {
            temp.x = m_StartXPos;
            m_CachedTransform.localPosition = temp;
        }
        else
        {
            m_CachedTransform.localPosition = temp;
        }
	}
}
