/*
 * Shows a confirm modal for a failed request. It first moves itself in depth behind other queued
 * error notices. It then fills its title and body from text ids chosen by status, picks what the
 * confirm button does, and logs an analytics event. The chosen callbacks close the modal, open a
 * store scene, return to the title scene, log out or quit. Only SetErrorMessage(STATUS) assigns
 * modalConfirmCallback; the two-string overload only sets text. The store jumps share
 * GameManager.windowQueue with other scenes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ErrorNotice : ConfirmModal {

	/// <summary>
	/// This text is filled only by SetErrorMessage(STATUS, string). The other overloads leave it as
	/// it was.
	/// </summary>
	[SerializeField]
	TextMesh errorCodeText;
	public GameObject enoughCash;
	public GameObject enoughCoin;
	public GameObject enoughEnergy;

	/// <summary>
	/// Before the base setup runs, this notice moves past any ErrorNotice in GameManager.popUpQueue
	/// whose z is equal to or greater than its own, landing 2 units beyond it. Queue entries
	/// without an ErrorNotice component are ignored. Example: own z 0, queued notices at z 1 and 5.
	/// The first match gives z 3 and the second gives z 7.
	/// </summary>
	protected override void Start () {
        if(GameManager.popUpQueue.Count > 0) {
            for(int i = 0; i < GameManager.popUpQueue.Count; i++) {
                GameObject obj = GameManager.popUpQueue[i];
                ErrorNotice compo = obj.GetComponent<ErrorNotice>();
                if(transform.position.z <= obj.transform.position.z && compo != null) {
                    transform.position = new Vector3(transform.position.x, transform.position.y, obj.transform.position.z + 2);
                    // Resetting the counter restarts the scan after a move, because the new z may
                    // now be at or below a notice already passed.
                    i = 0;
                }
            }
        }
	    base.Start();
	}

	/// <summary>
	/// Sets only the two texts. The confirm callback and the cancel button stay as the base modal
	/// left them.
	/// </summary>
	public void SetErrorMessage(string errorTitle, string errorMessage){
		textTitle.text = errorTitle;
		textBody.text = errorMessage;
	}
	
	/// <summary>
	/// Runs the status setup first, then shows the code in brackets. For example, code E12 is shown
	/// as "[ ERROR : E12 ]".
	/// </summary>
	public void SetErrorMessage(STATUS status, string errorCode){
		SetErrorMessage(status);
		errorCodeText.text = "[ ERROR : " + errorCode + " ]";
	}

	/// <summary>
	/// Each listed case sets title and body from localized text ids, chooses the confirm callback,
	/// and usually adds ErrorName before logging. A status with no case leaves the texts and
	/// callback unchanged and logs nothing.
	/// </summary>
	public void SetErrorMessage(STATUS status){
        Debug.Log("Error STATUS = " + status);

        // UserLevel and UserID are read for every status, including statuses that have no case
        // below.
        Dictionary<string, string> eventParams = new Dictionary<string, string>();
        eventParams.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
        eventParams.Add("UserID", LCSocialPlatform.myUserInfo.userId);
        switch (status){
            // Most cases hide the cancel button, so confirm is the only choice. DeleteModal comes
            // from the base modal; DestroyModal is this class's own method further down.
            case (STATUS.AlreadyGetReward):		
                NoCancelButton();
                this.modalConfirmCallback = DeleteModal;
                textTitle.text = PandaUITextMesh.GetText(5000);
                textBody.text = PandaUITextMesh.GetText(5005);

                eventParams.Add("ErrorName", "AlreadyGetReward");
                LCFlurry.LogFlurryWithParameters("ServerError", false, eventParams);
            break;
            case(STATUS.AlreadyUnlock):
                NoCancelButton();
                this.modalConfirmCallback = DeleteModal;
                textTitle.text = PandaUITextMesh.GetText(5000);
                textBody.text = PandaUITextMesh.GetText(5002);

                eventParams.Add("ErrorName", "AlreadyUnlock");
                LCFlurry.LogFlurryWithParameters("ServerError", false, eventParams);
            break;
            case(STATUS.Fail):	
                NoCancelButton();
                this.modalConfirmCallback = DeleteModal;
                textTitle.text = PandaUITextMesh.GetText(5000);
                textBody.text = PandaUITextMesh.GetText(5001);

                eventParams.Add("ErrorName", "Fail");
                LCFlurry.LogFlurryWithParameters("ServerError", false, eventParams);
            break;
            // NetworkConnentError, TimeLimit and the limit and collection cases close the modal
            // with DestroyModal rather than DeleteModal.
            case (STATUS.NetworkConnentError):		
                NoCancelButton();
                this.modalConfirmCallback = DestroyModal;
                textTitle.text = PandaUITextMesh.GetText(5000);
                textBody.text = PandaUITextMesh.GetText(5012);

                eventParams.Add("ErrorName", "NetworkConnentError");
                LCFlurry.LogFlurryWithParameters("ServerError", false, eventParams);
            break;
            case(STATUS.GameServerTimeOut):		
                NoCancelButton();
                this.modalConfirmCallback = DeleteModal;
                textTitle.text = PandaUITextMesh.GetText(10150);
                textBody.text = PandaUITextMesh.GetText(10151);

                eventParams.Add("ErrorName", "GameServerTimeOut");
                LCFlurry.LogFlurryWithParameters("ServerError", false, eventParams);
            break;
            case(STATUS.ObnenixServerError):
                NoCancelButton();
                this.modalConfirmCallback = DeleteModal;
                textTitle.text = PandaUITextMesh.GetText(5000);
                textBody.text = PandaUITextMesh.GetText(5008);

                eventParams.Add("ErrorName", "ObnenixServerError");
                LCFlurry.LogFlurryWithParameters("ServerError", false, eventParams);
            break;
            case(STATUS.ObnenixUserError):
                NoCancelButton();
                // Confirming starts a logout, and the app quits only if that logout succeeds.
                this.modalConfirmCallback = GoToTitleAndLogOut;
                textTitle.text = PandaUITextMesh.GetText(5010);
                textBody.text = PandaUITextMesh.GetText(5011);

                eventParams.Add("ErrorName", "ObnenixUserError");
                LCFlurry.LogFlurryWithParameters("ServerError", false, eventParams);
            break;
            case(STATUS.ItemLimit):
                NoCancelButton();
                this.modalConfirmCallback = DeleteModal;
                textTitle.text = PandaUITextMesh.GetText(5000);
                textBody.text = PandaUITextMesh.GetText(5001);

                eventParams.Add("ErrorName", "ItemLimit");
                LCFlurry.LogFlurryWithParameters("ServerError", false, eventParams);
            break;
            case(STATUS.NoGiftExist):	
                NoCancelButton();
                this.modalConfirmCallback = DeleteModal;
                textTitle.text = PandaUITextMesh.GetText(5000);
                textBody.text = PandaUITextMesh.GetText(5001);

                eventParams.Add("ErrorName", "NoGiftExist");
                LCFlurry.LogFlurryWithParameters("ServerError", false, eventParams);
            break;
            // The three not-enough cases for cash, coin and energy keep the cancel button. The
            // player can dismiss the modal or confirm to jump to the matching store scene.
            case(STATUS.NotEnoughCash):
                this.modalConfirmCallback = GoToCashStore;
                textTitle.text = PandaUITextMesh.GetText(2115);
                textBody.text = PandaUITextMesh.GetText(2116);

                eventParams.Add("ErrorName", "NotEnoughCash");
                LCFlurry.LogFlurryWithParameters("ServerError", false, eventParams);
            break;
            case(STATUS.NotEnoughCoin):		
                this.modalConfirmCallback = GoToCoinStore;
                textTitle.text = PandaUITextMesh.GetText(2054);
                textBody.text = PandaUITextMesh.GetText(2055);

                eventParams.Add("ErrorName", "NotEnoughCoin");
                LCFlurry.LogFlurryWithParameters("ServerError", false, eventParams);
            break;
            case(STATUS.NotEnoughEnergy):
                this.modalConfirmCallback = GoToEnergyStore;
                textTitle.text = PandaUITextMesh.GetText(2049);
                textBody.text = PandaUITextMesh.GetText(2050);
                
                eventParams.Add("ErrorName", "NotEnoughEnergy");
                LCFlurry.LogFlurryWithParameters("ServerError", false, eventParams);
            break;
            case (STATUS.NotEnoughLevel):		
                NoCancelButton();
                this.modalConfirmCallback = DeleteModal;
                textTitle.text = PandaUITextMesh.GetText(5000);
                textBody.text = PandaUITextMesh.GetText(5001);

                eventParams.Add("ErrorName", "NotEnoughLevel");
                LCFlurry.LogFlurryWithParameters("ServerError", false, eventParams);
            break;
            case (STATUS.NotYetUnlock):		
                NoCancelButton();
                this.modalConfirmCallback = DeleteModal;
                textTitle.text = PandaUITextMesh.GetText(5000);
                textBody.text = PandaUITextMesh.GetText(5003);

                eventParams.Add("ErrorName", "NotYetUnlock");
                LCFlurry.LogFlurryWithParameters("ServerError", false, eventParams);
            break;
            case (STATUS.NoUserExist):	
                NoCancelButton();
                this.modalConfirmCallback = DeleteModal;
                textTitle.text = PandaUITextMesh.GetText(5000);
                textBody.text = PandaUITextMesh.GetText(5004);

                eventParams.Add("ErrorName", "NoUserExist");
                LCFlurry.LogFlurryWithParameters("ServerError", false, eventParams);
            break;
            case (STATUS.TimeLimit):		
                NoCancelButton();
                this.modalConfirmCallback = DestroyModal;
                textTitle.text = PandaUITextMesh.GetText(5000);
                textBody.text = PandaUITextMesh.GetText(5007);

                eventParams.Add("ErrorName", "TimeLimit");
                LCFlurry.LogFlurryWithParameters("ServerError", false, eventParams);
            break;
            case (STATUS.ServerMaintenance):		
                NoCancelButton();
                // ServerMaintenance, StorageLimitAtFirstLaunch and both asset bundle failures
                // confirm straight into quitting the application.
                this.modalConfirmCallback = QuitApplcation;
                textTitle.text = PandaUITextMesh.GetText(5013);
                textBody.text = PandaUITextMesh.GetText(5014);

                eventParams.Add("ErrorName", "ServerMaintenance");
                LCFlurry.LogFlurryWithParameters("ServerError", false, eventParams);
            break;
            case (STATUS.FailedAuth):		
                NoCancelButton();
                // FailedAuth and ChangeClan confirm into GoToTitle, which resets social and sound
                // state and reloads the title scene.
                this.modalConfirmCallback = GoToTitle;
                textTitle.text = PandaUITextMesh.GetText(5000);
                textBody.text = PandaUITextMesh.GetText(5001);

                eventParams.Add("ErrorName", "FailedAuth");
                LCFlurry.LogFlurryWithParameters("ServerError", false, eventParams);
            break;
            case (STATUS.FailedInviteCountLimit):		
                NoCancelButton();
                this.modalConfirmCallback = DestroyModal;
                textTitle.text = PandaUITextMesh.GetText(5015);
                // Text 5016 is used as a format string, and its first placeholder receives
                // DiscoPandaGamePlatform.DailyInviteLimit.
                textBody.text = string.Format(PandaUITextMesh.GetText(5016), DiscoPandaGamePlatform.DailyInviteLimit.ToString());

                eventParams.Add("ErrorName", "FailedInviteCountLimit");
                LCFlurry.LogFlurryWithParameters("ServerError", false, eventParams);
            break;
            case (STATUS.ObnenixAuthFail):		
                NoCancelButton();
                // Confirming starts a logout that is retried until it succeeds, then returns to
                // the title scene.
                this.modalConfirmCallback = ObnenixAuthFail;
                textTitle.text = PandaUITextMesh.GetText(5017);
                textBody.text = PandaUITextMesh.GetText(5018);

                eventParams.Add("ErrorName", "ObnenixAuthFail");
                LCFlurry.LogFlurryWithParameters("ServerError", false, eventParams);
            break;
            case (STATUS.NotEnoughCollection):		
                NoCancelButton();
                this.modalConfirmCallback = DestroyModal;
                textTitle.text = PandaUITextMesh.GetText(2213);
                textBody.text = PandaUITextMesh.GetText(2199);

                eventParams.Add("ErrorName", "NotEnoughCollection");
                LCFlurry.LogFlurryWithParameters("ServerError", false, eventParams);
            break;
            case (STATUS.NotEnoughPetLevel):	
                NoCancelButton();
                this.modalConfirmCallback = DestroyModal;
                textTitle.text = PandaUITextMesh.GetText(2213);
                textBody.text = PandaUITextMesh.GetText(2237);

                eventParams.Add("ErrorName", "NotEnoughPetLevel");
                LCFlurry.LogFlurryWithParameters("ServerError", false, eventParams);
            break;
            // ChangeClan is the one listed case that logs no analytics event.
            case (STATUS.ChangeClan):		
                NoCancelButton();
                this.modalConfirmCallback = GoToTitle;
                textTitle.text = PandaUITextMesh.GetText(6002);
                textBody.text = PandaUITextMesh.GetText(6003);
            break;
            case (STATUS.NotEnoughCollectionAndPetLevel):		
                NoCancelButton();
                this.modalConfirmCallback = DestroyModal;
                textTitle.text = PandaUITextMesh.GetText(2213);
                textBody.text = PandaUITextMesh.GetText(2238);

                eventParams.Add("ErrorName", "NotEnoughCollectionAndPetLevel");
                LCFlurry.LogFlurryWithParameters("ServerError", false, eventParams);
            break;
            case (STATUS.NotYetUnlockCollection):	
                NoCancelButton();
                this.modalConfirmCallback = DestroyModal;
                textTitle.text = PandaUITextMesh.GetText(2213);
                textBody.text = PandaUITextMesh.GetText(2239);

                eventParams.Add("ErrorName", "NotEnoughCollectionAndPetLevel");
                LCFlurry.LogFlurryWithParameters("ServerError", false, eventParams);
            break;
            case (STATUS.AlreadyUse):		
                NoCancelButton();
                this.modalConfirmCallback = DestroyModal;
                textTitle.text = PandaUITextMesh.GetText(5000);
                textBody.text = PandaUITextMesh.GetText(5005);

                eventParams.Add("ErrorName", "STATUS.AlreadyUse");
                LCFlurry.LogFlurryWithParameters("ServerError", false, eventParams);
            break;
            case (STATUS.FailedGroupGiftCountLimit):		
                NoCancelButton();
                this.modalConfirmCallback = DestroyModal;
                textTitle.text = PandaUITextMesh.GetText(5015);
                textBody.text = PandaUITextMesh.GetText(5020);

                eventParams.Add("ErrorName", "FailedGroupGiftCountLimit");
                LCFlurry.LogFlurryWithParameters("ServerError", false, eventParams);
            break;
            case (STATUS.ClanMasterLeaveAfreeca):		
                NoCancelButton();
                this.modalConfirmCallback = ClanMasterLeaveAfreeca;
                textTitle.text = PandaUITextMesh.GetText(6005);
                textBody.text = PandaUITextMesh.GetText(6006);

                eventParams.Add("ErrorName", "STATUS.ClanMasterLeaveAfreeca");
                LCFlurry.LogFlurryWithParameters("ServerError", false, eventParams);
            break;
            case (STATUS.StorageLimitAtFirstLaunch):		
                NoCancelButton();
                this.modalConfirmCallback = QuitApplcation;
                textTitle.text = PandaUITextMesh.GetText(10103);
                textBody.text = PandaUITextMesh.GetText(10104);

                eventParams.Add("ErrorName", "StorageLimitAtFirstLaunch");
                // This case and the three after it log under their own status name as the event
                // name, instead of ServerError.
                LCFlurry.LogFlurryWithParameters("StorageLimitAtFirstLaunch", false, eventParams);
            break;
            case (STATUS.AssetBundleUpdateFailed):		
                NoCancelButton();
                this.modalConfirmCallback = QuitApplcation;
                textTitle.text = PandaUITextMesh.GetText(10101);
                textBody.text = PandaUITextMesh.GetText(10102);

                eventParams.Add("ErrorName", "AssetBundleUpdateFailed");
                LCFlurry.LogFlurryWithParameters("AssetBundleUpdateFailed", false, eventParams);
            break;
            case (STATUS.AssetBundleLoadFailed):		
                NoCancelButton();
                this.modalConfirmCallback = QuitApplcation;
                textTitle.text = PandaUITextMesh.GetText(10116);
                textBody.text = PandaUITextMesh.GetText(10117);

                eventParams.Add("ErrorName", "AssetBundleLoadFailed");
                LCFlurry.LogFlurryWithParameters("AssetBundleLoadFailed", false, eventParams);
            break;
            case (STATUS.FacebookFailed):		
                NoCancelButton();
                this.modalConfirmCallback = DestroyModal;
                textTitle.text = PandaUITextMesh.GetText(5000);
                textBody.text = PandaUITextMesh.GetText(5001);

                eventParams.Add("ErrorName", "FacebookFailed");
                LCFlurry.LogFlurryWithParameters("FacebookFailed", false, eventParams);
            break;
        }
		// 펫 착용 실패시 실패음 출력
		if(textTitle.text == PandaUITextMesh.GetText(2213) && AudioPlayer.GetInstance()){
			AudioPlayer.GetInstance().PlaySoundFile("Game_PetItem_Select_Type3");
		}
	}
	
	/// <summary>
	/// The three store jumps push the current scene name onto GameManager.windowQueue and drop the
	/// first entry of the store's own name, if present, before loading. Example: queue [A,
	/// CoinStore] in scene B becomes [A, CoinStore, B], then [A, B].
	/// </summary>
	public void GoToCoinStore(){
		string nextLevelName = "CoinStore";
		GameManager.windowQueue.Add(Application.loadedLevelName);
		if(GameManager.windowQueue.Contains(nextLevelName))
			GameManager.windowQueue.Remove(nextLevelName);
		Application.LoadLevel(nextLevelName);
	}
	
		
	public void GoToEnergyStore(){
		string nextLevelName = "EnergyStore";
		GameManager.windowQueue.Add(Application.loadedLevelName);
		if(GameManager.windowQueue.Contains(nextLevelName))
			GameManager.windowQueue.Remove(nextLevelName);
		Application.LoadLevel(nextLevelName);
	}
	
		
	public void GoToCashStore(){
		string nextLevelName = "CashStore";
		GameManager.windowQueue.Add(Application.loadedLevelName);
		if(GameManager.windowQueue.Contains(nextLevelName))
			GameManager.windowQueue.Remove(nextLevelName);
		Application.LoadLevel(nextLevelName);
	}
	
	/// <summary>
	/// In the tutorial scene this clears TutorialPanelAnim.ispopup before destroying the modal, so
	/// the flag no longer reports an open popup.
	/// </summary>
	public void DestroyModal(){
        if (Application.loadedLevelName == "GameSceneTutorial")
        {
            TutorialPanelAnim.ispopup = false;
        }


		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// DestroyImmediate removes the audio player's object at once rather than at the end of the
	/// frame. Social data and the loaded panda sound id are cleared before build index 1 loads.
	/// </summary>
	public void GoToTitle(){
        DestroyImmediate(AudioPlayer.GetInstance().gameObject);
		LCSocialPlatform.AllSocialInfoClear();
        PandaUIButtonPandaList.LoadedSoundID = string.Empty;
		Application.LoadLevel(1);
	}

    /// <summary>
    /// Empties the shared window history before loading the AssetBundleLoad scene.
    /// </summary>
    public void RestartApplication()
    {
        if (GameManager.windowQueue.Count > 0)
        {
            GameManager.windowQueue.Clear();
        }
        Application.LoadLevel("AssetBundleLoad");
    }

    public void GoToTitleAndLogOut()
    {
        LCSocialPlatform.Logout(LogOutCallback);
    }

    /// <summary>
    /// Only a successful logout quits the app; a failed logout takes no action here.
    /// </summary>
    void LogOutCallback(SOCIALPROTOCOL protocol, bool isSuccess)
    {
        if (isSuccess)
        {
            Debug.Log("Application.Quit : " + this.name + "(" + this.GetType().ToString() + ")");
            Application.Quit();
        }
    }

    public void QuitApplcation()
    {
        Debug.Log("Application.Quit : " + this.name + "(" + this.GetType().ToString() + ")");
        Application.Quit();
    }

    /// <summary>
    /// The time sync is requested with a null callback, so its result is not handled here.
    /// </summary>
    public void RefreshServerTime()
    {
        IXNEBEX.Server.Request.Setting.SyncTimeWithoutCheckError(null);
    }

    void returnCallback(System.Collections.Hashtable returnData)
    {
        DestroyImmediate(AudioPlayer.GetInstance().gameObject);
        LCSocialPlatform.AllSocialInfoClear();
        Application.LoadLevel(1);
    }

    public void ObnenixAuthFail()
    {
        LCSocialPlatform.Logout(LogoutCallbackWithObnenixAuthFail);
    }

    /// <summary>
    /// On failure this method passes itself back to Logout, so it keeps retrying until a call
    /// succeeds, then runs GoToTitle.
    /// </summary>
    void LogoutCallbackWithObnenixAuthFail(SOCIALPROTOCOL protocol, bool isSuccess)
    {
        if (isSuccess)
        {
           GoToTitle();
        }
        else
        {
            LCSocialPlatform.Logout(LogoutCallbackWithObnenixAuthFail);
        }
    }

    void ClanMasterLeaveAfreeca()
    {
    }


}
