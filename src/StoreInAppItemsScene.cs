/*
 * Runs the gem store screen. After a short delay it fills a draggable grid with the configured
 * store items. It asks the purchase manager for product data and logs the visit with the scene it
 * came from. Tapping an item stores that row and opens a confirmation popup. Confirming, or a
 * successful purchase result, fills the success panel from the stored row and then clears it.
 */
using June;
using June.Payments;
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoreInAppItemsScene : MonoBehaviour
{
	public HudBarScript m_Hud;

	public PopUp m_Popup;

	public UIGrid m_ItemsGrid;

	public GameObject m_InAppItemPrefab;

	public UIPanel m_ClippedPanel;

	public JuneDragablePanel m_ItemsDragablePanel;

	public GameObject m_BackButton;

	public GameObject m_BackgroundTexture;

	private List<GameObject> m_ItemDetailsList;

	private Vector3 m_ScreenSize;

	private StoreUIInAppItemDetails m_SelectedInAppItem;

	public AudioClip m_InAppSound;

	public GameObject m_PurchaseSuccessPopup;

	public UILabel m_SuccessMessageLabel;

	public UISprite m_PurchasedItemIcon;

	public GameObject m_SuccessPopupButton;

	private void Start()
	{
		UIEventListener uIEventListener = UIEventListener.Get(this.m_BackButton);
		// Delegate.Combine adds this handler to any onClick listeners already on the button
		// instead of replacing them.
		uIEventListener.onClick = (UIEventListener.VoidDelegate)Delegate.Combine(uIEventListener.onClick, new UIEventListener.VoidDelegate(this.BackButtonOnTap));
		UIEventListener uIEventListener2 = UIEventListener.Get(this.m_SuccessPopupButton);
		uIEventListener2.onClick = (UIEventListener.VoidDelegate)Delegate.Combine(uIEventListener2.onClick, new UIEventListener.VoidDelegate(this.ConfirmationButtonOnTap));
		// The popup calls back by object and method name, so OnPopupCancel and OnPurchaseConfirm
		// are tied to string literals: renaming them breaks the link without a compile error.
		this.m_Popup.m_ListenerObject = base.gameObject;
		this.m_Popup.m_sCancelFunctionName = "OnPopupCancel";
		base.Invoke("PopulateScreen", 0.05f);
		this.m_Hud.Refresh();
		PurchaseManager.Instance.RequestProductData();
		// The "viaScene" attribute is read with ToString, so a null value there throws before the
		// event is logged.
		GameEvents.LogEvent("Store-Jade", new Dictionary<string, string>
		{
			{
				"VIA",
				SceneManager.SceneAttributes["viaScene"].ToString()
			}
		}, false);
	}

	private void PopulateScreen()
	{
		// Clears any other pending PopulateScreen call so the grid is built only once from this
		// invoke.
		base.CancelInvoke("PopulateScreen");
		this.m_ScreenSize = new Vector3(this.m_BackgroundTexture.transform.localScale.x, this.m_BackgroundTexture.transform.localScale.y, 1f);
		// The clip window takes the background's full width and 80% of its height: a background
		// scaled 1000 by 600 gives a clip size of 1000 by 480.
		this.m_ClippedPanel.clipRange = new Vector4(0f, 0f, this.m_ScreenSize.x, this.m_ScreenSize.y * 0.8f);
		this.m_ItemDetailsList = new List<GameObject>();
		// Each created row is added to the new m_ItemDetailsList, and each tap on a row comes back
		// through OnInAppItemSelected.
		this.m_ItemsDragablePanel.Populate<StoreItem>(this.m_InAppItemPrefab, new Action<GameObject>(this.OnInAppItemSelected), BaseConfig<Store, StoreItem>.Instance.Items, JuneDragablePanel.PopulateInAppItemDetails, this.m_ItemDetailsList);
	}

	private void BackButtonOnTap(GameObject go)
	{
		SceneManager.PopScene(false);
	}

	/// <summary>
	/// Stores the tapped row's details, which OnPurchaseConfirm and OnInAppPurchaseDone read later.
	/// </summary>
	private void OnInAppItemSelected(GameObject go)
	{
		this.m_SelectedInAppItem = go.GetComponent<StoreUIInAppItemDetails>();
		// A row with quantity 500 and price string "$4.99" gives "Purchase 500 Gems for $4.99".
		string std_txt_content = "Purchase " + this.m_SelectedInAppItem.m_StoreItem.Quantity + " Gems for " + this.m_SelectedInAppItem.m_StoreItem.CurrentPriceStr;
		// OK is routed here, while the Failure branch below sets it back to OnPopupCancel, so the
		// same popup serves both uses.
		this.m_Popup.m_sOkFunctionName = "OnPurchaseConfirm";
		this.m_Popup.Show(std_txt_content, PopUpType.StandardPopup, null, null);
	}

	/// <summary>
	/// Reads m_SelectedInAppItem, so it needs a prior OnInAppItemSelected, and it clears that field
	/// at the end.
	/// </summary>
	private void OnPurchaseConfirm()
	{
		this.m_Hud.Refresh();
		if (Settings.IsSoundFxOn)
		{
			base.GetComponent<AudioSource>().PlayOneShot(this.m_InAppSound);
		}
		this.OnPopupCancel();
		this.m_SuccessMessageLabel.text = string.Format(ScriptLocalization.Get("Congratulations! You successfully purchased {0} gems!"), this.m_SelectedInAppItem.m_StoreItem.Quantity);
		this.m_PurchasedItemIcon.spriteName = this.m_SelectedInAppItem.m_StoreItem.Image;
		// Resizes the icon to the new sprite's native size.
		this.m_PurchasedItemIcon.MakePixelPerfect();
		this.m_PurchaseSuccessPopup.SetActive(true);
		this.m_SelectedInAppItem = null;
	}

	private void OnPopupCancel()
	{
		this.m_Popup.Close();
	}

	private void ConfirmationButtonOnTap(GameObject go)
	{
		this.m_PurchaseSuccessPopup.SetActive(false);
	}

	/// <summary>
	/// On Success it fills the same success panel and logs an event with the item name; on Failure
	/// it shows a message whose OK only closes it. Every status clears the selection.
	/// </summary>
	private void OnInAppPurchaseDone(PurchaseStatus status)
	{
		if (status == PurchaseStatus.Success)
		{
			this.m_Hud.Refresh();
			if (Settings.IsSoundFxOn)
			{
				base.GetComponent<AudioSource>().PlayOneShot(this.m_InAppSound);
			}
			this.m_SuccessMessageLabel.text = string.Format(ScriptLocalization.Get("Congratulations! You successfully purchased {0} gems!"), this.m_SelectedInAppItem.m_StoreItem.Quantity);
			this.m_PurchasedItemIcon.spriteName = this.m_SelectedInAppItem.m_StoreItem.Image;
			this.m_PurchasedItemIcon.MakePixelPerfect();
			this.m_PurchaseSuccessPopup.SetActive(true);
			GameEvents.LogEvent("Store-Jade{0}-Success", this.m_SelectedInAppItem.m_StoreItem.Name, new Dictionary<string, string>
			{
				{
					"VIA",
					SceneManager.SceneAttributes["viaScene"].ToString()
				}
			}, false);
		}
		else if (status == PurchaseStatus.Failure)
		{
			this.m_Popup.m_sOkFunctionName = "OnPopupCancel";
			this.m_Popup.Show("We cannot connect to the Store at the moment.\nPlease try again in a bit.", PopUpType.MessagePopup, null, null);
		}
		else if (status == PurchaseStatus.Cancelled)
		{
		}
		this.m_SelectedInAppItem = null;
	}

	/// <summary>
	/// Cancels any pending call to itself and hides the progress dialog.
	/// </summary>
	private void handleTimeOut()
	{
		base.CancelInvoke("handleTimeOut");
		Etcetera.HideProgressDialog();
	}
}
