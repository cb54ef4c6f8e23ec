/*
 * Reads one spin configuration from its document: a type, a spin-count range and a list of
 * weighted reward buckets that is parsed once and cached. CalculateReward makes a weighted draw.
 * It picks a random point below the summed probability of the valid buckets, then walks those
 * buckets, adding up their probabilities, to find the one whose interval holds the point. That
 * bucket then supplies a random available item id. If the chosen bucket gives no id, or no bucket
 * matches, the first bucket with the highest probability is used instead. The static random source
 * is shared with SpinRewardBucket, which uses the int overload to pick items.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class SpinConfig : BaseModel
{
	public SpinConfig(IDictionary<string, object> doc) : base(doc) {}
	public string Id
	{
        get { return GetString("_id"); }
	}

    public string Type
    {
        get { return GetString("tp"); }
    }

    public int StartSpin
    {
        get { return GetInt("ssp"); }
    }

    public int EndSpin
    {
        get { return GetInt("esp"); }
    }

    /// <summary>
    /// Parsed from "bkts" on first read and cached, so later reads return the same list instance.
    /// </summary>
    private List<SpinRewardBucket> _Buckets;
    public List<SpinRewardBucket> Buckets
    {
        get {
            if(_Buckets == null)
                _Buckets = this.GetModelListFromArray("bkts", (doc) => new SpinRewardBucket(doc));

            return _Buckets;
        }
    }

    /// <summary>
    /// Recomputed on every read because bucket validity depends on the player's unlocked items,
    /// which can change between calls.
    /// </summary>
    public List<SpinRewardBucket> ValidBuckets
    {
        get
        {
            return Util.FilterList(Buckets, b => b.IsValid);
        }
    }

    /// <summary>
    /// Flattened once from every bucket, valid or not, so it includes items the player has already
    /// unlocked.
    /// </summary>
    public List<SpinRewardItem> _RewardItems;
    public List<SpinRewardItem> RewardItems
    {
        get
        {
            if(_RewardItems == null)
            {
                _RewardItems = Buckets.SelectMany((b) => b.RewardItems).ToList();
            }
            return _RewardItems;
        }
    }

    /// <summary>
    /// Seeded from the millisecond part of the clock, so the seed is in 0..999; both
    /// GetRandomNumber overloads draw from this one instance.
    /// </summary>
    static Random _Random = new Random(DateTime.Now.Millisecond);
    
    private float _TotalProbability
    {
        get
        {
            // Only valid buckets add weight, so a bucket whose items are all unlocked cannot be
            // drawn. Example: valid buckets of 0.5, 0.3 and 0.2 give 1.0.
            return ValidBuckets.Sum(r => r.Probability);
        }
    }

    private float _MaxProbability
    {
        // Uses valid buckets when any exist, else all buckets, so the fallback still has a maximum
        // to match when nothing is valid.
        get { var valid = ValidBuckets; return (valid.Count > 0 ? valid : Buckets).Max(r => r.Probability); }
    }

    public static float GetRandomNumber(float minimum, float maximum)
    {
        // Scales NextDouble's [0, 1) into [minimum, maximum), so the upper bound is never
        // returned.
        return (float)_Random.NextDouble() * (maximum - minimum) + minimum;
    }

    public static int GetRandomNumber(int minimum, int maximum)
    {
        // Upper bound is exclusive, so (0, count) always yields an index inside a list of that
        // count.
        return _Random.Next(minimum, maximum);
    }

    public string CalculateReward()
    {
        var point = GetRandomNumber(0, _TotalProbability);

        var low = 0.0f;

        foreach (var reward in ValidBuckets)
        {
            // Each bucket owns the half-open interval [low, low + probability). Example: buckets
            // of 0.5, 0.3 and 0.2 with point 0.65; the first covers [0, 0.5) and misses, low
            // becomes 0.5, and the second covers [0.5, 0.8) and matches.
            if (low <= point && point < low + reward.Probability)
            {
                var itemId = reward.GetRewardId();
                Util.Log("[SpinConfig] CalculateReward Found RewardId:" + itemId);
                // An empty id ends the walk instead of trying later buckets, sending control to
                // the fallback below.
                if(string.IsNullOrEmpty(itemId))
                {
                    break;
                }
                else
                {
                    return itemId;
                }
            }

            // Advances the interval start only after a miss, so the intervals tile [0, total) in
            // bucket order.
            low += reward.Probability;
        }

        //Fallback
        var fallbackBucket = Buckets.FirstOrDefault(r => r.Probability == _MaxProbability);

        // GetRewardId draws again among this bucket's available items and returns null when it has
        // none.
        return fallbackBucket.GetRewardId();
    }

    public override string ToString()
    {
        return string.Format("[SpinConfig: Id={0}, Type={1}, StartSpin={2}, EndSpin={3}, Buckets={4}, ValidBuckets={5}]", 
            Id,
            Type,
            StartSpin,
            EndSpin,
            Buckets.Count,
            ValidBuckets.Count);
    }
}
