using System;
using System.Collections.Generic;

namespace June
{
	/// <summary>
	/// One store catalogue entry: a character, weapon, game feature or coin pack, with its price,
	/// its in-app product id (empty for coin-priced items) and its rent (free trial) terms.
	/// </summary>
	public class StoreItem : BaseModel
	{
		public StoreItem(IDictionary<string, object> doc) : base(doc)
		{
		}

		public string Id
		{
			get { return GetString("Id"); }
		}

		public string Name
		{
			get { return GetString("Name"); }
		}

		public string Description
		{
			get { return GetString("Description"); }
		}

		public string Image
		{
			get { return GetString("Image"); }
		}

		/// <summary>
		/// The in-app product id; empty when the item is bought with coins.
		/// </summary>
		public string ProductId
		{
			get { return GetString("ProductId"); }
		}

		/// <summary>
		/// "OneTime" or "Consumable".
		/// </summary>
		public string Type
		{
			get { return GetString("Type"); }
		}

		/// <summary>
		/// "character", "weapon", "gamefeature" or "coin".
		/// </summary>
		public string ItemType
		{
			get { return GetString("ItemType"); }
		}

		public int Quantity
		{
			get { return GetInt("Quantity"); }
		}

		public string CurrencySymbol
		{
			get { return GetString("CurrencySymbol"); }
		}

		public float DefaultPrice
		{
			get { return GetFloat("DefaultPrice"); }
		}

		/// <summary>
		/// The sale price; the default price when none is set.
		/// </summary>
		public float CurrentPrice
		{
			get
			{
				float price = GetFloat("CurrentPrice");
				return price > 0 ? price : DefaultPrice;
			}
		}

		public string CurrentPriceStr
		{
			get { return string.Format("{0} {1}", CurrencySymbol, CurrentPrice.ToString("0.00")); }
		}

		public bool IsPurchasable
		{
			get { return GetBool("IsPurchasable"); }
		}

		public bool CanRent
		{
			get { return GetBool("CanRent") && !PlayerProfile.IsPurchased(Id); }
		}

		/// <summary>
		/// Coins a trial costs when no video is watched.
		/// </summary>
		public int RentCost
		{
			get { return GetInt("RentCost"); }
		}

		public string RentMessage
		{
			get { return GetString("RentMessage"); }
		}

		public string RentExpiryMessage
		{
			get { return GetString("RentExpiryMessage"); }
		}

		/// <summary>
		/// Races one trial lasts.
		/// </summary>
		public int RentPropertyValue
		{
			get { return GetInt("RentPropertyValue"); }
		}

		public override string ToString()
		{
			return string.Format("[StoreItem: Id={0}, ItemType={1}, ProductId={2}, Price={3}]", Id, ItemType, ProductId, CurrentPrice);
		}
	}
}
