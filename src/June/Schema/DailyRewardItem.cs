/*
 * Document keys for a daily reward entry: the day, plus a primary and a secondary reward, each
 * with its own quantity key.
 */
using P31RestKit;

namespace June.Schema
{
    public class DailyRewardItem
    {
        public const string Day = "day";
        public const string PrimaryReward = "pr";
        public const string PrimaryRewardQuantity = "prq";
        public const string SecondaryReward = "sr";
        public const string SecondaryRewardQuantity = "srq";
    }
}
