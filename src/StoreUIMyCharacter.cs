/*
 * Holds widget references for one character tile: name, level, sprite, buy sticker, status button,
 * selection mark, and new and free tags.
 */
using UnityEngine;

public class StoreUIMyCharacter : MonoBehaviour
{
	public UILabel m_AvatarName;

	public UISprite m_Level;

	public Character m_Character;

	public GameObject m_CharacterSprite;

	public UISprite m_BuySticker;

	public GameObject m_StatusButton;

	public UISprite m_StatusButtonBG;

	public UILabel m_StatusLabel;

	public UISprite m_Selected;

	public GameObject m_NewTag;

	public GameObject m_FreeTag;
}
