using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WELROFEN;

/// <summary>
/// 인앱 결제 (캐시 구매) 흐름.
/// 스토어 (LCPrime31IABManager) 가 결제됐다고 답한 구매만 서버에 보내 (Purchase.BuyCashForAndroid) 지급받고,
/// 서버가 지급하면 스토어에서 그 구매를 소비한다. 지급이 안 된 구매는 PlayerPrefs 에 남겨 다음에 다시 요청한다.
/// </summary>
public class LCInAppPurchaseManager
{
	#region ▶Singleton
	static LCInAppPurchaseManager _singleton;
	public static LCInAppPurchaseManager singleton {
		get {
			if (_singleton == null)
				_singleton = new LCInAppPurchaseManager ();
			return _singleton;
		}
		set {
			_singleton = value;
		}
	}
	#endregion ▶Singleton

	#region ▶Field
	// 캐시 아이템 목록: 기본 데이터 CashItem 시트 (LCPrime31IABManager.itemList) 와 같은 목록, RestAPI.GetCashItemList 가 새로 채운다
	public static List<ITEMINFO> itemList = LCPrime31IABManager.itemList;

	// 스토어에서 결제는 됐지만 아직 지급 (소비) 되지 않은 상품 아이디 (HasPurchasedItem)
	public static List<string> itemPurchsedList = new List<string> ();

	public static bool isThereFailedPurchasedItem = false;

	// 지급 요청 중인 구매
	public string _selectedItemId = string.Empty;
	public string _jsonString = string.Empty;
	public string googlePurchaseResultSignature = string.Empty;

	// 서버 지급 결과 (지급되면 true). 한 번 알린 뒤 비운다.
	public event LCCallbackVoidFromBool onSuccessInAppPurchase;

	LCCallbackVoidFromBool purchaseCallback;
	bool isSendingToServer = false;
	#endregion ▶Field

	#region ▶Property
	public static string[] androidItemProductIdentifierList {
		get { return LCPrime31IABManager.androidItemProductIdentifierList; }
	}
	#endregion ▶Property

	#region ▶Purchase
	/// <summary>
	/// 캐시 아이템 id 를 산다. callback 은 스토어 결제와 서버 지급이 모두 됐을 때만 true 를 받는다.
	/// </summary>
	public static void PurchaseProduct (LCCallbackVoidFromBool callback, string id, PAYMENTMETHOD paymentMethod)
	{
		LCInAppPurchaseManager manager = singleton;

		// 휴대폰 결제 / 상품권 (TapToPay) 은 이 빌드에 결제 모듈이 없다.
		if (paymentMethod != PAYMENTMETHOD.GooglePlayStore || manager.purchaseCallback != null || manager.isSendingToServer) {
			if (callback != null)
				callback (false);
			return;
		}

		GameManager.isPurchasing = true;
		manager.purchaseCallback = callback;
		manager._selectedItemId = id;

		PlayerPrefs.SetString ("BuyCashID", id);
		PlayerPrefs.SetString ("BuyCashNumber", GetCashNumber (id).ToString ());
		PlayerPrefs.SetString ("IsSuccessBuyCashReal", "false");
		PlayerPrefs.Save ();

		LCPrime31IABManager.BuyFromStore (LCPrime31IABManager.GetProductIdentifier (id), LCSocialPlatform.myUserInfo.userId, manager.OnStorePurchase);
	}

	void OnStorePurchase (GooglePurchase purchase)
	{
		// 스토어가 결제됐다고 하지 않았으면 아무것도 지급하지 않는다.
		if (purchase == null) {
			Finish (false);
			return;
		}

		SendToServer (purchase);
	}

	void SendToServer (GooglePurchase purchase)
	{
		isSendingToServer = true;
		_jsonString = purchase.originalJson;
		googlePurchaseResultSignature = purchase.signature;

		// 지급 전에 앱이 꺼져도 다시 요청할 수 있게 남겨 둔다.
		PlayerPrefs.SetString ("purchaseJSONString", _jsonString);
		PlayerPrefs.SetString ("googlePurchaseResultSignature", googlePurchaseResultSignature);
		PlayerPrefs.SetString ("IsThereOwnedItem", "true");
		PlayerPrefs.SetString ("RequestCashBuy", "true");
		PlayerPrefs.SetString ("ResponseCashBuy", "false");
		PlayerPrefs.Save ();

		IXNEBEX.Server.Request.Purchase.BuyCashForAndroid (ReturnCallback, _selectedItemId, _jsonString, googlePurchaseResultSignature);
	}

	/// <summary>
	/// 서버의 지급 응답 (Purchase.BuyCashForAndroid)
	/// </summary>
	public void ReturnCallback (LCRestAPIResultType returnType, WWW www, string returnString, Hashtable returnTable)
	{
		if (returnType == LCRestAPIResultType.TryAgain)
			return;

		isSendingToServer = false;

		bool isCredited = returnType == LCRestAPIResultType.Success
			&& returnTable != null
			&& returnTable ["status"] != null
			&& returnTable ["status"].ToString () == "success_cashitems_buy_android";

		if (isCredited) {
			// 지급된 캐시 (player.cash, choco_count) 는 Purchase.BuyCashForAndroid 가 이미 유저 정보에 넣었다.
			IXNEBEX.DataIOManager.SaveUserAll ();

			// 지급된 구매는 스토어에서 소비한다.
			Hashtable purchase = JSON.JsonDecode (_jsonString) as Hashtable;
			if (purchase != null && purchase ["productId"] != null)
				LCPrime31IABManager.ConsumeProduct (purchase ["productId"].ToString ());

			PlayerPrefs.SetString ("IsThereOwnedItem", "false");
			PlayerPrefs.SetString ("purchaseJSONString", string.Empty);
			PlayerPrefs.SetString ("googlePurchaseResultSignature", string.Empty);
			PlayerPrefs.SetString ("ResponseCashBuy", "true");
			PlayerPrefs.SetString ("IsSuccessBuyCashReal", "true");
			PlayerPrefs.Save ();
		} else {
			Debug.Log ("LCInAppPurchaseManager.ReturnCallback : not credited >> " + returnType + " / " + returnString);
		}

		Finish (isCredited);
	}

	void Finish (bool isSuccess)
	{
		GameManager.isPurchasing = false;

		LCCallbackVoidFromBool callback = purchaseCallback;
		LCCallbackVoidFromBool successHandlers = onSuccessInAppPurchase;
		purchaseCallback = null;
		onSuccessInAppPurchase = null;

		if (callback != null)
			callback (isSuccess);
		if (successHandlers != null)
			successHandlers (isSuccess);
	}
	#endregion ▶Purchase

	#region ▶Owned Purchases
	/// <summary>
	/// 스토어에서 결제는 됐지만 아직 지급되지 않은 상품이 있는지 (마지막 스토어 조회 기준). itemPurchsedList 를 채운다.
	/// </summary>
	public static bool HasPurchasedItem ()
	{
		itemPurchsedList.Clear ();
		foreach (GooglePurchase purchase in LCPrime31IABManager.ownedPurchaseList)
			itemPurchsedList.Add (purchase.productId);

		return itemPurchsedList.Count > 0;
	}

	/// <summary>
	/// 스토어에 남아 있는 그 상품 구매의 서명. 없으면 빈 문자열.
	/// </summary>
	public static string GetSignature (string productId)
	{
		GooglePurchase purchase = LCPrime31IABManager.GetOwnedPurchase (productId);
		singleton.googlePurchaseResultSignature = (purchase != null) ? purchase.signature : string.Empty;
		return singleton.googlePurchaseResultSignature;
	}

	/// <summary>
	/// 스토어에 남아 있는 그 상품 구매의 JSON. 없으면 빈 문자열.
	/// </summary>
	public static string GetPurchaseString (string productId)
	{
		GooglePurchase purchase = LCPrime31IABManager.GetOwnedPurchase (productId);
		singleton._jsonString = (purchase != null) ? purchase.originalJson : string.Empty;
		return singleton._jsonString;
	}
	#endregion ▶Owned Purchases

	static int GetCashNumber (string id)
	{
		foreach (ITEMINFO item in LCPrime31IABManager.itemList) {
			if (item.itemId == id)
				return item.num_cash;
		}
		foreach (ITEMINFO item in itemList) {
			if (item.itemId == id)
				return item.num_cash;
		}
		return 0;
	}
}
