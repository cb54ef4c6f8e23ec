/*
 * At Start, takes the SkeletonAnimation on this object, or else one in its children, and puts its
 * Renderer on the "foreground" sorting layer at order 5.
 */
using UnityEngine;

public class SkeletonSortLayerScript : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        SkeletonAnimation component = gameObject.GetComponent<SkeletonAnimation>();
        if (null == component)
        {
            component = gameObject.GetComponentInChildren<SkeletonAnimation>();
        }
        component.GetComponent<Renderer>().sortingLayerName = "foreground";
        component.GetComponent<Renderer>().sortingOrder = 5;
	}
}
