/*
 * Serializable record of a player's names, appearance, avatar link, weapon, controller object and
 * AI settings.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerInfo
{
    public string m_sUserName;
    public string m_sPlayerName;
    public string m_sCharacterAtlas;
    public string m_sCharacterColor;
    public string m_sCharacterName;
    public string m_AvatarURL;
    public string m_WeaponID;

    public GameObject m_PlayerController;
    public bool isAIPlayer;
    public int AILevel;

    public bool IsAssigned;

    /// <summary>
    /// Looks the character up through CharacterManager by name on every read, with nothing cached;
    /// an empty or null name returns null.
    /// </summary>
    public Character Character
    {
        get
        {
            if(string.IsNullOrEmpty(m_sCharacterName)) 
            {
                return null;
            }

            return CharacterManager.GetCharacterByName(m_sCharacterName);
        }
    }
}
