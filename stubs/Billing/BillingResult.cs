// Stands in for a billing purchase answer (Google Play Billing): paid or not, with its receipt or error.
namespace Billing
{
	public class BillingResult
	{
		public bool Paid;
		public string ProductId;
		public string OrderId;
		public string Receipt;
		public string Error;
	}
}
