using System;
using System.Collections.Generic;
using Billing;

namespace June.Payments
{
	/// <summary>
	/// In-app purchases over the device's billing service. A purchase succeeds only when the
	/// billing reports it paid; the paid products are remembered with their receipts.
	/// </summary>
	public class PurchaseManager
	{
		static PurchaseManager _Instance;

		public static PurchaseManager Instance
		{
			get
			{
				if (_Instance == null)
					_Instance = new PurchaseManager();
				return _Instance;
			}
		}

		Dictionary<string, string> m_Receipts = new Dictionary<string, string>();

		/// <summary>
		/// Asks the billing for the catalogue's in-app products and for the purchases already paid.
		/// </summary>
		public void RequestProductData()
		{
			List<string> ids = new List<string>();
			foreach (StoreItem item in Store.Instance.Items)
			{
				if (!string.IsNullOrEmpty(item.ProductId))
					ids.Add(item.ProductId);
			}

			BillingClient.QueryProducts(ids.ToArray(), (known) => Util.Log("[PurchaseManager] Products known: " + known.Length));
			BillingClient.QueryPurchases((paid) => {
				foreach (BillingResult result in paid)
				{
					if (result.Paid)
						m_Receipts[result.ProductId] = result.Receipt;
				}
			});
		}

		/// <summary>
		/// Calls back with Success and the receipt when the billing took the payment, otherwise with
		/// Failure and the billing's error.
		/// </summary>
		public void PurchaseProduct(string productId, Action<PurchaseStatus, string> callback)
		{
			if (string.IsNullOrEmpty(productId))
			{
				if (callback != null)
					callback(PurchaseStatus.Failure, "No product");
				return;
			}

			Util.Log("[PurchaseManager] PurchaseProduct " + productId);
			BillingClient.Purchase(productId, (result) => {
				if (result != null && result.Paid)
				{
					m_Receipts[productId] = result.Receipt;
					if (callback != null)
						callback(PurchaseStatus.Success, result.Receipt);
				}
				else if (callback != null)
				{
					callback(PurchaseStatus.Failure, result != null ? result.Error : "No answer");
				}
			});
		}

		/// <summary>
		/// True once the billing has reported the product paid.
		/// </summary>
		public bool IsPaid(string productId)
		{
			return !string.IsNullOrEmpty(productId) && m_Receipts.ContainsKey(productId);
		}
	}
}
