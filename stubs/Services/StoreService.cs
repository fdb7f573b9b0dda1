// Stand-in for the in-app purchase store, written for this project; not the vendor's code.
using System;
using UnityEngine;

// Takes no payment: every purchase request ends with PurchaseFailed. Only a test may set AnswerPaid,
// which raises PurchaseSucceeded with the product id instead.
public static class StoreService
{
	public static event Action<string> PurchaseCancelled;
	public static event Action<string> PurchaseFailed;
	public static event Action<string> PurchaseSucceeded;
	public static bool AnswerPaid;

	public static void Purchase(string productId)
	{
		Debug.Log("[Store] purchase " + productId + (AnswerPaid ? ": paid" : ": not paid"));
		if (AnswerPaid)
		{
			if (PurchaseSucceeded != null) PurchaseSucceeded(productId);
		}
		else if (PurchaseFailed != null)
			PurchaseFailed("no payment in this build");
	}

	// For tests: drops the handlers of earlier managers and answers unpaid again.
	public static void Reset()
	{
		PurchaseCancelled = null;
		PurchaseFailed = null;
		PurchaseSucceeded = null;
		AnswerPaid = false;
	}
}
