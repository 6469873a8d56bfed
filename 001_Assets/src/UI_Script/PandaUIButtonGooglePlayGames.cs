/*
 * Google Play Games menu button. Start makes sure the service is initialized and shows the button,
 * and Update hides the menu popup whenever the user is signed out.
 */
using UnityEngine;
using WELROFEN;


public class PandaUIButtonGooglePlayGames : PandaUIButton
{

    public GameObject googleMenuPopup = null;
	
    protected override void Start()
    {
        base.Start();

        if (!LCGooglePlayGames.isInit)
        {
            LCGooglePlayGames.Init();
        }

        this.gameObject.SetActive(true);
    }

    protected override void Update()
    {
        base.Update();
        if(!LCGooglePlayGames.isLoggedIn() && googleMenuPopup.activeInHierarchy) 
		{
			googleMenuPopup.SetActive(false);
		}
	}

    public ErrorNotice signInErrorPopup;

    /// <summary>
    /// With no connection only an error is shown. When signed out, a click starts sign-in; when
    /// signed in, it toggles the menu popup.
    /// </summary>
    protected override void ButtonClicked()
    {
        if (LCRestAPI.connectionType == LCRestAPIConnectionType.Disconnect)
        {
            GameManager.loadingScreen.Error(STATUS.NetworkConnentError);
            return;
        }

        // ログインしていなければログインを開始
        if (!LCGooglePlayGames.isLoggedIn())
        {
            LCGooglePlayGames.SignIn(true);
        }
        else
        {
			if (googleMenuPopup.activeInHierarchy) 
			{
				googleMenuPopup.SetActive(false);
			}
			else
			{
				googleMenuPopup.SetActive(true);
			}
        }
    }

    /// <summary>
    /// On a failed sign-in, spawns the error popup without a cancel button and fills in a fixed
    /// title and body.
    /// </summary>
    private void GooglePlaySignInCallBack(bool success)
	{
		if (!success)
		{
            ErrorNotice error = Instantiate(signInErrorPopup) as ErrorNotice;
            error.NoCancelButton();
			error.textTitle.text = "GPGS Sign In Error";
			error.textBody.text = "Check your Google+ ID or\nInternet connectivity";
		}
	}
}
