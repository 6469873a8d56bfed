/*
 * A persistent full-screen loading overlay that registers itself as GameManager.loadingScreen.
 * ScreenOn and ScreenOff switch its renderers and its input-blocking collider, and SetTip picks a
 * level-dependent tip text and a matching pet to show. The Error overloads hide the overlay before
 * spawning an ErrorNotice. Update is also the Android back-key handler: it checks open modals,
 * gacha result screens and scene-specific cases in priority order, and on top-level scenes it
 * opens the exit popup. On resume it resyncs server time unless disconnected, and on pause it
 * checks the energy notification.
 */
using UnityEngine;
using System;
using System.Collections;
using Chartboost;

public class LoadingScreen : MonoBehaviour {

	public bool actived;
	public TextMesh m_TextTip;
	public MeshRenderer m_BG;
	public MeshRenderer m_Loading;
	public MeshRenderer m_LoadingText;
	public MeshRenderer m_TipSign;
	public MeshRenderer m_TextBox;
	/// <summary>
	/// SetAnimalPrefab indexes this array with values 1 to 6, so index 0 is never chosen.
	/// </summary>
	public LoadingPetMovement[] petPrefab = new LoadingPetMovement[7];
	public BoxCollider m_BGCollider;
	public GameObject enoughCash;
	public GameObject enoughCoin;
	public GameObject enoughEnergy;
	public Transform m_TransfromShotLoading;
	public ErrorNotice m_ErrorNotice;
	private GameObject m_Pet;
	public GameObject[] LoadingObjects;

	/// <summary>
	/// Sixty-second limit used by CheckTimeOut.
	/// </summary>
	private TimeSpan span = new TimeSpan(0, 0, 0, 60, 0);

	private bool isBackKeyNotShowed = false;
	/// <summary>
	/// Set when a back press opens the notice on a gacha result screen. While it is set, later
	/// presses close the topmost popup instead of opening another notice. It clears half a second
	/// after that notice is destroyed.
	/// </summary>
	private bool isBackKeyNoticeWindow = false;

	/// <summary>
	/// This flag is static, so all instances share it. It is set when the exit flow starts and
	/// cleared only when the key is released, which stops a held key from firing again.
	/// </summary>
	static bool m_EscapeKeyDown = false;
	public void Awake() {

		// The object survives scene loads and starts hidden. ScreenOff already clears actived, so
		// the next line repeats that.
		DontDestroyOnLoad (this);
		GameManager.loadingScreen = this;

		ScreenOff ();
		actived = false;
	}
	IEnumerator Co_waitForBackKey(){

		// The flag clears only after this delay, so from then on a back press opens a fresh
		// notice.
		yield return new WaitForSeconds (0.5f);

		isBackKeyNoticeWindow = false;

		yield break;
	}
	void Update(){
		if (Application.platform == RuntimePlatform.Android) {

			// In these scenes this handler ignores the back key entirely.
			if(Application.loadedLevelName == "MultiItemStore" || Application.loadedLevelName == "GameScenePvPTest" || 
			   Application.loadedLevelName == "GameScene" || Application.loadedLevelName == "GameSceneTutorial" || 
			   Application.loadedLevelName == "LastWeekRank" || Application.loadedLevelName == "EmptyLoading"){
				return;
			}

			if(Input.GetKeyDown(KeyCode.Escape) && !m_EscapeKeyDown){
				// While the overlay is showing, a back press does nothing.
				if(m_BG.enabled == true){
					// Do nothing
					return;
				}
				
				PandaUIHelpWindow panda = FindObjectOfType<PandaUIHelpWindow>();
				if(panda != null){
					panda.DeleteModal();
					return;
				}
				
				PandaUnlockModal unlockModal = FindObjectOfType<PandaUnlockModal>();
				if(unlockModal != null){
					unlockModal.DeleteModal();
					return;
				}
				
				// On the pet store, a back press during a gacha result shows a notice instead of
				// leaving, and a back press while a gacha is running is swallowed. The BuffPanda
				// block below follows the same pattern.
				if(Application.loadedLevelName == "PetStore"){
					GotchaDone gotchaDone = FindObjectOfType<GotchaDone>();
					if(gotchaDone != null){
						if(!isBackKeyNoticeWindow){
							isBackKeyNoticeWindow = true;
							ConfirmModal modal = GameManager.loadingScreen.Error(PandaUITextMesh.GetText(10136), PandaUITextMesh.GetText(10137));
							modal.NoCancelButton();
							modal.modalDestroyCallback = () => {
								StartCoroutine(Co_waitForBackKey());
							};
						}
						else{
							if(GameManager.popUpQueue.Count > 0)
								GameManager.popUpQueue[GameManager.popUpQueue.Count - 1].GetComponent<ConfirmModal>().DeleteModal();
						}
						return;
					}
					else{
						PandaUIButtonGotchaStart btnGotcha = FindObjectOfType<PandaUIButtonGotchaStart>();
						if(btnGotcha != null){
							if(PandaUIButtonGotchaStart.gotchaING){
								//Do nothing
								return;
							}
						}
					}
				}
				
				if(Application.loadedLevelName == "BuffPanda") {
					GotchaPandaDone gotchaDone = FindObjectOfType<GotchaPandaDone>();
					if(gotchaDone != null){
						if(!isBackKeyNoticeWindow){
							isBackKeyNoticeWindow = true;
							ConfirmModal modal = GameManager.loadingScreen.Error(PandaUITextMesh.GetText(10136), PandaUITextMesh.GetText(10137));
							modal.NoCancelButton();
							modal.modalDestroyCallback = () => {
								StartCoroutine(Co_waitForBackKey());
							};
						}
						else{
							if(GameManager.popUpQueue.Count > 0)
								GameManager.popUpQueue[GameManager.popUpQueue.Count - 1].GetComponent<ConfirmModal>().DeleteModal();
						}
						return;
					}
					else{
						PandaUIButtonGotchaPandaStart btnGotcha = FindObjectOfType<PandaUIButtonGotchaPandaStart>();
						if(btnGotcha != null){
							if(PandaUIButtonGotchaPandaStart.gotchaING){
								//Do nothing
								return;
							}
						}
					}
				}
				
				// Each press closes only the newest queued popup, and on AssetBundleLoad the scene
				// is then reloaded.
				if(GameManager.popUpQueue.Count > 0){
					GameManager.popUpQueue[GameManager.popUpQueue.Count - 1].GetComponent<ConfirmModal>().DeleteModal();
					
					if(Application.loadedLevelName == "AssetBundleLoad"){
						Application.LoadLevel("AssetBundleLoad");
					}
				}
				else if(FindObjectsOfType<PandaUIButtonDeleteModal>().Length > 0){
					if(Application.loadedLevelName == "GameScene"){
						//Do nothing
						return;
					}
					else{
						PandaUIButtonDeleteModal[] modalButton = FindObjectsOfType<PandaUIButtonDeleteModal>();
						
						foreach(PandaUIButtonDeleteModal modal in modalButton){
							modal.DeleteModal();
						}
					}
				}
				else {
					ConfirmModalChooseAccount chooseAccount = FindObjectOfType<ConfirmModalChooseAccount>();
					// On GameResult with nothing open, the back key goes straight to the exit
					// flow.
					if (Application.loadedLevelName == "GameResult" && 
					    chooseAccount == null  && 
					    GameManager.popUpQueue.Count == 0 && 
					    !GameManager.isAccounChooseWindow){
						Debug.Log(" -=-=-=-=-=-=-=-=--=-=-=-=-=-=-=-=- Escape Button");         
						m_EscapeKeyDown = true;
						Upsight.sendContentRequest("exit", false, true, null);
						CBBinding.showInterstitial("exit");
						LCPlatform.ShowGameExitPopup();              
						return;
					}
					if(Application.loadedLevelName == "CashStore" && GameManager.isPurchasing){
						//Do nothing
						return;
					}
					if(Application.loadedLevelName == "Setting"){
						exit exit_ = FindObjectOfType<exit>();
						if(exit_){
							exit_.DestroyCredit();
							return;
						}
					}
					if(Application.loadedLevelName == "ItemStore") {
						MoreItemChance moreItemChance = FindObjectOfType<MoreItemChance>();
						
						if(moreItemChance != null){
							moreItemChance.button2.GameStart();
							return;
						}
					}

					// While any of these windows is up, the key is swallowed.
					if(GameManager.isAssetBundleDownloadChecking){
						//do nothing
					}
					else if(GameManager.isAccounChooseWindow){
						//do nothing
					}
					else if(GameManager.isSyncedWindow){
						//do nothing
					}
					else if(chooseAccount != null){
						m_EscapeKeyDown = true;
						Upsight.sendContentRequest("exit", false, true, null);
						CBBinding.showInterstitial("exit");
						LCPlatform.ShowGameExitPopup();      
					}
					else if (Application.loadedLevel <= 9 || 
					         Application.loadedLevelName == "LevelUp" || 
					         Application.loadedLevelName == "NewBadge" || 
					         Application.loadedLevelName == "RankUp") {
						if(GameManager.isAssetBundleDownloading){
							LCPlatform.ShowGameExitPopupWhenAssetBundleDownloading();
						}
						else{
							Debug.Log(" -=-=-=-=-=-=-=-=--=-=-=-=-=-=-=-=- Escape Button");         
							m_EscapeKeyDown = true;
							Upsight.sendContentRequest("exit", false, true, null);
							CBBinding.showInterstitial("exit");
							LCPlatform.ShowGameExitPopup();      	
						}
					}
					else {	
						PandaUIButtonPopWindow.PopWindow();
					}
				}
			}
			else if(Input.GetKeyUp(KeyCode.Escape)){
				m_EscapeKeyDown = false;
			}
		}
	}

	/// <summary>
	/// Polls once per frame while actived. If 60 seconds pass before the overlay turns off, it
	/// shows a server error.
	/// </summary>
	IEnumerator CheckTimeOut() {
		DateTime time = DateTime.UtcNow;
		bool timeOver = false;
		while (actived) {
			yield return null;
			if (DateTime.UtcNow - time > span) {
				timeOver = true;
				break;
			}
		}
		
		if (timeOver) {
			Error(STATUS.ObnenixServerError);
		}
	}

	/// <summary>
	/// Chooses a new tip and pet through SetTip, shows every overlay renderer, enables the blocking
	/// collider, then moves the overlay to z = -30.
	/// </summary>
	public void ScreenOn(float posZ = -29, bool useTimeOut = true){
		actived = true;
		
		SetTip ();
		m_BG.enabled = true;
		m_Loading.enabled = true;
		m_LoadingText.enabled = true;
		m_TipSign.enabled = true;
		m_TextTip.renderer.enabled = true;
		m_TextBox.renderer.enabled = true;
		m_BGCollider.enabled = true;
		for(int i=0;i<LoadingObjects.Length;i++){
			LoadingObjects[i].renderer.enabled = true;
		}

		transform.position = new Vector3(transform.position.x, transform.position.y, -30);
	}

	/// <summary>
	/// Besides hiding everything, it destroys the current pet and stops the rotation coroutine by
	/// its name.
	/// </summary>
	public void ScreenOff(){
		actived = false;
		m_BG.enabled = false;
		m_Loading.enabled = false;
		m_LoadingText.enabled = false;
		m_TipSign.enabled = false;
		
		m_TextTip.renderer.enabled = false;
		m_TextBox.renderer.enabled = false;
		m_BGCollider.enabled = false;
		for(int i=0;i<LoadingObjects.Length;i++){
			LoadingObjects[i].renderer.enabled = false;
		}
		if(m_Pet != null)
			Destroy(m_Pet);

		StopCoroutine ("Co_ShotLoadingAnim");
	}

	
	/// <summary>
	/// Same as ScreenOn, but the tip text, its sign and its box stay hidden.
	/// </summary>
	public void ShotScreenOn(float posZ = -29, bool useTimeOut = true){
		ScreenOn (posZ, useTimeOut);
		
		m_TipSign.enabled = false;
		m_TextTip.renderer.enabled = false;
		m_TextBox.renderer.enabled = false;
	}

	/// <summary>
	/// Rotates the shot indicator by 0.1 about local z every frame until it is stopped.
	/// </summary>
	public IEnumerator Co_ShotLoadingAnim(){
		Vector3 axis = new Vector3 (0, 0, 1);
		
		while (true) {
			
			m_TransfromShotLoading.RotateAroundLocal(axis, -0.1f);
			yield return null;
		}
	}

	/// <summary>
	/// Higher levels unlock more tips. The pool is 20 at levels 0 to 2 and grows by two per band up
	/// to 32 at level 20 and above. For example, level 9 gives maxCount 26, so curNum is 0 to 25
	/// and the tip id is 1100 to 1125.
	/// </summary>
	public void SetTip(){
		int level = LCSocialPlatform.myUserInfo.level;
		int maxCount = 20;
		if (level >= 20) {
			maxCount = 32;
		} else if (level >= 15) {
			maxCount = 30;
		} else if (level >= 11) {
			maxCount = 28;
		} else if (level >= 8) {
			maxCount = 26;
		} else if (level >= 5) {
			maxCount = 24;
		} else if (level >= 3) {
			maxCount = 22;
		} else {
			maxCount = 20;
		}

		int curNum = UnityEngine.Random.Range (0, maxCount);
		int tipNum = curNum + 1100;
		
		m_TextTip.text = PandaUITextMesh.GetText (tipNum);
		
		SetAnimalPrefab (curNum);
	}

	/// <summary>
	/// Tips below 20 get a random pet from 1 to 5 unless WeekRank is set. Other tips map to a fixed
	/// pet in pairs: 20 to 21 give pet 1, 22 to 23 give pet 2, and 30 to 31 give pet 6. With
	/// WeekRank set, any tip below 22 gives pet 1.
	/// </summary>
	private void SetAnimalPrefab(int val){
		int petNum=0;
		if (val < 20 && !GameManager.WeekRank) {
			petNum = UnityEngine.Random.Range (1, 6);
		} else {
			if (val < 22) {
				petNum = 1;
			} else if (val < 24) {
				petNum = 2;
			} else if (val < 26) {
				petNum = 3;
			} else if (val < 28) {
				petNum = 4;
			} else if (val < 30) {
				petNum = 5;
			} else {
				petNum = 6;
			}
		}
		
		if(m_Pet != null)
			Destroy(m_Pet);
		
		m_Pet = Instantiate (petPrefab [petNum].gameObject) as GameObject;
		m_Pet.transform.parent = transform;
		// Sets _Bright to 1 on the material referenced by the new pet.
		m_Pet.GetComponent<LoadingPetMovement>().m_PetMaterial.SetFloat ("_Bright", 1.0f);
	}

	/// <summary>
	/// This method and the two below hide the overlay through GameManager before spawning their
	/// prompt.
	/// </summary>
	public void EnoughCash(){
		GameManager.LoadingScreenOff ();
		Instantiate (enoughCash);
	}

	public void EnoughCoin(){
		GameManager.LoadingScreenOff ();
		Instantiate (enoughCoin);
	}

	public void EnoughEnergy(){
		GameManager.LoadingScreenOff ();
		Instantiate (enoughEnergy);
	}

	/// <summary>
	/// Every Error overload hides the overlay before instantiating a new ErrorNotice and returns
	/// it, so callers can reposition it or attach callbacks.
	/// </summary>
	public ErrorNotice Error(STATUS status){
		GameManager.LoadingScreenOff ();

		ErrorNotice err = Instantiate(m_ErrorNotice) as ErrorNotice;
		err.SetErrorMessage (status);

		return err;
	}

	public ErrorNotice Error(STATUS status, float zPos) {
		return Error (status, zPos, null);
	}

	/// <summary>
	/// Builds the notice through the error-code overload, then changes only its z.
	/// </summary>
	public ErrorNotice Error(STATUS status, float zPos, string errorCode){
		ErrorNotice err = Error (status, errorCode);

		Vector3 errorPos = err.transform.position;
		errorPos.z = zPos;
		err.transform.position = errorPos;

		return err;
	}

	public ErrorNotice Error(STATUS status, Vector3 startPos){
		return Error (status, startPos, null);
	}

	public ErrorNotice Error(STATUS status, Vector3 startPos, string errorCode){
		ErrorNotice err = Error (status, errorCode);
		
		err.transform.position = startPos;
		
		return err;
	}

	public ErrorNotice Error(STATUS status, string errorCode){
		GameManager.LoadingScreenOff ();
		
		ErrorNotice err = Instantiate(m_ErrorNotice) as ErrorNotice;
		// A null or empty code falls back to the status-only message.
		if (string.IsNullOrEmpty (errorCode)) {
			err.SetErrorMessage (status);
		} else {
			err.SetErrorMessage (status, errorCode);
		}
		
		return err;
	}

	public ErrorNotice Error(string errorTitle, string errorMeesage) {
		// The cast makes the null argument bind to the callback overload.
		return Error (errorTitle, errorMeesage, (ModalConfirmCallback)null);
	}

	public ErrorNotice Error(string errorTitle, string errorMeesage, ModalConfirmCallback confirmCallback){
		GameManager.LoadingScreenOff ();
		
		ErrorNotice err = Instantiate(m_ErrorNotice) as ErrorNotice;
		err.SetErrorMessage (errorTitle, errorMeesage);
		err.modalConfirmCallback = confirmCallback;
		return err;
	}

	public ErrorNotice Error(STATUS status, ModalConfirmCallback confirmCallback){
		GameManager.LoadingScreenOff ();
		
		ErrorNotice err = Instantiate(m_ErrorNotice) as ErrorNotice;
		err.SetErrorMessage (status);
		err.modalConfirmCallback = confirmCallback;
		return err;
	}

	void OnApplicationPause(bool pause)
	{
		// On resume, the time sync is skipped while disconnected.
		if (pause == false)
		{
			if (WELROFEN.LCRestAPI.connectionType == WELROFEN.LCRestAPIConnectionType.Disconnect)
				return;

			IXNEBEX.Server.Request.Setting.SyncTimeWithoutCheckError(null);
		}
		else
			LCPlatform.CheckEnergyFullNotification();
	}
}
