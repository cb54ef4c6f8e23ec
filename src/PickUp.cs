using UnityEngine;

/// <summary>
/// Base for track collectables. Derived classes override the animation, sound and stat hooks. Their
/// trigger callbacks need the BoxCollider that RequireComponent adds.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class PickUp : MonoBehaviour
{
    #region Animation and FX are For Derived Class
    //Pickup Repsctive Animation Should Be Implemented by Derive Class
    protected virtual void PickupAnimation() 
    {
        // The default only logs, so a derived class that plays no animation still shows up in the
        // log.
        Util.Log("Animation is not implemented : " + gameObject.name);
    }
    
    //Pickup respective sound Should Be Implemented by Derive Class
    protected virtual void SFX(GameObject sfxGameObject) 
    {
        Util.Log("SFX object is not assigned : " + gameObject.name);
    }

    //Pickup respective statistics Should Be Implemented by Derive Class
    protected virtual void UpdateStat() {}
    #endregion
}
