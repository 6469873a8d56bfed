/*
 * Start button that loads game data and then signs into Google Play Games before opening
 * GameStartSceneSelector. Start writes false to the IsGoogleSignedIn preference, which the
 * RankingList login button checks before signing in on its own; it also initializes the service
 * and hides the button, and Update keeps it hidden. A click runs nested callbacks in order: base
 * data, user data, panda arrangement, then sign-in. Only a successful sign-in leaves the scene.
 */
using UnityEngine;
using IXNEBEX;
using WELROFEN;

public class PandaUIButtonGooglePlusStart : PandaUIButton
{

    // Use this for initialization
    protected override void Start()
    {
        base.Start();

        //ログイン済み判定用のキー
        PlayerPrefs.SetString("IsGoogleSignedIn", "false");
        
        PlayerPrefs.Save();

        if (!LCGooglePlayGames.isInit)
        {
            LCGooglePlayGames.Init();
        }

        this.gameObject.SetActive(false);
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
        if (LCGooglePlayGames.isLoggedIn())
        {
            if (this.gameObject.activeInHierarchy)
            {
                this.gameObject.SetActive(false);
            }
        }
        else if (!LCGooglePlayGames.isLoggedIn())
        {
            if (!this.gameObject.activeInHierarchy)
            {
                this.gameObject.SetActive(false);
            }
        }
    }

    protected override void ButtonClicked()
    {
        if (LCRestAPI.connectionType == LCRestAPIConnectionType.Disconnect)
        {
            GameManager.loadingScreen.Error(STATUS.NetworkConnentError);
            return;
        }
        PlayerPrefs.SetString("IsGoogleSignedInUserCanceled", "false");
        PlayerPrefs.Save();

        // データチェック
        DataIOManager.LoadBaseAll(delegate(bool isSuccessBaseLoad)
        {
            LCDebug.Log("isSuccessBaseLoad : " + isSuccessBaseLoad);
            // If base data fails to load, an error is logged and the click ends there.
            if (isSuccessBaseLoad)
            {
                DataIOManager.LoadUserAll(delegate(bool isSuccessApplyUser)
                {
                    LCDebug.Log("isSuccessApplyUser : " + isSuccessApplyUser);
                    // A failed user-data load creates a device account, and a successful one
                    // rechecks mission unlocks; pandas are arranged from the level either way.
                    if (!isSuccessApplyUser)
                    {
                        UserManager.CreateDeviceAccount();
                    }
                    else
                    {
                        DiscoPandaGamePlatform.CheckPandaMissionUnlockedPreviously();
                    }

                    PandaManager.ArrangeAllPandaFromLevel(LCSocialPlatform.myUserInfo.level);

                    // google plus 連携部
                    if (!LCGooglePlayGames.isLoggedIn())
                    {
                        // An existing session is signed out and reinitialized first, so both
                        // branches end in a fresh SignIn whose success loads
                        // GameStartSceneSelector; a failed sign-in leaves the player on this
                        // scene.
                        LCGooglePlayGames.SignIn(delegate(bool isSuccessGoogleSignIn)
                        {
                            if (isSuccessGoogleSignIn)
                            {
                                Application.LoadLevel("GameStartSceneSelector");
                            }
                        });
                    }                    
                    else
                    {
                        LCGooglePlayGames.SignOut();

                        if (!LCGooglePlayGames.isInit)
                        {
                            LCGooglePlayGames.Init();
                        }

                        LCGooglePlayGames.SignIn(delegate(bool isSuccessGoogleSignIn)
                        {
                            if (isSuccessGoogleSignIn)
                            {
                                Application.LoadLevel("GameStartSceneSelector");
                            }
                        });
                    }
                });
            }
            else
            {
                Debug.LogError("LoginObject.Start : Init Error");

                return;
            }
        });
    }
}
