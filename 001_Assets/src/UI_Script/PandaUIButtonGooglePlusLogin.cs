/*
 * Google sign-in and sign-out toggle whose visibility depends on the loaded scene. At Start it
 * shows only in Setting, and there Update swaps its material each frame to match the login state.
 * In RankingList it stays hidden on the total ranking tab and whenever a Facebook or Google login
 * exists; on other tabs Update calls SignIn every frame while the IsGoogleSignedIn preference
 * reads true. A click clears the user-canceled preference and then signs in or out.
 */
using UnityEngine;
using WELROFEN;

public class PandaUIButtonGooglePlusLogin : PandaUIButton
{
    public Material[] mats;
    public GameObject GPLoginReward;
    public RankingScroll rankingScroll;

    // Use this for initialization
    protected override void Start()
    {
        base.Start();

        if (Application.loadedLevelName == "Setting")
        {
            this.gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(false);
        }

        if (!LCGooglePlayGames.isInit)
        {
            LCGooglePlayGames.Init();
        }
        if (Application.loadedLevelName == "RankingList")
        {
            if (LCFacebook.isLogin || LCGooglePlayGames.isLoggedIn())
            {
                this.gameObject.SetActive(false);
            }
        }
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();

        if (Application.loadedLevelName == "Setting")
        {
            this.SetButtonFromLoginStatus();
        }
        else if (Application.loadedLevelName == "RankingList")
        {
            if (RankingScroll.m_IsClanRankTab == ERANK_TYPE.RankInTotal)
            {
                if (this.gameObject.activeInHierarchy)
                {
                    this.gameObject.SetActive(false);
                }
			}
			else
			{
				if (PlayerPrefs.GetString("IsGoogleSignedIn") == "true")
				{
					LCGooglePlayGames.SignIn();
				}
				if (LCFacebook.isLogin || LCGooglePlayGames.isLoggedIn())
				{
					if (this.gameObject.activeInHierarchy)
					{
						this.gameObject.SetActive(false);
					}
				}
				else
				{
					if (!this.gameObject.activeInHierarchy)
					{
						this.gameObject.SetActive(false);
					}
				}
			}
        }
    }

    protected override void ButtonClicked()
    {

        // With no connection only an error is shown, and no preference is written.
        if (LCRestAPI.connectionType == LCRestAPIConnectionType.Disconnect)
        {
            GameManager.loadingScreen.Error(STATUS.NetworkConnentError);
            return;
        }

        PlayerPrefs.SetString("IsGoogleSignedInUserCanceled", "false");
        PlayerPrefs.Save();

        if (!LCGooglePlayGames.isInit)
        {
            LCGooglePlayGames.Init();
        }

        // ログインしていなければログインを開始
        if (!LCGooglePlayGames.isLoggedIn())
        {
            LCGooglePlayGames.SignIn(true);
        }
        else
        {
            LCGooglePlayGames.SignOut();
        }
    }

    /// <summary>
    /// mats[0] marks signed out and mats[1] signed in; the renderer and collider are enabled in
    /// both cases.
    /// </summary>
    void SetButtonFromLoginStatus()
    {
        if (this != null && this.gameObject != null)
        {
            if (!LCGooglePlayGames.isLoggedIn())
            {
                this.gameObject.renderer.enabled = true;
                this.gameObject.collider.enabled = true;
                this.gameObject.renderer.material = mats[0];
            }
            else
            {
                this.gameObject.renderer.enabled = true;
                this.gameObject.collider.enabled = true;
                this.gameObject.renderer.material = mats[1];
            }
        }
    }
}
