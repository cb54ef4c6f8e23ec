using UnityEngine;

/// <summary>
/// The language list opened from the settings popup, which it hides while open; closing it brings
/// the settings popup back.
/// </summary>
public class LanguagePopupScript : MonoBehaviour
{
	public GameObject m_SettingsPopup;

	public void Close()
	{
		gameObject.SetActive(false);
		m_SettingsPopup.SetActive(true);
	}
}
