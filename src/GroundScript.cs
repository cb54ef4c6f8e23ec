/*
 * Turns this object's Collider on or off through EnableCollider and DisableCollider.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GroundScript : MonoBehaviour
{
    // Update is called once per frame
    void Update () {
        if (!Application.isPlaying)
        {
        }
    }

    void EnableCollider()
    {
        GetComponent<Collider>().enabled = true;
    }

    void DisableCollider()
    {
        GetComponent<Collider>().enabled = false;
    }
}
