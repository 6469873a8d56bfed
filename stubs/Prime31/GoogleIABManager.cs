// Stand-in for the Prime31 Google IAB plugin's event component (GoogleIABManager): the billing answers, raised on the next frame as the store's are.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each Raise method queues a call to its static event, creating a persistent component on first
/// use; Update runs and clears everything queued once per frame, logging any exception so later
/// calls still run.
/// </summary>
public class GoogleIABManager : MonoBehaviour
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	static GoogleIABManager instance;
	static readonly List<Action> pending = new List<Action>();

	static void Enqueue(Action answer)
	{
		if (instance == null)
		{
			GameObject go = new GameObject("GoogleIABManager");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<GoogleIABManager>();
		}
		pending.Add(answer);
	}

	internal static void ClearPending()
	{
		pending.Clear();
	}

	internal static void RaiseBillingSupported()
	{
		Enqueue(() => { if (billingSupportedEvent != null) billingSupportedEvent(); });
	}

	internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		Enqueue(() => { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus); });
	}

	internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
	{
		Enqueue(() => { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); });
	}

	internal static void RaisePurchaseFailed(string error, int response)
	{
		Enqueue(() => { if (purchaseFailedEvent != null) purchaseFailedEvent(error, response); });
	}

	internal static void RaiseConsumePurchaseSucceeded(GooglePurchase purchase)
	{
		Enqueue(() => { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase); });
	}

	internal static void RaiseConsumePurchaseFailed(string error)
	{
		Enqueue(() => { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); });
	}

	void Update()
	{
		if (pending.Count == 0)
			return;
		Action[] answers = pending.ToArray();
		pending.Clear();
		foreach (Action answer in answers)
		{
			try
			{
				answer();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}
