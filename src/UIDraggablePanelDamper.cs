/*
 * Empty component with no fields or behavior; attaching it changes nothing at runtime.
 */
using UnityEngine;

public class UIDraggablePanelDamper : MonoBehaviour {

}
