/*
 * Drives a two-state LCFacebook sign-in button. Start waits for LCFacebook to initialize, then
 * SetButtonFromLoginStatus chooses the material and the reward marker's visibility, and points
 * buttonCallback at DoLogin or DoLogout. ButtonClicked runs that callback only while LCRestAPI
 * reports a connection, and shows the network error notice otherwise. Both login and logout end in
 * a game restart after a modal. Update handles Escape both for the logout modal kept in CM and for
 * the post-login sync notice flagged by GameManager.isSyncedWindow and isNoticed.
 */
using IXNEBEX;
using WELROFEN;
using UnityEngine;

public class PandaUIButtonFBLogin : PandaUIButton
{
	public ErrorNotice confirmModalPrefab;
	public ConfirmModal confirmModalPrefabYesOrNo;

	public Material FBLogInMat;
	public Material FBLogOutMat;

	/// <summary>
	/// Action run on click. It holds ViewPleaseWait until LCFacebook init completes, then DoLogin
	/// or DoLogout depending on the login state.
	/// </summary>
	LCCallbackVoidFromVoid buttonCallback;

	[SerializeField]
	FacebookLoginProcess loginProcess;

	public GameObject FBLoginReward; 

	/// <summary>
	/// Logout confirm modal created by DoLogout, kept so that Escape in Update can delete it; it is
	/// null when none is open.
	/// </summary>
	ConfirmModal CM;

	protected override void Start()
	{
		base.Start();
		if (!LCFacebook.isInit)
		{
			// Until Init's callback fires, clicks go to ViewPleaseWait, so they have no effect
			// yet.
			buttonCallback = ViewPleaseWait;
			LCFacebook.Init((isSuccess) =>
			{
				// isSuccess is ignored, so the button is set up from the current login status even
				// when init fails.
				SetButtonFromLoginStatus();
			});
		}
		else
		{
			SetButtonFromLoginStatus();
		}
	}

	protected override void ButtonClicked()
	{
		// The analytics event is sent on every click, including clicks made while offline.
		ZalreLia.RGA.RGAnalyticsManager.SendEvent("Main_Menu", "FB_Connect");

		// 네트워크 끊어진 상태
		if (LCRestAPI.connectionType == LCRestAPIConnectionType.Disconnect)
		{
			// 네트워크 에러 메세지를 온라인 상태일 때와 똑같이 띄워준다.
			GameManager.loadingScreen.Error(PandaUITextMesh.GetText(5000), PandaUITextMesh.GetText(5012));
		}
		else
		{
			// 온라인 일 때 수행
			if (buttonCallback != null)
				buttonCallback();
		}
	}

	void SetButtonFromLoginStatus()
	{
		// The Init callback can arrive after this object is destroyed. Unity's overloaded == makes
		// a destroyed component compare equal to null, so this check skips GetComponent calls that
		// would throw.
		if (this != null && gameObject != null)
		{
			if (LCFacebook.isLogin)
			{
				gameObject.GetComponent<Renderer>().enabled = true;
				gameObject.GetComponent<Collider>().enabled = true;
				gameObject.GetComponent<Renderer>().material = FBLogOutMat;
				FBLoginReward.GetComponent<Renderer>().enabled = false;
				buttonCallback = DoLogout;
			}
			else
			{
				gameObject.GetComponent<Renderer>().enabled = true;
				gameObject.GetComponent<Collider>().enabled = true;
				gameObject.GetComponent<Renderer>().material = FBLogInMat;
				buttonCallback = DoLogin;
				FBLoginReward.GetComponent<Renderer>().enabled = true;
			}

			// Being offline overrides the branch above: the reward marker is hidden even when
			// logged out.
			if (LCRestAPI.connectionType == LCRestAPIConnectionType.Disconnect)
			{
				FBLoginReward.GetComponent<Renderer>().enabled = false;
			}
		}
	}

	void ViewPleaseWait()
	{

	}

	void DoLogin()
	{
		// User data is saved before the login flow, whose confirm path restarts the game.
		DataIOManager.SaveUserAll();

		if (loginProcess != null)
		{
			GameManager.LoadingScreenOn(-20f);

			loginProcess.StartLoginProcess(() =>
			{
				GameManager.LoadingScreenOff();

				ErrorNotice errorNotice = Instantiate(confirmModalPrefab) as ErrorNotice;
				// These flags mark the sync notice as open; Update reads isSyncedWindow to catch
				// Escape while the notice is up.
				GameManager.isSyncedWindow = true;
				GameManager.isAccounChooseWindow = true;

				errorNotice.NoCancelButton();
				errorNotice.textTitle.text = PandaUITextMesh.GetText(10081);
				errorNotice.textBody.text = PandaUITextMesh.GetText(10082);

				// The notice has no cancel button, so confirming, which restarts the game, is its
				// normal way out.
				errorNotice.modalConfirmCallback = () =>
				{
					SettingManager.GameRestart();
					GameManager.isSyncedWindow = false;
				};

				errorNotice.modalDestroyCallback = () =>
				{
					GameManager.isSyncedWindow = false;
				};
			});
		}
	}

	protected override void Update()
	{
		base.Update();
		// GetKey stays true on every frame the key is held, but CM is cleared at once, so the
		// modal is deleted only once per opening.
		if (Input.GetKey(KeyCode.Escape) && CM != null)
		{
			CM.DeleteModal();
			CM = null;
		}

		// GetKeyDown fires once per press, and isNoticed keeps a second warning from stacking
		// while one is already shown.
		if (Input.GetKeyDown(KeyCode.Escape) && !isNoticed && GameManager.isSyncedWindow)
		{
			var errorNotice = GameManager.loadingScreen.Error(PandaUITextMesh.GetText(10136),
															  PandaUITextMesh.GetText(10137));
			errorNotice.NoCancelButton();
			
			errorNotice.modalConfirmCallback = () =>
			{
				isNoticed = false;
			};
			
			errorNotice.modalDestroyCallback = () =>
			{
				// Closing the warning leaves isSyncedWindow true, because the sync notice
				// underneath is still open.
				GameManager.isSyncedWindow = true;
				isNoticed = false;
			};
			// Shifts the warning 5 units along negative z from where it spawned, setting it apart
			// in depth from the sync notice.
			errorNotice.transform.position = new Vector3(errorNotice.transform.position.x, errorNotice.transform.position.y, errorNotice.transform.position.z - 5);
			isNoticed = true;
		}
	}

	private bool isNoticed = false;

	void DoLogout()
	{
		var confirmModal = Instantiate(confirmModalPrefabYesOrNo) as ConfirmModal;
		
		confirmModal.textTitle.text = PandaUITextMesh.GetText(2033);
		confirmModal.textBody.text = PandaUITextMesh.GetText(2035);
		
		confirmModal.modalConfirmCallback = () =>
		{
			GameManager.LoadingScreenOn(-20f);
			LCFacebook.Logout((success) =>
			{
				// The logout success flag is ignored: user data is removed and the game restarts
				// either way.
				DataIOManager.RemoveUserAll();
				SettingManager.GameRestart();
			});
		};
		CM = confirmModal;
	}
}
