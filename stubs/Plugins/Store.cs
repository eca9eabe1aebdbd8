// Stand-in for the app store's in-app purchase binding used by CM_GameConfig.PurchaseFullVersion:
// no store is reached, a purchase request is logged and answered unpaid. Only a test's own call marks a product bought.
using System.Collections.Generic;
using UnityEngine;

public static class StoreBinding
{
	private static readonly HashSet<string> s_purchased = new HashSet<string>();

	// Asks the store to buy the product; answers whether it is bought (the stand-in never takes a payment).
	public static bool RequestPurchase(string productId)
	{
		bool bPurchased = IsPurchased(productId);
		Debug.Log("Store: requestPurchase " + productId + " -> " + (bPurchased ? "already purchased" : "not paid"));
		return bPurchased;
	}

	public static bool IsPurchased(string productId)
	{
		return s_purchased.Contains(productId);
	}

	// For tests only.
	public static void MarkPurchasedForTest(string productId)
	{
		s_purchased.Add(productId);
		Debug.Log("Store: " + productId + " marked purchased by a test");
	}

	// For tests only: forget every purchase a test marked.
	public static void ClearPurchasesForTest()
	{
		s_purchased.Clear();
	}
}
