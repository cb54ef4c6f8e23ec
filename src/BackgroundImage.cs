/*
 * Serializable pairing of a background name with its material and texture.
 */
using UnityEngine;
using System;


[Serializable]
public class BackgroundImage
{
    public string name;
    public BackgroundNames MapName;
    public Material BackgroundMaterial;
    public Texture BackgroundTexture;
}
