/*
 * Loads spin configs from the "SpinRewards" resource under the "rewards" key, and keeps a per-type
 * spin counter in local storage. The config for a type is the first one whose inclusive
 * [StartSpin, EndSpin] range holds the current count. Once the count is past every range, the
 * config of that type with the highest EndSpin is used. CalculateReward(type, out items) draws a
 * reward, increments the counter, and builds the accompanying item list: the config's other items,
 * padded to eight from the fallback ids, with two of the lowest-weight items at indexes 2 and 4.
 * When no id is drawn it returns the fixed fallback item and list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class SpinRewardsManager : BaseConfig<SpinRewardsManager, SpinConfig>
{
    public override void Save()
    {
    }

    public override string ResourceName
    {
        get { return "SpinRewards"; }
    }

    public override string RootKey
    {
        get { return "rewards"; }
    }

    public override Func<IDictionary<string, object>, SpinConfig> ItemConverter
    {
        get { return (doc) => { return new SpinConfig(doc); }; }
    }

    //Spin count
    public static int GetSpinTypeCount(string spinType)
    {
        // Key is built from the type, e.g. "free" gives "SPIN_free_COUNT"; unset keys go through
        // GetIntOrDefault.
        return LocalStorage.Instance.GetIntOrDefault(string.Format("SPIN_{0}_COUNT", spinType));
    }

    public static void IncrementSpinTypeCount(string spinType)
    {
        LocalStorage.Instance.Increment(string.Format("SPIN_{0}_COUNT", spinType));
    }

    private List<SpinRewardItem> _AllRewardItems;

    public List<SpinRewardItem> AllRewardItems
    {
        get
        {
            if(_AllRewardItems == null)
            {
                // Flattened once from every config; an id present in several configs resolves to
                // its first occurrence in GetSpinRewardItemById.
                _AllRewardItems = Items.SelectMany((sc) => sc.RewardItems).ToList();
            }
            return _AllRewardItems;
        }
    }

    public static SpinConfig GetSpinConfigByType(string type, int spinCount)
    {
        // Both ends are inclusive. Example: configs of 1..5 and 6..10 with count 6 match the
        // second.
        SpinConfig spinConfig = Instance.Items.FirstOrDefault(
            s => s.Type == type && s.StartSpin <= spinCount && spinCount <= s.EndSpin);

        if(spinConfig == null)
            spinConfig = Instance.Items.FindAll(s => s.Type == type).MaxBy(sc => sc.EndSpin);
        
        return spinConfig;
    }

    public static SpinConfig GetSpinConfigByType(string type)
    {
        // Reads the stored count before the two-argument CalculateReward increments it, so the
        // config follows spins already made.
        return GetSpinConfigByType(type, GetSpinTypeCount(type));
    }

    public static SpinRewardItem GetSpinRewardItemById(string itemId)
    {
        return Instance.AllRewardItems.FirstOrDefault(r => r.Id == itemId);
    }

    public static List<SpinRewardItem> GetSpinRewardItemsByIds(IEnumerable<string> itemIds)
    {
        var list = new List<SpinRewardItem>();
        if(itemIds != null)
        {
            foreach(var id in itemIds)
            {
                // Ids with no match add null entries, so the result has one entry per input id.
                list.Add(GetSpinRewardItemById(id));
            }
        }
        return list;
    }

    public const string FALLBACK_REWARD_ID = "IAC-001";
    public static readonly string[] FALLBACK_SPIN_ITEMS = new string[]{"IAC-002","IAC-003","IAC-004","IAC-001","IAC-005","IAC-006","IAC-007","IAC-008"};

    public static string CalculateReward(string type)
    {
        return GetSpinConfigByType(type).CalculateReward();
    }

    public static SpinRewardItem CalculateReward(string type, out List<SpinRewardItem> items)
    {
        Util.Log("[SpinConfigManager] CalculateReward: " + type);
        var spinConfig = GetSpinConfigByType(type);
        Util.Log("[SpinConfigManager] CalculateReward Config: " + (spinConfig != null ? spinConfig.ToString() : "<null>"));
        var rewardItemId = spinConfig.CalculateReward();

        // Counts the spin whether or not an id was drawn, before the fallback branch can return.
        IncrementSpinTypeCount(type);

        if(string.IsNullOrEmpty(rewardItemId))
        {
            items = GetSpinRewardItemsByIds(FALLBACK_SPIN_ITEMS);
            return GetSpinRewardItemById(FALLBACK_REWARD_ID);
        }

        //Split
        var itemsOrdered = new List<SpinRewardItem>(spinConfig.RewardItems);
        // The id came from one of this config's buckets, so it is found among the config's items.
        var bestReward = itemsOrdered.FirstOrDefault(i => i.Id == rewardItemId);

        // Ascending by bucket probability puts the lowest-weight items first. After the drawn
        // reward is removed, the first half becomes topItems when at least four remain, otherwise
        // all of them. Example: 7 remaining gives the first 3.
        itemsOrdered.Sort(Util.GetComparisonAscending((SpinRewardItem s) => s.Probability));
        //Remove reward
        itemsOrdered.Remove(bestReward);

        //Get first half
        var topItems = (itemsOrdered.Count >= 4 ? itemsOrdered.GetRange(0, itemsOrdered.Count / 2) : itemsOrdered);
        //Shuffle items
        topItems = Util.Shuffle(topItems);

        //Shuffle
        items = Util.Shuffle(itemsOrdered);

        //Fallback
        if(items.Count < 8)
        {
            // Pads to eight from the fallback ids in order. Example: 5 items take the first 3
            // fallback ids.
            items.AddRange(GetSpinRewardItemsByIds(FALLBACK_SPIN_ITEMS).Take(8 - items.Count));
        }

        //Fixes for correctness
        //Remove reward if exists at 1 and 2.
        if(items != null && items.Count > 0 && topItems != null && topItems.Count > 0 && items.Contains(topItems[0]))
        {
            // topItems come from the same ordered list, so their first two are taken out of the
            // shuffled list before being reinserted at fixed indexes. Each then appears once.
            items.Remove(topItems[0]);
        }
        if(items != null && items.Count > 1 && topItems != null && topItems.Count > 1 && items.Contains(topItems[1]))
        {
            items.Remove(topItems[1]);
        }
        //Push rewards at 3 and 5 positions
        if(items != null && items.Count > 2 && topItems != null && topItems.Count > 0)
            items.Insert(2, topItems[0]);
        // Checked after the first insert, so the count already includes topItems[0].
        if(items != null && items.Count > 4 && topItems != null && topItems.Count > 1)
            items.Insert(4, topItems[1]);

        // The drawn reward was removed before shuffling, so it comes back only here and not from
        // the config part of items.
        return bestReward;
    }
}
