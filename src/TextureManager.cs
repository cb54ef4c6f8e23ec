/*
 * Edit-mode component holding a list of replaceable materials and a level name; its Start does
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class TextureManager : MonoBehaviour
{
    public List<Material> m_ReplacableTextureList;

    private string m_CurrentLevelName;

	// Use this for initialization
	void Start () 
    {
       
	}
}
