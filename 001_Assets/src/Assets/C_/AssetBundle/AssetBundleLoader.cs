/*
 * Drives the startup asset-bundle pipeline: it registers notification and ad services, waits for
 * Unity's cache, and then picks an online or offline route by connection type. Online, it syncs
 * time and base data, then compares the current version with the one saved in a local log file. It
 * then either downloads a fresh core bundle and any missing bundles, or falls back to cached ones.
 * Offline, it reuses the saved version to load the cached core. Both routes end by registering
 * every listed bundle with AssetBundleManager and loading the AppStart scene, while failures show
 * an error dialog whose confirm action reloads the current scene.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WELROFEN;
using IXNEBEX;
using ZalreLia.PushNotification;

public class AssetBundleLoader : MonoBehaviour {
	/// <summary>
	/// Local file holding the last fully downloaded bundle version; LoadAssetBundleLog reads it and
	/// SaveAssetBundleLog writes it once every bundle is on disk.
	/// </summary>
	private const string ASSETBUNDLE_LOG_FILENAME = "DPGAssetBundleLog.dpgd";

	public const string assetBundleCoreSuffix = "bundlecore"; // All AssetBundle suffix
	public const string assetBundleExtensionForEditor = ".asset";

	[SerializeField] AssetBundleLoadProgress progress;
	[SerializeField] TextMesh devLogText;
	
	/// <summary>
	/// Static and cleared in Awake; DoOnlineAssetBundleVersionCheck treats it still being empty
	/// after the base data sync as a failed version read, and the offline route copies the saved
	/// version into it.
	/// </summary>
	static public string assetBundleVersion = string.Empty; // Now AssetBundle Version

	// Check for AssetBundleLog
	string assetBundleVersionSaved = string.Empty;

	// AssetBundle Core Path & Files
	private AssetBundleCore assetBundleCore;
	/// <summary>
	/// Result slot for Co_LoadAssetBundle: reset to null when it starts and set on success, so
	/// callers read it right after yielding on that coroutine.
	/// </summary>
	AssetBundle lastLoadedAssetBundle;
	[SerializeField] ErrorNotice errorWindow;

	private string assetBundlePlatformPrefix {
		get { return "android_"; }
	}

	private string assetBundleExtension {
		get { return "." + assetBundleVersion; }
	}

	/// <summary>
	/// Base address for the core and every bundle: test mode wins over the server type, and the
	/// development address applies only outside test mode.
	/// </summary>
	string assetBundleDataURLPath {
		get {
			if (DiscoPandaGamePlatform.RGTestMode) {
				return "http://cdn.publisher.example/games/discopanda_test/";
			}
			else {
				if (IXNEBEX.Server.type == ServerType.Development) {
					return "http://disk.devserver.example/DiscoPanda/GlobalAssetBundle/";
				}
				else {
					return "http://cdn.publisher.example/games/discopanda/";
				}
			}
		}
	}

	/// <summary>
	/// Example: with assetBundleVersion "12" this gives "android_bundlecore.12", so each version
	/// has its own core file name.
	/// </summary>
	public string assetBundleCoreFilename {
		get { return assetBundlePlatformPrefix + assetBundleCoreSuffix + assetBundleExtension; }
	}

	public string assetBundleCoreURL {
		get { return assetBundleDataURLPath + assetBundleCoreFilename; }
	}
	
	/// <summary>
	/// Clears the static version so a scene reload starts the check from scratch, and counts
	/// launches; Co_DoLoadAssetBundles skips loading bundles when the count is above 1.
	/// </summary>
	private void Awake () {
		assetBundleVersion = string.Empty;

		GameManager.isAccounChooseWindow = false;
		GameManager.isSyncedWindow = false;
		GameManager.isAssetBundleDownloadChecking = true;
		GameManager.gameLaunchCount++;

		if(DiscoPandaGamePlatform.developMode == false) {
			devLogText.renderer.enabled = false;
		}
	}
	
	private IEnumerator Start() {
	    GameManager.isAssetBundleDownloading = false;
		GameManager.LoadingScreenOff();
		progress.loadingText.renderer.enabled = true;
		progress.tipText.renderer.enabled = false;
		RGPushNotification.RegisterForPushNotification();

		AppLovin.InitializeSdk();
		AppLovin.LoadRewardedInterstitial ();
		AppLovin.PreloadInterstitial();

        // Holds the whole check until Unity's Caching reports ready, polling once per frame.
        while (!Caching.ready) {
            yield return null;
        }

        switch (LCRestAPI.connectionType) {
            case LCRestAPIConnectionType.Carrier:
                DevLog("[개발]3G/LTE 환경입니다.");
                break;

            case LCRestAPIConnectionType.Wifi:
                DevLog("[개발]WIFI 환경입니다.\n");
                break;

            default:
                DevLog("[개발]오프라인 환경입니다.\n");
                break;
        }
	
		// Locale text is loaded before any network step; the online route loads it again after a
		// successful base data sync.
		IXNEBEX.DataIOManager.LoadBaseLocaleText(null);
	 
        // Carrier and Wi-Fi go online and Disconnect goes to the offline route; any other
        // connection type starts neither route.
        switch (LCRestAPI.connectionType) {
            case LCRestAPIConnectionType.Carrier:
            case LCRestAPIConnectionType.Wifi:
                DoOnlineSyncTime();
                break;

            case LCRestAPIConnectionType.Disconnect:
                DoOfflineAssetBundleVersionCheck();
                break;
        }
    }

    /// <summary>
    /// First online step; its callback chooses between DoOnlineVersionCheck and the offline route.
    /// </summary>
    void DoOnlineSyncTime() {
        DevLog("시간동기화 시도중...");

		IXNEBEX.Server.Request.Setting.SyncTimeWithoutCheckError((returnType, www, returnString, returnTable) => {
	        switch (returnType) {
                case LCRestAPIResultType.Success:
                    // Success also needs the response table's status to equal the server-time
                    // marker; a success with any other status still falls back offline.
                    if (returnTable != null && returnTable["status"].ToString() == "success_server_unixtime") {
                        DevLog("시간동기화 성공!!! 버전체크로 진입합니다.");
                        DoOnlineVersionCheck();
                    }
                    else {
                        DevLog("시간동기화 실패 orz::: 오프라인 모드로 돌입합니다.");
                        DoOfflineAssetBundleVersionCheck();
                    }
                    break;

                // TryAgain starts neither route in this callback.
                case LCRestAPIResultType.TryAgain:
                    break;

                default:
                    DevLog("통신 실패 orz::: 오프라인 모드로 올입합니다..");
                    DoOfflineAssetBundleVersionCheck();
                    break;
	        }
	    });
    }

    /// <summary>
    /// Loads the saved version first so DoOnlineAssetBundleVersionCheck can compare against it; a
    /// failed base data sync still moves on to that check.
    /// </summary>
    void DoOnlineVersionCheck() {
        progress.SetState(AssetBundleLoadProgress.ProgressStateType.CheckUpdate);
        LoadAssetBundleLog();

	    IXNEBEX.DataIOManager.SyncBaseAll(isSuccess => {
            if (isSuccess) {
                DevLog("데이터 최신화 확인 & 성공!!!");
                IXNEBEX.DataIOManager.LoadBaseLocaleText(null);
            }
            else {
                DevLog("데이터 최신화 실패... 그래도 넘어갈께 :D");
            }

            DoOnlineAssetBundleVersionCheck();
        }, () => {
        });
    }

    /// <summary>
    /// Three outcomes: no version read means the offline route, a version equal to the saved one
    /// loads the cached core, and a different or missing saved version downloads the core. Example:
    /// current "12" with saved "11" goes to DoOnlineLoadAssetBundleCore, and saved "12" goes to
    /// DoOfflineLoadAssetBundleCore.
    /// </summary>
    void DoOnlineAssetBundleVersionCheck() {
        DevLog("에셋번들 버전을 정상적으로 읽어왔는지 체크합니다.");

        if (!string.IsNullOrEmpty(assetBundleVersion)) {
            DevLog("최신버전 : " + assetBundleVersion + " / 저장버전 : " + (string.IsNullOrEmpty(assetBundleVersionSaved) ? "없음" : assetBundleVersionSaved));

            if (assetBundleVersionSaved == assetBundleVersion) {
                DevLog("이미 최신버전입니다. 오프라인으로 진행합니다.");
                DoOfflineLoadAssetBundleCore();
            }
            else {
                DevLog("최신버전 받기위해 온라인으로 진행합니다.");
                DoOnlineLoadAssetBundleCore();
            }
        }
        else {
            DevLog("온라인 버전확인에 실패, 오프라인으로 진행합니다.");
            DoOfflineAssetBundleVersionCheck();
        }
        // Cleared right after a route is started, not when it ends, because the routes run through
        // callbacks or coroutines.
        GameManager.isAssetBundleDownloadChecking = false;
    }

    /// <summary>
    /// Downloads the core bundle for the current version and saves its bytes under the versioned
    /// core file name before reading the core object.
    /// </summary>
    void DoOnlineLoadAssetBundleCore() {
        progress.SetState(AssetBundleLoadProgress.ProgressStateType.CheckUpdate);
        LCRestAPI.SendByHTTPGet(assetBundleCoreURL,
        (returnType, www, returnString, returnTable) => {
	        switch (returnType) {
	            case LCRestAPIResultType.Success:
	                bool isSuccessWriteBundleCore = LCStorage.SaveFromBytes(www.bytes, assetBundleCoreFilename);
	                // A failed write with no saved version leaves nothing usable cached, so it
	                // only shows the storage-limit dialog and attempts no fallback.
	                if (!isSuccessWriteBundleCore && string.IsNullOrEmpty(assetBundleVersionSaved)) {
						Debug.Log("AssetbundleLoader : NO ASSETBUNDLE VER.");
                        GameManager.loadingScreen.Error(STATUS.StorageLimitAtFirstLaunch)
							.modalConfirmCallback = () => {
							Application.LoadLevel(Application.loadedLevelName);
						};
	                    break;
	                }

	                // With a saved version, a failed write shows the update-failed dialog and also
	                // falls back to the previously cached bundles.
	                if (!isSuccessWriteBundleCore) {
	                    DevLog("최신 번들코어 쓰기에 실패했습니다. 오프라인으로 진행합니다.");
                        GameManager.loadingScreen.Error(STATUS.AssetBundleUpdateFailed)
							.modalConfirmCallback = () => {
							Application.LoadLevel(Application.loadedLevelName);
						};
	                    DoOfflineAssetBundleVersionCheck();
	                }
	                else {
	                    // Unload(false) frees the bundle data but keeps the loaded core object
	                    // alive for the download loop.
	                    assetBundleCore = www.assetBundle.mainAsset as AssetBundleCore;
	                    www.assetBundle.Unload(false);
	                    DevLog("온라인 번들코어다운로드 성공, 에셋번들을 다운로드합니다.");
			            GameManager.isAssetBundleDownloadChecking = false;
	                    DoOnlineDownloadAssetBundls();
	                    www.Dispose();
	                }
	                break;

	            case LCRestAPIResultType.TryAgain:
	                break;

	            default:
	                Debug.Log("AssetBundleLoader.Co_OnlineChecker : " + assetBundleCoreURL + " >> " + returnType);
	                DevLog("온라인 번들코어다운로드 실패, 오프라인으로 진행합니다.");
	                DoOfflineAssetBundleVersionCheck();
	                break;
	        }
	    }, null, true, null);
    }

    /// <summary>
    /// Swaps the loading text for tips while bundles download; Co_DoOnlineDownloadAssetBundls swaps
    /// them back at the end.
    /// </summary>
    void DoOnlineDownloadAssetBundls() {
        GameManager.isAssetBundleDownloading = true;
        DevLog("다운로드를 실행합니다.");
        progress.loadingText.renderer.enabled = false;
        progress.tipText.renderer.enabled = true;
        StartCoroutine(Co_DoOnlineDownloadAssetBundls());
    }

	/// <summary>
	/// Walks the core's parallel BundleNames and BundleVersions lists in order. Files already
	/// present under their versioned name are skipped, so only new or changed versions are fetched.
	/// Example: name "stage" with version "3" becomes android_stage.3.
	/// </summary>
	private IEnumerator Co_DoOnlineDownloadAssetBundls() {
		progress.SetState(AssetBundleLoadProgress.ProgressStateType.Downloading);

		int iCount = 0;
		while (iCount < assetBundleCore.BundleNames.Count) {
			// Reset for each bundle; only a successful write sets it, which releases the wait
			// below.
			bool isSuccessDownload = false;
            progress.SetCountString(iCount + 1, assetBundleCore.BundleNames.Count);
		    // Zero-padded log label, e.g. bundle 4 of 12 gives 004/012.
		    string bundleCount = string.Format("{0:000}/{1:000}", iCount + 1, assetBundleCore.BundleNames.Count);

            string bundleFilename = assetBundlePlatformPrefix + assetBundleCore.BundleNames[iCount] + "." + assetBundleCore.BundleVersions[iCount];
            if (LCStorage.IsExist(bundleFilename)) {
                LCDebug.Log(bundleCount + " : " + bundleFilename + " Exist.");
            }
            else {
                string bundleURL = assetBundleDataURLPath + bundleFilename;
	            LCDebug.Log(bundleCount + " : " + bundleFilename + " Downloading.");
	            LCRestAPI.SendByHTTPGet(bundleURL, (returnType, www, returnString, returnTable) => {
	                switch (returnType) {
	                    case LCRestAPIResultType.Success:
	                        bool isSuccessWriteBundle = LCStorage.SaveFromBytes(www.bytes, bundleFilename);
	                        if (!isSuccessWriteBundle) {
	                            Debug.Log("AssetBundleLoader.Co_DoOnlineDownloadAssetBundls : " + bundleFilename + " > File Write Failed");
								// A failed write falls back to the cached version when one exists;
								// on first launch it shows the storage-limit dialog instead.
								if (!string.IsNullOrEmpty(assetBundleVersionSaved)) {
									DevLog("다운로드 실패!!. 기존 에셋번들로 진행합니다. >> ");
									DoOfflineAssetBundleVersionCheck();
								}
								else {
									Debug.Log("AssetbundleLoader : NO ASSET DOWNLOADED PREVIOUSLY");
									GameManager.loadingScreen.Error(STATUS.StorageLimitAtFirstLaunch)
										.modalConfirmCallback = () => {
										Application.LoadLevel(Application.loadedLevelName);
									};
								}
	                        }
	                        else {
	                            isSuccessDownload = true;
	                        }
	                        break;

	                    case LCRestAPIResultType.TryAgain:
	                        break;

	                    default:
	                        Debug.Log("AssetBundleLoader.Co_DoOnlineDownloadAssetBundls : " + bundleFilename + " >> " + returnType);
	                        // Network failure: fall back if a version was saved before, otherwise
	                        // show the connection error dialog.
	                        if (!string.IsNullOrEmpty(assetBundleVersionSaved)) {
	                            DevLog("다운로드 실패!!. 기존 에셋번들로 진행합니다. >> ");
	                            DoOfflineAssetBundleVersionCheck();
	                        }
	                        else {
								Debug.Log("AssetbundleLoader.bundleURL = " + bundleURL);
                                GameManager.loadingScreen.Error(STATUS.NetworkConnentError)
								.modalConfirmCallback = () => {
									Application.LoadLevel(Application.loadedLevelName);
								};
	                        }
	                        break;
	                }
	            }, null, true, null);

	            // Keeps this coroutine on the current bundle until its file is written, so bundles
	            // download one at a time and the loop advances only after a successful save.
	            while (isSuccessDownload == false) {
	                yield return null;
	            }
            }

			iCount++;
		}

	    GameManager.isAssetBundleDownloading = false;
        progress.loadingText.renderer.enabled = true;
        progress.tipText.renderer.enabled = false;

        // The version log is written only after every bundle is on disk, so an interrupted
        // download leaves the old saved version in place and the next run compares against it
        // again, skipping files already saved.
        SaveAssetBundleLog();
		DoLoadAssetBundles();
	}

    /// <summary>
    /// Offline route: reuses the logged version as the current one so the core file name matches
    /// the last completed download. With no saved version there is nothing to load, and it shows
    /// the connection error dialog.
    /// </summary>
    void DoOfflineAssetBundleVersionCheck() {
        progress.SetState(AssetBundleLoadProgress.ProgressStateType.CheckUpdate);
        LoadAssetBundleLog();

        if (!string.IsNullOrEmpty(assetBundleVersionSaved)) {
            assetBundleVersion = assetBundleVersionSaved;
            DevLog("오프라인 진행 : " + assetBundleVersionSaved);
            DoOfflineLoadAssetBundleCore();
        }
        else {
            Debug.LogError("AssetBundleLoader.DoOfflineVersionCheck : Need Network For First Download!!!");
            DevLog("총체적 난국 : 오프라인 & 저장된 에셋없음!!!");
            GameManager.loadingScreen.Error(STATUS.NetworkConnentError).modalConfirmCallback = () => {
                Application.LoadLevel(Application.loadedLevelName);
            };
        }
    }

    void DoOfflineLoadAssetBundleCore() {
        StartCoroutine(Co_DoOfflineCheckAssetBundleCore());
    }

    private IEnumerator Co_DoOfflineCheckAssetBundleCore() {
        progress.SetState(AssetBundleLoadProgress.ProgressStateType.CheckUpdate);

        // Reads the core from local storage; a null result afterwards means every read attempt
        // failed.
        yield return StartCoroutine(Co_LoadAssetBundle(assetBundleCoreFilename));
        if (lastLoadedAssetBundle != null) {
            assetBundleCore = lastLoadedAssetBundle.mainAsset as AssetBundleCore;
            lastLoadedAssetBundle.Unload(false);
            DevLog("오프라인 번들코어로드 성공!");
        }
        else {
            GameManager.loadingScreen.Error(STATUS.AssetBundleLoadFailed).modalConfirmCallback = () => {
                Application.LoadLevel(Application.loadedLevelName);
            };
            yield break;
        }
        GameManager.isAssetBundleDownloadChecking = false;
        DoLoadAssetBundles();
    }

    void DoLoadAssetBundles() {
        DevLog("에셋번들을 로드합니다.");
        StartCoroutine(Co_DoLoadAssetBundles());
    }

	/// <summary>
	/// A launch count above 1 starts the game at once without loading bundles again.
	/// </summary>
	private IEnumerator Co_DoLoadAssetBundles() {
        if (GameManager.gameLaunchCount > 1) {
            StartGame();
            yield break;
        }

        progress.SetState(AssetBundleLoadProgress.ProgressStateType.LoadMemory);

		int iCount = 0;
        for (; iCount < assetBundleCore.BundleNames.Count; iCount++) {
            // A 0.1-second pause before each bundle paces the progress animation, so this loop
            // takes at least 0.1 s per bundle.
            yield return new WaitForSeconds(0.1f);
            // Fraction from the 1-based position: bundle 3 of 12 gives 0.25.
            progress.SetAnimateString((iCount + 1) / (float)assetBundleCore.BundleNames.Count);

		    // Uses the 0-based index, so the first bundle logs as 000/012.
		    string bundleCount = string.Format("{0:000}/{1:000}", iCount, assetBundleCore.BundleNames.Count);
		    string bundleFilename = assetBundlePlatformPrefix + assetBundleCore.BundleNames[iCount] + "." + assetBundleCore.BundleVersions[iCount];
            // A missing file or a failed load stops the run with an error dialog, and the game
            // does not start with some bundles missing.
            if (LCStorage.IsExist(bundleFilename)) {
                yield return StartCoroutine(Co_LoadAssetBundle(bundleFilename));

                if (lastLoadedAssetBundle != null) {
	                LCDebug.Log(bundleCount + " : " + bundleFilename + " >> Loaded.");
	                AssetBundleManager.SetAssetBundle(lastLoadedAssetBundle);
                }
                else {
                    LCDebug.LogError(bundleCount + " : " + bundleFilename + " >> Exist but Load failed.");
	                DevLog("에셋번들 로드에 실패했습니다!!!.");
	                GameManager.loadingScreen.Error(STATUS.AssetBundleLoadFailed).modalConfirmCallback = () => {
						Application.LoadLevel(Application.loadedLevelName);
	                };
	                yield break;
                }
            }
            else {
	            LCDebug.LogError(bundleCount + " : " + bundleFilename + " >> Not Exist.");
	            DevLog("에셋번들 로드에 실패했습니다!!!.");
	            GameManager.loadingScreen.Error(STATUS.AssetBundleLoadFailed).modalConfirmCallback = () => {
					Application.LoadLevel(Application.loadedLevelName);
	            };
	            yield break;
            }
        }

		// Assets are pulled out only after every bundle is registered, so lookups through
		// AssetBundleManager see all bundles' contents.
		AssetBundleManager.LoadAllAssetFromAssetBundle();
        DevLog("에셋번들 로드에 성공했습니다!!!.");
		StartGame();
	}

	private void StartGame() {
        progress.SetState(AssetBundleLoadProgress.ProgressStateType.StartGame);
        progress.SetAnimateString(1f);
	    DevLog("게임을 시작합니다.");
        StopCoroutine("CheckProgress");
        Application.LoadLevel("AppStart");
	}

	private IEnumerator Co_LoadAssetBundle (string filename) {
		lastLoadedAssetBundle = null;

		int retryCount = 2;
		for (int iRetry = 0; iRetry <= retryCount; iRetry++) {
			string url = "file://" + WELROFEN.LCStorage.GetPath(filename);
			using (WWW www = new WWW(url)) {
				// Wait for download to complete
				yield return www;
				if (!string.IsNullOrEmpty(www.error)) {
					LCDebug.LogWarning("AssetBundleLoader.Co_LoadAssetBundle : Load Error >> " + url + " >> " + www.error);
					continue;
				}
				else {
					LCDebug.Log("AssetBundleLoader.Co_LoadAssetBundle : Load Success >> " + filename);
					lastLoadedAssetBundle = www.assetBundle;
					yield break;
				}
			}
		}
	}

    void LoadAssetBundleLog() {
        assetBundleVersionSaved = LCStorage.LoadToString(ASSETBUNDLE_LOG_FILENAME);
    }

    void SaveAssetBundleLog() {
        LCStorage.SaveFromString(assetBundleVersion, ASSETBUNDLE_LOG_FILENAME);
    }

    /// <summary>
    /// Only writes in develop mode; it appends to the on-screen text with a newline between entries
    /// and still logs when no text object is set.
    /// </summary>
    public void DevLog(string log) {
        if (DiscoPandaGamePlatform.developMode == false) {
            return;
        }

        LCDebug.Log(log);
        if(devLogText == null) {
            return;
        }
        devLogText.text += (string.IsNullOrEmpty(devLogText.text) ? string.Empty : "\n") + log;
    }

    public void Error(STATUS errorStatus, string errorMessage) {
        Error(errorStatus, errorMessage, false);
    }

    public void Error(STATUS errorStatus, string errorMessage, ModalConfirmCallback callback) {
        Error(errorStatus, errorMessage, false, callback);
    }

    public void Error(STATUS errorStatus, string errorMessage, bool isNoneStop) {
        Error(errorStatus, errorMessage, isNoneStop, null);
    }

    /// <summary>
    /// Shows a new error window. Unless isNoneStop is true it then throws with errorMessage; with
    /// isNoneStop the confirm action becomes a scene reload, replacing any callback that was passed
    /// in.
    /// </summary>
    public void Error(STATUS errorStatus, string errorMessage, bool isNoneStop, ModalConfirmCallback callback) {
        ErrorNotice errorNotice = Instantiate(errorWindow) as ErrorNotice;
        errorNotice.SetErrorMessage(errorStatus);
        if (callback != null) errorNotice.modalConfirmCallback = callback;

        if (!isNoneStop) {
            throw new Exception(errorMessage);
        }
        else {
            errorNotice.modalConfirmCallback = () => {
                Application.LoadLevel(Application.loadedLevelName);
            };
        }
    }
}
