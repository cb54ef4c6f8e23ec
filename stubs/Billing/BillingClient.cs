// Stands in for the device store's in-app billing service (Google Play Billing): every purchase comes back unpaid.
using System;
using System.Collections.Generic;

namespace Billing
{
	public static class BillingClient
	{
		internal static readonly List<BillingResult> m_Owned = new List<BillingResult>();
		internal static readonly Queue<string> m_Payments = new Queue<string>();
		static int m_OrderCount;

		// The store knows every product it is asked about.
		public static void QueryProducts(string[] productIds, Action<string[]> onDone)
		{
			if (onDone != null)
				onDone(productIds ?? new string[0]);
		}

		// Answers unpaid unless a test queued a payment for this product (BillingStandIn.PayNextPurchase).
		public static void Purchase(string productId, Action<BillingResult> onDone)
		{
			BillingResult result = new BillingResult();
			result.ProductId = productId;
			if (m_Payments.Count > 0 && (m_Payments.Peek() == null || m_Payments.Peek() == productId))
			{
				m_Payments.Dequeue();
				result.Paid = true;
				result.OrderId = "GPA.STANDIN-" + (++m_OrderCount);
				result.Receipt = "{\"orderId\":\"" + result.OrderId + "\",\"productId\":\"" + productId + "\"}";
				m_Owned.Add(result);
			}
			else
			{
				result.Error = "Payment declined";
			}
			if (onDone != null)
				onDone(result);
		}

		// The purchases paid so far (what a restore finds).
		public static void QueryPurchases(Action<List<BillingResult>> onDone)
		{
			if (onDone != null)
				onDone(new List<BillingResult>(m_Owned));
		}
	}
}
