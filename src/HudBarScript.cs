using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hud bar script.
/// Manages the HUD
/// </summary>
public class HudBarScript : MonoBehaviour 
{
    /// <summary>
    /// The background texture.
    /// </summary>
	public GameObject m_BackgroundTexture;
    /// <summary>
    /// The player hud.
    /// </summary>
    public GameObject m_PlayerHud;
    /// <summary>
    /// The gems hud.
    /// </summary>
    public GameObject m_GemsHud;
    /// <summary>
    /// The tropy hud.
    /// </summary>
    public GameObject m_TropyHud;
    /// <summary>
    /// The coind hud.
    /// </summary>
    public GameObject m_CoindHud;
    /// <summary>
    /// The hud widgets.
    /// </summary>
    public List<GameObject> m_HudWidgets;

    /// <summary>
    /// The coins count.
    /// </summary>
    public UILabel m_CoinsCount;
    /// <summary>
    /// The trophies count.
    /// </summary>
    public UILabel m_TrophiesCount;
    /// <summary>
    /// The gems count.
    /// </summary>
    public UILabel m_GemsCount;

    /// <summary>
    /// The player hud bg.
    /// </summary>
    public GameObject m_PlayerHudBG;
    /// <summary>
    /// The player avatar.
    /// </summary>
    public GameObject m_PlayerAvatar;
    /// <summary>
    /// The name of the player.
    /// </summary>
    public GameObject m_PlayerName;
    /// <summary>
    /// The back button.
    /// </summary>
    public GameObject m_BackButton;
    /// <summary>
    /// The add button.
    /// </summary>
    public GameObject m_AddButton;

    /// <summary>
    /// The m_b is disabled.
    /// </summary>
    private bool m_bIsDisabled;
    /// <summary>
    /// The m_b is showing map.
    /// </summary>
    private bool m_bIsShowingMap;

    /// <summary>
    /// The flag to determine if a back button should be included
    /// </summary>
	public bool m_IncludeBackButton = true;

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start() 
    {
        // The listener is added in Start and nothing shown removes it.
        Messenger.AddListener<string>("REFRESH_HUD", RefreshHud);
        
        UIEventListener.Get(m_PlayerHudBG).onClick += LoadMyCharactersScene;
        UIEventListener.Get(m_AddButton).onClick += LoadMyCharactersScene;

        AdjustHudAlignment();
    }
    
    /// <summary>
    /// Adjusts the hud alignment by changing the position and scale of the GameObjects
    /// </summary>
    private void AdjustHudAlignment()
    {
        // Layout uses the background's scale as the bar size, so the background must already be
        // sized to the screen before Start.
        Vector3 hudScale = new Vector3(m_BackgroundTexture.transform.localScale.x, m_BackgroundTexture.transform.localScale.y, 1F);

        UISprite avatarSprite = m_PlayerAvatar.GetComponent<UISprite>();
        avatarSprite.MakePixelPerfect();
        Vector3 avatarScale = avatarSprite.cachedTransform.localScale;
        // The avatar is shown at 60% of its pixel-perfect size. Refresh repeats the same step
        // after the sprite changes.
        avatarSprite.cachedTransform.localScale = new Vector3(avatarScale.x * 0.6F, avatarScale.y * 0.6F, avatarScale.z);

        // Room for the back button is subtracted on both sides, even when m_IncludeBackButton is
        // false.
        float barWidth = hudScale.x - m_BackButton.GetComponentInChildren<UISprite>().cachedTransform.localScale.x * 2F;
        float hudWidgetWidth = 0F;
            
        for (int index = 0; index < m_HudWidgets.Count; index++)
        {
            GameObject hudWidget = m_HudWidgets[index];
            hudWidgetWidth += NGUIMath.CalculateRelativeWidgetBounds(hudWidget.transform).extents.x * 2F;
        }

        // The free width is split into six gaps. For example, a width of 900 with 600 taken by
        // widgets gives 50 per gap.
        float spaceBetweenWidgets = (barWidth - hudWidgetWidth) / 6F;  
        // Widgets are laid out from right to left: the player widget sits one
        // player-plus-add-button width to the left of centre, and gems, trophies and coins each
        // step further left by one gap plus their own width.
        float xPosition = -1F * (NGUIMath.CalculateRelativeWidgetBounds(m_PlayerHud.transform).extents.x * 2F + 
            NGUIMath.CalculateRelativeWidgetBounds(m_AddButton.transform).extents.x * 2F);

        m_PlayerHud.transform.localPosition = new Vector3(xPosition, m_PlayerHud.transform.localPosition.y, m_PlayerHud.transform.localPosition.z);
        xPosition = xPosition - (spaceBetweenWidgets) - (NGUIMath.CalculateRelativeWidgetBounds(m_GemsHud.transform).extents.x * 2F);
        m_GemsHud.transform.localPosition = new Vector3(xPosition, m_GemsHud.transform.localPosition.y, m_GemsHud.transform.localPosition.z);

        xPosition = xPosition - (spaceBetweenWidgets) - (NGUIMath.CalculateRelativeWidgetBounds(m_TropyHud.transform).extents.x * 2F);
        m_TropyHud.transform.localPosition = new Vector3(xPosition, m_TropyHud.transform.localPosition.y, m_TropyHud.transform.localPosition.z);

        xPosition = xPosition - (spaceBetweenWidgets) - (NGUIMath.CalculateRelativeWidgetBounds(m_CoindHud.transform).extents.x * 2F);
        m_CoindHud.transform.localPosition = new Vector3(xPosition, m_CoindHud.transform.localPosition.y, m_CoindHud.transform.localPosition.z);
    }
	
    /// <summary>
    /// Refresh the HUD
    /// </summary>
	public void Refresh()
    {
        m_CoinsCount.text = PlayerProfile.Coins.ToString();

		// The name label and avatar update only when the username or atlas has changed, which
		// avoids a repeated MakePixelPerfect and rescale.
		if (m_PlayerName.GetComponent<UILabel>().text != PlayerProfile.Username || 
			m_PlayerAvatar.GetComponent<UISprite>().spriteName != PlayerProfile.CurrentCharacterAtlas)
		{
			m_PlayerName.GetComponent<UILabel>().text = PlayerProfile.Username;

            // With no character atlas the avatar is hidden, not left showing an old or blank
            // sprite.
            if (!string.IsNullOrEmpty(PlayerProfile.CurrentCharacterAtlas))
            {
                m_PlayerAvatar.SetActive(true);
    			m_PlayerAvatar.GetComponent<UISprite>().spriteName = PlayerProfile.CurrentCharacterAtlas;

                UISprite avatarSprite = m_PlayerAvatar.GetComponent<UISprite>();
                avatarSprite.MakePixelPerfect();
                Vector3 avatarScale = avatarSprite.cachedTransform.localScale;
                avatarSprite.cachedTransform.localScale = new Vector3(avatarScale.x * 0.6F, avatarScale.y * 0.6F, avatarScale.z);
            }
            else
            {
                m_PlayerAvatar.SetActive(false);
            }
		}
    }

    /// <summary>
    /// Refreshs the HUD
    /// </summary>
    /// <param name="arg1">Arg1.</param>
    void RefreshHud(string arg1)
    {
        Refresh();
    }

    /// <summary>
    /// Raises the profile on tap event.
    /// </summary>
    /// <param name="go">Go.</param>
    private void LoadMyCharactersScene(GameObject go)
    {
        // Once DisableHud has been called, taps on the player area and on the add button are
        // ignored, and nothing shown turns this back on.
        if (m_bIsDisabled)
            return;

        if (m_bIsShowingMap)
        {
            // In map mode, nothing happens until a character is selected.
            if (string.IsNullOrEmpty(PlayerProfile.CurrentCharacterAtlas))
                return;

            string viaScene = "GemsStore";
            if (SceneManager.CurrentScene == "StoreMyCharactersScene")
            {
                viaScene = "CharStore";
            }

            GameManager.Instance.ChangeGameState(GameState.Menu);
            // The current scene is dropped before Lobby is pushed, so Back does not return to it.
            // viaScene is set here but not used.
            SceneManager.RemoveTopSceneFromStack();
            SceneManager.PushScene("Lobby", true);
        }
        else
        {
            // The key is removed before it is added, because Dictionary.Add throws if the key
            // already exists.
            SceneManager.SceneAttributes.Remove("viaScene");
            SceneManager.SceneAttributes.Add("viaScene", "Map");
            SceneManager.PushScene("Lobby", false);
        }
    }

    /// <summary>
    /// Disables the hud.
    /// </summary>
    public void DisableHud()
    {
        m_bIsDisabled = true;
    }

    /// <summary>
    /// Shows the map icon.
    /// </summary>
    public void ShowMapIcon()
    {
        m_bIsShowingMap = true;
        UIImageButton addBtn = m_AddButton.GetComponent<UIImageButton>();
        // All four button states use the map icon, so hover, press or disable cannot swap back to
        // the add icon.
        addBtn.normalSprite = "hud_map_icon";
        addBtn.hoverSprite = "hud_map_icon";
        addBtn.pressedSprite = "hud_map_icon";
        addBtn.disabledSprite = "hud_map_icon";

        m_AddButton.GetComponentInChildren<UISprite>().spriteName = "hud_map_icon";
    }
}
