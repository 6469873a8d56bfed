/*
 * Offers a rewarded review prompt at most once per app session, then claims the reward from the
 * server when the app comes back after the player accepted. Start runs CheckReviewStatus, which
 * spawns an ErrorNotice modal only if all of these hold: the game is connected, no review reward
 * is on record, a reward amount is set, and the play count matches the trigger pattern. Confirming
 * the modal runs GotConfirmFromModal, which logs the choice, sets reviewed and opens the store
 * page. The next resume then requests the reward, and the callback shows a second notice naming
 * what was granted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WELROFEN;

public class ReviewCheck : MonoBehaviour {
	public ErrorNotice 		reviewObject;
	
	private bool reviewed;
	
	/// <summary>
	/// Static, so it outlives this component and scene loads; once set, no further prompt appears
	/// until the process restarts.
	/// </summary>
	private static bool isSeenReviewPopupInThisGame = false;
	
	// Use this for initialization
	void Start () {
		CheckReviewStatus();
	}
		
	private void CheckReviewStatus() {
		if(LCRestAPI.connectionType != LCRestAPIConnectionType.Disconnect && DiscoPandaGamePlatform.reviewRewardRecord != null && DiscoPandaGamePlatform.reviewRewardRecord.Count == 0 && DiscoPandaGamePlatform.reviewRewardInfo.amount > 0 && !isSeenReviewPopupInThisGame) {
			// Compares the stored play date with only the day-of-month of the current time.
			if(GameManager.lastPlayDate == LCTimeHelper.currentDateTime.Day) {
				if(IXNEBEX.PuzzleManager.playCountInThisGame > 0) {
					// A play count of 5 always triggers. After that, counts of 11, 17, 23 and so
					// on (count mod 6 equals 5) each trigger with a 15% chance.
					if((LCSocialPlatform.myUserInfo.EventCount_GamePlayCount%6 == 5 && Random.value < 0.15f) || LCSocialPlatform.myUserInfo.EventCount_GamePlayCount == 5) {
						isSeenReviewPopupInThisGame = true;
						ErrorNotice cm = Instantiate(reviewObject) as ErrorNotice;
					
						cm.modalConfirmCallback = GotConfirmFromModal;
						Vector3 currentPos = cm.gameObject.transform.position;
						cm.gameObject.transform.position = new Vector3(currentPos.x, currentPos.y, currentPos.z+5f);
					
						string rewardType = "";
						if(DiscoPandaGamePlatform.reviewRewardInfo.type == REWARDTYPE.CASH) {
							rewardType = PandaUITextMesh.GetText(3000); //cash
						} else if(DiscoPandaGamePlatform.reviewRewardInfo.type == REWARDTYPE.ENERGY) {
							rewardType = PandaUITextMesh.GetText(3002); //energy
						} else {
							rewardType = PandaUITextMesh.GetText(3001); //coin
						}
						int rewardAmount = DiscoPandaGamePlatform.reviewRewardInfo.amount;
						cm.textTitle.text = PandaUITextMesh.GetText(2120);
						cm.textBody.text = string.Format(PandaUITextMesh.GetText(2121), rewardType, rewardAmount);
						
						//Flurry Logging
						Dictionary<string, string> logDictionary = new Dictionary<string, string>();
						logDictionary.Add("UserID", LCSocialPlatform.myUserInfo.userId);
						logDictionary.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
						logDictionary.Add("ReviewWindowOpen", "True");
						LCFlurry.LogFlurryWithParameters("Scene_Review", false, logDictionary);
					}
				}
			}
		}
	}

	private void GotConfirmFromModal() {
		//Flurry Logging
		Dictionary<string, string> logDictionary = new Dictionary<string, string>();
		logDictionary.Add("UserID", LCSocialPlatform.myUserInfo.userId);
		logDictionary.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
		logDictionary.Add("MovedToReview", "True");
		LCFlurry.LogFlurryWithParameters("Scene_Review", false, logDictionary);
		
		// This flag alone gates the reward request in OnApplicationPause, so the request goes out
		// when the app resumes after leaving for the store.
		reviewed = true;
		Application.OpenURL("market://details?id=com.seldetro.discopanda");
	}

	void OnApplicationPause(bool pause) {
        // pause is false on resume; reviewed is only ever set to true here, so every later resume
        // repeats the request.
        if (!pause && reviewed) {
            IXNEBEX.Server.Request.User.GetReviewReward(GetReviewRewardCallback);
        }
    }
	
	
	private void GetReviewRewardCallback(LCRestAPIResultType returnType, WWW www, string returnString, Hashtable returnTable) {
		// Hands off to a coroutine so the reply is handled after a one-second wait.
		StartCoroutine(Co_GetReviewRewardCallback(returnType, www, returnString, returnTable));
	}
	
	private IEnumerator Co_GetReviewRewardCallback(LCRestAPIResultType returnType, WWW www, string returnString, Hashtable returnTable) {
		yield return new WaitForSeconds(1f);
		// TryAgain, and any result type other than Success, ends without showing anything.
		switch(returnType) {
		case LCRestAPIResultType.TryAgain:
			break;
		case LCRestAPIResultType.Success:
			// A Success reply counts only if status equals this exact string and reward is
			// non-empty; any other Success reply is ignored.
			if(returnTable["status"] != null && returnTable["status"].ToString() != string.Empty && returnTable["status"].ToString() == "success_review_reward_get" && returnTable["reward"] != null && returnTable["reward"].ToString() != string.Empty) {
				string rewardName = string.Empty;
				int rewardNumber = 0; 
				
				Hashtable reward = returnTable["reward"] as Hashtable;
				
				// Checks coin, then cash, then energy, and uses the first one present; for
				// example, a reward holding both coin and cash shows only the coin amount.
				if(reward["coin"] != null && reward["coin"].ToString() != string.Empty) {
					rewardName = PandaUITextMesh.GetText(3001);
					rewardNumber = int.Parse(reward["coin"].ToString());
				} else if(reward["cash"] != null && reward["cash"].ToString() != string.Empty) {
					rewardName = PandaUITextMesh.GetText(3000);
					rewardNumber = int.Parse(reward["cash"].ToString());
				} else if(reward["energy"] != null && reward["energy"].ToString() != string.Empty) {
					rewardName = PandaUITextMesh.GetText(3002);
					rewardNumber = int.Parse(reward["energy"].ToString());
				}
				// A reward with none of the three keys leaves rewardNumber at 0, so no notice
				// appears.
				if(rewardNumber != 0) {
					ErrorNotice cm = Instantiate(reviewObject) as ErrorNotice;
					cm.NoCancelButton();
				
					cm.textTitle.text = PandaUITextMesh.GetText(2139);
					cm.textBody.text = string.Format(PandaUITextMesh.GetText(2140), rewardName, rewardNumber);
				}
			}
			break;
		}
		yield break;
	}
}
