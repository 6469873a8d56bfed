using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WELROFEN;

/// <summary>
/// 구글 플레이 결제 (Prime31 GoogleIAB) 를 감싸는 클래스.
/// 스토어 초기화, 상품 조회 (가격, 결제는 됐지만 아직 지급되지 않은 구매), 스토어 결제 요청을 맡는다.
/// 지급은 LCInAppPurchaseManager 가 서버에 요청한다.
/// </summary>
public class LCPrime31IABManager
{
	#region ▶Singleton
	static LCPrime31IABManager _singleton;
	public static LCPrime31IABManager singleton {
		get {
			CheckInstance ();
			return _singleton;
		}
		set {
			// 재시작할 때 null 로 지운다: 이전 객체는 스토어 이벤트를 더 이상 받지 않는다.
			if (_singleton != null && _singleton != value)
				_singleton.RemoveStoreEvents ();
			_singleton = value;
		}
	}
	#endregion ▶Singleton

	#region ▶Field
	// 앱의 구글 플레이 라이선스 공개키 (소스에는 없다)
	public static string publicKey = string.Empty;

	// 구글 플레이 상품 아이디 = 접두어 + 캐시 아이템 아이디
	public const string PRODUCT_ID_PREFIX = "com.seldetro.discopanda.cash.";

	// 캐시 상점 아이템 (기본 데이터 CashItem 시트)
	public static List<ITEMINFO> itemList = new List<ITEMINFO> ();

	// 스토어가 알려준 가격 문자열 (androidItemProductIdentifierList 순서)
	public static List<string> itemPriceStringList = new List<string> ();

	// 결제는 됐지만 아직 소비 (지급) 되지 않은 구매 (마지막 조회 결과)
	public static List<GooglePurchase> ownedPurchaseList = new List<GooglePurchase> ();

	public static bool isQuerying = false;
	public static bool isThereFailedPurchasedItem = false;

	bool isBillingSupported = false;
	bool isBillingChecked = false;

	// 스토어 결제 응답을 기다리는 콜백. 결제가 안 되면 null 을 받는다.
	System.Action<GooglePurchase> storePurchaseCallback;
	#endregion ▶Field

	#region ▶Property
	public static string[] androidItemProductIdentifierList {
		get {
			string[] list = new string[itemList.Count];
			for (int i = 0; i < itemList.Count; i++)
				list [i] = GetProductIdentifier (itemList [i].itemId);
			return list;
		}
	}
	#endregion ▶Property

	LCPrime31IABManager ()
	{
		GoogleIABManager.billingSupportedEvent += OnBillingSupported;
		GoogleIABManager.billingNotSupportedEvent += OnBillingNotSupported;
		GoogleIABManager.queryInventorySucceededEvent += OnQueryInventorySucceeded;
		GoogleIABManager.queryInventoryFailedEvent += OnQueryInventoryFailed;
		GoogleIABManager.purchaseSucceededEvent += OnPurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent += OnPurchaseFailed;

		GoogleIAB.init (publicKey);
	}

	void RemoveStoreEvents ()
	{
		GoogleIABManager.billingSupportedEvent -= OnBillingSupported;
		GoogleIABManager.billingNotSupportedEvent -= OnBillingNotSupported;
		GoogleIABManager.queryInventorySucceededEvent -= OnQueryInventorySucceeded;
		GoogleIABManager.queryInventoryFailedEvent -= OnQueryInventoryFailed;
		GoogleIABManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent -= OnPurchaseFailed;

		if (storePurchaseCallback != null) {
			System.Action<GooglePurchase> callback = storePurchaseCallback;
			storePurchaseCallback = null;
			callback (null);
		}
	}

	#region ▶Functions
	static void CheckInstance ()
	{
		if (_singleton == null)
			_singleton = new LCPrime31IABManager ();
	}

	public static string GetProductIdentifier (string itemId)
	{
		return PRODUCT_ID_PREFIX + itemId;
	}

	/// <summary>
	/// 구글 계정이 있어 결제를 할 수 있는지. 스토어가 결제를 지원한다고 답해야 true.
	/// </summary>
	public static bool IsThrereGoogleAccounts ()
	{
		return singleton.isBillingChecked && singleton.isBillingSupported;
	}

	/// <summary>
	/// 스토어에 상품 정보 (가격, 지급 안 된 구매) 를 요청한다.
	/// </summary>
	public static void GetProductDetail ()
	{
		CheckInstance ();

		isQuerying = true;
		GoogleIAB.queryInventory (androidItemProductIdentifierList);
	}

	public static void PurchaseProduct (LCCallbackVoidFromBool callback, string id, PAYMENTMETHOD paymentMethod)
	{
		LCInAppPurchaseManager.PurchaseProduct (callback, id, paymentMethod);
	}

	/// <summary>
	/// 스토어에 결제를 요청한다. 스토어가 결제됐다고 답한 구매만 callback 에 넘기고, 아니면 null 을 넘긴다.
	/// </summary>
	public static void BuyFromStore (string productId, string developerPayload, System.Action<GooglePurchase> callback)
	{
		if (!IsThrereGoogleAccounts () || singleton.storePurchaseCallback != null) {
			callback (null);
			return;
		}

		singleton.storePurchaseCallback = callback;
		GoogleIAB.purchaseProduct (productId, developerPayload);
	}

	public static void ConsumeProduct (string productId)
	{
		GoogleIAB.consumeProduct (productId);
	}

	public static GooglePurchase GetOwnedPurchase (string productId)
	{
		foreach (GooglePurchase purchase in ownedPurchaseList) {
			if (purchase.productId == productId)
				return purchase;
		}
		return null;
	}

	static bool IsPaid (GooglePurchase purchase)
	{
		// purchaseState 0 = 결제 완료
		return purchase != null && purchase.purchaseState == 0 && !string.IsNullOrEmpty (purchase.originalJson) && !string.IsNullOrEmpty (purchase.signature);
	}
	#endregion ▶Functions

	#region ▶Store Events
	void OnBillingSupported ()
	{
		isBillingChecked = true;
		isBillingSupported = true;
	}

	void OnBillingNotSupported (string error)
	{
		Debug.Log ("LCPrime31IABManager.OnBillingNotSupported : " + error);
		isBillingChecked = true;
		isBillingSupported = false;
	}

	void OnQueryInventorySucceeded (List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		isQuerying = false;

		string[] productIds = androidItemProductIdentifierList;

		itemPriceStringList.Clear ();
		foreach (string productId in productIds) {
			string price = string.Empty;
			if (skus != null) {
				foreach (GoogleSkuInfo sku in skus) {
					if (sku.productId == productId)
						price = sku.price;
				}
			}
			itemPriceStringList.Add (price);
			if (!string.IsNullOrEmpty (price))
				PlayerPrefs.SetString (productId, price);
		}

		ownedPurchaseList.Clear ();
		if (purchases != null) {
			foreach (GooglePurchase purchase in purchases) {
				if (IsPaid (purchase) && purchase.productId.StartsWith (PRODUCT_ID_PREFIX))
					ownedPurchaseList.Add (purchase);
			}
		}

		// 결제는 됐는데 지급되지 않은 구매가 있으면 새로 사지 않는다 (CashStore.CheckFailedGettingCashItem 이 다시 지급을 요청한다).
		isThereFailedPurchasedItem = ownedPurchaseList.Count > 0;
	}

	void OnQueryInventoryFailed (string error)
	{
		Debug.Log ("LCPrime31IABManager.OnQueryInventoryFailed : " + error);
		isQuerying = false;
	}

	void OnPurchaseSucceeded (GooglePurchase purchase)
	{
		System.Action<GooglePurchase> callback = storePurchaseCallback;
		storePurchaseCallback = null;

		if (callback != null)
			callback (IsPaid (purchase) ? purchase : null);
	}

	void OnPurchaseFailed (string error, int response)
	{
		Debug.Log ("LCPrime31IABManager.OnPurchaseFailed : " + error);

		System.Action<GooglePurchase> callback = storePurchaseCallback;
		storePurchaseCallback = null;

		if (callback != null)
			callback (null);
	}
	#endregion ▶Store Events
}
