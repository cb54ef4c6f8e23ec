/*
 * Holds Inspector settings that name a tk2d sprite collection, an attachment and a Spine slot, and
 * has no behaviour of its own.
 */
using UnityEngine;

public class SkeletonAttachment : MonoBehaviour {
	
	public tk2dSpriteCollectionData m_AttachmentCollection;
	public string m_AttachmentName;
	[SpineSlot] public string m_slot;
	
	// Use this for initialization
	void Start () {
	
	}
}
