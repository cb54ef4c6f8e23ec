/*
 * Wraps reward documents holding a type, a game element id and a quantity. It builds them from a
 * single dictionary or from a JSON array of dictionaries.
 */
using System.Collections.Generic;
using SimpleJson;

public class RewardItem : BaseModel
{
    public RewardItem(IDictionary<string, object> doc) : base(doc) { }

    public string RewardType       { get { return GetString("tp"); } }
    public string GameElementId    { get { return GetString("ge"); } }
    public int    Quantity         { get { return GetInt("qt"); } }

    public static IDictionary<string, object> GetEmptyRewardItemDocument()
    {
        return new Dictionary<string, object>()
        {
            {"tp", string.Empty},
            {"ge", string.Empty},
            {"qt", 0}
        };
    }

    public static RewardItem GetRewardItemFromDoc(IDictionary<string, object> doc)
    {
        return new RewardItem(doc);
    }

    public static List<RewardItem> GetRewardItemFromDoc(JsonArray array)
    {
        List<RewardItem> rewardItemList = null;

        // A null array gives null rather than an empty list, so callers must check for both.
        if (array != null)
        {
            rewardItemList = new List<RewardItem>();
            foreach (var rewardItemObj in array)
            {
                // Null and non-dictionary elements are skipped without error, so the list can be
                // shorter than the array.
                if (rewardItemObj != null && rewardItemObj is IDictionary<string, object>)
                {
                    rewardItemList.Add(GetRewardItemFromDoc((IDictionary<string, object>)rewardItemObj));
                }
            }
        }

        return rewardItemList;
    }
}
