/*
 * Drives one power-up card in the lobby: its count label, its equipped check mark, and an enabled
 * or greyed-out look set through its UIToggle and child sprites.
 */
using UnityEngine;

public class LobbyCardItem : MonoBehaviour {

    public PowerUpType m_PowerType;
    public CardInfo m_CardInfo;
    public UISprite m_CardIcon;
    public UITexture m_CardBG;
    public UISprite m_CardBGGlow;
    public UISprite m_CheckMark;
    public UILabel m_CardCount;
    private bool m_IsEquipped = false;
    /// <summary>
    /// The setter keeps the check mark in step with the equipped state.
    /// </summary>
    public bool IsEquipped { get { return m_IsEquipped; } set { m_IsEquipped = value; m_CheckMark.enabled = m_IsEquipped; } }

    public bool m_IsEnabled = true;
    public GameObject m_LockedStatus;
    public UILabel m_LockedLabel;

    public void RefreshCount()
    {
        if (null != m_CardInfo)
        {
            // An equipped card shows one less than it holds; for example, 3 held and equipped
            // shows 2.
            if (!m_IsEquipped)
            {
                m_CardCount.text = m_CardInfo.Count.ToString();
            }
            else
            {
                m_CardCount.text = (m_CardInfo.Count-1).ToString();
            }

            // A disabled card is enabled again once its count is above zero.
            if (m_CardInfo.Count > 0 && !m_IsEnabled)
            {
                Enable();
            }
        }
    }

    /// <summary>
    /// Tints every child sprite and the count label to 0.8 grey and turns off the toggle and its
    /// active sprite; Enable reverses this with white.
    /// </summary>
    public void Disable()
    {
        m_IsEnabled = false;

        UIToggle toggle = gameObject.GetComponent<UIToggle>();
        toggle.activeSprite.enabled = false;
        toggle.enabled = false;

        gameObject.GetComponent<BoxCollider>().enabled = true;

        UISprite[] sprites = gameObject.GetComponentsInChildren<UISprite>();

        foreach (UISprite sprite in sprites)
        {
            sprite.color = new Color(0.8f, 0.8f, 0.8f, 1.0f);
        }

        m_CardCount.color = new Color(0.8f, 0.8f, 0.8f, 1.0f);
    }

    public void Enable()
    {
        m_IsEnabled = true;

        UIToggle toggle = gameObject.GetComponent<UIToggle>();
        toggle.activeSprite.enabled = true;
        toggle.enabled = true;

        gameObject.GetComponent<BoxCollider>().enabled = true;

        UISprite[] sprites = gameObject.GetComponentsInChildren<UISprite>();

        foreach (UISprite sprite in sprites)
        {
            sprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }

        m_CardCount.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        // Restores the check mark from the equipped state.
        m_CheckMark.enabled = IsEquipped;
    }
}
