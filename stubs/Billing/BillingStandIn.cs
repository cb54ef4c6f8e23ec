// Stand-in only (no real SDK member): lets a test make the billing stand-in pay.
namespace Billing
{
	public static class BillingStandIn
	{
		// The next purchase of productId (any product when null) is paid.
		public static void PayNextPurchase(string productId)
		{
			BillingClient.m_Payments.Enqueue(productId);
		}

		// Forgets queued payments and owned purchases.
		public static void Reset()
		{
			BillingClient.m_Payments.Clear();
			BillingClient.m_Owned.Clear();
		}
	}
}
