/*
 * Destroys its whole GameObject in Awake if the flag is set on a low-end device.
 */
using UnityEngine;

public class DestroyOnLowEndDevice : MonoBehaviour {

    public bool m_DestroyOnLoad;

    void Awake()
    {
        if (m_DestroyOnLoad && Settings.IsLowEndDevice)
        {
            Destroy(gameObject);
        }
    }
    
}
