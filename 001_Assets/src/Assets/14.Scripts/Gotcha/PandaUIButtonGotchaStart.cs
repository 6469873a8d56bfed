/*
 * A gacha start button that picks its free, paid-with-countdown, discount or in-progress labels
 * each frame, judged by whether the last recorded gamble date is today and by the static gotchaING
 * flag. A click checks connection and balance, starts the ball and shaker animations, sends the
 * gamble request and runs a 3-second spin coroutine. On success the callback records today's date,
 * logs analytics and schedules MoveToResult, which opens the result modal and ends the draw. The
 * loading screen is driven by two flags combined in SetLoadingScreen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using WELROFEN;

public class PandaUIButtonGotchaStart : PandaUIButton
{
	public GameObject gotchaResultModal;
	public GameObject[] textFree;
	public GameObject[] textNonFree;
	public GameObject[] textDiscount;
	public GameObject textDoing;
	public TextMesh textNonFreeTime;
    public GameObject cashImage;
    public GameObject coinImage;

	public GotchaBall[] balls;
    public GotchaBallShaker[] ballShakers;
	public GotchaBallFalling ball;
	public GameObject collectionButton;

	public GameObject buttonSpinSwitch;

	public GameObject enoughCoin;
	public GameObject enoughCash;

	public string buttonID;
	public bool buttonBig;
	/// <summary>
	/// Price and discount settings for this button: PetGambleInfo for "gamble_type1",
	/// PetGambleInfo2 for any other ID; chosen in Start.
	/// </summary>
	private GAMBLEINFO info;

	private bool isProcessingRequest;
	private bool isProcessingAnimation;

	public GameObject resultBG;
	public static bool gotchaStarted = false;

    private float free;

	/// <summary>
	/// Static, so shared by every instance: true from click until the result shows or the request
	/// fails, and Update uses it to show the in-progress text and block clicks.
	/// </summary>
	public static bool gotchaING;
	public GameObject delButton;
	public GameObject gotchaStartModal;

	protected override void Start()
	{
		GameManager.isPopedUp = true;

		base.Start();

		gotchaING = false;
		gotchaStarted = false;

		if (buttonID == "gamble_type1")
			info = DiscoPandaGamePlatform.PetGambleInfo;
		else
			info = DiscoPandaGamePlatform.PetGambleInfo2;
	}

	protected override void Update()
	{
		base.Update();

		DateTime currentDateTime = LCTimeHelper.currentDateTime;

		// The big button stands for the daily free draw and is hidden and unclickable once a
		// gamble was recorded today; the small paid button is the opposite, shown only after
		// today's gamble.
		if (buttonBig)
		{
			if (DiscoPandaGamePlatform.lastGambleDate.Date == currentDateTime.Date)
			{
				gameObject.SetActiveRecursively(true);
                gameObject.active = true;
				// The object itself stays active so Update keeps running and can show the button
				// again when the date changes.
				gameObject.renderer.enabled = false;
				collider.enabled = false;
				
				return;
			}
			else
			{
				gameObject.SetActiveRecursively(true);
				gameObject.renderer.enabled = true;				
			}
		}
		else
		{
			if (DiscoPandaGamePlatform.lastGambleDate.Date == currentDateTime.Date)
			{
				gameObject.SetActiveRecursively(true);
                gameObject.renderer.enabled = true;
			}
			else
			{
				gameObject.SetActiveRecursively(false);
                gameObject.active = true;
				gameObject.renderer.enabled = false;
				collider.enabled = false;
				
				return;
			}
		}

		if (!gotchaING)
		{
			if (DiscoPandaGamePlatform.lastGambleDate.Date != currentDateTime.Date)
			{
				foreach (GameObject g in textFree)
				{
					g.SetActiveRecursively(true);
				}

				foreach(GameObject g in textNonFree)
				{
					g.SetActiveRecursively(false);
				}

				foreach(GameObject g in textDiscount)
				{
					g.SetActiveRecursively(false);
				}
			}
			else
			{
				// Time left until tomorrow's midnight; e.g. at 22:30:15 it is 5385 s, formatted as
				// 5385/3600 = 1, (5385%3600)/60 = 29, 5385%60 = 45, giving "01:29:45".
				TimeSpan timeSpan = currentDateTime.Date.AddDays(1) - currentDateTime;

				free = (float)timeSpan.TotalSeconds;

				if (free < 0)
					free = 0.0f;

				textNonFreeTime.text = string.Format("{0:00}:{1:00}:{2:00}",
					(int)free / 3600, ((int)free % 3600) / 60, ((int)free % 3600) % 60);

				foreach (GameObject g in textFree)
				{
					g.SetActiveRecursively(false);
				}

				foreach(GameObject g in textNonFree)
				{
					g.SetActiveRecursively(true);
                    // The currency icon is set inside the loop, so an empty textNonFree array
                    // leaves the icons as they were.
                    if (info.costType == COSTTYPE.CASH)
                    {
                        cashImage.renderer.enabled = true;
                        coinImage.renderer.enabled = false;
                    }
                    else
                    {
                        cashImage.renderer.enabled = false;
                        coinImage.renderer.enabled = true;
                    }

				}
				
				foreach(GameObject g in textDiscount)
				{
					g.SetActiveRecursively(info.isDiscount);
				}
			}

			textDoing.renderer.enabled = false;
			collectionButton.collider.enabled = false;
			collider.enabled = true;
		}
		else
		{
			// During a draw every price label is hidden, the in-progress text shown and this
			// button's collider disabled so a second request cannot start.
			foreach (GameObject g in textDiscount)
			{
				g.SetActiveRecursively(false);
			}

			foreach (GameObject g in textFree)
			{
				g.SetActiveRecursively(false);
			}

			foreach(GameObject g in textNonFree)
			{
				g.SetActiveRecursively(false);
			}

			textDoing.renderer.enabled = true;
			collectionButton.collider.enabled = false;
			collider.enabled = false;
		}
	}

	protected override void ButtonClicked()
	{
		if (LCRestAPI.connectionType == LCRestAPIConnectionType.Disconnect)
		{
			GameManager.loadingScreen.Error(PandaUITextMesh.GetText(5000), PandaUITextMesh.GetText(5012));
			return;
		}

		// Only small buttons check the balance, type1 against coins and type2 against cash, using
		// cost_discount when isDiscount is set; the big free button skips it. E.g. cost 2000,
		// cost_discount 1500, discount on, 1200 coins: the not-enough-coin prefab is spawned and
		// nothing else happens.
		int price = info.isDiscount ? info.cost_discount : info.cost;

		if (!buttonBig && buttonID == "gamble_type1")
		{
			if (LCSocialPlatform.myUserInfo.coin < price)
			{
				Instantiate(enoughCoin);
				return;
			}
		}
		else if (!buttonBig && buttonID == "gamble_type2")
		{
			if (LCSocialPlatform.myUserInfo.cash < price)
			{
				Instantiate(enoughCash);
				return;
			}
		}

		ball.StartGotcha();
		
		foreach (GotchaBall ball1 in balls)
		{
			ball1.StartGotcha();
		}

        foreach (GotchaBallShaker ballShaker in ballShakers)
        {
            ballShaker.StartGotcha();
        }

        // Request pending and animation running keeps the loading screen off until
        // Co_GotchaSpinSwitch finishes; if the server has not answered by then, it appears.
        SetLoadingScreen(true, true);
        SetCoin.GetInstance().IsManualMode = true;

		// The answer arrives in PetGambleCallback, which schedules MoveToResult on success.
		IXNEBEX.Server.Request.Pet.Gamble(new LCRestAPIResultCallback(PetGambleCallback), this.buttonID);

		gotchaING = true;
		
		AudioPlayer.GetInstance().PlaySoundFile("Gatcha_mixingballs");

		delButton.active = false;
		gotchaStarted = true;

		StartCoroutine("Co_GotchaSpinSwitch");
	}

	private void PetGambleCallback(LCRestAPIResultType returnType, WWW www,
	                               string returnString, Hashtable returnTable)
	{
		switch (returnType)
		{
			case LCRestAPIResultType.TryAgain:
				break;

			case LCRestAPIResultType.Success:
                // A common error reported by the server ends the draw like a failure: the start
                // modal is destroyed, gotchaING cleared and the loading screen turned off, with no
                // result shown.
                if (IXNEBEX.Server.CheckCommonError(returnTable))
                {
                    Destroy(gotchaStartModal);
                    gotchaING = false;
                    SetLoadingScreen(false, null);

                    break;
                }

				DateTime currentDateTime = LCTimeHelper.currentDateTime;

				// Recording today's date makes Update treat the free draw as used and show the
				// paid countdown.
				DiscoPandaGamePlatform.lastGambleDate = currentDateTime.Date;

				string type = string.Empty;

				if (buttonBig)
				{
					type = "free";
				}
				else if (buttonID == "gamble_type1")
				{
					type = "coin";
				}
				else if (buttonID == "gamble_type2")
				{
					type = "cash";
				}

				Dictionary<string, string> flurryParameters = new Dictionary<string, string>();
				
				flurryParameters.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
				flurryParameters.Add("UserID", LCSocialPlatform.myUserInfo.userId);
				flurryParameters.Add("PurchaseItemID", DiscoPandaGamePlatform.gambleResult.petId.ToString() + "-" + DiscoPandaGamePlatform.gambleResult.name);
				flurryParameters.Add("PurchaseItemType", "Gotcha");
				LCFlurry.LogFlurryWithParameters("PurchaseItem", false, flurryParameters); 

                if (buttonID == "gamble_type1" && !buttonBig)
                {
                    ZalreLia.RGA.RGAnalyticsManager.SendEvent("Gacha", "Play", "1", "2000", LCSocialPlatform.myUserInfo.coin.ToString());
                }
                else if (buttonID == "gamble_type2")
                {
                    ZalreLia.RGA.RGAnalyticsManager.SendEvent("Gacha", "Play", "3", "5", LCSocialPlatform.myUserInfo.cash.ToString());
                }
                else if (buttonBig)
                {
                    ZalreLia.RGA.RGAnalyticsManager.SendEvent("Free_Gacha", "Play");
                }

                flurryParameters.Clear();

				flurryParameters.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
				flurryParameters.Add("UserID", LCSocialPlatform.myUserInfo.userId);
				
                if (buttonBig)
                {

                }
                else if (buttonID == "gamble_type1")
                {
                    flurryParameters.Add("GotchaType", "Coin");
                }
                else
                {
                    flurryParameters.Add("GotchaType", "Cash");
                }
				
				LCFlurry.LogFlurryWithParameters("Use_Gotcha", false, flurryParameters); 

				// The 3 s delay roughly matches the 3 s spin coroutine started at click, so the
				// result opens as the animation ends.
				Invoke("MoveToResult", 3.0f);
				break;

			default:
				Destroy(gotchaStartModal);
				SetLoadingScreen(false, null);
				gotchaING = false;
				break;
		}
	}
	
	private void MoveToResult()
	{
        // Clearing the pending-request flag switches the loading screen off; gotchaING is cleared
        // last, letting Update restore the idle labels.
        SetLoadingScreen(false, null);

		delButton.active = true;

		Instantiate(gotchaResultModal);

        resultBG.animation.Stop("anim_gotchamodal_resultBG");

		ball.ResetGotcha();

		collider.enabled = true;

        DateTime currentDateTime = LCTimeHelper.currentDateTime;

        TimeSpan timeSpan = currentDateTime.Date.AddDays(1) - currentDateTime;

        free = (float)timeSpan.TotalSeconds;

		gotchaING = false;
	}
	
	/// <summary>
	/// A null argument leaves that stored flag unchanged. Traced: the click's (true, true) gives
	/// off; the coroutine's (null, false) gives on at -20 if still pending; MoveToResult's (false,
	/// null) gives off.
	/// </summary>
	private void SetLoadingScreen(bool? isProcessingRequest,	bool? isProcessingAnimation)
	{
		if (isProcessingRequest != null)
			this.isProcessingRequest = (bool)isProcessingRequest;

		if (isProcessingAnimation != null)
			this.isProcessingAnimation = (bool)isProcessingAnimation;

		if (this.isProcessingRequest == true && !this.isProcessingAnimation)
			GameManager.LoadingScreenOn(-20.0f);
		else
			GameManager.LoadingScreenOff();
	}


	private IEnumerator Co_GotchaSpinSwitch()
	{
		float timeNow = 0.0f;
		float timeMax = 3.0f;
		float timeRate = 0.0f;
		float timeFadeInRate = 0.0f;

        resultBG.animation.Play("anim_gotchamodal_resultBG");
        resultBG.animation["anim_gotchamodal_resultBG"].speed = 1.0f;

		// Eases the switch through one full turn on a cubic curve: at 1.5 s the rate is 0.5 and
		// the angle -360 × 0.125 = -45°, so most of the turn comes near the end, while the
		// background animation slows linearly to a stop.
		while (timeNow <= timeMax)
		{
			timeNow += Time.smoothDeltaTime;
			timeRate = timeNow / timeMax;

			timeFadeInRate = Mathf.Pow(timeRate, 3.0f);

			buttonSpinSwitch.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, -360.0f * timeFadeInRate);

            resultBG.animation["anim_gotchamodal_resultBG"].speed = Mathf.Lerp(1.0f, 0.0f, timeNow / timeMax);

			yield return null;
		}

        resultBG.animation["anim_gotchamodal_resultBG"].speed = 0.0f;
        resultBG.animation.Stop("anim_gotchamodal_resultBG");

        Debug.Log("Pet Gotcha Animation Done!!!!!!!!!!!!!!!!!!!!!!!!!!!");

		SetLoadingScreen(null, false);
	}

	private void OnDestroy()
	{
		GameManager.isPopedUp = false;
	}
}
