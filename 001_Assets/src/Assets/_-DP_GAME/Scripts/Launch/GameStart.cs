/*
 * Drives the launch scene. Awake clears static GameManager flags and cash-item counters, and Start
 * restores options from PlayerPrefs, starts social login and loads base data, then checks the
 * client version. Update gates the intro: it does nothing while an update is pending or the movie
 * flag is set, then removes the first logo, counts down companyLogoShowTime and plays the title
 * sound. A player with no user file is sent to the FirstLogin scene by a coroutine. That coroutine
 * shares companyLogoShowTime and loginProcess with Update and waits on both.
 */
using UnityEngine;
using System.Collections;
using WELROFEN;

[RequireComponent(typeof(AudioSource))]
public class GameStart : MonoBehaviour {

    public GameObject obnenixLogo;
    public GameObject companyLogo;
	public LoginObject loginObj;

    private enum LoginProcess { AppStart = 0, FirstLogin };
    /// <summary>
    /// Stays AppStart until DoCheckSocialLogin finds no user file. The FirstLogin value releases
    /// Co_GoToFirstLogin and stops Update from setting companylogoPassed.
    /// </summary>
    private LoginProcess loginProcess;

	public ConfirmModal m_PopupCheckUpdatePrefab;
    /// <summary>
    /// Seconds left before the company logo goes; Update only counts them down after isMoviePlaying
    /// clears.
    /// </summary>
    float companyLogoShowTime = 3.0f;
	/// <summary>
	/// Stays true until 0.2 s after the movie call in Co_PlayMovie; while it is set, Update returns
	/// at once.
	/// </summary>
	bool isMoviePlaying = true;

    /// <summary>
    /// Static GameManager state outlives scene loads, so each run of the launch scene resets flags,
    /// pet selection and cash-item counts here before Start reads PlayerPrefs.
    /// </summary>
    void Awake() {
        Input.multiTouchEnabled = false;
        Application.targetFrameRate = 60;

        loginProcess = LoginProcess.AppStart;
        GameManager.guestLoggedin = false;
        GameManager.homeRefreshNeeded = RefreshStatus.NotNeeded;
        GameManager.reviewRefreshNeeded = RefreshStatus.NotNeeded;
        GameManager.cashStoreRefreshNeeded = false;
        GameManager.multiItemStoreRefreshNeeded = false;
        GameManager.coinStoreRefreshNeeded = false;
        GameManager.energyStoreRefreshNeeded = false;
        GameManager.itemStoreRefreshNeeded = false;
        GameManager.msgBoxRefreshNeeded = false;
        GameManager.freePandaRefreshNeeded = false;
        GameManager.gotchaRefreshNeeded = false;
        GameManager.pandaListRefreshNeeded = false;
        GameManager.homeReturnData = null;
		GameManager.companylogoPassed = false;

		GameManager.isLoginEventWindow = false; 

        GameManager.LoadingScreenOff();

		BuffPanda.usingFreePanda = false;

		GameManager.SelectedPets = new System.Collections.Generic.List<string>();
		GameManager.cashItemSimpleColor = 0;
		GameManager.cashItemSpecialBlock = 0;
		GameManager.cashItemStarX2 = 0;
		GameManager.cashItemEasyPerfect = 0;
		GameManager.cashItemEasyFever = 0;
		GameManager.cashItemLongerFever = 0;
		GameManager.cashItemLongerPlay = 0;
		GameManager.cashItemHiddenPet = 0;

		GameManager.cashItemSimpleColorUsed	= 0;
		GameManager.cashItemSpecialBlockUsed = 0;
		GameManager.cashItemEasyPerfectUsed = 0;
		GameManager.cashItemEasyFeverUsed = 0;
		GameManager.cashItemLongerFeverUsed = 0;
		GameManager.cashItemLongerPlayUsed = 0;
		GameManager.cashItemHiddenPetUsed = 0;
	}

    // Use this for initialization
    void Start () {
		// The isInit check keeps Init to a single call when this scene is loaded again.
		if( !LCGooglePlayGames.isInit ) 
			LCGooglePlayGames.Init();
        StartCoroutine(Co_PlayMovie());

        Resources.UnloadUnusedAssets();

        if(DiscoPandaGamePlatform.developMode) {
            // restore server type
            if(PlayerPrefs.GetInt("serverType", 0) == 1) {
                DiscoPandaGamePlatform.serverType = SERVERTYPE.PRODUCT;
            } else if (PlayerPrefs.GetInt("serverType", 0) == 2) {
                DiscoPandaGamePlatform.serverType = SERVERTYPE.PRODUCT_TEST;
            } else if (PlayerPrefs.GetInt("serverType", 0) == 3) {
                DiscoPandaGamePlatform.serverType = SERVERTYPE.BETA;
            }
        }

        // read option values
        int BGMusic = PlayerPrefs.GetInt("GameOptionBGMPlay", 1);
        if (BGMusic == 1) GameManager.BGMusic = true; else GameManager.BGMusic = false;
        int FXSound = PlayerPrefs.GetInt("GameOptionSFXPlay", 1);
        if (FXSound == 1) GameManager.FXSound = true; else GameManager.FXSound = false;
        GameManager.DataSave = false;
        int pushNotice = PlayerPrefs.GetInt("GameOptionPushNotice", 1);
        if (pushNotice == 1)
        {
            GameManager.pushNotice = true;
            LCNotification.GCMPushSetting(true);
        }
        else {
            GameManager.pushNotice = false;
            LCNotification.GCMPushSetting(false);
        }

        GameManager.myLastRankedScore = PlayerPrefs.GetInt("MyLastRankedScore", 0);

		// Last play time
		GameManager.lastPlayDate = PlayerPrefs.GetInt("lastPlayDate", 0);

		// A ShopOpen value of 0, or no key at all, marks the first shop visit; isShopOpen is
		// always its inverse.
		GameManager.isFirstShopOpen = PlayerPrefs.GetInt("ShopOpen", 0) == 0 ? true : false;
		BuffPanda.usingFreePanda = PlayerPrefs.GetInt("UsingFreePanda", 0) == 1 ? true : false;
		GameManager.isShopOpen = !GameManager.isFirstShopOpen;

        StartLoginProcess();
		IXNEBEX.DataIOManager.LoadBaseAll(
			(_isSuccessBaseLoad)=> {
				LCDebug.Log("isSuccessBaseLoad : " + _isSuccessBaseLoad);

	            // On a failed load an error is shown, but the version check below still runs.
	            if(!_isSuccessBaseLoad) {
	                GameManager.loadingScreen.Error("Critical!!!", "Can't Load Data!!!");
	            }

				// A server version above the client version, such as 10 against 11, cancels
				// notifications and sets LoginObject.IsUpdate, which stops all of Update's logo
				// and sound work. It then shows the forced update popup.
				if(DiscoPandaGamePlatform.CLIENT_VERSION < DiscoPandaGamePlatform.CLIENT_VERSION_FROM_SERVER) {
					Debug.Log("Client Version Checking : Need Update");

					LCPlatform.ClearAllNotification();
					LCNotification.AllLocalNotificationCancel();
					LoginObject.IsUpdate = true;
					CheckUpdatePopup();
				} else {
					GameManager.LoadingScreenOff();
				}
			});
	}

	System.Collections.IEnumerator Co_PlayMovie() {
		// The wait below starts only after this call returns; the flag then clears 0.2 s later.
		Handheld.PlayFullScreenMovie ("RG_PORTRAIT_COMPRESSED.mp4", Color.black, FullScreenMovieControlMode.Hidden);
		yield return new WaitForSeconds (0.2f);
		isMoviePlaying = false;
		yield return null;
	}

	public void CheckUpdatePopup() {
		// A time scale of 0 stops scaled time, including deltaTime and WaitForSeconds, while the
		// update popup is shown.
		Time.timeScale = 0;
		GameManager.LoadingScreenOff();

		ConfirmModal popupPrefab = Instantiate(m_PopupCheckUpdatePrefab) as ConfirmModal;
		popupPrefab.textTitle.text = PandaUITextMesh.GetText(2109);
		popupPrefab.textBody.text = PandaUITextMesh.GetText(2110);
		// With the cancel button removed, confirming is the only choice, and it leads to
		// GoToStore.
		popupPrefab.NoCancelButton();
		popupPrefab.modalConfirmCallback = GoToStore;
	}

	/// <summary>
	/// Opens the app's store page, then quits the application.
	/// </summary>
	public void GoToStore() {
		Application.OpenURL("market://details?id=com.seldetro.discopanda");

		Debug.Log("Application.Quit : " + name + "(" + GetType().ToString() + ")");
		Application.Quit ();
	}

    void Update()
	{
		if(LoginObject.IsUpdate){
			return;
		}
		
		if(isMoviePlaying) {
			return;
		}

        // Runs on the first Update after the movie flag clears; once the logo is destroyed, the
        // null check skips it from then on.
        if (obnenixLogo != null)
		{
			if(!isMoviePlaying) {
	            Destroy(obnenixLogo);
			}
        }
        // At 60 fps each frame subtracts about 0.0167, so the company logo is removed about 3 s
        // after the movie flag clears.
        companyLogoShowTime -= Time.deltaTime;
        if (companyLogo != null && companyLogoShowTime <= 0.0f)
        {
			// The title and subtitle sounds play only if an AudioPlayer instance exists, but the
			// logo is destroyed either way.
			if(AudioPlayer.GetInstance()) {
				int usingPanda = PlayerPrefs.GetInt("UsingPanda", 0);
				int usingPandaLevel = PlayerPrefs.GetInt("UsingPandaLevel", 0);

				AudioPlayer.GetInstance().PlaySoundFile("Start_Title_DiscoPanda");
				GameManager.LoadingScreenOff();

				// A subtitle sound is chosen for the stored UsingPanda value; if that gives no
				// name, a random subtitle is used. Either one plays 1.5 s later.
				string eventName = PandaChecker.GetSoundName( PandaAudioWhen.StartSubtitle, usingPanda );

				if(string.IsNullOrEmpty( eventName ) == false) {
					AudioPlayer.GetInstance().LoadSound( Soundlist.Start_Subtitle_BJ, eventName );
					AudioPlayer.GetInstance().PlaySoundDelayed( 1.5f, Soundlist.Start_Subtitle_BJ ); 

				} else {
					// 판다가 없으면 로딩 완료, 리뉴얼에 따른 로비 BJ 멘트 재생
					eventName = PandaChecker.GetRandomSoundName( PandaAudioWhen.StartSubtitle );	
					AudioPlayer.GetInstance().LoadSound( Soundlist.Start_Subtitle_BJ, eventName );
					AudioPlayer.GetInstance().PlaySoundDelayed( 1.5f, Soundlist.Start_Subtitle_BJ ); 
				}		
			}

			// After Destroy, Unity's overloaded null check treats companyLogo as null, so this
			// block runs only once.
			Destroy(companyLogo);

				// On the FirstLogin path, companylogoPassed stays false.
				if (loginProcess != LoginProcess.FirstLogin)
				{
					// 회사 로고가 삭제되는 시점. 대기시간도 다 지나갔고.
					GameManager.companylogoPassed = true;
				}
        }
    }

    private void StartLoginProcess()
    {
        // Facebook is initialised only when it is neither initialised nor logged in. Both branches
        // then run DoCheckSocialLogin and hide the loading screen.
        if (!LCFacebook.isInit && !LCFacebook.isLogin)
        {
            LCDebug.Log("GameStart.StartLoginProcess : FB Init >> Not now");
            LCFacebook.Init((isSuccess) =>
            {
                LCDebug.Log("GameStart.StartLoginProcess : FB Init >> OK");
                DoCheckSocialLogin();
                GameManager.LoadingScreenOff();
            });
        }
        else
        {
            LCDebug.Log("GameStart.StartLoginProcess : FB Init >> Already OK");
            DoCheckSocialLogin();
            GameManager.LoadingScreenOff();
        }
    }

    private void DoCheckSocialLogin()
    {
        // Whether a saved user file exists decides between a returning player and a new one.
        if (IXNEBEX.DataIOManager.IsExistUserFile())
        {
            LCDebug.Log("GameStart.DoCheckSocialLogin : Let's Play Again");
            Instantiate(loginObj);
            GameManager.LoadingScreenOff();
        }
        else
        {
            LCDebug.Log("GameStart.DoCheckSocialLogin : Go to FirstLogin");

            try
			{
                LCPlatform.ClearAllNotification();
				LCNotification.AllLocalNotificationCancel();
                // The state must be set before the coroutine starts, because the coroutine's wait
                // loop ends only once loginProcess is FirstLogin.
                loginProcess = LoginProcess.FirstLogin;
				// The coroutine is started through GameManager, not through this component's own
				// StartCoroutine.
				GameManager.StartCoroutine(Co_GoToFirstLogin());
            }
            catch (UnityException e)
            {
                Debug.Log(e);
            }
            LCDebug.Log("GameStart.DoCheckSocialLogin : Go to FirstLogin - Before Coroutine");
            LCDebug.Log("GameStart.DoCheckSocialLogin : Go to FirstLogin Finished");
        }
    }

    private IEnumerator Co_GoToFirstLogin()
    {
        LCDebug.Log("GameStart.Co_GoToFirstLogin");
        // The loop polls every frame until the company logo time has run out and the state is
        // FirstLogin.
        while (companyLogoShowTime > 0.0f || loginProcess != LoginProcess.FirstLogin)
        {
            yield return null;
        }
        // If Facebook is already initialised and logged in, a loading screen is shown and the
        // coroutine ends without loading FirstLogin.
        if (LCFacebook.isInit && LCFacebook.isLogin)
        {
            GameManager.LoadingScreenOn(-20.0f);
            yield break;
        }

        // Every LoadingScreen found is switched off before the scene change.
        LoadingScreen[] loadingScreen = UnityEngine.Object.FindObjectsOfType<LoadingScreen>();
        if (loadingScreen != null)
        {
            int i = 0;
            while (i < loadingScreen.Length)
            {
                loadingScreen[i].ScreenOff();
                i++;
            }
        }

        LCDebug.Log("GameStart.Co_GoToFirstLogin : Go to FirstLogin");
        Application.LoadLevel("FirstLogin");
    }

	private void OnDestroy()
	{
		Debug.Log("GameStart Object Destroyed");
	}
}
