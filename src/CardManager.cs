/*
 * Loads the card catalogue from the Cards JSON resource on first use and serves it as a collection
 * built with a SortId comparer. Static queries filter or search that shared collection by type,
 * ownership or a single field, and the lookups return the first match or null. A fixed table maps
 * external card ids to cards by power type, and GetCardsFromIds turns id arrays into card lists
 * through that table.
 */
using System;
using System.Collections.Generic;
using SimpleJson;
using System.Linq;
using UnityEngine;

public class CardManager : BaseModel
{
	public CardManager(IDictionary<string, object> doc) : base (doc)
	{ }

	#region Properties
	BaseCollectionSorted<CardInfo> _Cards;
	public BaseCollectionSorted<CardInfo> Cards
	{
		get
		{
			if(_Cards == null)
			{
				// Built on first access and cached; the comparer passed in orders cards by SortId.
				_Cards = new BaseCollectionSorted<CardInfo>(Get<JsonArray>("Cards"),
					(d) => new CardInfo(d), (c1,c2) => c1.SortId.CompareTo(c2.SortId));
			}
			return _Cards;
		}
	}
	#endregion

	#region Static Methods
	/// <summary>
	/// This initializer must stay above CardIdList: static fields initialize in text order, and
	/// building CardIdList calls Load, which sets this field. An initializer placed after
	/// CardIdList would reset the field to null.
	/// </summary>
	static CardManager _Instance = null;

	public static BaseCollectionSorted<CardInfo> AllCards
	{
		get
		{
			if(_Instance == null)
			{
				Load();
			}
			return _Instance.Cards;
		}
	}

	public static List<CardInfo> CardsOwned
	{
		get
		{
			return Util.FilterList(AllCards, (c) => c.IsOwned);
		}
	}
    public static List<CardInfo> PowerCards
    {
        get
        {
            return Util.FilterList(AllCards, (c) => c.CardType == CardType.PowerCard);
        }
    }

    public static IEnumerable<CardInfo> MultiplierCards
    {
        get
        {
            return Util.FilterList(AllCards, (c) => c.CardType == CardType.MultiplierCard);
        }
    }


    private static void Load()
	{
		IDictionary<string,object> doc = Util.DeSerializeJsonDocFromResource("Cards");
		if(doc != null) 
		{
			_Instance = new CardManager(doc);
        }
	}
    #endregion

    #region

    public static CardInfo GetCardById(string id)
    {
        return AllCards.FirstOrDefault((c) => c.Id == id);
    }

    public static CardInfo GetCardByName(string cardName)
    {
        return AllCards.FirstOrDefault((c) => c.Name == cardName);
    }

    public static CardInfo GetCardByImageName(string cardImage)
    {
        return AllCards.FirstOrDefault((c) => c.CardImage == cardImage);
    }

    public static CardInfo GetCardByPowerType(PowerUpType type)
    {
        return AllCards.FirstOrDefault((c) => c.PowerType == type);
    }

    public static CardInfo GetCardByPowerIcon(string icon)
    {
        return AllCards.FirstOrDefault((c) => c.Icon == icon);
    }
    #endregion
    #region
    public static CardInfo GetRandomCard()
    {
        // Range with int arguments excludes the upper bound, so with 6 power cards the index is 0
        // to 5.
        int  index = UnityEngine.Random.Range(0, PowerCards.Count);
        return PowerCards[index];
    }

    /// <summary>
    /// Filled when the class is first used, so the card resource is loaded at that point; a power
    /// type with no matching card stores null for its id.
    /// </summary>
    public static Dictionary<string, CardInfo> CardIdList = new Dictionary<string, CardInfo> {
        { "IGA-001" , CardManager.GetCardByPowerType(PowerUpType.Shuriken)},
        { "IGA-002" , CardManager.GetCardByPowerType(PowerUpType.SuperRun)},
        { "IGA-004" , CardManager.GetCardByPowerType(PowerUpType.PortalGun)},
        { "IGA-006" , CardManager.GetCardByPowerType(PowerUpType.Trap)},
        { "IGA-003" , CardManager.GetCardByPowerType(PowerUpType.Shield)},
        { "IGA-005" , CardManager.GetCardByPowerType(PowerUpType.HomingRocket)},
    };
    public static List<CardInfo> GetCardsFromIds(string[] ids)
    {
        List<CardInfo> cards = new List<CardInfo>();
        foreach (string id in ids)
        {
            // The indexer throws for an id that is not in CardIdList; ids keep their order, and a
            // duplicate id adds the same card again.
            cards.Add(CardIdList[id]);
        }
        return cards;
    }
    #endregion
}
public class CardType
{
    public static readonly string PowerCard = "Power";
    public static readonly string MultiplierCard = "Multiplier";
}
