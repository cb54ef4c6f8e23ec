/*
 * Short document keys that challenge models and their conditions use to read fields through
 * BaseModel getters.
 */
using P31RestKit;

namespace June.Challenges.Schema
{
	public class ChallengeInfo
	{
		public const string Id = "id";
		public const string Name = "nm";
		public const string Description = "dc";
		public const string Image = "img";
		public const string SortId = "sort";
		public const string IsComplete = "ic";
		public const string IsRewarded = "ir";
		public const string Conditions = "cond";
		public const string Rewards = "rwd";
		public const string CompletionPercentage = "cp";

		/// <summary>
		/// Keys read from a single condition's document, as ChallengeConditionBase does.
		/// CompletionPercentage from the outer class is also stored there.
		/// </summary>
		public class ConditionFields
		{
			public const string UpdateText = "ut";
			public const string Sequence = "seq";
			public const string Properties = "prop";
			public const string PropertyOperator = "prop_op";
			public const string Operator = "op";
			public const string Value = "val";
		}
	}
}
