using System;
using System.Collections.Generic;
using SimpleJson;

/// <summary>
/// The prices of a game element.
/// </summary>
public class GameElementCurrencyCollection : BaseCollection<GameElementCurrency>
{
	public GameElementCurrencyCollection(JsonArray items) : base(items, doc => new GameElementCurrency(doc))
	{
	}

	/// <summary>
	/// Free when it has no price above zero.
	/// </summary>
	public bool IsFree
	{
		get { return !Util.Any(_Items, c => c.Value > 0); }
	}

	/// <summary>
	/// The first price in that currency (case ignored), or null.
	/// </summary>
	public GameElementCurrency GetCurrencyByCurrencyType(string currencyType)
	{
		return Util.FirstOrDefault(_Items, c => string.Equals(c.Type, currencyType, StringComparison.OrdinalIgnoreCase));
	}
}
