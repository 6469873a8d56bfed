/*
 * A button that buys a panda with cash. A click opens a payment-choice modal. The chosen payment
 * route starts an in-app purchase, and the purchase result shows a confirm modal. Confirming that
 * modal calls Success, which sends an unlock request for pandaID. The reply is handled by
 * RestAPICallback: on status 25 it fetches server time once and resends the unlock through
 * RestAPICallbackServerTime. Otherwise it writes the returned PANDAINFO into
 * DiscoPandaGamePlatform.PandaList and reloads the level.
 */
using UnityEngine;
using System.Collections;

public class PandaUIButtonBuyPandaMoney : PandaUIButton
{
	/// <summary>
	/// Product id passed to every PurchaseProduct call.
	/// </summary>
	public string id = string.Empty;
	public string pandaName = string.Empty;
	
	/// <summary>
	/// Parsed with int.Parse before every unlock request, so it must hold a numeric string.
	/// </summary>
	public string pandaID;
	public float buyingCashPrice;
	public BuyCashConfirmModal BuyCashModal;
	public ConfirmModal m_CallBackConfirmModal;
	/// <summary>
	/// The modal created by the latest click; the three confirm handlers set its m_IsConfirm, so
	/// they rely on ButtonClicked having run first.
	/// </summary>
	private BuyCashConfirmModal modal;
	
	public TextMesh price;
	public TextMesh priceType;
	
	public AttendanceNotice attendanceChocoPrefab;
	#region Button

	/// <summary>
	/// Set when a status-25 reply triggers a server-time fetch. It limits that retry to one per
	/// attempt and is cleared on the next reply that gets past the status checks.
	/// </summary>
	private bool failedAuthtryAgain;

	protected override void ButtonClicked()
	{
		modal = Instantiate(BuyCashModal) as BuyCashConfirmModal;
		modal.transform.Translate(new Vector3(0, 0, -10));
		modal.CreditConfirmCallback = GotConfirmFromModal_Credit;
		modal.GiftConfirmCallback = GotConfirmFromModal_Gift;
		modal.PhoneConfirmCallback = GotConfirmFromModal_Phone;
		modal.textTitle.text = PandaUITextMesh.GetText(2037);
	}

	public void GotConfirmFromModal_Credit()
	{
		// 초코 구입 요청
		LCInAppPurchaseManager.PurchaseProduct(BuyCashCallback, id, PAYMENTMETHOD.GooglePlayStore);
		modal.m_IsConfirm = true;
	}
	public void GotConfirmFromModal_Gift()
	{
		// 초코 구입 요청
		LCInAppPurchaseManager.PurchaseProduct(BuyCashCallback, id, PAYMENTMETHOD.TapToPay);
		modal.m_IsConfirm = true;
	}
	public void GotConfirmFromModal_Phone()
	{
		// 초코 구입 요청
		LCInAppPurchaseManager.PurchaseProduct(BuyCashCallback, id, PAYMENTMETHOD.TapToPay);
		modal.m_IsConfirm = true;
	}

	/// <summary>
	/// Runs with the purchase result. Success shows any pending choco notice and an OK-only modal
	/// whose OK calls Success to unlock pandaID. Failure shows an OK-only modal that just deletes
	/// itself.
	/// </summary>
	private void BuyCashCallback(bool isSuccess)
	{
		ConfirmModal cm = Instantiate(m_CallBackConfirmModal) as ConfirmModal;

		if (isSuccess == true)
		{
			#region attendanceChoco
			if (LCSocialPlatform.myUserInfo.choco_count > 0)
			{
				string title = PandaUITextMesh.GetText(2214);
				string body = PandaUITextMesh.GetText(2215);
				AttendanceNotice AN = Instantiate(attendanceChocoPrefab) as AttendanceNotice;
				AN.transform.Translate(new Vector3(0, 0, -20));
				AN.SetAttendanceChoco(title, body, LCSocialPlatform.myUserInfo.choco_count);
				// Cleared right after the notice is built, so the same count is not announced
				// again on a later purchase.
				LCSocialPlatform.myUserInfo.choco_count = 0;
			}
			#endregion

			GameManager.LoadingScreenOff();
			cm.modalConfirmCallback = Success;
			cm.NoCancelButton();
			cm.textTitle.text = PandaUITextMesh.GetText(2040);
			cm.textBody.text = string.Format(PandaUITextMesh.GetText(2208), pandaName);
		}
		else
		{
			cm.NoCancelButton();
			cm.modalConfirmCallback = cm.DeleteModal;
			cm.textTitle.text = PandaUITextMesh.GetText(2042);
			cm.textBody.text = PandaUITextMesh.GetText(2043);
		}
	}
	/// <summary>
	/// Handles the unlock reply. A first status 25 defers to a server-time fetch and returns. A
	/// later status 25, or any other nonzero status, shows the error and stops. Status 0, or a
	/// table without a status key, falls through to apply pandaInfo.
	/// </summary>
	private void RestAPICallback(Hashtable returnData)
	{
		if (returnData != null)
		{
			if (returnData.ContainsKey("status"))
			{
				if ((int)returnData["status"] == 25 && failedAuthtryAgain == false)
				{
					RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTime);	// 서버 시간을 얻어와서 타임스탬프를 바꿔준다.
					failedAuthtryAgain = true;
					return;
				}
				else if ((int)returnData["status"] != 0)
				{
					GameManager.loadingScreen.Error((STATUS)returnData["status"], "BPM077GF:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
					return;
				}
			}
			else
				Debug.Log("returnData[\"status\"] = null");
		}
		failedAuthtryAgain = false;

		// Replaces the first list entry with the same id; if no entry matches, the list is left as
		// it was before the level reloads.
		PANDAINFO finfo = (PANDAINFO)returnData["pandaInfo"];

		for (int i = 0; i < DiscoPandaGamePlatform.PandaList.Count; i++)
		{
			if (DiscoPandaGamePlatform.PandaList[i].id == finfo.id)
			{
				DiscoPandaGamePlatform.PandaList[i] = finfo;
				break;
			}
		}

		Application.LoadLevel(Application.loadedLevel);
	}

	/// <summary>
	/// Server-time reply: a nonzero status shows the error; otherwise the unlock is resent, but
	/// only while the retry flag is still set.
	/// </summary>
	private void RestAPICallbackServerTime(Hashtable returnData)
	{
		if (returnData.ContainsKey("status"))
		{
			if ((int)returnData["status"] != 0)
			{
				GameManager.loadingScreen.Error((STATUS)returnData["status"], "BPM077GF:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
				return;
			}
		}
		else
			Debug.Log("returnData[\"status\"] = null");
			
		if (failedAuthtryAgain == true)
		{
			// Same skin-versus-panda choice as Success, so the retry hits the same endpoint as the
			// first request.
			if (PandaChecker.IsSkinID(int.Parse(this.pandaID)))
				RestAPI.singleton.SkinUnlock(RestAPICallback, this.pandaID, true);
			else
				RestAPI.singleton.PandaUnlock(RestAPICallback, this.pandaID, true);
		}
	}
	public void Success()
	{
		GameManager.ShotLoadingScreenOn(true);

		if (PandaChecker.IsSkinID(int.Parse(this.pandaID)))
		{
			RestAPI.singleton.SkinUnlock(RestAPICallback, this.pandaID, true);
		}
		else
		{
			RestAPI.singleton.PandaUnlock(RestAPICallback, this.pandaID, true);
		}
	}
	#endregion Button
}
