/*
 * Runs the multiplayer result screen. Start reads the static result fields, moves the popup and
 * the exit and retry buttons out of place and shows both pets dancing. Clicking the view button
 * calls ViewResult, which plays the reward counts, clears the statics and slides the popup and
 * buttons into place. SetReward also decides which scene the exit and retry buttons open next,
 * chaining through the NewBadge, LevelUp or PetLevelUp screens via their static targetSceneName.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MultiResultReward : MonoBehaviour {

	/// <summary>
	/// Static, so values set before this scene loads survive the load. ViewResult resets them to
	/// None or 0 once they are shown.
	/// </summary>
	public static PetServerID resultOtherPetID;
	public static int resultMyPetLevel = 0;
	public static int resultOtherPetLevel = 0;
	public static PetServerID resultMyPetID;
	public static int resultEXP = 0;
	public static int resultCoin = 0;

	[SerializeField] private GameObject popup;
	[SerializeField] private TextMesh rewardCookieText = null;
	[SerializeField] private TextMesh rewardEXPText = null;
	[SerializeField] private MultiProxyPet myPet		= null;
	[SerializeField] private MultiProxyPet otherPet		= null;
	[SerializeField] private MultiResultPet petResult	= null;
	[SerializeField] private PandaUIButtonLoadScene exitButton	= null;
	[SerializeField] private PandaUIButtonLoadScene retryButton	= null;
	[SerializeField] private PandaUIButtonCallback exitButton2	= null;
	[SerializeField] private PandaUIButtonCallback retryButton2	= null;
	[SerializeField] private PandaUIButtonCallback viewButton	= null;
	[SerializeField] private AnimationCurve moveCurve = null;

	
	[SerializeField] private float moveDelay = 1.0f;
	
	[SerializeField] private List<GameObject> destroyTargetList = null;

	[SerializeField] private FlyingStar flyingStar	= null;
	[SerializeField] private FlyingStar flyingCoin	= null;
	[SerializeField] private SetExperience experienceBar = null;
	
	/// <summary>
	/// Original button positions, saved in Start and used as the slide-in targets.
	/// </summary>
	private Vector3 exitButtonPosition	= Vector3.zero;
	private Vector3 retryButtonPosition	= Vector3.zero;
	
	private readonly float outLengthX = 14.0f;
	private readonly float outLengthY = 5.0f;
	
	private PETINFO resultMyPetInfo = null;

	void Start() {
		foreach(PETINFO info in DiscoPandaGamePlatform.petList) {
			// info.id is parsed and matched against the enum's numeric value. If no pet matches,
			// resultMyPetInfo stays null.
			if(int.Parse(info.id) == (int)resultMyPetID) {
				resultMyPetInfo = info;
				break;
			}
		}
		// popup -> off position
		popup.transform.position = new Vector3(
			-outLengthX,
			popup.transform.position.y,
			popup.transform.position.z);
		
		// 버튼들 -> off position
		if(exitButton != null) {
			exitButtonPosition = exitButton.transform.position;
			exitButton.transform.position = new Vector3(
				exitButtonPosition.x, exitButtonPosition.y-outLengthY,
				exitButtonPosition.z);
		}
		if(retryButton != null) {
			retryButtonPosition = retryButton.transform.position;
			retryButton.transform.position = new Vector3(
				retryButtonPosition.x, retryButtonPosition.y-outLengthY,
				retryButtonPosition.z);
		}
		
		// viewButton -> on position
		viewButton.pandaUIButtonCallback = ViewResult;
		// Centred at x = 0. Co_ViewResult later slides it down by outLengthY.
		viewButton.transform.position = new Vector3(
			0.0f, viewButton.transform.position.y,
			viewButton.transform.position.z);
		
		SetPet(resultMyPetID, resultMyPetLevel, resultOtherPetID, resultOtherPetLevel);
	}
	public void ViewResult() {
		// The statics are read here before they are reset below, so this order must be kept.
		SetReward(resultEXP, resultCoin, resultMyPetInfo);
		
		resultMyPetID = PetServerID.None;
		resultOtherPetID = PetServerID.None;
		resultMyPetLevel = 0;
		resultOtherPetLevel = 0;
		resultCoin = 0;
		resultEXP = 0;
		
		// Disabling the collider stops a second click from replaying the rewards.
		viewButton.collider.enabled = false;
		foreach(GameObject target in destroyTargetList) {
			if(target != null) {
				// Objects in destroyTargetList are not destroyed but moved 30 units up.
				target.transform.position = new Vector3(
					target.transform.position.x, target.transform.position.y+30.0f,
					target.transform.position.z);
			}
		}
		StartCoroutine("Co_ViewResult");
	}
	IEnumerator Co_ViewResult() {
		float timeNow = 0.0f;
		float rate = 0.0f;
		
		Vector3 exitButtonPositionStart = Vector3.zero;
		Vector3 retryButtonPositionStart = Vector3.zero;
		if(exitButton != null) {
			exitButtonPositionStart = exitButton.transform.position;
		}
		if(retryButton != null) {
			retryButtonPositionStart = retryButton.transform.position;
		}
		
		Vector3 viewButtonPositionStart = viewButton.transform.position;
		Vector3 viewButtonPositionEnd = new Vector3(
			viewButtonPositionStart.x,
			viewButtonPositionStart.y-outLengthY,
			viewButtonPositionStart.z);
		
		// The popup slides from x = -14 to x = 0, the view button drops 5 units, and the exit and
		// retry buttons rise back to their saved positions.
		Vector3 popupPositionStart = new Vector3(
			-outLengthX,
			popup.transform.position.y,
			popup.transform.position.z);
		Vector3 popupPositionEnd = new Vector3(
			0.0f,
			popup.transform.position.y,
			popup.transform.position.z);
		
		while(timeNow < moveDelay) {
			timeNow = moveDelay;
			timeNow += Time.smoothDeltaTime;
			if(timeNow > moveDelay) {
				timeNow = moveDelay;
			}
			// rate is the curve value at timeNow. MoveObjectRate maps 0 to the start position and
			// 1 to the end position.
			rate = moveCurve.Evaluate(timeNow);
			
			if(exitButton != null) {
				MoveObjectRate(exitButton.gameObject, exitButtonPositionStart, exitButtonPosition, rate);
			}
			if(retryButton != null) {
				MoveObjectRate(retryButton.gameObject, retryButtonPositionStart, retryButtonPosition, rate);
			}
			MoveObjectRate(viewButton.gameObject, viewButtonPositionStart, viewButtonPositionEnd, rate);
			MoveObjectRate(popup, popupPositionStart, popupPositionEnd, rate);
			yield return null;
		}
		yield return null;
	}
	/// <summary>
	/// Interpolates each axis linearly without clamping. For example, start y -5, end y 0 and rate
	/// 0.5 give y -2.5, and a curve value above 1 overshoots the end.
	/// </summary>
	void MoveObjectRate(GameObject target, Vector3 startPosition, Vector3 endPosition, float rate) {
		target.transform.position = new Vector3(
			startPosition.x + (endPosition.x-startPosition.x)*rate,
			startPosition.y + (endPosition.y-startPosition.y)*rate,
			startPosition.z + (endPosition.z-startPosition.z)*rate);
	}
	
	/// <summary>
	/// Overload without pet info: the pet result is shown empty and no scene routing is set.
	/// </summary>
	public void SetReward(int exp, int cookie) {
		SetReward(exp, cookie, null);
	}
	public void SetReward(int exp, int cookie, PETINFO petInfo) {
 
		// Shows the balance before this reward, then the current one, so the display moves by
		// exactly cookie. For example, coin 500 and cookie 40 show 460 and then 500.
		SetCoin.GetInstance().SetCoinManual(LCSocialPlatform.myUserInfo.coin - cookie);
		SetCoin.GetInstance().SetCoinManual( LCSocialPlatform.myUserInfo.coin ,true , 2.0f );
        StartCoroutine(Co_SetCount(rewardCookieText, 0, cookie, 1.5f));
		StartCoroutine(Co_SetCount(rewardEXPText, 0, exp, 1.5f));
		flyingCoin.currentTime = -0.5f;
		flyingStar.currentTime = -0.5f;

		experienceBar.ResultExp(LCSocialPlatform.myUserInfo.expReward);
		if(petInfo == null) {
			petResult.SetPet(null, 0);
		} else {
			if(GameResultMulti.WinLose == "Win") {
				// The value passed for a win or a loss comes from server text 23000 or 23001 and
				// must parse as an int.
				petResult.SetPet(resultMyPetInfo, int.Parse(PandaUITextMesh.GetServerText(23000)));
			} else {
				petResult.SetPet(resultMyPetInfo, int.Parse(PandaUITextMesh.GetServerText(23001)));
			}
			// The routing checks run in the order pet level-up, player level-up, new badge. A
			// later match overwrites an earlier one, so NewBadge wins when several apply. The
			// callbacks tell the chained screen where to go afterwards: MultiItemStore for retry
			// and RankingList for exit.
			if(resultMyPetInfo != null && resultMyPetInfo.isLevelUp) {
				PetLevelUp.targetPetInfo = resultMyPetInfo;
				if(retryButton != null) {
					retryButton.sceneName = "PetLevelUp";
				}
				if(exitButton != null) {
					exitButton.sceneName = "PetLevelUp";
				}
				if(retryButton2 != null) {
					retryButton2.pandaUIButtonCallback = () => {
						PetLevelUp.targetSceneName = "MultiItemStore";
					};
				}
				if(exitButton2 != null) {
					exitButton2.pandaUIButtonCallback = () => {
						PetLevelUp.targetSceneName = "RankingList";
					};
				}
			}
			if(LCSocialPlatform.myUserInfo.isLevelUp) {
				if(retryButton != null) {
					retryButton.sceneName = "LevelUp";
				}
				if(exitButton != null) {
					exitButton.sceneName = "LevelUp";
				}
				if(retryButton2 != null) {
					retryButton2.pandaUIButtonCallback = () => {
						LevelUp.targetSceneName = "MultiItemStore";
					};
				}
				if(exitButton2 != null) {
					exitButton2.pandaUIButtonCallback = () => {
						LevelUp.targetSceneName = "RankingList";
					};
				}
			}
			if(LCSocialPlatform.myUserInfo.isNewBadge) {
				if(retryButton != null) {
					retryButton.sceneName = "NewBadge";
				}
				if(exitButton != null) {
					exitButton.sceneName = "NewBadge";
				}
				if(retryButton2 != null) {
					retryButton2.pandaUIButtonCallback = () => {
						NewBadge.targetSceneName = "MultiItemStore";
					};
				}
				if(exitButton2 != null) {
					exitButton2.pandaUIButtonCallback = () => {
						NewBadge.targetSceneName = "RankingList";
					};
				}
			}
		}
	}
	
	/// <summary>
	/// Counts a text from startCount to endCount, truncating the value toward zero. For example, 0
	/// to 5 at rate 0.5 shows 2, and rate 1 shows endCount.
	/// </summary>
	IEnumerator Co_SetCount(TextMesh textMesh, int startCount, int endCount, float delay) {
		float timeEnd = delay;
		float timeNow = 0.0f;
		float timeRate = 0.0f;
		int addCount = endCount - startCount;
 
		while(timeNow < timeEnd) {
			timeNow = timeEnd;
			timeNow += Time.smoothDeltaTime;
			if(timeNow > timeEnd) {
				timeNow = timeEnd;
			}
			timeRate = timeNow/timeEnd;
			textMesh.text = (startCount + (int)(addCount*timeRate)).ToString();
			yield return null;
		}
		yield return null;
	}

	/// <summary>
	/// The player's pet is set with true and the opponent's with false. Both play the dance motion.
	/// </summary>
	void SetPet(PetServerID myPetID, int myPetLevel, PetServerID otherPetID, int otherPetLevel) {
		myPet.SetPet(myPetID, myPetLevel, true, PetMotion.Dance);
		otherPet.SetPet(otherPetID, otherPetLevel, false, PetMotion.Dance);
	}
}
