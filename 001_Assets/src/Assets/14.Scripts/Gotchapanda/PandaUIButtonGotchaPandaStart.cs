/*
 * Runs one gamble from a start button: it checks the price against the player's coin or cash,
 * locks this button and its sibling buttons, sends the gamble request and plays a timed click,
 * spin and shake sequence. On a successful reply the rewards are credited at once and the result
 * popup is opened 4 seconds later by MoveToResult, which unlocks the buttons and re-checks which
 * ones the player can afford. The static gotchaING and gotchaStarted flags are shared by every
 * instance, so all buttons see the same state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using WELROFEN;

public class PandaUIButtonGotchaPandaStart : PandaUIButton
{
	/// <summary>
	/// Set true only once the animation in Co_ButtonClicked reaches its 1 second mark. It is
	/// cleared in MoveToResult or when the request fails.
	/// </summary>
	public static bool gotchaING;

	[SerializeField]
	private List<PandaUIButtonGotchaPandaStart> otherButtonList;
	[SerializeField]
	private List<GameObject> viberationObjectList;

	[SerializeField]
	private GameObject buttonSpinSwitch;

	public string buttonID;

	/// <summary>
	/// Assigned in Start from buttonID. CheckAbleToStart and ButtonClicked read it, so they depend
	/// on Start having run first.
	/// </summary>
	private GAMBLEINFO gamblePriceInfo;

	public GameObject gotchaStartModal;
	public GameObject gotchaResultModal;

	public GotchaBallShaker[] balls;
	public GotchaBallFalling ball;

	public GameObject delButton;

	[SerializeField]
	private GotchaPandaMenu gotchaMenu;
	public static bool gotchaStarted = false;

	[SerializeField]
	private List<ParticleSystem> particleList;
	[SerializeField]
	private ScaleAnimator buttonScaleAnamator;

	public GameObject resultBG;
	public GameObject enoughCoin;
	public GameObject enoughCash;

	protected override void Start()
	{
		base.Start();

		gotchaING = false;
		gotchaStarted = false;

		// "gamble_type1" selects the first price table, and any other ID selects the second. The
		// same buttonID is also sent to the server as the gamble type.
		if (buttonID == "gamble_type1")
			gamblePriceInfo = DiscoPandaGamePlatform.PandaGambleInfo;
		else
			gamblePriceInfo = DiscoPandaGamePlatform.PandaGambleInfo2;

		// Particles stay silent until the shake begins in Co_ButtonClicked.
		foreach (ParticleSystem particle in particleList)
		{
			particle.enableEmission = false;
		}

		CheckAbleToStart();
	}

	protected override void ButtonClicked()
	{
		// When offline, an error is shown and the method returns before any state is changed.
		if (LCRestAPI.connectionType == LCRestAPIConnectionType.Disconnect)
		{
			GameManager.loadingScreen.Error(PandaUITextMesh.GetText(5000), PandaUITextMesh.GetText(5012));
			return;
		}

        if (gamblePriceInfo.costType == COSTTYPE.COIN)
        {
            // && binds tighter than ||, so the discounted price is compared only when isDiscount
            // is set. Example: cost 100, cost_discount 80, isDiscount true and coin 90 gives 90 <
            // 80, which is false, so the gamble proceeds.
            if (gamblePriceInfo.isDiscount && LCSocialPlatform.myUserInfo.coin < gamblePriceInfo.cost_discount ||
				!gamblePriceInfo.isDiscount && LCSocialPlatform.myUserInfo.coin < gamblePriceInfo.cost)
            {
				Instantiate(enoughCoin);
				return;
            }
        }
        else if (gamblePriceInfo.costType == COSTTYPE.CASH)
        {
			if (gamblePriceInfo.isDiscount && LCSocialPlatform.myUserInfo.cash < gamblePriceInfo.cost_discount ||
				!gamblePriceInfo.isDiscount && LCSocialPlatform.myUserInfo.cash < gamblePriceInfo.cost)
			{
				Instantiate(enoughCash);
				return;
			}
        }

		// From here the gamble is committed. Turning off every collider stops further clicks on
		// this button and on its siblings until MoveToResult turns them back on.
		delButton.active = false;

		gotchaStarted = true;

        collider.enabled = false;
        foreach (PandaUIButtonGotchaPandaStart btn in otherButtonList)
        {
            btn.gameObject.collider.enabled = false;
        }

		// The animation coroutine starts whatever the server replies. Only the callback decides
		// whether a result is ever shown.
		IXNEBEX.Server.Request.Panda.Gamble(new LCRestAPIResultCallback(GotchaCallback), this.buttonID);

		StartCoroutine("Co_ButtonClicked");

        if (gamblePriceInfo.costType == COSTTYPE.COIN)
        {
            Debug.Log("NUM OF GATCHA: " + LCSocialPlatform.myUserInfo.numOfGotcha2);
        }
        else if (gamblePriceInfo.costType == COSTTYPE.CASH)
        {
            Debug.Log("NUM OF GATCHA: " + LCSocialPlatform.myUserInfo.numOfGotcha2);
        }
	}

	/// <summary>
	/// Timeline: the jelly click starts at 0 s, the spin switch at 0.5 s, and the balls, sound,
	/// particles and vibration at 1.0 s.
	/// </summary>
	IEnumerator Co_ButtonClicked() 
	{
		DoJellyClickEffect();

		yield return new WaitForSeconds(0.5f);

		StartCoroutine("Co_GotchaSpinSwitch");

		yield return new WaitForSeconds(0.5f);

		gotchaING = true;
		ball.StartGotcha();

		foreach (GotchaBallShaker ball1 in balls)
		{
			ball1.StartGotcha();
		}

		AudioPlayer.GetInstance().PlaySoundFile("Gatcha_mixingballs");

		foreach (ParticleSystem particle in particleList)
		{
			particle.enableEmission = true;
		}

		DoViberation();
	}

	private void GotchaCallback(LCRestAPIResultType returnType, WWW www,
	                            string returnString, Hashtable returnTable)
	{
		// TryAgain changes nothing. Success credits the rewards and schedules the result popup.
		// Any other result removes the start modal and clears gotchaING. The analytics event is
		// sent for every result type.
		switch (returnType)
		{
			case LCRestAPIResultType.TryAgain:
				break;

			case LCRestAPIResultType.Success:
                         // Rewards are added as positive amounts here. The close callback set up
                         // in MoveToResult later applies the negatives of the same values.
                         if (DiscoPandaGamePlatform.gamblePandaResult.rewardCash > 0)
                         {
                             SetCash.GetInstance().SetCashPaid(DiscoPandaGamePlatform.gamblePandaResult.rewardCash);
                         }

                         if (DiscoPandaGamePlatform.gamblePandaResult.rewardCoin > 0)
                         {
                             SetCoin.GetInstance().SetCoinPaid(DiscoPandaGamePlatform.gamblePandaResult.rewardCoin);
                         }

				// The 4 second delay matches the length of Co_DoViberationEffect.
				Invoke("MoveToResult", 4.0f);
				break;

			default:
				Destroy(gotchaStartModal);
				gotchaING = false;
				break;
		}

		ZalreLia.RGA.RGAnalyticsManager.SendEvent("Character", "Gacha;;;;;;;;;;"+ LCSocialPlatform.myUserInfo.level, "3", "20", LCSocialPlatform.myUserInfo.cash.ToString());
	}

	private void MoveToResult()
	{
		delButton.active = true;

		GotchaPandaDone popupDone = ((GameObject)Instantiate(gotchaResultModal)).GetComponent<GotchaPandaDone>();

		if (popupDone != null)
		{
			// The reversal of the credited rewards happens only when this popup's close button is
			// pressed.
			popupDone.buttonCloseCallback.pandaUIButtonCallback = delegate
			{
				Destroy(popupDone.gameObject);

                SetCoin.GetInstance().IsManualMode = false;

                if (DiscoPandaGamePlatform.gamblePandaResult.rewardCash > 0)
                {
                    SetCash.GetInstance().SetCashPaid(-DiscoPandaGamePlatform.gamblePandaResult.rewardCash);
                }

                if (DiscoPandaGamePlatform.gamblePandaResult.rewardCoin > 0)
                {
                    SetCoin.GetInstance().SetCoinPaid(-DiscoPandaGamePlatform.gamblePandaResult.rewardCoin);
                }
			};
		}


		ball.ResetGotcha();

		collider.enabled = true;

		gotchaING = false;

		collider.enabled = true;

		// The balance has changed, so each sibling re-evaluates whether it is affordable before
		// its collider is re-enabled.
		foreach (PandaUIButtonGotchaPandaStart btn in otherButtonList)
		{
			btn.CheckAbleToStart();
			btn.gameObject.collider.enabled = true;
		}
		
		CheckAbleToStart();

		foreach (ParticleSystem particle in particleList)
		{
			particle.enableEmission = false;
		}

		DoRestoreButtonScale();
	}

	/// <summary>
	/// The idle scale animation runs only when the current price is affordable, using the same
	/// discount rule as ButtonClicked. Its time is always reset to zero. If costType is neither
	/// COIN nor CASH, the enabled state is left unchanged.
	/// </summary>
	public void CheckAbleToStart()
	{
        if (gamblePriceInfo.costType == COSTTYPE.COIN)
        {
			if (gamblePriceInfo.isDiscount && LCSocialPlatform.myUserInfo.coin < gamblePriceInfo.cost_discount || 
				!gamblePriceInfo.isDiscount && LCSocialPlatform.myUserInfo.coin < gamblePriceInfo.cost)
            {
				buttonScaleAnamator.enabled = false;
			}
			else
			{
				buttonScaleAnamator.enabled = true;
			}
        }
        else if (gamblePriceInfo.costType == COSTTYPE.CASH)
        {
			if (gamblePriceInfo.isDiscount && LCSocialPlatform.myUserInfo.cash < gamblePriceInfo.cost_discount ||
				!gamblePriceInfo.isDiscount && LCSocialPlatform.myUserInfo.cash < gamblePriceInfo.cost)
			{
				buttonScaleAnamator.enabled = false;
			}
			else
			{
				buttonScaleAnamator.enabled = true;
			}
        }

		buttonScaleAnamator.SetTime(0.0f);
	}

	/// <summary>
	/// The clicked button swells from 1.0 to 1.25 while the siblings shrink to 0.75. ScaleAnimator
	/// is disabled so it does not overwrite these scales. DoRestoreButtonScale resets every scale
	/// to one and re-enables it.
	/// </summary>
	private void DoJellyClickEffect()
	{
        if (gameObject.GetComponent<ScaleAnimator>() != null)
            gameObject.GetComponent<ScaleAnimator>().enabled = false;

        StartCoroutine(Co_DoJellyClickEffect(gameObject.transform, 1.0f, 1.25f));

		foreach(PandaUIButtonGotchaPandaStart btn in otherButtonList)
		{
            if (btn.GetComponent<ScaleAnimator>() != null)
				btn.GetComponent<ScaleAnimator>().enabled = false;

			StartCoroutine(Co_DoJellyClickEffect(btn.gameObject.transform, 1.0f, 0.75f));
		}
	}

	private void DoRestoreButtonScale()
	{
		gameObject.transform.localScale = Vector3.one;

        if (gameObject.GetComponent<ScaleAnimator>() != null)
            gameObject.GetComponent<ScaleAnimator>().enabled = true;

		foreach(PandaUIButtonGotchaPandaStart btn in otherButtonList)
		{
			btn.transform.localScale = Vector3.one;

            if (btn.GetComponent<ScaleAnimator>() != null)
				btn.GetComponent<ScaleAnimator>().enabled = true;
		}
	}

	private void DoViberation()
	{
		foreach (GameObject viberationObject in viberationObjectList)
		{
			StartCoroutine(Co_DoViberationEffect(viberationObject.transform));
		}
	}

	/// <summary>
	/// timeFadeOutRate = 1 - (1 - t)^2 eases out. At t = 0.5 the rate is 0.75, so going from 1.0 to
	/// 1.25 gives a scale of 1.1875 before the wobble. The wobble is scaled by (1 - rate), so
	/// clamping timeNow makes the last frame land exactly on endScale.
	/// </summary>
	private IEnumerator Co_DoJellyClickEffect(Transform targetTransform, float startScale, float endScale)
	{
		float timeMax = 1.0f;
		float timeNow = 0.0f;
		float timeRate = 0.0f;
		float timeFadeOutRate = 0.0f;

		float scaleNow = 0.0f;
		float scaleJellyNow = 0.0f;

		while (timeNow < timeMax)
		{
			timeNow += Time.smoothDeltaTime;

			if (timeNow > timeMax)
				timeNow = timeMax;

			timeRate = timeNow / timeMax;

			timeFadeOutRate = 1.0f - Mathf.Pow(1.0f - timeRate, 2.0f);
			scaleNow = startScale * (1.0f - timeFadeOutRate) + endScale * timeFadeOutRate;
			scaleJellyNow = scaleNow + scaleNow * 0.15f * (1.0f - timeFadeOutRate) * Mathf.Sin(timeFadeOutRate * 30.0f);

			targetTransform.localScale = new Vector3(scaleJellyNow, scaleJellyNow, 1.0f);

			yield return null;
		}
	}

	/// <summary>
	/// Each object gets its own random frequencies between 80 and 200. The offset starts at up to
	/// 0.125 and decays to zero over 4 s, after which the exact starting position is restored.
	/// </summary>
	private IEnumerator Co_DoViberationEffect(Transform targetTransform)
	{
		Vector3 startLocalPosition = targetTransform.localPosition;

		float vibrationXValue = UnityEngine.Random.Range(80.0f, 200.0f);
		float vibrationYValue = UnityEngine.Random.Range(80.0f, 200.0f);

		float timeMax = 4.0f;
		float timeNow = 0.0f;
		float timeRate = 0.0f;
		float timeFadeOutRate = 0.0f;

		while (timeNow < timeMax)
		{
			timeNow += Time.smoothDeltaTime;

			if (timeNow > timeMax)
				timeNow = timeMax;

			timeRate = timeNow / timeMax;

			timeFadeOutRate = 1.0f - Mathf.Pow(1.0f - timeRate, 2.0f);

			targetTransform.localPosition = new Vector3(
				startLocalPosition.x + 0.125f * Mathf.Sin(timeFadeOutRate * vibrationXValue) * (1.0f - timeFadeOutRate),
				startLocalPosition.y + 0.125f * Mathf.Sin(timeFadeOutRate * vibrationYValue) * (1.0f - timeFadeOutRate), 
				startLocalPosition.z);

			yield return null;
		}
		
		targetTransform.localPosition = startLocalPosition;
	}

	/// <summary>
	/// The rotation follows a cubic ease-in, making one full turn in the negative z direction over
	/// 2.5 s. At t = 0.5 the rate is 0.125, which is -45 degrees. Over the same time the background
	/// animation's speed falls linearly from 1 to 0, so it ends frozen.
	/// </summary>
	private IEnumerator Co_GotchaSpinSwitch()
	{
		float timeNow = 0.0f;
		float timeMax = 2.5f;
		float timeRate = 0.0f;
		float timeFadeInRate = 0.0f;

        resultBG.animation.Play("anim_gotchapandamodal_resultBG");
        resultBG.animation["anim_gotchapandamodal_resultBG"].speed = 1.0f;

		while (timeNow < timeMax)
		{
			timeNow += Time.smoothDeltaTime;

			if (timeNow > timeMax)
				timeNow = timeMax;

			timeRate = timeNow / timeMax;

			timeFadeInRate = Mathf.Pow(timeRate, 3.0f);

            buttonSpinSwitch.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, -360.0f * timeFadeInRate);

            resultBG.animation["anim_gotchapandamodal_resultBG"].speed = Mathf.Lerp(1.0f, 0.0f, timeNow / timeMax);

			yield return null;
		}
	}
}
