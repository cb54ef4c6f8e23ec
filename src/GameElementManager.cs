using System.Collections.Generic;
using SimpleJson;

/// <summary>
/// The game's catalogue, read from "InGameElements" (the server's copy under
/// Application.persistentDataPath when there is one, else the resource), and the granting of
/// elements the server unlocks or gifts.
/// </summary>
public static class GameElementManager
{
	private const string FILE_NAME = "InGameElements";

	private static Dictionary<string, GameElement> _Elements;

	private static Dictionary<string, GameElement> Elements
	{
		get
		{
			if (_Elements == null)
				Load();
			return _Elements;
		}
	}

	public static void Load()
	{
		Dictionary<string, GameElement> elements = new Dictionary<string, GameElement>();
		IDictionary<string, object> doc = Util.DeSerializeJsonDocFromCacheOrResource(FILE_NAME);
		JsonArray array = doc != null && doc.ContainsKey(FILE_NAME) ? doc[FILE_NAME] as JsonArray : null;
		foreach (GameElement element in new BaseCollection<GameElement>(array, (itemDoc) => new GameElement(itemDoc)))
		{
			if (element.Id != null)
				elements[element.Id] = element;
		}
		_Elements = elements;
	}

	/// <summary>
	/// Null for an unknown id.
	/// </summary>
	public static GameElement GetGameElementById(string id)
	{
		GameElement element;
		return id != null && Elements.TryGetValue(id, out element) ? element : null;
	}

	/// <summary>
	/// Elements that have a price in that currency, in catalogue order.
	/// </summary>
	public static List<GameElement> GetGameElementsByCurrencyType(string currencyType)
	{
		return Util.FilterList(Elements.Values, e => e.Currency.GetCurrencyByCurrencyType(currencyType) != null);
	}

	/// <summary>
	/// Puts an element the server unlocked into the local inventory: characters and weapons through
	/// their managers, anything else as a feature.
	/// </summary>
	public static void AddToUnlockedContent(string id)
	{
		Character character = CharacterManager.GetCharacterById(id);
		if (character != null)
		{
			PlayerProfile.AddCharacterToInventory(character);
			return;
		}
		Weapon weapon = WeaponManager.GetWeaponById(id);
		if (weapon != null)
		{
			PlayerProfile.AddWeaponToInventory(weapon);
			return;
		}
		PlayerProfile.AddFeatureToInventory(id);
	}

	/// <summary>
	/// Grants a gift: a coin element adds quantity coins; any other element is unlocked.
	/// </summary>
	public static void AcceptGift(string id, int quantity)
	{
		GameElement element = GetGameElementById(id);
		if (element != null && element.Type == "coin")
			PlayerProfile.UpdateCoins(quantity);
		else
			AddToUnlockedContent(id);
	}
}
