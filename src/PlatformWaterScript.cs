/*
 * Sizes a water platform from m_WaterSize: it resizes this object's BoxCollider and the sliced
 * background sprite, and copies density, jump factor and double-jump settings to the
 * PlatformWaterColliderScript on the same object. Refresh runs from Start only while playing and
 * is public so it can be called again after values change.
 */
using UnityEngine;






[ExecuteInEditMode]
public class PlatformWaterScript : MonoBehaviour {
    public bool m_IsActive = true;
    public Vector2 m_WaterSize = new Vector3(1761, 680);
    public bool m_AddJumpPoint = false;
    public float m_WaterDensity = 1.0f;
    public float m_JumpHeightFactor = 1.0f; //-- controls the height of the players jumps for this environment
    public bool m_DoubleJumpEnabled = true; //-- allows the player to double jump within this environment
    public GameObject m_WaterBG;
    public GameObject m_JumpPointPrefab;

    // Use this for initialization
    void Start () {
        if (Application.isPlaying)
        {
            Refresh();
        }
	}

    public void Refresh()
    {
        // A zero width falls back to an 800 by 100 area, replacing any height that was set.
        if (m_WaterSize.x == 0)
        {
            m_WaterSize.x = 800f;
            m_WaterSize.y = 100f;
        }

        BoxCollider box = GetComponent<BoxCollider>();
        Vector3 size = box.size;
        size.x = m_WaterSize.x;
        size.y = m_WaterSize.y;
        box.size = size;
        size = box.center;
        // The collider center is lowered by 15% of the height; a height of 100 puts it at y = -15.
        size.y = -m_WaterSize.y * 0.15f;
        box.center = size;

        if (null != m_WaterBG)
        {
            tk2dSlicedSprite sliced = m_WaterBG.GetComponent<tk2dSlicedSprite>();
            Vector2 sizeBG = sliced.dimensions;
            sizeBG.x = m_WaterSize.x;
            sizeBG.y = m_WaterSize.y;
            sliced.dimensions = sizeBG;



            // The collider script is updated only when m_WaterBG is assigned.
            PlatformWaterColliderScript waterScript = GetComponent<PlatformWaterColliderScript>();
            waterScript.m_WaterDensity = m_WaterDensity;
            waterScript.m_JumpHeightFactor = m_JumpHeightFactor;
            waterScript.m_DoubleJumpEnabled = m_DoubleJumpEnabled;
        }
    }


}
