using System.Collections.Generic;
using SimpleJson;

/// <summary>
/// An item of the game's catalogue (character, weapon, coin pack, feature ...) with its prices.
/// The call-to-action counts are kept per element in LocalStorage.
/// </summary>
public class GameElement : BaseModel
{
	private GameElementCurrencyCollection _Currency;

	public GameElement(IDictionary<string, object> doc) : base(doc)
	{
	}

	public string Id { get { return GetString("id"); } }
	public string Type { get { return GetString("type"); } }
	public string Description { get { return GetString("desc"); } }
	public int Value { get { return GetInt("value"); } }

	public GameElementCurrencyCollection Currency
	{
		get
		{
			if (_Currency == null)
				_Currency = new GameElementCurrencyCollection(Get<JsonArray>("currency"));
			return _Currency;
		}
	}

	public int BeforePurchaseCTACount
	{
		get { return LocalStorage.Instance.GetIntOrDefault("cta_before_" + Id); }
		set { LocalStorage.Instance.SetInt("cta_before_" + Id, value); }
	}

	public int CanPurchaseCTACount
	{
		get { return LocalStorage.Instance.GetIntOrDefault("cta_can_" + Id); }
		set { LocalStorage.Instance.SetInt("cta_can_" + Id, value); }
	}

	public override string ToString()
	{
		return string.Format("[GameElement: Id={0}, Type={1}, Value={2}]", Id, Type, Value);
	}
}
