// Stands in for the InMobi Unity SDK's InMobiPlugin (SDK start with the account id).
namespace InMobiAds.Api
{
	public class InMobiPlugin
	{
		// Stand-in only: the account the SDK was started with.
		public readonly string AccountId;

		public InMobiPlugin(string accountId)
		{
			AccountId = accountId;
		}
	}
}
