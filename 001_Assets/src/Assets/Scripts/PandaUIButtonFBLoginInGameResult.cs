/*
 * Facebook login button on the result screen; it hides itself once the user is logged in and
 * otherwise runs a login flow on click. Start initializes Facebook if needed, using a do-nothing
 * callback until the init result sets the button from the login status. Clicks while disconnected
 * only show an error. After login, a confirm modal offers a restart, and
 * GameManager.isSyncedWindow gates an Escape-key notice in Update.
 */
using UnityEngine;
using WELROFEN;
using IXNEBEX;

public class PandaUIButtonFBLoginInGameResult : PandaUIButton
{
	public ConfirmModal	confirmModalPrefab;
	
	override protected void Start()
	{
		base.Start();
		
		if ( LCFacebook.isInit == false )
		{
			// Until init reports back, clicks call the empty ViewPleaseWait, so nothing happens.
			buttonCallback = ViewPleaseWait;
			LCFacebook.Init( delegate(bool isSuccess)
			{
				// Runs on the init result whether or not init succeeded.
				SetButtonFromLoginStatus();
			});
		} else {
			SetButtonFromLoginStatus();
		}
	}
	
	protected override void ButtonClicked()
	{
		if ( LCRestAPI.connectionType == LCRestAPIConnectionType.Disconnect )
		{
			GameManager.loadingScreen.Error(PandaUITextMesh.GetText(5000), PandaUITextMesh.GetText(5012));
			return;
		}
		
		if ( buttonCallback != null ) {
			buttonCallback();
		}
	}
	
	LCCallbackVoidFromVoid	buttonCallback;

	private void SetButtonFromLoginStatus()
	{
		if ( LCFacebook.isLogin )
		{
			gameObject.SetActive(false);
		} else {
			gameObject.SetActive(true);
			buttonCallback = DoLogin;
		}
	}

	[SerializeField] FacebookLoginProcess loginProcess;
	void ViewPleaseWait(){}
	bool isNoticed;
	
	protected override void Update(){
		base.Update();
		
		// isNoticed allows one notice at a time; either modal callback clears it.
		if( Input.GetKeyDown(KeyCode.Escape) && !isNoticed && GameManager.isSyncedWindow )
		{
        	ErrorNotice popNotice = GameManager.loadingScreen.Error(PandaUITextMesh.GetText(10136), PandaUITextMesh.GetText(10137));
			popNotice.NoCancelButton();
			
			popNotice.modalConfirmCallback = delegate() {
				isNoticed = false;
			};
			
			popNotice.modalDestroyCallback = delegate() {
				GameManager.isSyncedWindow = true;
				isNoticed = false;
			};
			// Shifts the notice 5 units along negative z.
			popNotice.transform.position = new Vector3(popNotice.transform.position.x, popNotice.transform.position.y, popNotice.transform.position.z -5f);
			
			isNoticed = true;
		}
		
	}
	
	void DoLogin()
	{
		// All user data is saved before the login process starts.
		DataIOManager.SaveUserAll();
		if ( loginProcess != null )
		{
			GameManager.LoadingScreenOn(-20f);
			loginProcess.StartLoginProcess(delegate() {
				GameManager.LoadingScreenOff();
				ConfirmModal popNotice = (ConfirmModal)Instantiate(confirmModalPrefab);
				popNotice.NoCancelButton();
				
				popNotice.textTitle.text = PandaUITextMesh.GetText(10081);
				popNotice.textBody.text = PandaUITextMesh.GetText(10082);
				
				popNotice.modalConfirmCallback = delegate() {
					SettingManager.GameRestart();
					GameManager.isSyncedWindow = false;
				};
				popNotice.modalDestroyCallback = delegate() {
					GameManager.isSyncedWindow = false;
				};
				
				// Set once login finishes, which enables the Escape notice while this modal is up.
				GameManager.isSyncedWindow = true;
			});
		}
	}

	/// <summary>
	/// Asks for confirmation, then logs out, removes all saved user data and restarts the game.
	/// </summary>
	void DoLogout()
	{
		ConfirmModal confirmModal = (ConfirmModal)Instantiate(confirmModalPrefab);
		
		confirmModal.textTitle.text = PandaUITextMesh.GetText(2033);
		confirmModal.textBody.text = PandaUITextMesh.GetText(2035);
		
		confirmModal.modalConfirmCallback = delegate() {
			GameManager.LoadingScreenOn(-20f);
			LCFacebook.Logout( delegate(bool isSuccess ) {
				DataIOManager.RemoveUserAll();
				SettingManager.GameRestart();
			} );
		};
	}
}
