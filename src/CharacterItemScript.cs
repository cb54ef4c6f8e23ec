/*
 * Fills one character slot. It sets the pose sprite from a name. The Facebook button shows only
 * for the matching character id, compared without case, when sharing is allowed. A rented
 * character shows a races-left panel in place of the selection marker.
 */
using UnityEngine;

public class CharacterItemScript : MonoBehaviour
{
    public Character m_Character;

    public UISprite m_CharacterIcon;

    public GameObject m_CharacterSelected;

    public GameObject m_FacebookButton;

    public GameObject m_RacesPanel;

    public UILabel m_RacesLabel;

    private string m_RentRacesFormat = "Races left: {0}";

    public void PopulateCharacter(string name)
    {
        m_CharacterIcon.spriteName = string.Format ("{0}_pose", name);

        // MakePixelPerfect sizes the sprite to its source, and the scale is then reset so the slot
        // layout decides the final size.
        m_CharacterIcon.MakePixelPerfect();
        m_CharacterIcon.transform.localScale = Vector3.one;
        
        if (string.Compare (m_Character.Id, CharacterManager.BheemCharacterID, true) == 0 && PlayerProfile.CanShowFacebookShare)
        {
            m_FacebookButton.SetActive (true);
        } else
        {
            m_FacebookButton.SetActive(false);
        }

        if (m_Character.IsRented)
        {
            m_CharacterSelected.SetActive(false);
            m_RacesPanel.SetActive(true);

            // For example, a rented value of 3 gives "Races left: 3". m_Character must be set
            // before this method is called.
            m_RacesLabel.text = string.Format(m_RentRacesFormat, June.Store.RentedCharacterValue);
        }
        else
        {
            m_RacesPanel.SetActive(false);
            m_CharacterSelected.SetActive(m_Character.IsSelected);
        }
    }
}
