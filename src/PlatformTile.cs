/*
 * Stores a single integer tile sprite value and has no behaviour of its own.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PlatformTile : MonoBehaviour {

    public int m_TileSprite;
}
