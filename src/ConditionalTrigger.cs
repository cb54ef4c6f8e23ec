/*
 * Keeps this object's box collider resting on its origin while editing, and holds a trigger type,
 * a force value and a done flag.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ConditionalTrigger : MonoBehaviour
{
    public ConditionalTriggerType m_TriggerType;

    public float m_ForceFeedback;

    public bool m_bDone;

    void Start () {
    
    }

    // Update is called once per frame
    void Update () {

        if (!Application.isPlaying)
        {
            // Outside play mode the box is recentred at half its height, so it spans local y from
            // 0 up to its height; for example, a size y of 4 gives a center of 2.
            if (GetComponent<BoxCollider>() != null)
            {
                GetComponent<BoxCollider>().center = new Vector3(0, GetComponent<BoxCollider>().size.y * 0.5f, 0);
            }
        }
	}

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {
        }
    }

    void OnTriggerStay(Collider collider)
    {
        if (collider.tag == "Player")
        {
        }
    }
}
