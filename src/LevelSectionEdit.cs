using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs in edit mode so the bool fields act as inspector buttons for level setup.
/// </summary>
[ExecuteInEditMode]
public class LevelSectionEdit : MonoBehaviour {

    /// <summary>
    /// Adds the check point script to tagged objects and 
    /// places them allocating proper sequence number.
    /// </summary>
    public bool m_bAddCheckPointScript = false;

    /// <summary>
    /// A bool
    /// Adds a null value to an empty member that updates sprit using 
    /// proper checkpoint position.
    /// </summary>
    public bool m_bToggleUpdate = false;
    /// <summary>
    /// Set while an update pass runs.
    /// </summary>
    public bool m_bUpdating = false;

    /// <summary>
    /// Gets a toggle value whenever the number of sections inside the scene changes.
    /// </summary>
    public int m_iPreviousCount = 0;

    /// <summary>
    /// Adds the animator to all the child meshes.
    /// </summary>
    public bool m_bPopulateChildMeshesAndPlatformEndpoint = false;

    /// <summary>
    /// Returns a bool, sets true if the section is not in 
    /// the screen.
    /// </summary>
    public bool m_bCalculateOutOfScreen = false;


    /// <summary>
    /// List of all the level section in the scene.
    /// </summary>
    public List<GameObject> m_LevelSectionsInTheSceneList = new List<GameObject>();

    /// <summary>
    /// A sorter that sorts all the sections in an order and 
    /// uses in ordering the sections.
    /// </summary>
    private SortedList<float, Transform> m_SortedList = new SortedList<float, Transform>();

    /// <summary>
    /// List of all the platforms.
    /// Arranges Depth for TileMesh.
    /// </summary>
    public Platform[] m_PlatformList;

    /// <summary>
    /// Inspector toggle that fills m_PlatformList.
    /// </summary>
    public bool m_bPopulatePlatformList;

    /// <summary>
    /// Inspector toggles for ordering tile depth and checking or fixing the Z of top tiles.
    /// </summary>
    public bool m_bArrangeDepthofTiles;
    public bool m_bCheckZForTopTiles;
    public bool m_bFixZForTopTiles;

    /// <summary>
    /// Inspector toggles for walkable tiles, tile prefabs, and adding or removing the named sprite
    /// materials.
    /// </summary>
    public bool m_MakeTilesWalkable;
    public bool m_UseTilePrefabs;
    public string m_PlatformSpriteMaterial;
    public string m_DecalsSpriteMaterial;
    public bool m_RemoveMaterials;
    public bool m_AddMaterials;

    /// <summary>
    /// A bool.
    /// It set sprites that are meant for environment or decoration as static.
    /// Final step to be taken while finalizing a build.
    /// </summary>
    public bool m_StaticBatchSprites;

    /// <summary>
    /// Inspector toggle that renames decals by their distance.
    /// </summary>
    public bool m_RenameDecalsBasedOnDistance;
}
