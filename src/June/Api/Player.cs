using System.Collections.Generic;
using SimpleJson;

namespace June.Api
{
	/// <summary>
	/// The June API's player document: id, name with its "#n" suffix, wallet, game data, owned and
	/// equipped items. The sub-models work on the nested documents themselves, so a change made
	/// through them is in GetRaw() and the *Doc properties.
	/// </summary>
	public class Player : BaseModel
	{
		private Wallet _Wallet;
		private GameData _GameData;
		private ItemsEquipped _Equipped;
		private ItemsOwned _ItemsOwned;

		public Player(IDictionary<string, object> doc) : base(doc) { }

		public string PlayerId { get { return GetString(Schema.Player.PlayerId); } }

		public string PlayerName
		{
			get { return GetString(Schema.Player.PlayerName); }
			set { Set(Schema.Player.PlayerName, value); }
		}

		public string FullName { get { return Schema.Player.FormatName(PlayerName, GetInt(Schema.Player.PlayerNameSuffix)); } }

		public string Email { get { return GetString(Schema.Player.Email); } }

		public IDictionary<string, object> WalletDoc { get { return GetDoc(Schema.Player.Wallet); } }

		public IDictionary<string, object> GameDataDoc { get { return GetDoc(Schema.Player.GameData); } }

		public IDictionary<string, object> ItemsEquipped { get { return GetDoc(Schema.Player.ItemsEquipped); } }

		public Wallet Wallet
		{
			get
			{
				if (null == _Wallet) { _Wallet = new Wallet(WalletDoc); }
				return _Wallet;
			}
		}

		public GameData GameData
		{
			get
			{
				if (null == _GameData) { _GameData = new GameData(GameDataDoc); }
				return _GameData;
			}
		}

		public ItemsEquipped Equipped
		{
			get
			{
				if (null == _Equipped) { _Equipped = new ItemsEquipped(ItemsEquipped); }
				return _Equipped;
			}
		}

		public ItemsOwned ItemsOwned
		{
			get
			{
				if (null == _ItemsOwned) { _ItemsOwned = new ItemsOwned(GetRaw(), Schema.Player.ItemsOwned); }
				return _ItemsOwned;
			}
		}

		/// <summary>
		/// The nested document under key, added empty when the player has none yet.
		/// </summary>
		private IDictionary<string, object> GetDoc(string key)
		{
			IDictionary<string, object> doc = Get<IDictionary<string, object>>(key);
			if (null == doc)
			{
				doc = new JsonObject();
				Set(key, doc);
			}
			return doc;
		}
	}
}
