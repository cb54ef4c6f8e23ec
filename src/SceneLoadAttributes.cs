/*
 * String key constants naming attributes passed along when a scene loads.
 */
using UnityEngine;

public class SceneLoadAttributes
{
	public const string SCENE_NAME = "sceneName";
	public const string CHARACTER_NAME = "characterName";
	public const string VIA_SCENE = "viaScene";
	public const string SCENE_SECTION = "sceneSection";
	public const string ITEM_NAME = "itemName";
}
