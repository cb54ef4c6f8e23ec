using System;
using System.Collections.Generic;

namespace June
{
	/// <summary>
	/// The store catalogue ("Store" resource, "items" key) and the store's rules: buying with coins,
	/// buying through the in-app billing, and renting an item for a number of races. Rent state is
	/// kept in LocalStorage.
	/// </summary>
	public class Store : BaseConfig<Store, StoreItem>
	{
		public const string CoinDoubler = "IGF-001";
		public const string RemoveAds = "IGF-002";

		const string CHARACTER = "character";
		const string WEAPON = "weapon";

		public override string ResourceName
		{
			get { return "Store"; }
		}

		public override string RootKey
		{
			get { return "items"; }
		}

		public override Func<IDictionary<string, object>, StoreItem> ItemConverter
		{
			get { return (doc) => new StoreItem(doc); }
		}

		public override void Save()
		{
		}

		#region Lookup
		public static StoreItem GetStoreItemById(string id)
		{
			return Util.FirstOrDefault(Instance.Items, (i) => i.Id == id);
		}

		/// <summary>
		/// Looks an item up by its in-app product id.
		/// </summary>
		public static StoreItem GetStoreItemByIdentifier(string productId)
		{
			if (string.IsNullOrEmpty(productId))
				return null;
			return Util.FirstOrDefault(Instance.Items, (i) => i.ProductId == productId);
		}

		public static StoreItem GetCoinDoublerItem()
		{
			return GetStoreItemById(CoinDoubler);
		}

		public static StoreItem GetRemoveAdsItem()
		{
			return GetStoreItemById(RemoveAds);
		}

		/// <summary>
		/// Game features and coin packs, in catalogue order.
		/// </summary>
		public static List<StoreItem> SpecialItems
		{
			get { return Util.FilterList(Instance.Items, (i) => i.ItemType != CHARACTER && i.ItemType != WEAPON); }
		}

		/// <summary>
		/// Coin packs sold through the in-app billing.
		/// </summary>
		public static List<StoreItem> ConsumableInAppItems
		{
			get { return Util.FilterList(Instance.Items, (i) => i.Type == "Consumable" && !string.IsNullOrEmpty(i.ProductId)); }
		}

		/// <summary>
		/// The first rentable item of the type (a character when type is null) that the player
		/// neither owns nor rents; null when there is none.
		/// </summary>
		public static StoreItem GetItemToShowForRent(string type)
		{
			string itemType = string.IsNullOrEmpty(type) ? CHARACTER : type;
			return Util.FirstOrDefault(Instance.Items, (i) => i.CanRent && i.ItemType == itemType && i.Id != RentedId(itemType));
		}
		#endregion

		#region Purchase
		/// <summary>
		/// Buys the item through the in-app billing. Only a paid purchase grants it: coins for a coin
		/// pack, the character or weapon, or the feature.
		/// </summary>
		public static void Purchase(StoreItem item, Action<PurchaseStatus, string> callback)
		{
			if (item == null || string.IsNullOrEmpty(item.ProductId))
			{
				if (callback != null)
					callback(PurchaseStatus.Failure, "Item is not sold in-app");
				return;
			}

			Payments.PurchaseManager.Instance.PurchaseProduct(item.ProductId, delegate(PurchaseStatus status, string receipt) {
				if (status == PurchaseStatus.Success)
				{
					Grant(item);
				}

				if (callback != null)
					callback(status, receipt);
			});
		}

		static void Grant(StoreItem item)
		{
			if (item.ItemType == CHARACTER)
			{
				PlayerProfile.AddCharacterToInventory(CharacterManager.GetCharacterById(item.Id));
			}
			else if (item.ItemType == WEAPON)
			{
				PlayerProfile.AddWeaponToInventory(WeaponManager.GetWeaponById(item.Id));
			}
			else if (item.Type == "Consumable")
			{
				PlayerProfile.UpdateCoins(item.Quantity);
			}
			else
			{
				PlayerProfile.AddFeatureToInventory(item.Id);
			}
		}

		/// <summary>
		/// Unlocks the character. A coin-priced one needs enough coins and takes them; an in-app one
		/// needs its product paid through the billing.
		/// </summary>
		public static bool PurchaseCharacter(Character character)
		{
			if (character == null || character.IsPurchased || !CanBuy(character.StoreItem))
				return false;

			if (!IsInApp(character.StoreItem))
			{
				int cost = character.CurrencyValue;
				if (PlayerProfile.Coins < cost)
					return false;
				PlayerProfile.UpdateCoins(cost * -1);
			}

			PlayerProfile.AddCharacterToInventory(character);
			if (RentedCharacterId == character.Id)
				ClearRent(CHARACTER);
			return true;
		}

		/// <summary>
		/// Unlocks the weapon. A coin-priced one needs enough coins, which the caller takes; an
		/// in-app one needs its product paid through the billing.
		/// </summary>
		public static bool PurchaseWeapon(Weapon weapon)
		{
			if (weapon == null || weapon.IsPurchased || !CanBuy(weapon.StoreItem))
				return false;

			if (!IsInApp(weapon.StoreItem) && PlayerProfile.Coins < weapon.CurrencyValue)
				return false;

			PlayerProfile.AddWeaponToInventory(weapon);
			if (RentedId(WEAPON) == weapon.Id)
				ClearRent(WEAPON);
			return true;
		}

		static bool IsInApp(StoreItem item)
		{
			return item != null && !string.IsNullOrEmpty(item.ProductId);
		}

		/// <summary>
		/// Items not sold in the store cannot be bought; in-app ones only once paid.
		/// </summary>
		static bool CanBuy(StoreItem item)
		{
			if (item != null && !item.IsPurchasable)
				return false;
			return !IsInApp(item) || Payments.PurchaseManager.Instance.IsPaid(item.ProductId);
		}
		#endregion

		#region Rent
		static string IdKey(string itemType)
		{
			return string.Format("rent_{0}_id", itemType);
		}

		static string RacesKey(string itemType)
		{
			return string.Format("rent_{0}_races", itemType);
		}

		static string PreviousKey(string itemType)
		{
			return string.Format("rent_{0}_prev", itemType);
		}

		static string RentedId(string itemType)
		{
			return LocalStorage.Instance.GetStringOrDefault(IdKey(itemType));
		}

		public static string RentedCharacterId
		{
			get { return RentedId(CHARACTER); }
		}

		public static StoreItem RentedCharacter
		{
			get { return IsCharacterRented ? GetStoreItemById(RentedCharacterId) : null; }
		}

		public static StoreItem RentedWeapon
		{
			get { return IsWeaponRented ? GetStoreItemById(RentedId(WEAPON)) : null; }
		}

		public static bool IsCharacterRented
		{
			get { return !string.IsNullOrEmpty(RentedCharacterId); }
		}

		public static bool IsWeaponRented
		{
			get { return !string.IsNullOrEmpty(RentedId(WEAPON)); }
		}

		/// <summary>
		/// Races left on the character trial.
		/// </summary>
		public static int RentedCharacterValue
		{
			get { return LocalStorage.Instance.GetIntOrDefault(RacesKey(CHARACTER)); }
		}

		public static int RentedWeaponValue
		{
			get { return LocalStorage.Instance.GetIntOrDefault(RacesKey(WEAPON)); }
		}

		public static bool IsCharacterRentExpired
		{
			get { return IsCharacterRented && RentedCharacterValue <= 0; }
		}

		public static bool IsWeaponRentExpired
		{
			get { return IsWeaponRented && RentedWeaponValue <= 0; }
		}

		/// <summary>
		/// Equips a character or weapon that the player does not own for the item's number of
		/// races. A new trial replaces a running one of the same type; the item equipped before the
		/// first trial is the one given back on expiry.
		/// </summary>
		public static bool Rent(StoreItem item)
		{
			if (item == null || !item.CanRent || item.RentPropertyValue <= 0)
				return false;

			string previous;
			if (item.ItemType == CHARACTER)
			{
				if (CharacterManager.GetCharacterById(item.Id) == null)
					return false;
				previous = PlayerProfile.CurrentCharacterId;
			}
			else if (item.ItemType == WEAPON)
			{
				Weapon current = PlayerProfile.CurrentCharacterWeapon;
				if (WeaponManager.GetWeaponById(item.Id) == null)
					return false;
				previous = current != null ? current.Id : string.Empty;
			}
			else
			{
				return false;
			}

			if (string.IsNullOrEmpty(RentedId(item.ItemType)))
				LocalStorage.Instance.SetString(PreviousKey(item.ItemType), previous);

			LocalStorage.Instance.SetString(IdKey(item.ItemType), item.Id);
			LocalStorage.Instance.SetInt(RacesKey(item.ItemType), item.RentPropertyValue);

			if (item.ItemType == CHARACTER)
				PlayerProfile.SetCharacterId(item.Id);
			else
				PlayerProfile.CurrentCharacterWeapon = WeaponManager.GetWeaponById(item.Id);

			LocalStorage.Instance.SaveWithHash();
			return true;
		}

		/// <summary>
		/// Sets the races left on the trial of that type.
		/// </summary>
		public static void UpdateRentedPropertyValue(string itemType, int value)
		{
			if (string.IsNullOrEmpty(RentedId(itemType)))
				return;
			LocalStorage.Instance.SetInt(RacesKey(itemType), Math.Max(0, value));
			LocalStorage.Instance.SaveWithHash();
		}

		/// <summary>
		/// Ends the trial of that type at once; the next status check takes the item back.
		/// </summary>
		public static void ExpireRent(string itemType)
		{
			UpdateRentedPropertyValue(itemType, 0);
		}

		/// <summary>
		/// True while the character trial runs. An expired trial is ended here: the character
		/// equipped before it is given back, and false is returned.
		/// </summary>
		public static bool CheckAndUpdateCharacterRentStatus()
		{
			if (!IsCharacterRented)
				return false;
			if (!IsCharacterRentExpired)
				return true;

			string rentedId = RentedCharacterId;
			string previous = LocalStorage.Instance.GetStringOrDefault(PreviousKey(CHARACTER));
			ClearRent(CHARACTER);

			if (PlayerProfile.CurrentCharacterId == rentedId)
			{
				if (string.IsNullOrEmpty(previous) || CharacterManager.GetCharacterById(previous) == null)
				{
					Character owned = Util.FirstOrDefault(CharacterManager.PurchasedCharacters, (c) => true);
					previous = owned != null ? owned.Id : CharacterManager.AllCharacters[0].Id;
				}
				PlayerProfile.SetCharacterId(previous);
			}
			return false;
		}

		/// <summary>
		/// True while the weapon trial runs. An expired trial is ended here: the weapon equipped
		/// before it is given back, and false is returned.
		/// </summary>
		public static bool CheckAndUpdateWeaponRentStatus()
		{
			if (!IsWeaponRented)
				return false;
			if (!IsWeaponRentExpired)
				return true;

			string rentedId = RentedId(WEAPON);
			Weapon previous = WeaponManager.GetWeaponById(LocalStorage.Instance.GetStringOrDefault(PreviousKey(WEAPON)));
			ClearRent(WEAPON);

			Weapon current = PlayerProfile.CurrentCharacterWeapon;
			if (current == null || current.Id == rentedId)
			{
				if (previous == null)
					previous = Util.FirstOrDefault(WeaponManager.Instance.Items, (w) => w.IsPurchased) ?? WeaponManager.Instance.Items[0];
				PlayerProfile.CurrentCharacterWeapon = previous;
			}
			LocalStorage.Instance.SaveWithHash();
			return false;
		}

		static void ClearRent(string itemType)
		{
			LocalStorage.Instance.SetString(IdKey(itemType), string.Empty);
			LocalStorage.Instance.SetInt(RacesKey(itemType), 0);
			LocalStorage.Instance.SetString(PreviousKey(itemType), string.Empty);
			LocalStorage.Instance.SaveWithHash();
		}
		#endregion
	}
}
