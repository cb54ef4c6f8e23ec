/*
 * Fills a special-offer popup from a PodiumSpecialOffer and opens the store when the player taps
 * buy. PopulateOffer stores the offer, sets the texts, chooses the picture by element type, fills
 * in the price and publishes whether the item is locked or unlocked. The buy handler later reads
 * the stored offer, so PopulateOffer has to run before any tap.
 */
using UnityEngine;

public class PodiumOfferPopupScript : MonoBehaviour {

	public UILabel m_OfferMessage;
	public UILabel m_OfferName;
	public GameObject m_BuyButton;
	public UISprite m_OfferSprite;
	public GameObject m_PriceContainer;
	public UIAtlas m_WeaponsAtlas;
	
	private PodiumSpecialOffer m_OfferElement;
	// Use this for initialization
	void Start () {
		UIEventListener.Get(m_BuyButton).onClick += BuyButtonOntap;
	}
	
	public void PopulateOffer(PodiumSpecialOffer offerElement) 
	{
		m_OfferElement = offerElement;
		string iconName = string.Empty;
		m_OfferMessage.text = offerElement.Title;
		
		m_OfferName.text = offerElement.GameElement.Description;
		
		// Types other than character, weapon and gamefeature leave the sprite as it was.
		if (offerElement.GameElement.Type == "character")
		{
			PopulateCharacer(CharacterManager.GetCharacterById(offerElement.GameElement.Id));
		}
		else if (offerElement.GameElement.Type == "weapon")
		{
			PopulateWeapon(WeaponManager.GetWeaponById(offerElement.GameElement.Id));
		}
		else if (offerElement.GameElement.Type == "gamefeature")
		{
			PopulateGamefeature();
		}
		
		PopulateBuyButton();
		
		if(!offerElement.CanPurchase){
			June.MessageBroker.Publish("//podium/impulse_item_to_unlock_shown");
		}else{
			June.MessageBroker.Publish("//podium/impulse_item_unlocked");
		}
	}
	
	private void PopulateCharacer(Character character)
	{
		Util.SetSpriteWithHeight(m_OfferSprite, character.CharacterAtlas + "_pose",166);
	}
	
	private void PopulateWeapon(Weapon weapon)
	{
		m_OfferSprite.atlas = m_WeaponsAtlas;
		Util.SetSpriteWithHeight(m_OfferSprite, weapon.SkinName,166);
		// Weapon art is rotated 135 degrees around Z.
		m_OfferSprite.gameObject.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 135.0f);
	}
	
	private void PopulateGamefeature()
	{
		June.StoreItem item = June.Store.GetStoreItemById(m_OfferElement.GameElement.Id);
		Util.SetSpriteWithScale(m_OfferSprite, item.Image, 1.0f);
	}
	
	private void PopulateBuyButton(){
	UILabel lblPrice = m_PriceContainer.GetComponentInChildren<UILabel>();
	June.StoreItem item = June.Store.GetStoreItemById(m_OfferElement.GameElement.Id);
	// The "#.##" format keeps at most two decimals and drops a leading zero, so 4.5 shows as "4.5"
	// and 0.99 as ".99".
	lblPrice.text = string.Format("{0} {1}", item.CurrencySymbol, item.CurrentPrice.ToString("#.##"));
	}

	private void BuyButtonOntap(GameObject go) {
		June.MessageBroker.Publish("//podium/impulse_item_buy_now_tap");
		
		// The purchase event is published only when the item can be bought, but the store scene
		// opens either way.
		if(m_OfferElement.CanPurchase){
			June.MessageBroker.Publish("//podium/impulse_item_purchase");
		}

			SceneManager.VIA_SCENE = "Impulse";
			// Each key is removed before Add, so any value left from an earlier visit is replaced.
			SceneManager.SceneAttributes.Remove("sceneSection");
			SceneManager.SceneAttributes.Add("sceneSection", m_OfferElement.GameElement.Type);
			SceneManager.SceneAttributes.Remove("itemName");
			SceneManager.SceneAttributes.Add("itemName", m_OfferElement.GameElement.Id);
			GameManager.Instance.m_GameState = GameState.Menu;
			SceneManager.PopSceneTo("Store", false);
	
	}
}
