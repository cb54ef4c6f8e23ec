/*
 * Holds the key strings of the server's reply as constants, so code reads reply dictionaries by a
 * named constant instead of a literal. The nested classes scope each key to the part of the reply
 * it is looked up in.
 */
namespace Schema
{
	/// <summary>
	/// Keys of the Ninjump server's replies (NinjumpAPI reads them from APIResponse.Result).
	/// </summary>
	public class APIResponse
	{
		/// <summary>
		/// Only each constant's string value has to match what the server sends; changing a value
		/// makes lookups of that field miss, while renaming a constant only affects the code that
		/// uses it.
		/// </summary>
		public class ResultFields
		{
			public const string Accepted = "accepted";
			public const string AlreadyExists = "ae";
			public const string AmountValue = "amt";
			public const string AutoLogin = "al";
			public const string Character = "ch";
			public const string CharacterTrialOffers = "cto";
			public const string Claimed = "claimed";
			public const string Created = "created";
			public const string CurrencyType = "cu";
			public const string CurrencyValue = "val";
			public const string Data = "data";
			public const string EndTime = "et";
			public const string Exists = "exists";
			public const string Facebook = "fb";
			public const string FriendRequests = "freq";
			public const string Friends = "friends";
			public const string GameCenter = "gc";
			public const string GameElementId = "ge";
			public const string Gift = "gift";
			public const string Gifts = "gifts";
			public const string GooglePlay = "gp";
			public const string InApp = "iap";
			public const string InGame = "ig";
			public const string Killed = "killed";
			public const string LeaderBoard = "lb";
			public const string NotFound = "nf";
			public const string Offer = "offer";
			public const string Offers = "offers";
			public const string Player = "player";
			public const string PlayerStats = "pst";
			public const string RaceRequests = "rreq";
			public const string Removed = "removed";
			public const string Requests = "requests";
			public const string Rewards = "rewards";
			public const string ServerTimeStamp = "sts";
			public const string SessionId = "sid";
			public const string StartTime = "st";
			public const string TimeStamp = "ts";
			public const string Unlocked = "unl";
			public const string Updated = "updated";
			public const string Updates = "updates";
			/// <summary>
			/// "un" is also the username key in Schema.ServerGift, so gift documents and replies
			/// share this string.
			/// </summary>
			public const string Username = "un";
			public const string Valid = "valid";

			/// <summary>
			/// Keys of the in-app part of a purchase reply.
			/// </summary>
			public class InAppFields
			{
				/// <summary>
				/// These keys are looked up inside the in-app part of a purchase reply. That is why
				/// InAppFields.Success and InGameFields.Success can both be "success" without
				/// clashing.
				/// </summary>
				public const string Fraud = "fraud";
				public const string Success = "success";
			}

			/// <summary>
			/// Keys of the in-game part of a purchase reply; Success holds one flag an item, keyed "1" to "n".
			/// </summary>
			public class InGameFields
			{
				/// <summary>
				/// Read from the in-game part of the purchase reply, alongside that part's Success
				/// flags.
				/// </summary>
				public const string Cards = "cards";
				public const string Success = "success";
			}
		}
	}
}
