using System;
using System.Collections.Generic;
using SimpleJson;

/// <summary>
/// A class which represents a server gift that
/// was sent to a player.
/// </summary>
[Serializable]
public class ServerGift : BaseModel
{
    public ServerGift(IDictionary<string, object> doc) : base(doc)
    {

    }

    /// <summary>
    /// The id of the gift.
    /// </summary>
    /// <value>The identifier.</value>
    public string Id {
        // Document keys come from Schema.ServerGift instead of inline literals.
        get { return GetString(Schema.ServerGift.Id); }
    }

    /// <summary>
    /// The username of the player the gift was sent to.
    /// </summary>
    /// <value>The username.</value>
    public string Username {
        get { return GetString(Schema.ServerGift.Username); }
    }

    /// <summary>
    /// The type of the gift sent.
    /// </summary>
    /// <value>The type of the gift.</value>
    public string GiftType {
        get { return GetString(Schema.ServerGift.GiftType); }
    }

    /// <summary>
    /// The amount of the gift value.
    /// </summary>
    /// <value>The gift value.</value>
    public string GiftValue {
        get { return GetString(Schema.ServerGift.GiftValue); }
    }

    /// <summary>
    /// The UTC timestamp of when the gift was issued.
    /// </summary>
    /// <value>The created timestamp.</value>
    public long CreatedTimeStamp {
        get { return GetLong(Schema.ServerGift.CreatedTimeStamp); }
    }

    /// <summary>
    /// Gets a list of server gift objects from a
    /// json array.
    /// </summary>
    /// <returns>The server gifts from json array.</returns>
    /// <param name="array">Array.</param>
    public static List<ServerGift> GetServerGiftsFromJsonArray(JsonArray array)
    {
        // Always returns a list, empty when the input is null or empty.
        var serverGifts = new List<ServerGift>();
        if (array != null && array.Count > 0)
        {
            foreach (var item in array)
            {
                // Each element must be a dictionary or the cast throws.
                serverGifts.Add(new ServerGift((IDictionary<string, object>)item));
            }
        }

        return serverGifts;
    }
}
