/*
 * Runs the store screen, which has three tabs: characters, weapons and specials. Each tab is a
 * scrollable grid of item prefabs with a detail panel and an animated skeleton preview. Start
 * reads an optional deep-link section from SceneManager.SceneAttributes, fits the layout to the
 * background width and fills the character tab; most button handlers are attached half a second
 * later. A tap, an arrow press or the end of a drag all lead into LoadCharacterDetails,
 * LoadWeaponDetails or LoadSpecialDetails. Those update the labels, the buy/select button, the
 * rent controls and the shared index fields that the arrows read. Coin purchases complete locally,
 * while product purchases go through the June payment calls behind a loading overlay that hides
 * the previews until the callback returns, and Update polls rental expiry every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StoreScene : MonoBehaviour 
{
	[Header( "AUTO VOOT AD" )]
	public GameObject m_FreeCoinVootAdPopup;

	/// <summary>
	/// Popup shown before asking for account access on Android SDK 23 and above; its OK button
	/// hides it and then requests the permission.
	/// </summary>
	[Header( "Permission" )]
	public GameObject m_PermissionPopUp;
	public GameObject m_PermissionOkButton;



	/// <summary>
	/// Clip played when a drag ends and the grid recenters; PlaySound reuses the single
	/// m_AudioSource, so a new clip replaces one still playing.
	/// </summary>
	public AudioClip m_SwishSound;
	public AudioSource m_AudioSource;

	public AlertPopupScript m_Popup;
	public CoinsTradePopupScript m_CoinsTradePopup;
	public GameObject m_HomeButton;
	public UITexture m_BackgroundTexture;
	public UILabel m_PlayerName;
	public GameObject PurchaseLoading;
	public UILabel PurchaseLoadingLabel;
	public CoinsHudScript m_CoinsHud;
	/// <summary>
	/// Instantiated only on the first share tap; m_FacebookSharePopup caches the instance so later
	/// taps reuse the same popup object.
	/// </summary>
	public GameObject m_FacebookSharePopupPrefab;
	private FacebookSharePopupScript m_FacebookSharePopup;

	// Characters
	public GameObject m_CharactersTabButton;
	public GameObject m_WeaponsTabButton;
	public GameObject m_SpecialsTabButton;
	public GameObject m_TabSelectedIcon;
	public GameObject m_GlowIcon;
	public UILabel m_TabName;
	public GameObject m_FacebookShareButton;
	public GameObject m_CharactersTab;
	public GameObject m_CharacterSkeletonPrefab;
	/// <summary>
	/// One preview skeleton per character, keyed by character Id and built once under the
	/// characters tab. All start inactive, and LoadCharacterDetails activates only the selected
	/// one.
	/// </summary>
	public Dictionary<string, GameObject> m_CharacterSkeletons;
	/// <summary>
	/// The preview currently on show. PopulateCharacterScreen first sets it to the player's current
	/// character, and LoadCharacterDetails swaps it on every new selection.
	/// </summary>
	private SkeletonAnimation m_CharacterSkeleton;
	public UILabel m_CharacterName;
	public UILabel m_CharacterNameShadow;
	public UILabel m_CharacterDescription;
	public UIGrid m_CharacterItemsGrid;
	public GameObject m_CharacterItemPrefab;
	public UIPanel m_CharacterClippedPanel;
	public UIScrollView m_CharacterDragablePanel;
	public GameObject m_CharacterItemsList;
	public GameObject m_CharacterSelectButton;
	public GameObject m_CharacterSelectButtonBG;
	public UILabel m_CharacterPriceLabel;
	public GameObject m_CharacterPriceIcon;
	public AudioClip m_CharacterPurchaseSound;
	/// <summary>
	/// Set to true by OnCharacterSelect; CharacterDragFinished only recenters and reloads details
	/// while this is false.
	/// </summary>
	public bool IsCharacterClicked = false;
	/// <summary>
	/// Grid item objects in the same order as m_Characters, so an index here matches an index into
	/// the character list and m_CurrentCharacterIndex.
	/// </summary>
	private List<GameObject> m_MyCharactersList;
	private List<Character> m_Characters;
	private GameObject m_SelectedCharacterObj;
	/// <summary>
	/// The hide/show helpers touch this only when it is non-null; MakeCharacterVisible dereferences
	/// it directly.
	/// </summary>
	private SkeletonAnimation m_CurrentCharacterSkeletonAnimation;
	/// <summary>
	/// Guards the one-time grid build; once true, PopulateCharacterScreen only reapplies the
	/// current weapon skin.
	/// </summary>
	private bool IsCharactersPopulated = false;
	public GameObject m_CharacterSpinnerMessagePanel;

	public GameObject m_NextArrowButton;
	public GameObject m_PrevArrowButton;

	/// <summary>
	/// Base x of the select buttons, recorded at the end of AdjustScale. The detail loaders place
	/// buttons at this x or 70 to its left, so the offset never accumulates across selections.
	/// </summary>
	private float m_CharacterSelectButtonX;
	private float m_WeaponSelectButtonX;

	//Weapons
	public UIAtlas m_PowerIconAtlas;
	public GameObject m_WeaponsTab;
	public UILabel m_WeaponName;
	public UILabel m_WeaponNameShadow;
	public UILabel m_WeaponDescription;
	public GameObject m_WeaponDescriptionPanel;
	/// <summary>
	/// Filled top to bottom, one row per special power, when a weapon has no plain description;
	/// rows beyond the powers are dimmed.
	/// </summary>
	public GameObject m_WeaponSPRow1;	// SP -> Special Power
	public GameObject m_WeaponSPRow2;
	public GameObject m_WeaponSPRow3;
	public UISprite m_WeaponIcon;
	public SkeletonAnimation m_WeaponCharacter;
	/// <summary>
	/// Guards the one-time weapon grid build; later visits only reselect the object at
	/// m_CurrentWeaponIndex and reskin.
	/// </summary>
	private bool IsWeaponsPopulated = false;
	public bool IsWeaponClicked = false;
	public UIGrid m_WeaponItemsGrid;
	public GameObject m_WeaponItemPrefab;
	public UIPanel m_WeaponClippedPanel;
	public UIScrollView m_WeaponsDragablePanel;
	public GameObject m_WeaponItemsList;
	public GameObject m_WeaponSelectButton;
	public GameObject m_WeaponPriceIcon;
	public GameObject m_WeaponSelectButtonBG;
	public UILabel m_WeaponPriceLabel;
	private List<GameObject> m_MyWeaponsList;
	private List<Weapon> m_Weapons;
	/// <summary>
	/// The weapon whose details are on show. It is also set after a purchase or rental, and
	/// CenterOnSelectedWeapon centers on it.
	/// </summary>
	public Weapon SelectedWeapon;
	/// <summary>
	/// Grid object whose WeaponItemScript the rent and selected-flag helpers read;
	/// LoadWeaponDetails keeps it in step with SelectedWeapon.
	/// </summary>
	public GameObject m_SelectedWeaponObject;
	public GameObject m_WeaponSpinnerMessagePanel;

	// Special
	public GameObject m_SpecialsTab;
	private bool IsSpecialsPopulated = false;
	public UILabel m_SpecialText1;
	public UILabel m_SpecialText2;
	public UILabel m_SpecialDescription;
	public UILabel m_SpecialPriceLabel;
	public GameObject m_SpecialBuyButton;
	public GameObject m_SpecialPurchased;
	public SkeletonAnimation m_SpecialCharacter;
	/// <summary>
	/// Specials list taken from June.Store.SpecialItems on the first visit to the specials tab; one
	/// grid item is built per entry.
	/// </summary>
	public  List<June.StoreItem> m_StoreItems;
	public GameObject m_SpecialItemPrefab;
	public UIGrid m_SpecialItemsGrid;
	public UIPanel m_SpecialsClippedPanel;
	public UIScrollView m_SpecialsDragablePanel;
	private List<GameObject> m_MySpecialsList;
	/// <summary>
	/// Item whose details are on show in the specials tab; the buy button purchases it and the
	/// purchase callback refreshes its button.
	/// </summary>
	public June.StoreItem SelectedSpecial;

	/// <summary>
	/// Popup with buy and cancel buttons; cancel and every purchase completion go through
	/// CleanUpPurchaseItems, which hides it if it is active.
	/// </summary>
	public GameObject m_InsufficientCoinsPopup;
	public GameObject m_ICBuyButton;
	public GameObject m_ICCancelButton;
	public UILabel m_ICMessage;
	/// <summary>
	/// Coin pack that ICBuyButtonOnTap buys. When that succeeds, any non-null m_CharacterToPurchase
	/// or m_WeaponToPurchase is then bought, and CleanUpPurchaseItems nulls both pending items.
	/// </summary>
	public June.StoreItem m_InAppItem;
	public Character m_CharacterToPurchase;
	public Weapon m_WeaponToPurchase;
    /// <summary>
    /// Trial button with two price panels, video or coins; the detail loaders pick one from video
    /// ad readiness and the player's coins.
    /// </summary>
    public GameObject m_WeaponFreeTrialButton;
	public GameObject m_WeaponFreeTrialButtonVideoPricePanel;
	public GameObject m_WeaponFreeTrialButtonCoinPricePanel;
	public GameObject m_WeaponRentInfoPanel;
	public UILabel m_WeaponRentInfoLabel;
	public GameObject m_CharacterFreeTrialButton;
	public GameObject m_CharacterFreeTrialButtonVideoPricePanel;
	public GameObject m_CharacterFreeTrialButtonCoinPricePanel;
	public GameObject m_CharacterRentInfoPanel;
	public UILabel m_CharacterRentInfoLabel;
	/// <summary>
	/// Shared text for rental counters; a rented value of 3 renders as "Races left: 3".
	/// </summary>
	private string m_RentRacesFormat = "Races left: {0}";
	public RentPopupScript m_CharacterRentPopup;
	public RentPopupScript m_WeaponRentPopup;
	/// <summary>
	/// Every icon object created for weapon special powers is added here so
	/// ClearWeaponDescriptionPanel can destroy it before the next weapon is shown.
	/// </summary>
	public List<GameObject> m_WeaponSPIconsPool = new List<GameObject>();


	private string _PositiveButtonText = string.Empty;
	private string _NegativeButtonText = string.Empty;
	private Action<bool> _AlertPopupCallback;

	private bool NotEnoughPopupShown = false;
	/// <summary>
	/// Public flag; while true, the back button closes the coins HUD purchase popup and restores
	/// the three previews instead of leaving the scene.
	/// </summary>
	public bool CoinsPurchasePopupShown = false;

	/// <summary>
	/// Positions into m_MyCharactersList and m_MyWeaponsList. The detail loaders set them, and the
	/// arrow handlers and UpdateNavigationButtons read them.
	/// </summary>
	int m_CurrentCharacterIndex;
	int m_CurrentWeaponIndex;
	
    /// <summary>
    /// Resolves the selected character through the selected grid object's CharacterItemScript;
    /// gives null if nothing is selected yet or the object has no such script.
    /// </summary>
    public Character SelectedCharacter
    {
        get 
        {
            if (null != m_SelectedCharacterObj)
            {
                CharacterItemScript chItemScript = m_SelectedCharacterObj.GetComponent<CharacterItemScript>();
                if (null != chItemScript)
                {
                    return chItemScript.m_Character;
                }
            }

            return null;
        }
    }

	void Start() 
	{
		// The permission OK button is wired at once, while every other button waits for
		// AddEventListeners; the back button can also close this popup.
		m_PermissionPopUp.SetActive( false );
		UIEventListener.Get( m_PermissionOkButton ).onClick += PermissionOkButtonOnTap;

		m_SpecialsTabButton.SetActive( true );
		// Routes the hardware back button to BackButtonPressed for as long as this scene is
		// active.
		GameManager.SetBackButtonPressedCallback( BackButtonPressed );

		PlayerProfile.StartSessionConflictCheck = true;
		
		UpdateCoins();

		// Button listeners are attached 0.5 s later, so taps on those buttons before then have no
		// handler.
		Invoke( "AddEventListeners", 0.5f );

		// Must run before any detail loader, because it records the select-button base x that the
		// loaders position buttons from.
		AdjustScale();

		// With a 1280-wide background the clip region becomes 1080 wide and the panel sits 50 to
		// the right; PopulateCharacterScreen later overwrites the width with 1280 - 300 = 980.
		float m_ClippedPanelWidth = m_BackgroundTexture.width - 200;
		m_CharacterClippedPanel.baseClipRegion = new Vector4( 0, 0, m_ClippedPanelWidth, m_CharacterClippedPanel.baseClipRegion.w );
		m_CharacterClippedPanel.transform.localPosition = new Vector3( 50, 0, 0 );

		// Product data is requested up front, before any price label is built from store items.
		June.Payments.PurchaseManager.Instance.RequestProductData();

		// Deep-link keys are removed as soon as they are read, so they act only once and are not
		// replayed on a later load of this scene.
		if( SceneManager.SceneAttributes.ContainsKey( "sceneSection" ) )
		{
			string m_Section = SceneManager.SceneAttributes[ "sceneSection" ].ToString();
			SceneManager.SceneAttributes.Remove( "sceneSection" );
			
			string m_SelectedItemName = string.Empty;
			if( SceneManager.SceneAttributes.ContainsKey( "itemName" ) )
			{
				m_SelectedItemName = SceneManager.SceneAttributes[ "itemName" ].ToString();
				SceneManager.SceneAttributes.Remove( "itemName" );
			}

			// "Coins" and "gamefeature" open specials; "character" opens characters with the named
			// item centered; "weapon" opens weapons; any other value opens the plain character
			// tab.
			if( m_Section.Equals( "Coins" ) )
			{
				SpecialsTabButtonOnTap( null );
			}
			else if( m_Section.Equals( "character" ) )
			{
				PopulateCharacterScreen();

				if( !string.IsNullOrEmpty( m_SelectedItemName ) )
				{
					// The character grid must exist before the index lookup, hence
					// PopulateCharacterScreen first. GetCharacterIndexByID gives the first Id
					// match, or the list count if none matches.
					Character m_Character = CharacterManager.GetCharacterById( m_SelectedItemName );
					int characterIndex = GetCharacterIndexByID( m_SelectedItemName );
					LoadCharacterDetails( m_MyCharactersList[ characterIndex ] );
					m_MyCharactersList[ characterIndex ].GetComponent<CenterOnObject>().dragPanel = m_CharacterDragablePanel;
					m_MyCharactersList[ characterIndex ].GetComponent<CenterOnObject>().CenterOnThis();
				}
			}
			else if( m_Section.Equals( "weapon" ) )
			{
				// The tab handler builds the grid and shows the player's current weapon first; the
				// named weapon's details then replace it.
				WeaponsTabButtonOnTap( null );

				Weapon m_Weapon = WeaponManager.GetWeaponById( m_SelectedItemName );
				int m_WeaponIndex = GetIndexForWeapon( m_Weapon );
				LoadWeaponDetails( m_MyWeaponsList[ m_WeaponIndex ] );
			}
			else if( m_Section.Equals( "gamefeature" ) )
			{
				SpecialsTabButtonOnTap( null );
			}
			else
			{
				PopulateCharacterScreen();
			}
		}
		else
		{
			PopulateCharacterScreen();
		}

		Invoke( "AutoShowVootAd", 1.0f );

	}

	void AutoShowVootAd()
	{
	}
	
	/// <summary>
	/// Closes the topmost layer first, in this order: permission popup, coins purchase popup, share
	/// popup. Only when none is open does it leave for the main menu.
	/// </summary>
	void BackButtonPressed()
	{
		if( m_PermissionPopUp.activeInHierarchy )
		{
			GameObject obj = null;
			// Passes a null sender; PermissionOkButtonOnTap ignores its argument, hides the popup
			// and requests the permission.
			PermissionOkButtonOnTap( obj );
		}
		else if( CoinsPurchasePopupShown )
		{
			CoinsPurchasePopupShown	= false;
			m_CoinsHud.HideCoinsPurchasePopup();
			// Restores all three previews, which are hidden while the coins popup is open.
			ToggleCharactersVisibility( true );
		}
		else if( m_FacebookSharePopup != null && m_FacebookSharePopup.gameObject.activeInHierarchy )
		{
			m_FacebookSharePopup.BackButtonPressed();
		}
		else
		{		
			HomeButtonOnTap( null );
		}
	}

	void AdjustScale()
	{
		float m_ScreenWidth = m_BackgroundTexture.width;
		// Right edge of the character name label when centered on the tab. If it passes the
		// screen's horizontal middle, the tab moves 50 left and the detail widgets move 70 left.
		float m_TabsRightX = m_CharactersTab.transform.localPosition.x + ( m_CharacterName.width * 0.5f );
		if( m_TabsRightX > m_ScreenWidth * 0.5f )
		{
			Vector3 m_TmpVector = m_CharactersTab.transform.localPosition;
			m_TmpVector.x -= 50;
			m_CharactersTab.transform.localPosition = m_TmpVector;
			// The specials tab reuses the characters tab position, so both tabs move together.
			m_SpecialsTab.transform.localPosition = m_TmpVector;

			m_TmpVector = m_CharacterName.transform.parent.localPosition;
			m_TmpVector.x -= 70;
			m_CharacterName.transform.parent.localPosition = m_TmpVector;
			m_SpecialText1.transform.parent.localPosition = m_TmpVector;
			
			m_TmpVector = m_CharacterDescription.transform.localPosition;
			m_TmpVector.x -= 70;
			m_CharacterDescription.transform.localPosition = m_TmpVector;
			
			m_TmpVector = m_CharacterSpinnerMessagePanel.transform.localPosition;
			m_TmpVector.x -= 70;
			m_CharacterSpinnerMessagePanel.transform.localPosition = m_TmpVector;
			
			m_TmpVector = m_SpecialDescription.transform.localPosition;
			m_TmpVector.x -= 70;
			m_SpecialDescription.transform.localPosition = m_TmpVector;
			
			m_TmpVector = m_SpecialPurchased.transform.localPosition;
			m_TmpVector.x -= 70;
			m_SpecialPurchased.transform.localPosition = m_TmpVector;
			
			m_TmpVector = m_CharacterSelectButton.transform.localPosition;
			m_TmpVector.x -= 70;
			m_CharacterSelectButton.transform.localPosition = m_TmpVector;
			
			m_TmpVector = m_CharacterFreeTrialButton.transform.localPosition;
			m_TmpVector.x -= 70;
			m_CharacterFreeTrialButton.transform.localPosition = m_TmpVector;
			
			m_TmpVector = m_CharacterRentInfoPanel.transform.localPosition;
			m_TmpVector.x -= 70;
			m_CharacterRentInfoPanel.transform.localPosition = m_TmpVector;
			
			m_TmpVector = m_SpecialBuyButton.transform.localPosition;
			m_TmpVector.x -= 70;
			m_SpecialBuyButton.transform.localPosition = m_TmpVector;

			// The share button takes the special buy button's shifted x but keeps its own y.
			m_TmpVector.y = m_FacebookShareButton.transform.localPosition.y;
			m_FacebookShareButton.transform.localPosition = m_TmpVector;

			// For a tab at x 500, a name width of 600 and a 1280 screen, the right edge is 800 and
			// the shrink is 800 - 640 - 70 = 90, so each label loses 90 width.
			float m_Width = m_TabsRightX - ( m_ScreenWidth * 0.5f ) - 70;
			m_CharacterName.width -= ( int ) m_Width;
			m_CharacterNameShadow.width -= ( int ) m_Width;
			m_CharacterDescription.width -= ( int ) m_Width;
			m_SpecialText1.width -= ( int ) m_Width;
			m_SpecialText2.width -= ( int ) m_Width;
			m_SpecialDescription.width -= ( int ) m_Width;
		}

		// The weapons tab is measured and shifted independently of the characters tab, using the
		// weapon name label width.
		float m_WeaponTabsRightX = m_WeaponsTab.transform.localPosition.x + ( m_WeaponName.width * 0.5f );
		if( m_WeaponTabsRightX > m_ScreenWidth * 0.5f )
		{
			Vector3 m_TmpVector = m_WeaponsTab.transform.localPosition;
			m_TmpVector.x -= 50;
			m_WeaponsTab.transform.localPosition = m_TmpVector;

			m_TmpVector = m_WeaponName.transform.parent.localPosition;
			m_TmpVector.x -= 70;
			m_WeaponName.transform.parent.localPosition = m_TmpVector;

			m_TmpVector = m_WeaponDescription.transform.localPosition;
			m_TmpVector.x -= 70;
			m_WeaponDescription.transform.localPosition = m_TmpVector;
			
			m_TmpVector = m_WeaponSelectButton.transform.localPosition;
			m_TmpVector.x -= 70;
			m_WeaponSelectButton.transform.localPosition = m_TmpVector;
			
			m_TmpVector = m_WeaponFreeTrialButton.transform.localPosition;
			m_TmpVector.x -= 70;
			m_WeaponFreeTrialButton.transform.localPosition = m_TmpVector;
			
			m_TmpVector = m_WeaponRentInfoPanel.transform.localPosition;
			m_TmpVector.x -= 70;
			m_WeaponRentInfoPanel.transform.localPosition = m_TmpVector;

			float m_Width = m_WeaponTabsRightX - ( m_ScreenWidth * 0.5f ) - 70;
			m_WeaponName.width -= ( int ) m_Width;
			m_WeaponNameShadow.width -= ( int ) m_Width;
			m_WeaponDescription.width -= ( int ) m_Width;
		}

		// Recorded after any shift above, so later repositioning in the detail loaders starts from
		// the adjusted layout.
		m_CharacterSelectButtonX = m_CharacterSelectButton.transform.localPosition.x;
		m_WeaponSelectButtonX = m_WeaponSelectButton.transform.localPosition.x;
	}

	void Update()
	{
		// Polls rentals every frame. A rental flagged as expired is handed to the June.Store
		// status update, and a false result opens the matching rent popup.
		if( Application.isPlaying )
		{
			if( June.Store.IsCharacterRented && June.Store.IsCharacterRentExpired )
			{
				// The rented item is read before the status update, so the popup can still show it
				// after the rental is cleared.
				June.StoreItem m_StoreItem = June.Store.RentedCharacter;
				bool m_ExpireStatus = June.Store.CheckAndUpdateCharacterRentStatus();
				if( !m_ExpireStatus )
				{
					// The character preview is hidden while the rent popup is open; CloseCallback
					// reactivates it.
					m_CharacterSkeleton.gameObject.SetActive( false );
					m_CharacterRentPopup.m_StoreItem = m_StoreItem;
					m_CharacterRentPopup.m_Via = "Store";
					m_CharacterRentPopup.Show( true );
				}
			}

			if( June.Store.IsWeaponRented && June.Store.IsWeaponRentExpired )
			{
				June.StoreItem m_StoreItem = June.Store.RentedWeapon;
				bool m_ExpireStatus = June.Store.CheckAndUpdateWeaponRentStatus();
				if( !m_ExpireStatus )
				{
					// The weapon rental popup also hides m_CharacterSkeleton, the same preview
					// that CloseCallback reactivates.
					m_CharacterSkeleton.gameObject.SetActive( false );
					m_WeaponRentPopup.m_StoreItem = m_StoreItem;
					m_WeaponRentPopup.m_Via = "Store";
					m_WeaponRentPopup.Show( true );
				}
			}
		}
	}
	
	void AddEventListeners()
	{
		// Cancels any further pending invocation of this method, so the listeners are added only
		// once per call.
		CancelInvoke( "AddEventListeners" );

	    UIEventListener.Get(m_HomeButton).onClick += HomeButtonOnTap;

        var onCharactersTabTap = new UIEventListener.VoidDelegate(CharactersTabButtonOnTap);
        var onWeaponsTabTap = new UIEventListener.VoidDelegate(WeaponsTabButtonOnTap);
        var onSpecialsTabTap = new UIEventListener.VoidDelegate(SpecialsTabButtonOnTap);
        var onCharacterSelect = new UIEventListener.VoidDelegate(CharacterSelectButtonOnTap);
        var onWeaponSelect = new UIEventListener.VoidDelegate(WeaponSelectButtonOnTap);
        var onSpecialBuy = new UIEventListener.VoidDelegate(SpecialBuyButtonOnTap);
        var onBuyAddCoints = new UIEventListener.VoidDelegate(ICBuyButtonOnTap);
        var onCancelCoinPopup = new UIEventListener.VoidDelegate(ICCancelButtonOnTap);
		var onStoreFacebookShare = new UIEventListener.VoidDelegate(FacebookShareOnTap);
		var onCharacterFreeTrialButtonTap = new UIEventListener.VoidDelegate( CharacterFreeTrialButtonOnTap );
		var onWeaponFreeTrialButtonTap = new UIEventListener.VoidDelegate( WeaponFreeTrialButtonOnTap );
		var onNextButtonTap = new UIEventListener.VoidDelegate( NextButtonOnTap );
		var onPrevButtonTap = new UIEventListener.VoidDelegate( PrevButtonOnTap );

	    // Each += adds a handler; calling this method again would make every button fire twice.
	    UIEventListener.Get(m_CharactersTabButton).onClick += onCharactersTabTap;
	    UIEventListener.Get(m_WeaponsTabButton).onClick += onWeaponsTabTap;
	    UIEventListener.Get(m_SpecialsTabButton).onClick += onSpecialsTabTap;
	    UIEventListener.Get(m_CharacterSelectButton).onClick += onCharacterSelect;
	    UIEventListener.Get(m_WeaponSelectButton).onClick += onWeaponSelect;
	    UIEventListener.Get(m_SpecialBuyButton).onClick += onSpecialBuy;
	    UIEventListener.Get(m_ICBuyButton).onClick += onBuyAddCoints;
		UIEventListener.Get(m_ICCancelButton).onClick += onCancelCoinPopup;
		UIEventListener.Get(m_FacebookShareButton).onClick += onStoreFacebookShare;
		UIEventListener.Get(m_CharacterFreeTrialButton).onClick += onCharacterFreeTrialButtonTap;
		UIEventListener.Get(m_WeaponFreeTrialButton).onClick += onWeaponFreeTrialButtonTap;
		UIEventListener.Get(m_NextArrowButton).onClick += onNextButtonTap;
		UIEventListener.Get(m_PrevArrowButton).onClick += onPrevButtonTap;

		// Drag-end hooks that recenter the grids and load the centered item's details.
		m_CharacterDragablePanel.juneOnDragFinished += this.CharacterDragFinished;
		m_WeaponsDragablePanel.juneOnDragFinished += this.WeaponDragFinished;

		// Both rent popups report success through these adapters and share CloseCallback to
		// restore the preview and selection.
		m_CharacterRentPopup.m_RentedCallback = CharacterRentedCallback;
		m_CharacterRentPopup.m_CloseCallback = CloseCallback;
		m_WeaponRentPopup.m_RentedCallback = WeaponRentedCallback;
		m_WeaponRentPopup.m_CloseCallback = CloseCallback;
	}
	
	void OnDestroy()
	{

	}

	void NextButtonOnTap( GameObject go )
	{
		// Only advances within the active tab's bounds, and the characters tab is checked first.
		// With 5 characters at index 4 nothing changes, but the arrows are still refreshed.
		if( m_CharactersTab.activeInHierarchy && m_CurrentCharacterIndex < m_MyCharactersList.Count - 1 )
		{
			OnCharacterSelect( m_MyCharactersList[ m_CurrentCharacterIndex + 1 ] );
		}
		else if( m_WeaponsTab.activeInHierarchy && m_CurrentWeaponIndex < m_MyWeaponsList.Count - 1 )
		{
			OnWeaponSelect( m_MyWeaponsList[ m_CurrentWeaponIndex + 1 ] );
		}

		UpdateNavigationButtons();
	}

	void PrevButtonOnTap( GameObject go )
	{
		// Mirrors NextButtonOnTap: moves back one item only when the active tab's index is above
		// 0.
		if( m_CharactersTab.activeInHierarchy && m_CurrentCharacterIndex > 0 )
		{
			OnCharacterSelect( m_MyCharactersList[ m_CurrentCharacterIndex - 1 ] );
		}
		else if( m_WeaponsTab.activeInHierarchy && m_CurrentWeaponIndex > 0 )
		{
			OnWeaponSelect( m_MyWeaponsList[ m_CurrentWeaponIndex - 1 ] );
		}

		UpdateNavigationButtons();
	}

	/// <summary>
	/// Must run after a tab is activated, because it reads activeInHierarchy. With 5 weapons at
	/// index 0, prev hides and next shows; at index 4, next hides.
	/// </summary>
	void UpdateNavigationButtons()
	{
		m_NextArrowButton.SetActive( true );
		m_PrevArrowButton.SetActive( true );

		if( m_CharactersTab.activeInHierarchy )
		{
			if( m_CurrentCharacterIndex == 0 )
			{
				m_PrevArrowButton.SetActive( false );
			}
			else
			{
				m_PrevArrowButton.SetActive( true );
			}

			if( m_CurrentCharacterIndex >= m_MyCharactersList.Count - 1 )
			{
				m_NextArrowButton.SetActive( false );
			}
			else
			{
				m_NextArrowButton.SetActive( true );
			}
		}
		else if( m_WeaponsTab.activeInHierarchy )
		{
			if( m_CurrentWeaponIndex == 0 )
			{
				m_PrevArrowButton.SetActive( false );
			}
			else
			{
				m_PrevArrowButton.SetActive( true );
			}

			if( m_CurrentWeaponIndex >= m_MyWeaponsList.Count - 1 )
			{
				m_NextArrowButton.SetActive( false );
			}
			else
			{
				m_NextArrowButton.SetActive( true );
			}
		}
		else
		{
			// The specials tab, or no tab, hides both arrows.
			m_NextArrowButton.SetActive( false );
			m_PrevArrowButton.SetActive( false );
		}
	}
	
	void CharacterFreeTrialButtonOnTap( GameObject go )
	{
		// Asks before replacing an active character rental; any answer other than "No" goes ahead
		// with RentCharacter.
		if( June.Store.IsCharacterRented )
		{
			Etcetera.ShowAlert( "Are you sure?", "If you equip this your current trial will expire. Still equip?", "Yes", "No", delegate(string buttonText) {
				if(buttonText == "No")
					return;

				RentCharacter();
			});

			return;
		}

		RentCharacter();
	}

	void RentCharacter()
	{
		// Takes the store item from the selected grid object, so a character must already be
		// loaded by LoadCharacterDetails.
		June.StoreItem m_StoreItem = m_SelectedCharacterObj.GetComponent<CharacterItemScript>().m_Character.StoreItem;
		// The branch follows the price panel that LoadCharacterDetails showed: the video panel
		// means pay by watching an ad, otherwise pay in coins.
		if( m_CharacterFreeTrialButtonVideoPricePanel.activeInHierarchy )
		{
			string provider = June.Ads.AdManager.Video.FirstReadyProvider;

			// If no video ad is ready, no rental happens here; only the tap event at the end is
			// published.
			if( June.Ads.AdManager.Video.IsReady )
			{
				June.Ads.AdManager.Video.ShowAd(delegate(bool status)
				{
					Util.Log("[RentPopup] VideoAdManager.Show Callback hasCompleted:" + status);
					// Video_Started is published inside the ad callback, whatever the outcome;
					// curr_runs reports RacesTotal + 1, so 12 finished races report 13.
					Dictionary<string, object> eventParams = new Dictionary<string, object>() 
					{ {"VIA", "STORE"}, { "PROV", provider }, { "curr_runs", (PlayerProfile.RacesTotal + 1).ToString() }, { "curr_missions", PlayerProfile.RacesPlayedForCurrentMission.ToString() } };
					June.MessageBroker.Publish(June.Analytics.AnalyticsManager.EventSubscribeMessages.Video_Started, eventParams);

					// Only a fully watched ad rents the item; otherwise rent_fail is published and
					// the player is told to watch the whole video.
					if (status)
					{
						bool isRented = June.Store.Rent( m_StoreItem );
						CharacterRented( isRented );

						eventParams.Clear();
						eventParams = new Dictionary<string, object>() { { "via", "Store" }, { "item", m_StoreItem != null ? m_StoreItem.Name : "null" }, { "Type", "Video" } };
						June.MessageBroker.Publish("//rent/rent_success", eventParams);

						eventParams.Clear();
						eventParams = new Dictionary<string, object>() 
						{ {"VIA", "STORE"}, { "PROV", provider }, { "curr_runs", (PlayerProfile.RacesTotal + 1).ToString() }, { "curr_missions", PlayerProfile.RacesPlayedForCurrentMission.ToString() } };
						June.MessageBroker.Publish(June.Analytics.AnalyticsManager.EventSubscribeMessages.Video_Watched, eventParams);
					}
					else
					{
						eventParams.Clear();
						eventParams = new Dictionary<string, object>() { { "via", "Store" }, { "item", m_StoreItem != null ? m_StoreItem.Name : "null" }, { "Type", "Video" } };
						June.MessageBroker.Publish("//rent/rent_fail", eventParams);

						Etcetera.ShowAlert( ScriptLocalization.Get( "Rent" ), ScriptLocalization.Get( "You need to watch the entire video to rent the item." ), "OK" );
					}
				});
			}
		}
		else
		{
			// The rent cost is deducted and saved before June.Store.Rent is called; a RentCost of
			// 50 calls UpdateCoins(-50).
			int m_RentCost = Convert.ToInt32( m_StoreItem.RentCost );
			PlayerProfile.UpdateCoins( m_RentCost * -1 );
			PlayerProfile.Save();
			
			bool m_Rented = June.Store.Rent( m_StoreItem );
			CharacterRented( m_Rented );

			Dictionary<string, object> eventParams = new Dictionary<string, object>() { {"via", "Store"}, {"item", m_StoreItem != null ? m_StoreItem.Name : "null"}, {"Type", "Coin"} };
			June.MessageBroker.Publish("//rent/rent_success", eventParams);
		}

	    // Published on every path, including the video path, where it fires before the ad callback
	    // runs.
	    Dictionary<string, object> eventParams1 = new Dictionary<string, object>() { {"via", "Store"}, {"item", m_StoreItem != null ? m_StoreItem.Name : "null"} };
		June.MessageBroker.Publish("//rent/store_rent_button_tap", eventParams1);
	}

	void WeaponFreeTrialButtonOnTap( GameObject go )
	{
		// Same confirmation as for characters: an active weapon rental is replaced only if the
		// answer is not "No".
		if( June.Store.IsWeaponRented )
		{
			Etcetera.ShowAlert( "Are you sure?", "If you equip this your current trial will expire. Still equip?", "Yes", "No", delegate(string buttonText) {
				if(buttonText == "No")
					return;

				RentWeapon();
			});

			return;
		}

		RentWeapon();
	}

	/// <summary>
	/// Same flow as RentCharacter, but it reads the selected weapon object and finishes through
	/// WeaponRented.
	/// </summary>
	void RentWeapon()
	{
        June.StoreItem m_StoreItem = m_SelectedWeaponObject.GetComponent<WeaponItemScript>().m_Weapon.StoreItem;
		if( m_WeaponFreeTrialButtonVideoPricePanel.activeInHierarchy )
		{
			Util.Log( "[RentPopup] TryButtonTap Show Ad" );
			string provider = June.Ads.AdManager.Video.FirstReadyProvider;

			if( June.Ads.AdManager.Video.IsReady )
			{
				June.Ads.AdManager.Video.ShowAd(delegate(bool status)
				{
					Util.Log("[RentPopup] VideoAdManager.Show Callback hasCompleted:" + status);
					Dictionary<string, object> eventParams = new Dictionary<string, object>() 
					{ {"VIA", "STORE"}, { "PROV", provider }, { "curr_runs", (PlayerProfile.RacesTotal + 1).ToString() }, { "curr_missions", PlayerProfile.RacesPlayedForCurrentMission.ToString() } };
					June.MessageBroker.Publish(June.Analytics.AnalyticsManager.EventSubscribeMessages.Video_Started, eventParams);

					if (status)
					{
						bool isRented = June.Store.Rent( m_StoreItem );
						WeaponRented( isRented );

						eventParams.Clear();
						eventParams = new Dictionary<string, object>() { { "via", "Store" }, { "item", m_StoreItem != null ? m_StoreItem.Name : "null" }, { "Type", "Video" } };
						June.MessageBroker.Publish("//rent/rent_success", eventParams);

						eventParams.Clear();
						eventParams = new Dictionary<string, object>() 
						{ {"VIA", "STORE"}, { "PROV", provider }, { "curr_runs", (PlayerProfile.RacesTotal + 1).ToString() }, { "curr_missions", PlayerProfile.RacesPlayedForCurrentMission.ToString() } };
						June.MessageBroker.Publish(June.Analytics.AnalyticsManager.EventSubscribeMessages.Video_Watched, eventParams);
					}
					else
					{
						eventParams.Clear();
						eventParams = new Dictionary<string, object>() { { "via", "Store" }, { "item", m_StoreItem != null ? m_StoreItem.Name : "null" }, { "Type", "Video" } };
						June.MessageBroker.Publish("//rent/rent_fail", eventParams);

						Etcetera.ShowAlert( ScriptLocalization.Get( "Rent" ), ScriptLocalization.Get( "You need to watch the entire video to rent the item." ), "OK" );
					}
				});
			}
		}
		else
		{
			int m_RentCost = Convert.ToInt32( m_StoreItem.RentCost );
			PlayerProfile.UpdateCoins( m_RentCost * -1 );
			PlayerProfile.Save();

			bool m_Rented = June.Store.Rent( m_StoreItem );
			WeaponRented( m_Rented );

			Dictionary<string, object> eventParams = new Dictionary<string, object>() { {"via", "Store"}, {"item", m_StoreItem != null ? m_StoreItem.Name : "null"}, {"Type", "Coin"} };
			June.MessageBroker.Publish("//rent/rent_success", eventParams);
		}

	    Dictionary<string, object> eventParams1 = new Dictionary<string, object>() { {"via", "Store"}, {"item", m_StoreItem != null ? m_StoreItem.Name : "null"} };
		June.MessageBroker.Publish("//rent/store_rent_button_tap", eventParams1);
	}

	void CharacterRented( bool status )
	{
		// Does nothing on a failed rental, so the trial button and flags stay as they were.
		if( status )
		{
			CharacterItemScript m_ChItemScript = m_SelectedCharacterObj.GetComponent<CharacterItemScript>();
			Character m_SelectedCharacter = m_ChItemScript.m_Character;

			m_CharacterFreeTrialButton.SetActive( false );
			m_CharacterRentInfoPanel.SetActive( true );
			m_CharacterRentInfoLabel.text = string.Format( m_RentRacesFormat, June.Store.RentedCharacterValue );
			m_CharacterRentInfoPanel.GetComponent<TweenScale>().PlayForward();

			// Clears every item's tick and races panel. The rented item then gets its races panel
			// instead of a tick, set just below.
			SetCharacterSelectedFlag();

			m_ChItemScript.m_CharacterSelected.SetActive( false );
			m_ChItemScript.m_RacesPanel.SetActive( true );
			m_ChItemScript.m_RacesLabel.text = string.Format( m_RentRacesFormat, June.Store.RentedCharacterValue );
		}
	}

	void WeaponRented( bool status )
	{
		if( status )
		{
			WeaponItemScript m_WeaponItemScript = m_SelectedWeaponObject.GetComponent<WeaponItemScript>();
			Weapon m_SelectedWeapon = m_WeaponItemScript.m_Weapon;

			m_WeaponFreeTrialButton.SetActive( false );
			m_WeaponRentInfoPanel.SetActive( true );
			m_WeaponRentInfoLabel.text = string.Format( m_RentRacesFormat, June.Store.RentedWeaponValue );
			m_WeaponRentInfoPanel.GetComponent<TweenScale>().PlayForward();

			// The weapon tick is cleared the same way; the rented item shows its races counter
			// rather than the selected mark.
			SetWeaponSelectedFlag();

			// Stored so the tab's later reselect and CenterOnSelectedWeapon follow the rented
			// weapon.
			SelectedWeapon = m_SelectedWeapon;

			m_WeaponItemScript.m_WeaponSelected.SetActive( false );
			m_WeaponItemScript.m_RacesPanel.SetActive( true );
			m_WeaponItemScript.m_RacesLabel.text = string.Format( m_RentRacesFormat, June.Store.RentedWeaponValue );
		}
	}

	/// <summary>
	/// These adapters fit the RentPopupScript callback signature; the item type string is not used.
	/// </summary>
	void CharacterRentedCallback( bool status, string itemType )
	{
		CharacterRented( status );
	}

	void WeaponRentedCallback( bool status, string itemType )
	{
		WeaponRented( status );
	}

	/// <summary>
	/// Reactivates the preview hidden by Update. If neither a character nor a weapon rental is
	/// still active, it reloads the player's current character or weapon, depending on which tab is
	/// on show, and reapplies the current weapon skin.
	/// </summary>
	void CloseCallback()
	{
		m_CharacterSkeleton.gameObject.SetActive( true );

		if( !June.Store.IsCharacterRented && !June.Store.IsWeaponRented )
		{
			if( m_CharactersTab.activeInHierarchy )
			{
				int characterIndex = GetCharacterIndexByID( PlayerProfile.CurrentCharacterId );
				LoadCharacterDetails( m_MyCharactersList[ characterIndex ] );
				m_MyCharactersList[ characterIndex ].GetComponent<CenterOnObject>().dragPanel = m_CharacterDragablePanel;
				m_MyCharactersList[ characterIndex ].GetComponent<CenterOnObject>().CenterOnThis();
				SetCharacterSelectButton( PlayerProfile.CurrentCharacter );
				SetCharacterSelectedFlag();
			}
			else if( m_WeaponsTab.activeInHierarchy )
			{
				int weaponIndex = GetIndexForWeapon( PlayerProfile.CurrentCharacterWeapon );
				if( weaponIndex >= 0 )
				{
					LoadWeaponDetails( m_MyWeaponsList[ weaponIndex ] );
					// Centering is delayed by 0.1 s through Invoke; CenterOnSelectedWeapon uses
					// SelectedWeapon, which LoadWeaponDetails has just set.
					Invoke( "CenterOnSelectedWeapon", 0.1f );
					SetWeaponSelectButton( PlayerProfile.CurrentCharacterWeapon );
					SetWeaponSelectedFlag();
				}
			}
			
			m_CharacterSkeleton.skeleton.SetSkin( PlayerProfile.CurrentCharacterWeapon.SkinName );
		}
	}

	void FacebookShareOnTap( GameObject go )
	{
		June.MessageBroker.Publish("//facebook/store_facebook_button_tap");
		
		// The popup is created once and parented to this object at unit scale; its m_Target points
		// back at this scene object.
		if( null == m_FacebookSharePopup )
		{
			GameObject go1 = Instantiate( m_FacebookSharePopupPrefab, Vector3.zero, Quaternion.identity ) as GameObject;
			go1.transform.parent = gameObject.transform;
			go1.transform.localPosition = Vector3.zero;
			go1.transform.localScale = Vector3.one;

			m_FacebookSharePopup = go1.GetComponent<FacebookSharePopupScript>();
			m_FacebookSharePopup.m_Target = this.gameObject;
		}

		// Previews are hidden while the popup is open; FacebookSharePopupOnClose shows them again.
		HideCharacterBehindPopup();
		m_FacebookSharePopup.m_ViaScene = "Store";
		m_FacebookSharePopup.Show();
	}

	void FacebookSharePopupOnClose()
	{
		ShowCharacterBehindPopup();
	}
	
	void HomeButtonOnTap( GameObject go )
	{
		// Returns to the main menu scene; the back button reaches this method with a null sender.
		SceneManager.PopSceneTo( "MainMenu", false );

		June.MessageBroker.Publish("//store/home_tap");
	}

	void CharactersTabButtonOnTap( GameObject go )
	{
		// All tabs are hidden first so only one is active. The selection icon and glow then move
		// to the tapped button's y.
		HideAllTabs();

		m_CharactersTab.SetActive( true );

		Vector3 m_TmpVector = m_TabSelectedIcon.transform.localPosition;
		m_TmpVector.y = m_CharactersTabButton.transform.localPosition.y;
		m_TabSelectedIcon.transform.localPosition = m_TmpVector;

		m_TmpVector = m_GlowIcon.transform.localPosition;
		m_TmpVector.y = m_CharactersTabButton.transform.localPosition.y;
		m_GlowIcon.transform.localPosition = m_TmpVector;

		m_TabName.text = "Characters";

		// Builds the grid on the first visit only; later visits just reapply the current weapon
		// skin.
		PopulateCharacterScreen();
		
		UpdateNavigationButtons();

        June.MessageBroker.Publish("//store/character_tab_tap");
        June.MessageBroker.Publish(June.Analytics.AnalyticsManager.EventSubscribeMessages.CharacterStore_Tap);

	}
	
	void WeaponsTabButtonOnTap( GameObject go )
	{
		HideAllTabs();
		
		m_WeaponsTab.SetActive( true );
		
		Vector3 m_TmpVector = m_TabSelectedIcon.transform.localPosition;
		m_TmpVector.y = m_WeaponsTabButton.transform.localPosition.y;
		m_TabSelectedIcon.transform.localPosition = m_TmpVector;
		
		m_TmpVector = m_GlowIcon.transform.localPosition;
		m_TmpVector.y = m_WeaponsTabButton.transform.localPosition.y;
		m_GlowIcon.transform.localPosition = m_TmpVector;
		
		m_TabName.text = "Weapons";
		
		// Builds the weapon grid on the first visit; later visits reselect the object at
		// m_CurrentWeaponIndex.
		PopulateWeaponsScreen();
		
		UpdateNavigationButtons();

		June.MessageBroker.Publish("//store/weapon_tab_tap");
		June.MessageBroker.Publish(June.Analytics.AnalyticsManager.EventSubscribeMessages.WeaponStore_Tap);
	}

	public void SpecialsTabButtonOnTap( GameObject go )
	{
		HideAllTabs();

		m_SpecialsTab.SetActive( true );

		Vector3 m_TmpVector = m_TabSelectedIcon.transform.localPosition;
		m_TmpVector.y = m_SpecialsTabButton.transform.localPosition.y;
		m_TabSelectedIcon.transform.localPosition = m_TmpVector;

		m_TmpVector = m_GlowIcon.transform.localPosition;
		m_TmpVector.y = m_SpecialsTabButton.transform.localPosition.y;
		m_GlowIcon.transform.localPosition = m_TmpVector;

		m_TabName.text = "Specials";

		// The specials grid is built only once.
		PopulateSepcialsScreen();

		SkeletonDataAsset m_SkeletonAsset = null;
        // The specials preview shows the player's current character, looping its "Win" animation
        // at 0.8 speed with the skin of that character's selected weapon.
        m_SkeletonAsset = AssetManager.Instance.GetSkeletonDataForCharacter(PlayerProfile.CurrentCharacter.CharacterAtlas);
		SkeletonAnimation m_CurrentCharacterSkeleton = m_SpecialCharacter.GetComponent<SkeletonAnimation>();
		m_CurrentCharacterSkeleton.skeletonDataAsset = m_SkeletonAsset;
		m_CurrentCharacterSkeleton.Reset();
		m_CurrentCharacterSkeleton.state.SetAnimation( 0, "Win", true );
		m_CurrentCharacterSkeleton.state.TimeScale = 0.8f;
		m_CurrentCharacterSkeleton.skeleton.SetSkin( PlayerProfile.CurrentCharacter.SelectedWeapon.SkinName );

		// Neither the character nor the weapon tab is active now, so both arrows hide.
		UpdateNavigationButtons();

		June.MessageBroker.Publish("//store/special_tab_tap");
		June.MessageBroker.Publish(June.Analytics.AnalyticsManager.EventSubscribeMessages.SpecialStore_Tap);
	}

	void HideAllTabs()
	{
		m_CharactersTab.SetActive( false );
		m_WeaponsTab.SetActive( false );
		m_SpecialsTab.SetActive( false );
	}

	void UpdateCoins() 
	{
        m_CoinsHud.Refresh();
	}

    /// <summary>
    /// An empty or null message falls back to the purchase-verification text; the previews are
    /// hidden so the overlay is not covered.
    /// </summary>
    void ShowLoading(string message = null)
    {
        if (string.IsNullOrEmpty(message))
        {
            message = Messeges.VERIFYING_PURCHASE_MESSAGE;
        }
        
        PurchaseLoadingLabel.text = message;
        PurchaseLoading.SetActive(true);
        HideCharacterBehindPopup();
    }

	/// <summary>
	/// Also restores the previews that ShowLoading hid, so callers that show them again repeat an
	/// idempotent step.
	/// </summary>
	void HideLoading() 
	{
		PurchaseLoading.SetActive(false);
        ShowCharacterBehindPopup();
	}

	/// <summary>
	/// The title and icon arguments are reordered to match ShowNativePopup; the callback receives
	/// the YES/NO choice as a bool.
	/// </summary>
	void ShowConversionPopup( string title, string icon, string message, Action<bool> action )
	{
		ShowNativePopup( icon, title, message, "YES", "NO", action );
    }
	
	#region Specials Methods
	
	void PopulateSepcialsScreen()
	{
		// Cancels any pending delayed call of this method before the one-time guard.
		CancelInvoke( "PopulateSepcialsScreen" );

		if( IsSpecialsPopulated )
			return;
		
		IsSpecialsPopulated = true;

        m_StoreItems = June.Store.SpecialItems;

		int m_ClippedPanelWidth = m_BackgroundTexture.width;
		Vector4 m_ClippedRegion = m_SpecialsClippedPanel.baseClipRegion;
		// The clip width is 300 less than the background, for example 1280 gives 980.
		m_ClippedRegion.z = m_ClippedPanelWidth - 300;
		m_SpecialsClippedPanel.baseClipRegion = m_ClippedRegion;

		m_MySpecialsList = new List<GameObject>();

		PopulateSpecialsPanel();
	}
	
	void PopulateSpecialsPanel()
	{
		// Each store item becomes a grid child with a click handler; the grid is repositioned
		// after every addition.
		foreach( June.StoreItem m_String in m_StoreItems)
        {
			GameObject newSpecialItem = Instantiate( m_SpecialItemPrefab, Vector3.zero, Quaternion.identity ) as GameObject;
			newSpecialItem.transform.parent = m_SpecialItemsGrid.transform;
			newSpecialItem.transform.localPosition = new Vector3( 0, -115, 0 );
			newSpecialItem.transform.localScale = Vector3.one;
			
			UIEventListener.Get( newSpecialItem ).onClick += this.OnSpecialSelect;

			PopulateMySpecial( m_String , newSpecialItem );
			
			if( m_MySpecialsList != null )
			{
				m_MySpecialsList.Add( newSpecialItem );
			}

			m_SpecialItemsGrid.GetComponent<UIGrid>().Reposition();
		}

		// The first special is shown by default, so the list needs at least one item.
		LoadSpecialDetails( m_MySpecialsList[0] );
	}

	public void PopulateMySpecial( June.StoreItem item, GameObject go )
	{
		SpecialItemScript m_SpecialItemScript = go.GetComponent<SpecialItemScript>();
		m_SpecialItemScript.m_Item = item;
		m_SpecialItemScript.m_ItemIcon.spriteName = item.Image;
		m_SpecialItemScript.m_ItemIcon.MakePixelPerfect();

		// One-time items show no quantity and a centered icon; other items show their quantity
		// with the icon scaled to 1.2.
		if( item.Type == "OneTime" )
		{
			m_SpecialItemScript.m_Value.gameObject.SetActive( false );
			m_SpecialItemScript.m_ItemIcon.gameObject.transform.localPosition = Vector3.zero;
		}
		else
		{
			m_SpecialItemScript.m_ItemIcon.transform.localScale = new Vector3( 1.2f, 1.2f, 1.0f );
			m_SpecialItemScript.m_Value.text = item.Quantity.ToString();
			
			// This one image name gets its icon raised 50 units.
			if( item.Image == "CoinPack4000" )
			{
				m_SpecialItemScript.m_ItemIcon.transform.localPosition = new Vector3( 0, 50, 0 );
			}
		}
	}
	
	public void LoadSpecialDetails( GameObject go )
	{
		SpecialItemScript specialItemScript = go.GetComponent<SpecialItemScript>();
		// Both title labels take the item name, and the description label takes its description.
		m_SpecialText2.text = m_SpecialText1.text = specialItemScript.m_Item.Name;
		m_SpecialDescription.text = specialItemScript.m_Item.Description;

		SetSpecialSelectButton( specialItemScript.m_Item );

		SelectedSpecial = specialItemScript.m_Item;
		m_SelectedWeaponObject = go;
	}
	
	void SetSpecialSelectButton( June.StoreItem storeItem )
	{
		if( storeItem.Type == "OneTime" )
		{
			// A one-time item already owned shows the purchased badge instead of a buy button.
			// This applies to the coin doubler with doubling enabled, or ads removal with ads
			// disabled.
			if( storeItem.Id == June.Store.CoinDoubler  && PlayerProfile.IsCoinsDoublerEnabled )
			{
				m_SpecialBuyButton.SetActive( false );
				m_SpecialPurchased.SetActive( true );
				return;
			}
			else if( storeItem.Id == June.Store.RemoveAds && PlayerProfile.IsAdsDisabled )
			{
				m_SpecialBuyButton.SetActive( false );
				m_SpecialPurchased.SetActive( true );
				return;
			}
		}

		m_SpecialBuyButton.SetActive( true );
		m_SpecialPurchased.SetActive( false );
		// With "#.##", a price of 4.99 renders as "4.99" and 5.00 as "5", after the currency
		// symbol.
		m_SpecialPriceLabel.text = string.Format ( "{0} {1}", storeItem.CurrencySymbol, storeItem.CurrentPrice.ToString( "#.##" ) );
	}

	// Get index for the given special item
	int GetIndexForSpecial( June.StoreItem special )
	{
		// Matches by Id and gives the position of the first match; when nothing matches it gives
		// 0, the first item.
		int specialIndex = 0;
		foreach( GameObject go in m_MySpecialsList )
		{
			SpecialItemScript m_SpecialItemScript = go.GetComponent<SpecialItemScript>();
			June.StoreItem m_TempSpecial = m_SpecialItemScript.m_Item;
			if( m_TempSpecial.Id == special.Id )
			{
				return specialIndex;
			}
			
			specialIndex++;
		}
		
		return 0;
	}

	void OnSpecialSelect( GameObject go )
	{
		June.StoreItem storeItem = go.GetComponent<SpecialItemScript>().m_Item;
		int m_TmpIndex = GetIndexForSpecial( storeItem );
		// The tapped item is centered in the specials scroll view before its details load.
		m_MySpecialsList[m_TmpIndex].GetComponent<CenterOnObject>().dragPanel = m_SpecialsDragablePanel;
		m_MySpecialsList[m_TmpIndex].GetComponent<CenterOnObject>().CenterOnThis();
		
		LoadSpecialDetails( go );

		June.MessageBroker.Publish("//store/special_tap", "item_name", storeItem != null ? storeItem.Name : "NA");
	}

    void SpecialBuyButtonOnTap(GameObject go)
    {
        // Purchases stop at once when the device reports no network.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Etcetera.ShowAlert("Purchase", "Please check the internet connection and try again.", "Ok");
            return;
        }

        if (this.SelectedSpecial != null)
        {
            // Account permission is checked before any purchase; without it only the permission
            // flow starts and nothing is bought.
            if( !Etcetera.CheckIfPermissionGranted( "android.permission.GET_ACCOUNTS" ) )
            {
                ShowAccountPermissionsPopup();
            }
            else
            {
                ShowLoading( null );
                HideCharacterBehindPopup();
                // The result arrives in SpecialPurchaseSuccessfull, which hides the loading
                // overlay.
                June.Store.Purchase( this.SelectedSpecial, this.SpecialPurchaseSuccessfull );
            }
        }
        else
        {
            // The same connection message is shown when no special is selected.
            Etcetera.ShowAlert("Purchase", "Please check the internet connection and try again.", "Ok");
        }
    }

	void SpecialPurchaseSuccessfull( June.PurchaseStatus status, string error )
	{
		HideLoading();
        ShowCharacterBehindPopup();

        // On success the coins HUD refreshes and the buy button is rebuilt, which swaps owned
        // one-time items to the purchased badge.
        if (status == June.PurchaseStatus.Success)
		{
			UpdateCoins();
			Etcetera.ShowAlert("Purchase", "Purchase was successful!", "Awesome");
            // Update buttons
            SetSpecialSelectButton(this.SelectedSpecial);

			// VIA is the scene the store was reached from, or the store scene itself when
			// VIA_SCENE is empty.
			string viaScene = string.IsNullOrEmpty( SceneManager.VIA_SCENE ) ? SceneManager.CurrentScene : SceneManager.VIA_SCENE;
			string eventName = GetEventNameForCoinPack( SelectedSpecial );
			// Items without a known event name, such as a 500-coin pack, publish no purchase
			// event.
			if( !string.IsNullOrEmpty( eventName ) )
			{
				Dictionary<string, object> eventParams = new Dictionary<string, object>() { {"item_name", SelectedSpecial != null ? SelectedSpecial.Name : "NA"}, {"VIA", viaScene} };
				June.MessageBroker.Publish(eventName, eventParams);
			}
		}
		else if( status == June.PurchaseStatus.NoAccount )
		{
			HideLoading();
			Etcetera.ShowAlert("Purchase", "Cannot purchase. Please login to Google Play Account via Phone Settings!", "Ok");
		}
		else
		{
			Etcetera.ShowAlert("Purchase", "Purchase was unsuccessful!", "Ok");
		}
	}
	#endregion
	
	#region Weapons Methods

	void WeaponDragFinished()
	{
		// Ignored while IsWeaponClicked is true. Otherwise the grid recenters and the child now at
		// the center becomes the shown weapon.
		if( !IsWeaponClicked ) 
		{
			m_WeaponItemsGrid.gameObject.GetComponent<UICenterOnChild>().Recenter();
			GameObject newlyCenteredObj = m_WeaponItemsGrid.gameObject.GetComponent<UICenterOnChild>().centeredObject;
			LoadWeaponDetails( newlyCenteredObj );

			PlaySound( m_SwishSound );
		}
	}

	void PopulateWeaponsScreen()
	{
		CancelInvoke( "PopulateWeaponsScreen" );

		// On later visits the selected object is taken from m_CurrentWeaponIndex, and the preview
		// shows SelectedWeapon, or the player's weapon if none is selected.
		if( IsWeaponsPopulated )
		{
			m_SelectedWeaponObject = m_MyWeaponsList[ m_CurrentWeaponIndex ];
			UpdateWeaponSkin( ( this.SelectedWeapon == null ) ? PlayerProfile.CurrentCharacterWeapon : this.SelectedWeapon );
		
			return;
		}
		
		m_WeaponItemsList.SetActive( true );
		
		IsWeaponsPopulated = true;

		m_Weapons = WeaponManager.Instance.Items;
		int index = 0;

		// Old grid items are destroyed before the list is rebuilt.
		if( m_MyWeaponsList != null )
		{
			foreach( GameObject go in m_MyWeaponsList )
			{
				Destroy( go );
			}
		}
			
		int m_ClippedPanelWidth = m_BackgroundTexture.width;
		Vector4 m_ClippedRegion = m_WeaponClippedPanel.baseClipRegion;
		m_ClippedRegion.z = m_ClippedPanelWidth - 300;
		m_WeaponClippedPanel.baseClipRegion = m_ClippedRegion;
		
		m_MyWeaponsList = new List<GameObject>();
		PopulateWeaponPanel();

		// GetIndexForWeapon gives 0 when the player's weapon is not in the list, so the first
		// weapon is shown then.
		index = GetIndexForWeapon( PlayerProfile.CurrentCharacterWeapon );
		if( index >= 0 )
		{
			LoadWeaponDetails( m_MyWeaponsList[ index ] );
			Invoke( "CenterOnSelectedWeapon", 0.1f );
		}

		m_CurrentWeaponIndex = index;

		UpdateNavigationButtons();
	}

	void CenterOnSelectedWeapon()
	{
		// Centers on SelectedWeapon, not on the player's equipped weapon, after pointing the
		// helper at the weapons scroll view.
		int m_SelectedWeaponIndex = GetIndexForWeapon( this.SelectedWeapon );
		m_MyWeaponsList[ m_SelectedWeaponIndex ].GetComponent<CenterOnObject>().dragPanel = m_WeaponsDragablePanel;
		m_MyWeaponsList[ m_SelectedWeaponIndex ].GetComponent<CenterOnObject>().CenterOnThis();
	}

	void PopulateWeaponPanel()
	{
		// One grid child is made per weapon in WeaponManager order; that order is the index space
		// of m_MyWeaponsList.
		foreach( Weapon weapon in m_Weapons )
		{
			GameObject newWeaponItem = Instantiate( m_WeaponItemPrefab, Vector3.zero, Quaternion.identity ) as GameObject;
			newWeaponItem.transform.parent = m_WeaponItemsGrid.transform;
			newWeaponItem.transform.localPosition = new Vector3( 0, -115, 0 );
			newWeaponItem.transform.localScale = Vector3.one;
			
			UIEventListener.Get( newWeaponItem ).onClick += this.OnWeaponSelect;

			PopulateMyWeapon( weapon, newWeaponItem );
			
			if( m_MyWeaponsList != null )
			{
				m_MyWeaponsList.Add( newWeaponItem );
			}

			m_WeaponItemsGrid.GetComponent<UIGrid>().Reposition();
		}
	}

	public void PopulateMyWeapon( Weapon weapon, GameObject go ) 
	{
		WeaponItemScript weaponItemScript = go.GetComponent<WeaponItemScript>();
		weaponItemScript.m_Weapon = weapon;

		// The item script draws its own icon from the weapon's texture name.
		weaponItemScript.PopulateWeapon( weapon.TextureName );
	}
	
	public void LoadWeaponDetails( GameObject go ) 
	{
		WeaponItemScript weaponItemScript = go.GetComponent<WeaponItemScript>();
		m_WeaponNameShadow.text = m_WeaponName.text = weaponItemScript.m_Weapon.Name;

		// A weapon with a description shows plain text; one without shows up to three
		// special-power rows built from icons.
		if( !string.IsNullOrEmpty( weaponItemScript.m_Weapon.Description ) )
		{
			m_WeaponDescriptionPanel.SetActive( false );
			m_WeaponDescription.gameObject.SetActive( true );
			m_WeaponDescription.text = weaponItemScript.m_Weapon.Description;
		}
		else
		{
			m_WeaponDescription.gameObject.SetActive( false );
			m_WeaponDescriptionPanel.SetActive( true );

			// Old icons and row texts are cleared first, so icons from the last weapon never stay
			// behind.
			ClearWeaponDescriptionPanel();

			int rowsUsed = 0;
			GameObject[] m_WeaponSPRows = { m_WeaponSPRow1, m_WeaponSPRow2, m_WeaponSPRow3 };
			foreach( SpecialPower m_SpecialPower in weaponItemScript.m_Weapon.SpecialPowers )
			{
                int index = 0;
                // One icon per transform of the power; each icon's depth is 3 plus its position,
                // so later icons draw on top.
                foreach( JTransform transform in m_SpecialPower.Transforms )
                {
	                // Add Icon
	                GameObject m_IconGo = new GameObject( "Icon" + ( index + 1 ) );
	                m_IconGo.transform.parent = m_WeaponSPRows[ rowsUsed ].transform;
					UISprite m_IconSprite = m_IconGo.AddComponent<UISprite>();
					m_IconSprite.atlas = m_PowerIconAtlas;
					m_IconSprite.spriteName = m_SpecialPower.Image;
					m_IconSprite.depth = 3 + index;
					m_IconSprite.MakePixelPerfect();
					// Position, rotation and scale come from the power's transform list; index
					// walks that list in step with the loop.
					m_IconGo.transform.localPosition = m_SpecialPower.Transforms[ index ].Position;
					m_IconGo.transform.localEulerAngles = m_SpecialPower.Transforms[ index ].Rotation;
					m_IconGo.transform.localScale = m_SpecialPower.Transforms[ index ].Scale;
					index += 1;

					// Collect the icons in a list for cleanup later
					m_WeaponSPIconsPool.Add( m_IconGo );
                }

				m_WeaponSPRows[ rowsUsed ].GetComponentInChildren<UILabel>().text = m_SpecialPower.Description;
				rowsUsed += 1;
			}
			
			// rowsUsed becomes the last filled row. With two powers it is 1, so rows 0 and 1 show
			// at full alpha and row 2 at 0.3; with none, all three are dimmed.
			rowsUsed -= 1;

			for( int i = 0; i < m_WeaponSPRows.Length; i++ )
			{
				if( i > rowsUsed )
				{
					m_WeaponSPRows[i].GetComponentInChildren<AnimatedAlpha>().alpha = 0.3f;
				}
				else
				{
					m_WeaponSPRows[i].GetComponentInChildren<AnimatedAlpha>().alpha = 1;
				}
			}
		}

		SetWeaponSelectButton( weaponItemScript.m_Weapon );
		// The spinner message shows only for weapons that can be bought and are not owned yet.
		if( weaponItemScript.m_Weapon.StoreItem.IsPurchasable && !weaponItemScript.m_Weapon.IsPurchased )
		{
			m_WeaponSpinnerMessagePanel.SetActive( true );
		}
		else
		{
			m_WeaponSpinnerMessagePanel.SetActive( false );
		}
		
		SelectedWeapon = weaponItemScript.m_Weapon;
		m_SelectedWeaponObject = go;

		UpdateWeaponSkin( SelectedWeapon );

		// A rented weapon shows its races counter; the select button and spinner move 70 left of
		// the base x to make room.
		if( weaponItemScript.m_Weapon.IsRented )
		{
			m_WeaponFreeTrialButton.SetActive( false );
			m_WeaponRentInfoPanel.SetActive( true );
			m_WeaponRentInfoLabel.text = string.Format( m_RentRacesFormat, June.Store.RentedWeaponValue );

			Vector3 m_TmpVector = m_WeaponSelectButton.transform.localPosition;
			m_TmpVector.x = m_WeaponSelectButtonX - 70;
			m_WeaponSelectButton.transform.localPosition = m_TmpVector;
			
			m_TmpVector = m_WeaponSpinnerMessagePanel.transform.localPosition;
			m_TmpVector.x = m_WeaponSelectButtonX - 70;
			m_WeaponSpinnerMessagePanel.transform.localPosition = m_TmpVector;
		}
		else if( weaponItemScript.m_Weapon.StoreItem.CanRent )
		{
			m_WeaponFreeTrialButton.SetActive( true );
			m_WeaponRentInfoPanel.SetActive( false );

			// Without a ready video ad the trial costs coins. A player with fewer coins than the
			// rent cost gets no trial button, and the early return skips the index and arrow
			// update below.
			if( !June.Ads.AdManager.Video.IsReady )
			{
				int m_RentCost = System.Convert.ToInt32( weaponItemScript.m_Weapon.StoreItem.RentCost );
				if( PlayerProfile.Coins < m_RentCost )
				{
					m_WeaponFreeTrialButton.SetActive( false );
					return;
				}

				m_WeaponFreeTrialButtonVideoPricePanel.SetActive( false );
				m_WeaponFreeTrialButtonCoinPricePanel.SetActive( true );
				m_WeaponFreeTrialButtonCoinPricePanel.GetComponentInChildren<UILabel>().text = m_RentCost.ToString();
			}
			
			Vector3 m_TmpVector = m_WeaponSelectButton.transform.localPosition;
			m_TmpVector.x = m_WeaponSelectButtonX - 70;
			m_WeaponSelectButton.transform.localPosition = m_TmpVector;

			m_TmpVector = m_WeaponSpinnerMessagePanel.transform.localPosition;
			m_TmpVector.x = m_WeaponSelectButtonX - 70;
			m_WeaponSpinnerMessagePanel.transform.localPosition = m_TmpVector;
		}
		else
		{
			m_WeaponFreeTrialButton.SetActive( false );
			m_WeaponRentInfoPanel.SetActive( false );

			Vector3 m_TmpVector = m_WeaponSelectButton.transform.localPosition;
			m_TmpVector.x = m_WeaponSelectButtonX;
			m_WeaponSelectButton.transform.localPosition = m_TmpVector;

			m_TmpVector = m_WeaponSpinnerMessagePanel.transform.localPosition;
			m_TmpVector.x = m_WeaponSelectButtonX;
			m_WeaponSpinnerMessagePanel.transform.localPosition = m_TmpVector;
		}

		// The index is taken from the weapon itself, so arrow navigation follows whichever path
		// selected it.
		m_CurrentWeaponIndex = GetIndexForWeapon( weaponItemScript.m_Weapon );
		UpdateNavigationButtons();
	}

	void ClearWeaponDescriptionPanel()
	{
		m_WeaponSPRow1.GetComponentInChildren<UILabel>().text = string.Empty;
		m_WeaponSPRow2.GetComponentInChildren<UILabel>().text = string.Empty;
		m_WeaponSPRow3.GetComponentInChildren<UILabel>().text = string.Empty;

		foreach( GameObject go in m_WeaponSPIconsPool )
		{
			Destroy( go );
		}
	}
	
	void UpdateWeaponSkin( Weapon weapon )
	{
		SkeletonDataAsset m_SkeletonAsset = null;
        // The weapon preview uses the player's current character with the given weapon's skin,
        // looping "Win" at 0.8 speed.
        m_SkeletonAsset = AssetManager.Instance.GetSkeletonDataForCharacter(PlayerProfile.CurrentCharacter.CharacterAtlas);
		SkeletonAnimation m_CurrentCharacterSkeleton = m_WeaponCharacter.GetComponent<SkeletonAnimation>();
		m_CurrentCharacterSkeleton.skeletonDataAsset = m_SkeletonAsset;
		m_CurrentCharacterSkeleton.Reset();
		m_CurrentCharacterSkeleton.state.SetAnimation( 0, "Win", true );
		m_CurrentCharacterSkeleton.state.TimeScale = 0.8f;
		m_CurrentCharacterSkeleton.skeleton.SetSkin( weapon.SkinName );
	}

	void SetWeaponSelectButton( Weapon weapon )
	{
		// Buyable weapons show a price, or Select/Selected once owned. Trial-only weapons disable
		// the button collider and hide its background.
		if( weapon.StoreItem.IsPurchasable ) 
		{
			m_WeaponPriceIcon.SetActive( false );
			m_WeaponPriceLabel.transform.localPosition = new Vector3( 0, 0, 0 );
			
			if( !weapon.IsPurchased )
			{
				// A product id means a real-money price with currency symbol; an empty one means a
				// coin price with the coin icon and the label moved to x 30.
				if( !string.IsNullOrEmpty( weapon.StoreItem.ProductId ) )
				{
					m_WeaponPriceLabel.text = string.Format( "{0} {1}", weapon.StoreItem.CurrencySymbol, weapon.StoreItem.CurrentPrice.ToString( "#.##" ) );
				}
				else
				{
					m_WeaponPriceIcon.SetActive( true );
					m_WeaponPriceLabel.transform.localPosition = new Vector3( 30, 0, 0 );
					m_WeaponPriceLabel.text = string.Format( "{0}", weapon.CurrencyValue );
				}
			}
			else
			{
				if( weapon.IsSelected )
				{
					m_WeaponPriceLabel.text = "Selected";
				}
				else
				{
					m_WeaponPriceLabel.text = "Select";
				}
			}
			
			m_WeaponSelectButton.GetComponent<BoxCollider>().enabled = true;
			m_WeaponSelectButtonBG.SetActive( true );
		}
		else 
		{
			m_WeaponPriceLabel.text = "Trial Only";
			m_WeaponSelectButton.GetComponent<BoxCollider>().enabled = false;
			m_WeaponSelectButtonBG.SetActive( false );
		} 
	}
	
	void AlignWeaponDragpanel()
	{
		// Moves the scroll panel 300 units left per index and shifts the clip x the other way, so
		// the clip keeps covering the moved content; index 3 gives panel x -900 and clip x 900.
		float m_DragPanelWidth = m_WeaponsDragablePanel.panel.width;
		int m_CurrentWeaponIndex = GetIndexForWeapon( PlayerProfile.CurrentCharacterWeapon );
		float m_MoveToX = 300 * m_CurrentWeaponIndex;

		Vector3 m_TmpVector = m_WeaponsDragablePanel.gameObject.transform.localPosition;
		m_TmpVector = new Vector3( ( m_MoveToX * -1 ), m_TmpVector.y, m_TmpVector.z );
		m_WeaponsDragablePanel.gameObject.transform.localPosition = m_TmpVector;

		Vector4 m_ClipRange = m_WeaponClippedPanel.clipRange;
		m_ClipRange.x = m_TmpVector.x * -1;
		m_WeaponClippedPanel.clipRange = m_ClipRange;
	}

	// Get index for the given weapon
	int GetIndexForWeapon( Weapon weapon )
	{
		// Matches by Id; when nothing matches it gives 0, so callers fall back to the first
		// weapon.
		int weaponIndex = 0;
		foreach( GameObject go in m_MyWeaponsList )
		{
			WeaponItemScript m_WeaponItemScript = go.GetComponent<WeaponItemScript>();
			Weapon m_TmpWeapon = m_WeaponItemScript.m_Weapon;
			if( m_TmpWeapon.Id == weapon.Id )
			{
				return weaponIndex;
			}

			weaponIndex++;
		}
		
		return 0;
	}

	void OnWeaponSelect( GameObject go ) 
	{
		Weapon currentWeapon = go.GetComponent<WeaponItemScript>().m_Weapon;
		int m_TmpIndex = GetIndexForWeapon( currentWeapon );
		// The tapped weapon is centered before its details load; the analytics event sends "NA"
		// when no weapon is found.
		m_MyWeaponsList[ m_TmpIndex ].GetComponent<CenterOnObject>().dragPanel = m_WeaponsDragablePanel;
		m_MyWeaponsList[ m_TmpIndex ].GetComponent<CenterOnObject>().CenterOnThis();
		
		LoadWeaponDetails( go );

		June.MessageBroker.Publish("//store/weapon_tap", "weapon_name",currentWeapon != null ? currentWeapon.Name : "NA");
	}

	void WeaponSelectButtonOnTap( GameObject go ) 
	{
		// An owned weapon is equipped, after confirmation if a weapon rental is active, and that
		// rental is then expired. A weapon not yet owned goes to purchase.
		if( SelectedWeapon.IsPurchased )
		{
			if( June.Store.IsWeaponRented )
			{
				Etcetera.ShowAlert( "Are you sure?", "If you equip this your current trial will expire. Still equip?", "Yes", "No", delegate(string buttonText) {
					if(buttonText == "No")
						return;

					// The rental is expired and its status updated before equipping, so the rented
					// weapon no longer overrides the choice.
					June.Store.ExpireRent( "weapon" );
					June.Store.CheckAndUpdateWeaponRentStatus();
					SetWeapon( SelectedWeapon );
				});

				return;
			}

			// This weapon is already Purchased, so set it
			SetWeapon( SelectedWeapon );
		}
		else
		{
			// Buy this weapon
			June.MessageBroker.Publish("//store/weapon_purchase_tap", "item", SelectedWeapon.Id);
			PurchaseSelectedWeapon();
		}
	}
	
	void PurchaseSelectedWeapon()
	{
		// Publishes the purchase tap event keyed by weapon name, then runs PurchaseWeapon with its
		// network, coin and product checks.
		June.MessageBroker.Publish("//store/weapon_purchase_tap", "weapon_name", SelectedWeapon != null ? SelectedWeapon.Name : "NA");

        PurchaseWeapon(SelectedWeapon);
    }

	void ClearWeaponSelectedFlag() 
	{
		// Clears every weapon's tick and races panel.
		foreach( GameObject each in m_MyWeaponsList ) 
		{
			each.GetComponent<WeaponItemScript>().m_WeaponSelected.SetActive( false );
			each.GetComponent<WeaponItemScript>().m_RacesPanel.SetActive( false );
		}
	}
	
	void SetWeapon( Weapon weapon ) 
	{
		// Saves the equipped weapon to the player profile, then refreshes the button text and the
		// tick.
		PlayerProfile.CurrentCharacterWeapon = weapon;
		SetWeaponSelectButton( weapon );
		
		SetWeaponSelectedFlag();
	}
	
	void SetWeaponSelectedFlag() 
	{
		// Does nothing until a weapon object is selected; rented weapons get no tick.
		if( null != m_SelectedWeaponObject ) 
		{
			ClearWeaponSelectedFlag();
			if( m_SelectedWeaponObject.GetComponent<WeaponItemScript>().m_Weapon.IsRented )
				return;
			m_SelectedWeaponObject.GetComponent<WeaponItemScript>().m_WeaponSelected.SetActive( true );
		}
	}

	#endregion

	#region Character Methods

	void CharacterDragFinished()
	{
		// Mirrors WeaponDragFinished for the character grid and is gated by IsCharacterClicked.
		if( !IsCharacterClicked ) 
		{
			m_CharacterItemsGrid.gameObject.GetComponent<UICenterOnChild>().Recenter();
			GameObject newlyCenteredObj = m_CharacterItemsGrid.gameObject.GetComponent<UICenterOnChild>().centeredObject;
			LoadCharacterDetails( newlyCenteredObj );
			
			PlaySound( m_SwishSound );
		}
	}

	void PopulateCharacterScreen()
	{
		CancelInvoke( "PopulateCharacterScreen" );

		// Characters are read fresh on every call, but the skeletons and grid below are built only
		// once.
		m_Characters = CharacterManager.AllCharacters;

		// Builds a hidden preview per character at a fixed stand position, loading its skeleton
		// data from AssetManager by atlas name.
		if( m_CharacterSkeletons == null || m_CharacterSkeletons.Count == 0 )
		{
			m_CharacterSkeletons = new Dictionary<string, GameObject>( m_Characters.Count );
			Vector3 m_StandPosition = new Vector3( -475, -210, 0 );

			for( int i = 0; i < m_Characters.Count; i++ )
			{
				GameObject m_CharacterGo = Instantiate( m_CharacterSkeletonPrefab, m_CharacterSkeletonPrefab.transform.localPosition, Quaternion.identity ) as GameObject;
				m_CharacterGo.name = string.Format( "CharacterSkeleton_{0}", m_Characters[ i ].Name );
				m_CharacterGo.transform.parent = m_CharactersTab.transform;
				m_CharacterGo.transform.localScale = Vector3.one;
				m_CharacterGo.transform.localPosition = m_StandPosition;
				m_CharacterSkeletons.Add( m_Characters[ i ].Id, m_CharacterGo );
				
				SkeletonDataAsset m_SkeletonAsset = null;
                m_SkeletonAsset = AssetManager.Instance.GetSkeletonDataForCharacter(m_Characters[i].CharacterAtlas);
				SkeletonAnimation m_CurrentCharacterSkeleton = m_CharacterGo.GetComponent<SkeletonAnimation>();
				m_CurrentCharacterSkeleton.skeletonDataAsset = m_SkeletonAsset;
				m_CurrentCharacterSkeleton.Reset();
				
				m_CharacterGo.SetActive( false );

				// The player's current character becomes the initial preview; only the first match
				// is taken.
				if( m_CharacterSkeleton == null && PlayerProfile.CurrentCharacterId == m_Characters[ i ].Id )
				{
					m_CharacterSkeleton = m_CurrentCharacterSkeleton;
				}
			}
		}
				
		// Later calls only reapply the current weapon skin to the shown preview.
		if( IsCharactersPopulated )
		{
			UpdateCharacterSkin();
			
			return;
		}
		
		m_CharacterItemsList.SetActive( true );
		
		IsCharactersPopulated = true;

		int index = 0;
		// Picks the player's current character; index stays 0 if no Id matches.
		for( int i = 0; i < m_Characters.Count; i++ ) 
		{
			if( m_Characters[ i ].Id == PlayerProfile.CurrentCharacterId ) 
			{
				index = i;
			}
		}
		
		int m_ClippedPanelWidth = m_BackgroundTexture.width;
		Vector4 m_ClippedRegion = m_CharacterClippedPanel.baseClipRegion;
		m_ClippedRegion.z = m_ClippedPanelWidth - 300;
		m_CharacterClippedPanel.baseClipRegion = m_ClippedRegion;
		
		m_MyCharactersList = new List<GameObject>();
		PopulateCharacterPanel();

		if( index >= 0 )
		{
			LoadCharacterDetails( m_MyCharactersList[ index ] );
			m_MyCharactersList[ index ].GetComponent<CenterOnObject>().dragPanel = m_CharacterDragablePanel;			
			m_MyCharactersList[ index ].GetComponent<CenterOnObject>().CenterOnThis();
		}

		m_CurrentCharacterIndex = index;

		UpdateNavigationButtons();
	}
	
	void PopulateCharacterPanel() 
	{
		foreach( Character character in m_Characters ) 
		{
			GameObject newCharacter = Instantiate( m_CharacterItemPrefab, Vector3.zero, Quaternion.identity ) as GameObject;
			newCharacter.transform.parent = m_CharacterItemsGrid.transform;
			newCharacter.transform.localPosition = new Vector3( 0, -115, 0 );
			newCharacter.transform.localScale = Vector3.one;

			UIEventListener.Get( newCharacter ).onClick += this.OnCharacterSelect;

			PopulateMyCharacter( character, newCharacter );
			
			if( m_MyCharactersList != null ) 
			{
				m_MyCharactersList.Add( newCharacter );
			}

			// The grid is repositioned after each child is added, so the layout stays valid even
			// if the loop stops early.
			m_CharacterItemsGrid.GetComponent<UIGrid>().Reposition();
		}
	}

	// Populate Character Icon in store panel
	public static void PopulateMyCharacter( Character character, GameObject go ) 
	{
		// Static and touches only the given item object, so it can fill any character item without
		// this scene's state.
		CharacterItemScript characterItemScript = go.GetComponent<CharacterItemScript>();
		characterItemScript.m_Character = character;
		characterItemScript.PopulateCharacter( characterItemScript.m_Character.CharacterAtlas );
	}
	
	public void UpdateCharacterSkin() 
	{
		// Applies the player's current weapon skin to the character preview on show.
		SkeletonAnimation m_CurrentCharacterSkeleton = m_CharacterSkeleton.GetComponent<SkeletonAnimation>();
		m_CurrentCharacterSkeleton.skeleton.SetSkin( PlayerProfile.CurrentCharacterWeapon.SkinName );
	}

	public void LoadCharacterDetails( GameObject go ) 
	{
		// Reselecting the character already shown returns early; characters are compared by Name.
		if( null != m_SelectedCharacterObj )
		{
			string newlySelectedCharacterName = go.GetComponent<CharacterItemScript>().m_Character.Name;
			string prevSelectedCharacterName = m_SelectedCharacterObj.GetComponent<CharacterItemScript>().m_Character.Name;
			if( newlySelectedCharacterName == prevSelectedCharacterName ) 
			{
				return;
			}
		}
		
		if( null != m_CharacterSkeleton ) 
		{
			m_CharacterSkeleton.gameObject.SetActive( false );
		}

		m_SelectedCharacterObj = go;
		CharacterItemScript characterItemScript = go.GetComponent<CharacterItemScript>();
		m_CharacterName.text = characterItemScript.m_Character.Name;
		m_CharacterDescription.text = characterItemScript.m_Character.Description;
		m_CharacterNameShadow.text = characterItemScript.m_Character.Name;

		// The preview comes from the per-character dictionary; the previous one was deactivated
		// above, so only one shows.
		m_CharacterSkeleton = m_CharacterSkeletons[ characterItemScript.m_Character.Id ].GetComponent<SkeletonAnimation>();
		m_CharacterSkeleton.gameObject.SetActive( true );
		SetCharacterSelectButton( characterItemScript.m_Character );
		
		if( !characterItemScript.m_Character.StoreItem.IsPurchasable || characterItemScript.m_Character.IsPurchased )
		{
			m_CharacterSpinnerMessagePanel.SetActive( false );
		}
		else
		{
			m_CharacterSpinnerMessagePanel.SetActive( true );
		}
		
		m_CharacterSkeleton.Reset();
		m_CharacterSkeleton.state.SetAnimation( 0, "Win", true );
		m_CharacterSkeleton.state.TimeScale = 0.8f;
		// The character preview always wears the player's current weapon skin, whichever character
		// is shown.
		m_CharacterSkeleton.skeleton.SetSkin( PlayerProfile.CurrentCharacterWeapon.SkinName );

		// Must run before the rent branches, because it may hide the spinner panel shown just
		// above.
		SetFacebookShareButton( characterItemScript.m_Character );
		// Rented and rentable characters move the select button, spinner and share button 70 left
		// of the base x to make room for the rent controls; others use the base x.
		if( characterItemScript.m_Character.IsRented )
		{
			m_CharacterFreeTrialButton.SetActive( false );
			m_CharacterRentInfoPanel.SetActive( true );
			m_CharacterRentInfoLabel.text = string.Format( m_RentRacesFormat, June.Store.RentedCharacterValue );
			
			Vector3 m_TmpVector = m_CharacterSelectButton.transform.localPosition;
			m_TmpVector.x = m_CharacterSelectButtonX - 70;
			m_CharacterSelectButton.transform.localPosition = m_TmpVector;
			
			m_TmpVector = m_CharacterSpinnerMessagePanel.transform.localPosition;
			m_TmpVector.x = m_CharacterSelectButtonX - 70;
			m_CharacterSpinnerMessagePanel.transform.localPosition = m_TmpVector;
			
			m_TmpVector = m_FacebookShareButton.transform.localPosition;
			m_TmpVector.x = m_CharacterSelectButtonX - 70;
			m_FacebookShareButton.transform.localPosition = m_TmpVector;
		}
		else if( characterItemScript.m_Character.StoreItem.CanRent )
		{
			m_CharacterFreeTrialButton.SetActive( true );
			m_CharacterRentInfoPanel.SetActive( false );

			// Without a ready video ad the trial costs coins. A player with fewer coins than the
			// rent cost gets no trial button, and returning here skips the index and arrow update.
			if( !June.Ads.AdManager.Video.IsReady )
			{
				int m_RentCost = System.Convert.ToInt32( characterItemScript.m_Character.StoreItem.RentCost );
				if( PlayerProfile.Coins < m_RentCost )
				{
					m_CharacterFreeTrialButton.SetActive( false );
					return;
				}
				
				m_CharacterFreeTrialButtonVideoPricePanel.SetActive( false );
				m_CharacterFreeTrialButtonCoinPricePanel.SetActive( true );
				m_CharacterFreeTrialButtonCoinPricePanel.GetComponentInChildren<UILabel>().text = m_RentCost.ToString();
			}
			else
			{
				m_CharacterFreeTrialButtonVideoPricePanel.SetActive( true );
				m_CharacterFreeTrialButtonCoinPricePanel.SetActive( false );
			}

			Vector3 m_TmpVector = m_CharacterSelectButton.transform.localPosition;
			m_TmpVector.x = m_CharacterSelectButtonX - 70;
			m_CharacterSelectButton.transform.localPosition = m_TmpVector;
			
			m_TmpVector = m_CharacterSpinnerMessagePanel.transform.localPosition;
			m_TmpVector.x = m_CharacterSelectButtonX - 70;
			m_CharacterSpinnerMessagePanel.transform.localPosition = m_TmpVector;
			
			m_TmpVector = m_FacebookShareButton.transform.localPosition;
			m_TmpVector.x = m_CharacterSelectButtonX - 70;
			m_FacebookShareButton.transform.localPosition = m_TmpVector;
		}
		else
		{
			m_CharacterFreeTrialButton.SetActive( false );
			m_CharacterRentInfoPanel.SetActive( false );

			Vector3 m_TmpVector = m_CharacterSelectButton.transform.localPosition;
			m_TmpVector.x = m_CharacterSelectButtonX;
			m_CharacterSelectButton.transform.localPosition = m_TmpVector;
			
			m_TmpVector = m_CharacterSpinnerMessagePanel.transform.localPosition;
			m_TmpVector.x = m_CharacterSelectButtonX;
			m_CharacterSpinnerMessagePanel.transform.localPosition = m_TmpVector;
			
			m_TmpVector = m_FacebookShareButton.transform.localPosition;
			m_TmpVector.x = m_CharacterSelectButtonX;
			m_FacebookShareButton.transform.localPosition = m_TmpVector;
		}

		// The index is found by Name in the grid list and feeds the arrow state.
		m_CurrentCharacterIndex = GetCurrentCharacterIndex( m_SelectedCharacterObj );
		UpdateNavigationButtons();
	}
	
	void SetFacebookShareButton( Character character ) 
	{
		// The share button appears only for one fixed character id from CharacterManager, compared
		// case-insensitively, and only when the profile allows sharing; it replaces the spinner
		// panel.
		if ( string.Compare( character.Id, CharacterManager.BheemCharacterID, true) == 0 && PlayerProfile.CanShowFacebookShare ) 
		{
			m_FacebookShareButton.SetActive( true );
			m_CharacterSpinnerMessagePanel.SetActive( false );
		} 
		else 
		{
			m_FacebookShareButton.SetActive( false );
		}
	}

	void SetCharacterSelectButton( Character character )
	{
		// The coin icon and label position are reset first, so a real-money price never keeps the
		// coin offset from the last character.
		m_CharacterPriceIcon.SetActive( false );
		m_CharacterPriceLabel.transform.localPosition = Vector3.zero;

		if( character.StoreItem.IsPurchasable ) 
		{
			if( !character.IsPurchased ) 
			{
				if( !string.IsNullOrEmpty( character.StoreItem.ProductId ) )
				{
					m_CharacterPriceLabel.text = string.Format( "{0} {1}", character.StoreItem.CurrencySymbol, character.StoreItem.CurrentPrice.ToString( "#.##" ) );
				}
				else
				{
					m_CharacterPriceIcon.SetActive( true );

					Vector3 m_LabelPos = m_CharacterPriceLabel.transform.localPosition;
					// Moves the label 30 right of the reset zero position to make room for the
					// coin icon.
					m_CharacterPriceLabel.transform.localPosition = m_LabelPos.UpdateVector3( m_LabelPos.x + 30, m_LabelPos.y, m_LabelPos.z );
					m_CharacterPriceLabel.text = string.Format( "{0}", character.CurrencyValue );
				}
			}
			else 
			{
				// An owned character reads "Selected" when its Name matches the player's current
				// character.
				if( character.Name == PlayerProfile.CurrentCharacter.Name ) 
				{
					m_CharacterPriceLabel.text = "Selected";
				}
				else 
				{
					m_CharacterPriceLabel.text = "Select";
				}
			}
			
			m_CharacterSelectButton.GetComponent<BoxCollider>().enabled = true;
			m_CharacterSelectButtonBG.SetActive( true );
		} 
		else 
		{
			m_CharacterPriceLabel.text = "Trial Only";
			m_CharacterSelectButton.GetComponent<BoxCollider>().enabled = false;
			m_CharacterSelectButtonBG.SetActive( false );
		}
	}

	void HideCharacterBehindPopup()
	{
		print( "[Store] - Calling Hide Character" );
		if( null != m_CurrentCharacterSkeletonAnimation ) 
		{
			// Sorting order 0 and deactivation take every preview out of view behind popups;
			// ShowCharacterBehindPopup restores order 5.
			m_CurrentCharacterSkeletonAnimation.GetComponent<Renderer>().sortingOrder = 0;
			m_CurrentCharacterSkeletonAnimation.gameObject.SetActive( false );
		}
		
		if( null != m_CharacterSkeleton ) 
		{
			m_CharacterSkeleton.GetComponent<Renderer>().sortingOrder = 0;
			m_CharacterSkeleton.gameObject.SetActive( false );
		}

		if( m_WeaponCharacter )
		{
			m_WeaponCharacter.GetComponent<Renderer>().sortingOrder = 0;
		}

		if( m_SpecialCharacter )
		{
			m_SpecialCharacter.GetComponent<Renderer>().sortingOrder = 0;
		}
		
		if( m_WeaponCharacter )
		{
			m_WeaponCharacter.gameObject.SetActive( false );
		}

		if( m_SpecialCharacter )
		{
			m_SpecialCharacter.gameObject.SetActive( false );
		}
	}

	void ShowCharacterBehindPopup()
	{
		if( null != m_CurrentCharacterSkeletonAnimation ) 
		{
			// Restores sorting order 5 and reactivates each preview that exists.
			m_CurrentCharacterSkeletonAnimation.GetComponent<Renderer>().sortingOrder = 5;
			m_CurrentCharacterSkeletonAnimation.gameObject.SetActive( true );
		}
		
		if( null != m_CharacterSkeleton ) 
		{
			m_CharacterSkeleton.GetComponent<Renderer>().sortingOrder = 5;
			m_CharacterSkeleton.gameObject.SetActive( true );
		}

		if( m_WeaponCharacter )
		{
			m_WeaponCharacter.GetComponent<Renderer>().sortingOrder = 5;
		}

		if( m_SpecialCharacter )
		{
			m_SpecialCharacter.GetComponent<Renderer>().sortingOrder = 5;
		}
		
		if( m_WeaponCharacter )
		{
			m_WeaponCharacter.gameObject.SetActive( true );
		}

		if( m_SpecialCharacter )
		{
			m_SpecialCharacter.gameObject.SetActive( true );
		}
	}

	void OnCharacterSelect( GameObject go ) 
	{

		IsCharacterClicked = true;

		string newlySelectedCharacterName = go.GetComponent<CharacterItemScript>().m_Character.Name;
		// Needs a character already selected; tapping the shown character again returns without
		// centering or analytics.
		string prevSelectedCharacterName = m_SelectedCharacterObj.GetComponent<CharacterItemScript>().m_Character.Name;
		if( newlySelectedCharacterName == prevSelectedCharacterName ) 
		{
			return;
		}

		int newCharacterIndex = GetCurrentCharacterIndex( go );
		m_MyCharactersList[ newCharacterIndex ].GetComponent<CenterOnObject>().dragPanel = m_CharacterDragablePanel;
		m_MyCharactersList[ newCharacterIndex ].GetComponent<CenterOnObject>().CenterOnThis();
		
		LoadCharacterDetails( go );

		June.MessageBroker.Publish("//store/character_tap", "character_name", newlySelectedCharacterName ?? "NA");
        June.MessageBroker.Publish(June.Analytics.AnalyticsManager.EventSubscribeMessages.Character_Selected);
	}

	void CharacterSelectButtonOnTap( GameObject go ) 
	{
		// The same flow as weapons: an owned character is equipped, confirming first if a
		// character rental must be expired. A character not yet owned is purchased.
		if( SelectedCharacter.IsPurchased ) 
		{
			if( June.Store.IsCharacterRented )
			{
				Etcetera.ShowAlert( "Are you sure?", "If you equip this your current trial will expire. Still equip?", "Yes", "No", delegate(string buttonText) {
					if(buttonText == "No")
						return;

					June.Store.ExpireRent( "character" );
					June.Store.CheckAndUpdateCharacterRentStatus();
					SetCharacter( SelectedCharacter );
				});

				return;
			}
			// This Character is already Purchased, so set it
			SetCharacter( SelectedCharacter );
		} 
		else 
		{
			// Buy this Character
			PurchaseSelectedCharacter();
		}
	}

	void PurchaseSelectedCharacter() 
	{
		June.MessageBroker.Publish("//store/character_purchase_tap", "character_name", SelectedCharacter != null ? SelectedCharacter.Name : "NA");

		// Character_Purchased is published as soon as PurchaseCharacter returns, which for product
		// purchases is before the payment callback.
		PurchaseCharacter( SelectedCharacter );

        June.MessageBroker.Publish(June.Analytics.AnalyticsManager.EventSubscribeMessages.Character_Purchased);
	}

	void ClearCharacterSelectedFlag() {
		foreach( GameObject each in m_MyCharactersList ) {
			each.GetComponent<CharacterItemScript>().m_CharacterSelected.SetActive( false );
			each.GetComponent<CharacterItemScript>().m_RacesPanel.SetActive( false );
		}
	}

	void SetCharacter( Character character ) 
	{
		// After the profile changes, the weapon-tab preview is reskinned because it draws the
		// current character.
		PlayerProfile.SetCharacterId(character.Id);
		
		UpdateWeaponSkin( PlayerProfile.CurrentCharacterWeapon );
		SetCharacterSelectButton( character );
		
		SetCharacterSelectedFlag();
	}

	void SetCharacterSelectedFlag() 
	{
		ClearCharacterSelectedFlag();
		// Rented characters get no tick; CharacterRented shows their races panel instead.
		if( m_SelectedCharacterObj.GetComponent<CharacterItemScript>().m_Character.IsRented )
			return;
		
		m_SelectedCharacterObj.GetComponent<CharacterItemScript>().m_CharacterSelected.SetActive( true );
	}
	
	int GetCurrentCharacterIndex( GameObject go ) 
	{
		// Matches by Name and gives the count of items when no name matches.
		int characterIndex = 0;
		foreach( GameObject each in m_MyCharactersList ) 
		{
			if( each.GetComponent<CharacterItemScript>().m_Character.Name == go.GetComponent<CharacterItemScript>().m_Character.Name ) 
				break;
			characterIndex++;
		}
		return characterIndex;
	}
	
	int GetCharacterIndexByID( string characterID )
	{
		// Matches by Id; with no match the result equals the list count.
		int index = 0;
		foreach( GameObject each in m_MyCharactersList ) 
		{
			if( each.GetComponent<CharacterItemScript>().m_Character.Id == characterID )
				break;
			
			index++;
		}
		
		return index;
	}


	void MakeCharacterVisible()
	{
		m_CurrentCharacterSkeletonAnimation.gameObject.SetActive(true);
	}
	#endregion

	public void ToggleCharactersVisibility( bool isVisible )
	{
		// Shows or hides all three previews together.
		m_CharacterSkeleton.gameObject.SetActive( isVisible );
		m_WeaponCharacter.gameObject.SetActive( isVisible );
		m_SpecialCharacter.gameObject.SetActive( isVisible );
	}

	void PurchaseCharacter( Character character )
	{
        // Buying stops at once when the device reports no network.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Etcetera.ShowAlert(Messeges.No_Internet_Header, Messeges.NO_INTERNET_MESSAGE, "Ok");
            return;
        }

		// An empty product id means a coin price. A cost equal to the player's coins is allowed,
		// so 500 coins buys a 500-coin character.
		if( string.IsNullOrEmpty( character.StoreItem.ProductId) ) 
		{
			if( character.CurrencyValue > PlayerProfile.Coins ) 
			{
				// Not enough coins so show alert
				Etcetera.ShowAlert( "Purchase Character", "Not enough coins!", "Ok" );
			} 
			else 
			{
				PurchaseCharacterLocally( character );
			}
		} 
		else 
		{
			// The purchase is made via in app purchases
			MakeCharacterPurchase( character );
		}
	}

	public void ShowAccountPermissionsPopup()
	{
		// SDK 23 and above shows the in-game explanation popup first; older devices request
		// account permission directly.
		if( Etcetera.GetAndroidDeviceSDKCode() >= 23 )
		{
			m_PermissionPopUp.SetActive( true );
			HideCharacterBehindPopup();
		}
		else
		{
			Etcetera.RequestAcctPermissions();
		}
	}

	private void PermissionOkButtonOnTap( GameObject go )
	{
		m_PermissionPopUp.SetActive( false );
		ShowCharacterBehindPopup();

		// The popup is hidden and the previews are restored before the permission request.
		Etcetera.RequestAcctPermissions();
	}

	void MakeCharacterPurchase( Character character )
	{
		if( !Etcetera.CheckIfPermissionGranted( "android.permission.GET_ACCOUNTS" ) )
		{
			ShowAccountPermissionsPopup();
		}
		else
		{
			ShowLoading( null );
			// The payment callback completes the purchase locally only on Success.
			// CleanUpPurchaseItems always runs afterwards and hides the loading overlay.
			MakeInAppPurchase(character.StoreItem.ProductId, delegate(June.PurchaseStatus status) {
				if (status == June.PurchaseStatus.Success) {
					PurchaseCharacterLocally(character);
				} else if (status == June.PurchaseStatus.NoAccount) {
					Etcetera.ShowAlert("Purchase Character", "No google account present!", "Ok");
				}
				
				CleanUpPurchaseItems();
			});
		}
	}

	void PurchaseCharacterLocally( Character character )
	{
		// The June.Store result decides between the success flow and the failure alert.
		bool isPurchased = June.Store.PurchaseCharacter( character );

		if( isPurchased ) 
		{
			UpdateCoins();
			
			// A purchased character is equipped at once; the share button and trial controls are
			// then reset for an owned character.
			SetCharacter( character );

			string viaScene = string.IsNullOrEmpty( SceneManager.VIA_SCENE ) ? SceneManager.CurrentScene : SceneManager.VIA_SCENE;
			Dictionary<string, object> eventParams = new Dictionary<string, object>() { {"item", character.Name}, {"VIA", viaScene} };
			June.MessageBroker.Publish("//store/character_purchased", eventParams);

			SetFacebookShareButton( character );
			m_CharacterSpinnerMessagePanel.SetActive( false );

			m_CharacterFreeTrialButton.SetActive( false );

			Etcetera.ShowAlert( "Purchase Character", "Character purchase successful!", "Awesome" );
		} 
		else 
		{
			Etcetera.ShowAlert( "Purchase Character", "Character was not purchased!", "Ok" );
		}
	}

	void PurchaseWeapon( Weapon weapon )
	{
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Etcetera.ShowAlert(Messeges.No_Internet_Header, Messeges.NO_INTERNET_MESSAGE, "Ok");
            return;
        }

		if( string.IsNullOrEmpty( weapon.StoreItem.ProductId ) ) 
		{
			if( weapon.CurrencyValue > PlayerProfile.Coins )
			{
				// Not enough coins so show alert
				Etcetera.ShowAlert( "Purchase Weapon", "Not enough coins!", "Ok" );
			}
			else 
			{
				// Coins are deducted and saved only after June.Store.PurchaseWeapon returns true;
				// a value of 300 calls UpdateCoins(-300).
				bool isPurchased = June.Store. PurchaseWeapon( weapon );

				if( isPurchased )
				{
                    int weaponCoinsValue = System.Convert.ToInt32(weapon.CurrencyValue);
                    PlayerProfile.UpdateCoins(weaponCoinsValue * -1);
                    PlayerProfile.Save();

                    UpdateCoins();

					// The bought weapon becomes both the shown and the equipped weapon.
					this.SelectedWeapon = weapon;
					SetWeapon( this.SelectedWeapon );

					string viaScene = string.IsNullOrEmpty( SceneManager.VIA_SCENE ) ? SceneManager.CurrentScene : SceneManager.VIA_SCENE;
					Dictionary<string, object> eventParams = new Dictionary<string, object>() { {"item", weapon.Name}, {"VIA", viaScene} };

					m_WeaponSpinnerMessagePanel.SetActive( false );
					June.MessageBroker.Publish("//store/weapon_purchased", eventParams);

					Etcetera.ShowAlert( "Purchase Weapon", "Weapon purchase successful!", "Awesome" ); 
				}
				else
				{
					Etcetera.ShowAlert( "Purchase Weapon", "Weapon was not purchased!", "Ok" );
				}
			}
		}
		else 
		{
			// The purchase is made via in app purchases
			MakeWeaponPurchase( weapon );
		}
	}
	
	void MakeWeaponPurchase( Weapon weapon )
	{
		if( !Etcetera.CheckIfPermissionGranted( "android.permission.GET_ACCOUNTS" ) )
		{
			ShowAccountPermissionsPopup();
		}
		else
		{
			ShowLoading( null );

			// Product path: the weapon is recorded through June.Store without a coin deduction;
			// NoAccount shows an alert and cleanup runs on every outcome.
			MakeInAppPurchase(weapon.StoreItem.ProductId, delegate(June.PurchaseStatus status) { 
				if( status == June.PurchaseStatus.Success ) 
				{
					bool isPurchased = June.Store.PurchaseWeapon( weapon );

					if (isPurchased) 
					{
						UpdateCoins();

						this.SelectedWeapon = weapon;
						SetWeapon( this.SelectedWeapon );

						string viaScene = string.IsNullOrEmpty( SceneManager.VIA_SCENE ) ? SceneManager.CurrentScene : SceneManager.VIA_SCENE;
						Dictionary<string, object> eventParams = new Dictionary<string, object>() { {"item", weapon.Name}, {"VIA", viaScene} };

						m_WeaponSpinnerMessagePanel.SetActive( false );
						June.MessageBroker.Publish("//store/weapon_purchased", eventParams);

						Etcetera.ShowAlert( "Purchase Weapon", "Weapon purchase successful!", "Awesome" ); 
					}
					else 
					{
						Etcetera.ShowAlert( "Purchase Weapon", "Weapon was not purchased!", "Ok" );
					}
				} 
				else if( status == June.PurchaseStatus.NoAccount )
				{
					Etcetera.ShowAlert( "Purchase Character", "No google account present!", "Ok" );
				}
				
				CleanUpPurchaseItems();
			});
		}
	}

	private void ICBuyButtonOnTap( GameObject go )
	{
		// Acts only when a coin pack is set. Its success refreshes coins and then continues any
		// pending character or weapon through the product purchase methods.
		if( m_InAppItem != null )
		{
			if( !Etcetera.CheckIfPermissionGranted( "android.permission.GET_ACCOUNTS" ) )
			{
				ShowAccountPermissionsPopup();
			}
			else
			{
				ShowLoading( null );
				HideCharacterBehindPopup();
				
				June.Store.Purchase(m_InAppItem, delegate(June.PurchaseStatus purchaseStatus, string error) {
					if( purchaseStatus == June.PurchaseStatus.Success )
					{
						UpdateCoins();
						if( m_CharacterToPurchase != null )
						{
							MakeCharacterPurchase( m_CharacterToPurchase );
						}
						
						if( m_WeaponToPurchase != null )
						{
							MakeWeaponPurchase( m_WeaponToPurchase );
						}
					}
					else if( purchaseStatus == June.PurchaseStatus.NoAccount )
					{
						// On failure the loading overlay goes and the previews return; the pending
						// items stay set until cancel or cleanup.
						HideLoading();
						ShowCharacterBehindPopup();
						Etcetera.ShowAlert("Purchase Coins", "Cannot purchase. Please login to Google Play Account via Phone Settings!", "Ok");
					}
					else 
					{
						HideLoading();
						ShowCharacterBehindPopup();
						Etcetera.ShowAlert("Purchase Coins", "Error while purchasing coins!", "Ok");
					}
				});
			}
		}
	}
	
	private void ICCancelButtonOnTap( GameObject go )
	{
		CleanUpPurchaseItems();
	}
	
	private void CleanUpPurchaseItems()
	{
		// Clears both pending purchases, hides loading and the insufficient-coins popup, and shows
		// all previews again.
		m_CharacterToPurchase = null;
		m_WeaponToPurchase = null;
		HideLoading();
		
		if( m_InsufficientCoinsPopup.activeInHierarchy )
		{
			m_InsufficientCoinsPopup.SetActive( false );
		}

		ToggleCharactersVisibility( true );
	}

	void ShowNoConnectionPopup() 
	{
		// Reuses the alert popup with an empty negative button; its callback does nothing.
		m_Popup.Show( Messeges.GENERIC_NETWORK_ERROR_HEADER, "DisconnectedIcon", Messeges.SESSION_INVALID, Messeges.OK, string.Empty, SessionInValidPopupCallback );
	}

	void SessionInValidPopupCallback( bool status ) 
	{
	}
	
    void ShowNativePopup(string icon, string title, string message, string positiveButtonText, string negativeButtonText, Action<bool> callback)
    {
        // Forwards to GameManager with the same argument order.
        GameManager.Instance.ShowNativePopup(icon, title, message, positiveButtonText, negativeButtonText, callback);
    }

    private void PlaySound(AudioClip clip)
    {
        // Plays only when sound effects are on in Settings.
        if (Settings.IsSoundFxOn)
        {
            m_AudioSource.clip = clip;
            m_AudioSource.Play();
        }
    }
	
	private string GetEventNameForCoinPack( June.StoreItem storeItem )
	{
		// The coin doubler is checked first, by case-insensitive Id; otherwise the quantity picks
		// the event, so a 1800 pack gives "//store/coin_1800_pack_purchased".
		if( string.Compare( storeItem.Id, June.Store.CoinDoubler, true ) == 0 )
		{
			return "//store/coin_2x_Purchased";
		}
		else if( storeItem.Quantity == 100 )
		{
			return "//store/coin_100_pack_purchased";
		}
		else if( storeItem.Quantity == 1800 )
		{
			return "//store/coin_1800_pack_purchased";
		}
		else if( storeItem.Quantity == 4000 )
		{
			return "//store/coin_4000_pack_purchased";
		}

		return string.Empty;
	}

    private void MakeInAppPurchase(string productID, Action<June.PurchaseStatus> callback) {
        // Drops the receipt and forwards only the status; a null callback is skipped.
        June.Payments.PurchaseManager.Instance.PurchaseProduct(productID, delegate(June.PurchaseStatus status, string receipt) {
            if (callback != null) {
                callback(status);
            }
        });
    }
}
