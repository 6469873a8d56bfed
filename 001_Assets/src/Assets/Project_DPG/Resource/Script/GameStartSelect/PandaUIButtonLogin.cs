/*
 * Starts the Facebook login flow on tap, showing a loading screen and moving to the game start
 * scene from the login callback; while the login flag is set, the button hides and the loading
 * text shows instead.
 */
using UnityEngine;
using WELROFEN;
using IXNEBEX;

public class PandaUIButtonLogin : PandaUIButton
{
    public Notice m_PopupCheckUpdatePrefab;
    
    public GameObject windowToBeDeleted;
    
    public GameObject m_GuestLogin;
	
	public LoadingTextAnimationManager loadingText;

	[SerializeField]
	private FacebookLoginProcess loginProcess;

	protected override void Start()
	{
        base.Start();
		
		if (LCFacebook.isLogin == true)
		{
			gameObject.SetActive(false);
			loadingText.gameObject.SetActive(true);
		}
		
	}
	
	protected override void Update()
	{
		base.Update();

		if (LCFacebook.isLogin == true)
		{
			gameObject.SetActive(false);
			loadingText.gameObject.SetActive(true);
		}
	}
	
	protected override void ButtonClicked()
	{
        // With no connection the loading screen shows a network error and none of the flags below
        // are changed.
        if (LCRestAPI.connectionType == LCRestAPIConnectionType.Disconnect)
        {
            GameManager.loadingScreen.Error(STATUS.NetworkConnentError);
            return;
        }
        
		GameManager.guestLoggedin = false;
		
		FirstLogin.windowShowed = true;
		
        GameManager.companylogoPassed = true;
        
        if(loginProcess != null)
        {
	        GameManager.LoadingScreenOn(-20);
	        
			loginProcess.StartLoginProcess(delegate {
				GameManager.LoadingScreenOff();
				Application.LoadLevel("GameStartSceneSelector");
			}
			);
        }
        
        // Runs right after the login process is started, not from its callback.
        if(windowToBeDeleted)
        	Destroy(windowToBeDeleted);
        
    }
}
