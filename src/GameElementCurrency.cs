using System.Collections.Generic;

/// <summary>
/// One price of a game element: a currency type ("coin", "usd", ...) and an amount.
/// </summary>
public class GameElementCurrency : BaseModel
{
	public GameElementCurrency(IDictionary<string, object> doc) : base(doc)
	{
	}

	public string Type { get { return GetString("type"); } }
	public int Value { get { return GetInt("value"); } }

	public override string ToString()
	{
		return string.Format("[GameElementCurrency: Type={0}, Value={1}]", Type, Value);
	}
}
