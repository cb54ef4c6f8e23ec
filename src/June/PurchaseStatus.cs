/*
 * Purchase outcome codes, from Success as 0 to NoAccount as 3.
 */
namespace June
{
	public enum PurchaseStatus
	{
		Success = 0,
		Cancelled = 1,
		Failure = 2,
		NoAccount = 3
	}
}
