using System.Collections.Generic;
using SimpleJson;

namespace June.Api
{
	/// <summary>
	/// One entry of the player's owned items.
	/// </summary>
	public class ItemOwned
	{
		public const string Quantity = "qt";

		/// <summary>
		/// qty -1: not counted (a character, a weapon).
		/// </summary>
		public static IDictionary<string, object> GetItemOwnedDoc(string itemId, string type, int qty)
		{
			return new JsonObject()
			{
				{ Schema.Player.ItemsOwnedFields.Id, itemId },
				{ Schema.Player.ItemsOwnedFields.Type, type },
				{ Quantity, qty }
			};
		}
	}
}
