/*
 * A weekly gamble roulette button with two variants, picked by gambleType, each drawing on its own
 * remaining-chance counter in DiscoPandaGamePlatform.weekGambleClanType. ChangeButton sets the
 * material and points buttonCallback at either RouletteStart or ShowInfoText, so a click either
 * spins or shows the info text. RouletteStart starts every slot, number and twinkle animation,
 * locks this button and its partner, and asks the server for a result. RestAPICallback stops the
 * spin, shows the returned reward, decrements the counter and refreshes the button, and
 * ShowRewardModal unlocks both buttons after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PandaUIButtonRouletteStart_ClanRank : PandaUIButton
{
	/// <summary>
	/// Selects which counter field and which server gamble type (1 or 2) this button uses.
	/// </summary>
	public enum GambleTypeEnum {
		type1,
		type2
	}
	
	[SerializeField]
	private GambleTypeEnum gambleType;
	[SerializeField]
	private Material buttonEnableMaterial;
	[SerializeField]
	private Material buttonDisableMaterial;
	
	/// <summary>
	/// The partner button of the other gamble type; it is locked and its info text is hidden
	/// together with this one, and it may be null.
	/// </summary>
	[SerializeField]
	private PandaUIButtonRouletteStart_ClanRank otherButton;
	
	[SerializeField]
	private RouletteTwinkle[] rouletteTwinkles;
	[SerializeField]
	private RouletteSlotMove[] rouletteSlotMoves;
	[SerializeField]
	private RouletteSlotItem[] rouletteRandSlots;
	[SerializeField]
	private RouletteSlotItem rouletteRealSlot;
	[SerializeField]
	private RouletteNumber[] rouletteRandNumbers;
	[SerializeField]
	private RouletteNumber rouletteRealNumber;
	[SerializeField]
	private WeeklyRewardModal weeklyRewardModal;
	
	public TextMesh infoText;
	
	private delegate void ClickDelegate();
	private ClickDelegate buttonCallback;
	/// <summary>
	/// Set after one auth-timeout retry, so a second timeout in a row is reported as an error
	/// instead of retrying again.
	/// </summary>
	private bool failedAuthtryAgain = false;
	
	/// <summary>
	/// Sets up the click action from the current chance count before any click, because
	/// ButtonClicked calls buttonCallback with no null check.
	/// </summary>
	protected override void Start ()
	{
		base.Start ();
		
		if (this.gambleType == GambleTypeEnum.type1) {
			this.ChangeButton(DiscoPandaGamePlatform.weekGambleClanType.type1);
		} else if (this.gambleType == GambleTypeEnum.type2) {
			this.ChangeButton(DiscoPandaGamePlatform.weekGambleClanType.type2);
		}
		this.infoText.renderer.enabled = false;
	}
	
	/// <summary>
	/// Both info texts are hidden first, so a stale hint from either button never stays up after a
	/// click.
	/// </summary>
	protected override void ButtonClicked() {
		if (this.otherButton != null) {
			this.otherButton.infoText.renderer.enabled = false;
		}
		this.infoText.renderer.enabled = false;
		this.buttonCallback();
	}
	
	/// <summary>
	/// Any count above zero enables spinning. For example, a count of 1 gives the enable material
	/// and RouletteStart; after one spin it drops to 0, and the button switches to the disable
	/// material and ShowInfoText.
	/// </summary>
	private void ChangeButton(int chanceCount) {
		if (chanceCount > 0) {
			this.renderer.material = buttonEnableMaterial;
			this.buttonCallback = this.RouletteStart;
		} else {
			this.renderer.material = buttonDisableMaterial;
			this.buttonCallback = this.ShowInfoText;
		}
	}
	
	private void ShowInfoText() {
		this.infoText.renderer.enabled = true;
	}
	
	/// <summary>
	/// Replays the loop sound every 0.55 seconds until RestAPICallback stops it.
	/// </summary>
	private IEnumerator StartGatchaSpinSound()
	{
		while (true) {
			if (AudioPlayer.GetInstance()) {
				AudioPlayer.GetInstance().PlaySoundFile("WeeklyGatcha_SpoinstartLoop");
			}
			
			yield return new WaitForSeconds(0.55f);
		}
	}
	
	private void RouletteStart () {
		if (AudioPlayer.GetInstance()) {
			AudioPlayer.GetInstance().PlaySoundFile("Game_voice_doligo");
		}
		
		// The coroutine is started by name because Unity's StopCoroutine(string) only stops
		// coroutines started by name.
		StartCoroutine("StartGatchaSpinSound");
		
		for (int i = 0; i < this.rouletteSlotMoves.Length; ++i) {
			this.rouletteSlotMoves[i].StartRoulette();
		}
		
		for (int i = 0; i < this.rouletteTwinkles.Length; ++i) {
			this.rouletteTwinkles[i].StartTwinkle(float.PositiveInfinity);
		}
		
		// The decoy slots cycle fast while the real slot cycles at normal speed; both settle only
		// when the server answers.
		for (int i = 0; i < this.rouletteRandSlots.Length; ++i) {
			this.rouletteRandSlots[i].itemRandom = true;
			this.rouletteRandSlots[i].itemRandomFast = true;
			this.rouletteRandSlots[i].ChangeRandomItem();
		}
		this.rouletteRealSlot.itemRandom = true;
		this.rouletteRealSlot.ChangeRandomItem();
		
		for (int i = 0; i < this.rouletteRandNumbers.Length; ++i) {
			this.rouletteRandNumbers[i].numberRandom = true;
			this.rouletteRandNumbers[i].ChangeNumberRandom();
		}
		this.rouletteRealNumber.numberRandom = true;
		this.rouletteRealNumber.ChangeNumberRandom();
		
		// Colliders stay off until ShowRewardModal finishes, which blocks a second request while
		// one is pending.
		this.collider.enabled = false;
		if (this.otherButton != null) {
			this.otherButton.collider.enabled = false;
		}
		
		int type;
		if (this.gambleType == GambleTypeEnum.type1)
			type = 1;
		else
			type = 2;
		
		RestAPI.singleton.GetWeeklyGambleResult(this.RestAPICallback, type);
	}
	
	private void RestAPICallback(Hashtable returnData)
	{
		if (returnData != null)
		{
			if (returnData.ContainsKey("status"))
			{
				// On the first AUTH_TIMEOUT the server time is fetched and the gamble is asked for
				// again from RestAPICallbackServerTime, and the spin keeps running meanwhile.
				if ((int)returnData["status"] == (int)STATUS.AUTH_TIMEOUT && failedAuthtryAgain == false)
				{
					RestAPI.singleton.GetServerUnixTime(this.RestAPICallbackServerTime);
					failedAuthtryAgain = true;
					return;
				}
				
				if ((int)returnData["status"] != (int)STATUS.SUCCESS)
				{
					GameManager.loadingScreen.Error((STATUS)((int)returnData["status"]),
					                                "RU045GF:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
					return;
				}
			}
			else
			{
				Debug.Log("returnData[\"status\"] = null");
			}
		}
		// Clears the retry flag so a later spin may retry once again.
		failedAuthtryAgain = false;
		
		StopCoroutine("StartGatchaSpinSound");
		
		if (AudioPlayer.GetInstance()) {
			AudioPlayer.GetInstance().PlaySoundFile("WeeklyGatcha_Spin");
		}
		
		// A null reply or one without a status is checked only after the loop sound stops, and it
		// is reported as a plain failure.
		if (returnData == null || !returnData.ContainsKey("status")) {
			GameManager.loadingScreen.Error(STATUS.Fail, "RU045GF:");
			return;
		}
		
		// The local counter is decremented only on a successful reply; it is not read back from
		// the server.
		if (this.gambleType == GambleTypeEnum.type1) {
			DiscoPandaGamePlatform.weekGambleClanType.type1--;
		} else if (this.gambleType == GambleTypeEnum.type2) {
			DiscoPandaGamePlatform.weekGambleClanType.type2--;
		}
		
		for (int i = 0; i < this.rouletteSlotMoves.Length; ++i) {
			this.rouletteSlotMoves[i].StopRoulette();
		}
		
		for (int i = 0; i < this.rouletteTwinkles.Length; ++i) {
			this.rouletteTwinkles[i].StartTwinkle(1f);
		}
		
		for (int i = 0; i < this.rouletteRandSlots.Length; ++i) {
			this.rouletteRandSlots[i].itemRandom = false;
			this.rouletteRandSlots[i].itemRandomFast = false;
			this.rouletteRandSlots[i].ChangeRandomItem();
		}
		this.rouletteRealSlot.itemRandom = false;
		// The real slot and number show the server's asset_name and reward_amount, and the decoys
		// settle on random values.
		this.rouletteRealSlot.ChangeItem(returnData["asset_name"].ToString());
		
		for (int i = 0; i < this.rouletteRandNumbers.Length; ++i) {
			this.rouletteRandNumbers[i].numberRandom = false;
			this.rouletteRandNumbers[i].ChangeNumberRandom();
		}
		this.rouletteRealNumber.numberRandom = false;
		this.rouletteRealNumber.PrintNumber(int.Parse(returnData["reward_amount"].ToString()));
		
		// Refreshes the material and callback from the decremented count.
		if (this.gambleType == GambleTypeEnum.type1) {
			this.ChangeButton(DiscoPandaGamePlatform.weekGambleClanType.type1);
		} else if (this.gambleType == GambleTypeEnum.type2) {
			this.ChangeButton(DiscoPandaGamePlatform.weekGambleClanType.type2);
		}
		
		StartCoroutine(ShowRewardModal(returnData));
	}
	
	/// <summary>
	/// The 4-second wait gives the reels time to settle before the modal appears.
	/// </summary>
	private IEnumerator ShowRewardModal(Hashtable returnData)
	{
		yield return new WaitForSeconds(4f);
		
		if (AudioPlayer.GetInstance()) {
			AudioPlayer.GetInstance().PlaySoundFile("Game_Result_Top3");
			AudioPlayer.GetInstance().PlaySoundFile("Game_Result_HiscoreBadge");
		}
		
		// The item names coin, cash and energy are swapped for localized text, and any other name
		// is shown as the server sent it.
		string itemName = returnData["item_name"].ToString();
		if (itemName == "coin") {
			itemName = PandaUITextMesh.GetText(DBPandaLibrary.String.shop_coin_name);
		}
		if (itemName == "cash") {
			itemName = PandaUITextMesh.GetText(DBPandaLibrary.String.shop_cash_name);
		}
		if (itemName == "energy") {
			itemName = PandaUITextMesh.GetText(DBPandaLibrary.String.ui_weekend_energyname);
		}
		
		WeeklyRewardModal rewardModal = Instantiate(weeklyRewardModal) as WeeklyRewardModal;
		rewardModal.SetReward(returnData["asset_name"].ToString(),
		                      int.Parse(returnData["reward_amount"].ToString()),
		                      itemName);
		
		this.collider.enabled = true;
		if (this.otherButton != null) {
			this.otherButton.collider.enabled = true;
		}
	}
	
	/// <summary>
	/// Retries the gamble request once the server time arrives. A null reply or one without a
	/// status is only logged, and the request is still sent.
	/// </summary>
	private void RestAPICallbackServerTime(Hashtable returnData) {
		if (returnData != null && returnData.ContainsKey("status")) {
			if ((int)returnData["status"] != (int)STATUS.SUCCESS)
			{
				GameManager.loadingScreen.Error((STATUS)((int)returnData["status"]),
				                                "RU045GF:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
				return;
			}
		}
		else
		{
			Debug.Log("returnData[\"status\"] = null");
		}
		
		int type;
		if (this.gambleType == GambleTypeEnum.type1)
			type = 1;
		else
			type = 2;
		
		RestAPI.singleton.GetWeeklyGambleResult(this.RestAPICallback, type);
	}
}
