/*
 * Models one weighted bucket of reward items inside a spin config. Items are parsed once from
 * "it", and each gets a back-reference to this bucket so it can report the bucket's probability.
 * The items on offer are those whose ids are not in the player's unlocked items; this is
 * recomputed on every read. A bucket with none on offer is invalid and drops out of SpinConfig's
 * weighted draw. GetReward picks uniformly among the available items using SpinConfig's shared
 * random source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJson;

public class SpinRewardBucket : BaseModel
{
    public SpinRewardBucket(IDictionary<string, object> doc) : base(doc) { }

    public string Description
    {
        get { return GetString("ds"); }
    }

    public float Probability
    {
        get { return GetFloat("pr"); }
    }

    public bool IsValid
    {
        // Follows player state, so a bucket can turn invalid once its last item unlocks.
        get { return AvailableRewardItems.Count > 0; }
    }

    private List<SpinRewardItem> _RewardItems;
    public List<SpinRewardItem> RewardItems
    {
        get
        {
            if(_RewardItems == null)
                _RewardItems = this.GetModelListFromArray("it", (doc) => new SpinRewardItem(doc, this));

            return _RewardItems;
        }
    }

    public List<SpinRewardItem> AvailableRewardItems
    {
        get
        {
            // Removes from a copy while iterating the cached list, so the cache is never altered
            // and the enumerated list never changes under the loop.
            var list = new List<SpinRewardItem>(RewardItems);
            foreach(var reward in RewardItems)
            {
                // When UnlockedItems is null nothing is removed and every item counts as
                // available.
                if((PlayerProfile.UnlockedItems != null && PlayerProfile.UnlockedItems.Contains(reward.Id)))
                {
                    list.Remove(reward);
                }
            }
            return list;
        }
    }

    public SpinRewardItem GetReward()
    {
        var rewards = AvailableRewardItems;
        if (rewards != null && rewards.Count > 0)
        {
            // Index is in [0, Count); with 3 available items it is 0, 1 or 2.
            var index = SpinConfig.GetRandomNumber(0, rewards.Count);
            Util.Log("[SpinConfig] GetReward Value:" + index + " - 0 to " + rewards.Count);
            return rewards[index];
        }

        return null;
    }

    public string GetRewardId()
    {
        var reward = GetReward();
        // A null id here is what SpinConfig.CalculateReward treats as a miss and sends to its
        // fallback.
        return (reward != null ? reward.Id : null);
    }

    public override string ToString()
    {
        return string.Format("[SpinRewardBucket: Description={0}, Probability={1}, IsValid={2}, RewardItems={3}, AvailableRewardItems={4}]", 
            Description,
            Probability,
            IsValid,
            RewardItems.Count,
            AvailableRewardItems.Count);
    }
}
