/*
 * Shows the player's coin count on a TextMesh in one of four modes: manual (changed only through
 * SetCoinManual), result (counts up once from the pre-reward total), item store (tracks coins
 * minus pending spending and animates each change) or default (copies the coin value every frame).
 * Store spending is kept locally in paid as a negative running total, which CanCoinPaid and
 * CheckedPaid read. Awake stores the instance that GetInstance returns, with a scene search as
 * fallback.
 */
using UnityEngine;
using System.Collections;

public class SetCoin : MonoBehaviour
{
	public TextMesh tmesh;
	public bool IsResult;
	public bool IsItemStore;
	
	public bool IsManualMode;
	public Material matWhite;
	public Material matRed;
	
	public int resultBonus;
	private int paid;
	/// <summary>
	/// Last value sent to the store animation; it also picks the red material when negative.
	/// </summary>
	private int showing;
	
	/// <summary>
	/// Set while Co_CoinManualAnimation runs so store mode does not start an overlapping count.
	/// </summary>
	private bool isAnimating;
	private float animTime = 0.5f;
	
	protected static SetCoin instance;
	
	private void Awake() {
		instance = this;
		paid = 0;
	}
	
	private void Start()
	{
		if(IsManualMode) return;
		
		// Level-up and coin-badge bonuses are left out of the displayed total; e.g. coin 500,
		// reward 100, bonus 50 counts from 350 to 450.
		if (IsResult) {
			if(LCSocialPlatform.myUserInfo.isLevelUp) {
				resultBonus += LCSocialPlatform.myUserInfo.coinBonus;
			}
			if(LCSocialPlatform.myUserInfo.isNewBadge && LCSocialPlatform.myUserInfo.badgeRewardType == REWARDTYPE.COIN) {
				resultBonus += LCSocialPlatform.myUserInfo.badgeRewardValue;
			}
			int reward = LCSocialPlatform.myUserInfo.coinReward;
			if(reward > 0) {
				StartCoroutine(Co_Coin());
			} else {
				tmesh.text = (LCSocialPlatform.myUserInfo.coin - resultBonus).ToString();
			}
		} else if(IsItemStore) {
			tmesh.text = LCSocialPlatform.myUserInfo.coin.ToString();
			// Seeding showing stops Update from animating on the first frame, since paid is still
			// 0.
			showing = LCSocialPlatform.myUserInfo.coin;
		} else {
			tmesh.text = LCSocialPlatform.myUserInfo.coin.ToString();
		}
	}
	
	public int CheckedPaid
	{
		get {
			// paid holds the negated sum, so two SetCoinPaid(30) calls give -60 here returned as
			// 60.
			return -paid;
		}
	}
	
	public void Update()
	{
		if(IsManualMode) return;
		
		if (!IsResult && !IsItemStore) {
			tmesh.text = LCSocialPlatform.myUserInfo.coin.ToString();
		}
		if (!IsResult && IsItemStore) {
			// A changed value waits while an animation runs and is picked up on a later frame.
			int coins = LCSocialPlatform.myUserInfo.coin+paid;
			if(showing != coins && !isAnimating) {
				SetCoinManual(coins, true, 0);
				showing = coins;
			}
		}
		if(matWhite && showing >= 0) {
			renderer.material = matWhite;
		}
		if(matRed && showing < 0) {
			renderer.material = matRed;
		}
	}
	
	IEnumerator Co_Coin() {
		float prev = LCSocialPlatform.myUserInfo.coin - LCSocialPlatform.myUserInfo.coinReward - resultBonus;
		float now = LCSocialPlatform.myUserInfo.coin - resultBonus;
		
		if(prev < 0) prev = 0;
		
		tmesh.text = prev.ToString();
		yield return new WaitForSeconds(0.5f);
		
		float time = 0;
		float maxTime = 1f;
		
		while(time <= maxTime) {
			tmesh.text = ((int)Mathf.Lerp(prev, now, time/maxTime)).ToString();
			time += Time.smoothDeltaTime;
			yield return null;
		}
		// The loop can end before the fraction reaches exactly 1, so the final value is written
		// directly.
		tmesh.text = now.ToString();
		
		yield return null;
	}
	
	public void SetCoinPaid(int paidCoin)
	{
		paid -= paidCoin;
	}
	
	public bool CanCoinPaid(int paidCoin)
	{
		
		// Checks against coins left after pending store spending, not the raw balance.
		if (LCSocialPlatform.myUserInfo.coin + paid >= paidCoin)
			return true;
		else
			return false;
	}
		
	public static SetCoin GetInstance()
    {
        if(instance == null)
			instance = FindObjectOfType(typeof(SetCoin)) as SetCoin;
    	
        if(instance == null)
			Debug.LogError("SetCoin needed");
				
        return instance;
    }
	
	
	
	//manual mode
	
	public void SetCoinManual(int coin) {
		SetCoinManual(coin, false, 0f);
	}
	
	public void SetCoinManual(int coin, float delay) {
		SetCoinManual(coin, true, delay);
	}
	
	public void SetCoinManual(int coin, bool isAnimation, float delay) {
		// Without animation the count still runs, over 1 second instead of animTime.
		StartCoroutine(Co_CoinManualAnimation(coin, isAnimation ? animTime : 1f, delay));
	}
	
	private IEnumerator Co_CoinManualAnimation(int targetCoin, float animationTime, float delay) {
		isAnimating = true;
		yield return new WaitForSeconds(delay);
		
		int coinStart = 0;
		int coinEnd = targetCoin;
		
		float timeNow = 0;
		float timeEnd = animationTime;
		
		float timeRate = 0.1f;
		
		try {
			// Counting starts from the displayed number; non-numeric text throws and leaves the
			// start at 0.
			coinStart = int.Parse(tmesh.text);
		} catch {
			
		}
		
		while(timeNow <= timeEnd) {
			tmesh.text = ((int)Mathf.Lerp(coinStart, coinEnd, timeNow/timeEnd)).ToString();
			timeNow += Time.smoothDeltaTime;
			yield return null;
		}
		tmesh.text = coinEnd.ToString();
		isAnimating = false;
		yield return null;
	}
}
