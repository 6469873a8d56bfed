// Stand-in for the Prime31 Google IAB billing plugin (GoogleIAB): nothing is owned and no purchase is paid, unless a test's own call pays the next one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GoogleIAB
{
	// Every call, as "Name(arg, ...)", in order.
	public static readonly List<string> Calls = new List<string>();

	// Store answer codes the stand-in gives.
	public const int ResponseUserCanceled = 1;
	public const int ResponseItemNotOwned = 8;

	// Purchases paid and not consumed yet.
	static readonly List<GooglePurchase> owned = new List<GooglePurchase>();

	static bool payNextPurchase;
	static string nextOrderId;
	static string nextSignature;
	static int nextOrderNumber = 1;

	public static void init(string publicKey)
	{
		Calls.Add("init(" + publicKey + ")");
		GoogleIABManager.RaiseBillingSupported();
	}

	public static void queryInventory(string[] skus)
	{
		Calls.Add("queryInventory(" + (skus != null ? string.Join(", ", skus) : "null") + ")");
		List<GooglePurchase> purchases = owned.Where(p => skus == null || skus.Contains(p.productId)).ToList();
		GoogleIABManager.RaiseQueryInventorySucceeded(purchases, new List<GoogleSkuInfo>());
	}

	public static void purchaseProduct(string sku)
	{
		purchaseProduct(sku, string.Empty);
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		Calls.Add("purchaseProduct(" + sku + ", " + developerPayload + ")");
		if (!payNextPurchase)
		{
			GoogleIABManager.RaisePurchaseFailed("User canceled. (response: " + ResponseUserCanceled + ")", ResponseUserCanceled);
			return;
		}

		payNextPurchase = false;
		long purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		string orderId = nextOrderId ?? ("order." + (nextOrderNumber++));
		Hashtable receipt = new Hashtable();
		receipt["orderId"] = orderId;
		receipt["productId"] = sku;
		receipt["purchaseTime"] = purchaseTime;
		receipt["purchaseState"] = 0;
		receipt["developerPayload"] = developerPayload ?? string.Empty;
		receipt["purchaseToken"] = "token." + orderId;

		GooglePurchase purchase = new GooglePurchase();
		purchase.orderId = orderId;
		purchase.productId = sku;
		purchase.purchaseTime = purchaseTime;
		purchase.purchaseState = 0;
		purchase.developerPayload = developerPayload ?? string.Empty;
		purchase.purchaseToken = "token." + orderId;
		purchase.originalJson = JSON.JsonEncode(receipt);
		purchase.signature = nextSignature ?? ("signature." + orderId);
		nextOrderId = null;
		nextSignature = null;

		owned.Add(purchase);
		GoogleIABManager.RaisePurchaseSucceeded(purchase);
	}

	public static void consumeProduct(string sku)
	{
		Calls.Add("consumeProduct(" + sku + ")");
		GooglePurchase purchase = owned.FirstOrDefault(p => p.productId == sku);
		if (purchase == null)
		{
			GoogleIABManager.RaiseConsumePurchaseFailed("Item not owned: " + sku + " (response: " + ResponseItemNotOwned + ")");
			return;
		}
		owned.Remove(purchase);
		GoogleIABManager.RaiseConsumePurchaseSucceeded(purchase);
	}

	// Test-only: the next purchaseProduct succeeds (once), with this order id and signature (made up when null).
	public static void StandInPayNextPurchase(string orderId = null, string signature = null)
	{
		payNextPurchase = true;
		nextOrderId = orderId;
		nextSignature = signature;
	}

	// Test-only: back to the first state (nothing owned, no paid purchase waiting, nothing recorded).
	public static void StandInReset()
	{
		Calls.Clear();
		owned.Clear();
		payNextPurchase = false;
		nextOrderId = null;
		nextSignature = null;
		nextOrderNumber = 1;
		GoogleIABManager.ClearPending();
	}
}
