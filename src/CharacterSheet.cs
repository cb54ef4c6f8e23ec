/*
 * Serializable data pairing a character family with a sprite collection and animation name.
 */
using UnityEngine;

[System.Serializable]
public class CharacterSheet {

	public string m_sCharacterFamily;

	public string m_CollectionName;
	public string m_SpriteAnimationName;
}
