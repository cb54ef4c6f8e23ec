/*
 * Fills one store weapon cell: sets the icon sprite and scale, then shows either the rented
 * races-left panel or the selected marker, and mirrors the icon vertically when the weapon asks
 * for it.
 */
using UnityEngine;

public class WeaponItemScript : MonoBehaviour
{
    public Weapon m_Weapon;
    public UISprite m_WeaponIcon;
    public GameObject m_WeaponSelected;
    public GameObject m_RacesPanel;
    public UILabel m_RacesLabel;

    private string m_RentRacesFormat = "Races left: {0}";

    public void PopulateWeapon(string name)
    {
        m_WeaponIcon.spriteName = name;
        m_WeaponIcon.MakePixelPerfect();
        // Scale is reset from TextureScale on each call, so the flip below starts from the
        // unflipped value.
        m_WeaponIcon.transform.localScale = Vector3.one * m_Weapon.TextureScale;
        m_WeaponSelected.SetActive(m_Weapon.IsSelected);
        
        if (m_Weapon.IsRented)
        {
            m_WeaponSelected.SetActive(false);
            m_RacesPanel.SetActive(true);
            m_RacesLabel.text = string.Format(m_RentRacesFormat, June.Store.RentedWeaponValue);
        } 
        else
        {
            m_RacesPanel.SetActive(false);
            m_WeaponSelected.SetActive(m_Weapon.IsSelected);
        }

        if (m_Weapon.FlipInStore)
		{
			Vector3 scale = m_WeaponIcon.transform.localScale;
			// Negates y only when positive, e.g. TextureScale 0.8 gives y -0.8; a y already
			// negative stays as is.
			scale.y = scale.y > 0 ? scale.y *-1.0f : scale.y;
			m_WeaponIcon.transform.localScale = scale;
		}
    }
}
