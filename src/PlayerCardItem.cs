/*
 * Models an owned card as an id plus a count, and holds the player's cards in a collection that
 * finds, adds and consumes them by id. Counts change through AddQuantity, which floors at zero.
 * AddCard creates a new item only when the id is not present yet.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerCardItem : BaseModel
{
    public PlayerCardItem(IDictionary<string, object> doc) : base(doc) { }

    public string Id
    {
        get { return this.GetString("i"); }
    }
    public int Quantity
    {
        get { return this.GetInt("q"); }
    }

    public CardInfo CardInfo
    {
        get
        {
            return CardManager.GetCardById(Id);
        }
    }

    public bool SetQuantity(int quantity)
    {
        Set("q", quantity);
        // Returns true in every case, so AddCard and ConsumeCard report success whenever the item
        // exists.
        return true;
    }

    public bool AddQuantity(int quantityToAdd)
    {
        // Clamps the count at zero: a quantity of 2 with -5 added gives 0, not -3.
        int updatedQuantity = Mathf.Max(Quantity + quantityToAdd , 0);
        return SetQuantity(updatedQuantity);
    }

    public static PlayerCardItem CreatePlayerCardItem(string cardId, int quantity)
    {
        return new PlayerCardItem(new Dictionary<string, object>()
        {
            { "i", cardId },
            { "q", quantity }
        });
    }
}

public class PlayerCardItemCollection : BaseCollection<PlayerCardItem>
{
    public PlayerCardItemCollection(SimpleJson.JsonArray array, System.Func<IDictionary<string, object>, PlayerCardItem> ctor)
        : base(array, ctor) { }

    public PlayerCardItem GetCardById(string id)
    {
        // Gives the first item with this id, or null when there is none.
        PlayerCardItem cardItem = _Items.FirstOrDefault(c => c.Id == id);
        return cardItem;
    }

    public Tuple<string, int> GetCardNameAndQuantityById(string id)
    {
        PlayerCardItem cardItem = _Items.FirstOrDefault(c => c.Id == id);
        // CardInfo is fetched through CardManager on every call, not stored on the item.
        return cardItem != null ? new Tuple<string, int>(cardItem.CardInfo.Name, cardItem.Quantity) : null;
    }

    public Tuple<string, int> GetCardShortNameAndQuantityById(string id)
    {
        PlayerCardItem cardItem = _Items.FirstOrDefault(c => c.Id == id);
        return cardItem != null ? new Tuple<string, int>(cardItem.CardInfo.ShortName, cardItem.Quantity) : null;
    }

    public Tuple<string, int> GetCardNameAndQuantityByName(string name)
    {
        // Matches by display name and resolves CardInfo for each item it scans.
        PlayerCardItem cardItem = _Items.FirstOrDefault(c => c.CardInfo.Name == name);
        return cardItem != null ? new Tuple<string, int>(cardItem.CardInfo.Name, cardItem.Quantity) : null;
    }

    public bool AddCard(string cardId, int quantity)
    {
        PlayerCardItem cardItem = GetCardById(cardId);
        if (cardItem == null)
        {
            // A new id is stored with the given quantity as is, without a clamp. An existing id
            // goes through AddQuantity.
            Add(PlayerCardItem.CreatePlayerCardItem(cardId, quantity));
            return true;
        }

        return cardItem.AddQuantity(quantity);
    }

    public bool ConsumeCard(string cardId)
    {
        PlayerCardItem cardItem = GetCardById(cardId);
        if (cardItem != null)
        {
            // A card already at zero stays at zero and still reports true. Only a missing id
            // returns false.
            return cardItem.AddQuantity(-1);
        }

        return false;
    }

    public bool ConsumeCards(string[] cardIds)
    {
        bool success = true;
        if (cardIds != null)
        {
            foreach (string cardId in cardIds)
            {
                // &= keeps the loop running after a miss, so every id is still consumed, and one
                // missing id makes the result false. A null array returns true.
                success &= ConsumeCard(cardId);
            }
        }

        return success;
    }

    public int TotalCardCount
    {
        get
        {
            int cardCount = 0;
            // Sums quantities, not distinct cards: items holding 2 and 3 give 5.
            foreach (PlayerCardItem card in this)
            {
                cardCount += card.Quantity;
            }
            return cardCount;
        }
    }
}
