/*
 * Edit-mode component holding a switch flag and the old and new sprite collections; its Start does
 * nothing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CollectionSwitchScript : MonoBehaviour 
{
    public bool m_SwitchCollection = false;
    public tk2dSpriteCollectionData m_OldCollection;
    public tk2dSpriteCollectionData m_NewCollection;

	// Use this for initialization
	void Start ()
    {
	}
}
