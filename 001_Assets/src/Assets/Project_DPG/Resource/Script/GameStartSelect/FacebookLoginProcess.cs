using UnityEngine;
using System.Collections;
using WELROFEN;
using IXNEBEX;

/// <summary>
/// 페이스북으로 로그인하고, 그 계정 (F_페이스북아이디) 의 유저 데이터를 준비해 서버와 동기화한 뒤 콜백을 부른다.
/// </summary>
public class FacebookLoginProcess : MonoBehaviour
{
	public void StartLoginProcess(LCCallbackVoidFromVoid finishCallback)
	{
		StartLoginProcess(finishCallback, false);
	}

	/// <param name="isAutoLogin">
	/// true 면 (게임 시작 때) 페이스북 로그인 창을 띄우지 않는다: 이미 로그인 돼 있을 때만 페이스북 계정으로 들어가고,
	/// 아니면 저장된 유저 (없으면 게스트 계정) 로 들어간다.
	/// </param>
	public void StartLoginProcess(LCCallbackVoidFromVoid finishCallback, bool isAutoLogin)
	{
		StartCoroutine(Co_LoginProcess(finishCallback, isAutoLogin));
	}

	IEnumerator Co_LoginProcess(LCCallbackVoidFromVoid finishCallback, bool isAutoLogin)
	{
		// 1. 페이스북 초기화
		if (!LCFacebook.isInit)
		{
			bool isInitDone = false;
			LCFacebook.Init(delegate(bool isSuccess) {
				isInitDone = true;
			});

			while (!isInitDone && !LCFacebook.isInit)
				yield return null;
		}

		// 2. 페이스북 로그인
		if (!LCFacebook.isLogin && !isAutoLogin)
		{
			bool isLoginDone = false;
			LCFacebook.Login(delegate(bool isSuccess, FBResult result) {
				isLoginDone = true;
			});

			while (!isLoginDone)
				yield return null;

			if (!LCFacebook.isLogin)
			{
				LCDebug.Log("FacebookLoginProcess : Facebook login failed");
				GameManager.LoadingScreenOff();
				GameManager.loadingScreen.Error(STATUS.FacebookFailed);
				yield break;
			}
		}

		// 내 페이스북 정보 (이름, 사진) 를 다 받을 때까지
		yield return null;
		while (GameManager.isGettingMyFBInfo)
			yield return null;

		// 3. 저장된 유저 데이터
		bool isBaseLoadDone = false;
		DataIOManager.LoadBaseAll(delegate(bool isSuccess) {
			isBaseLoadDone = true;
		});
		while (!isBaseLoadDone)
			yield return null;

		bool isUserLoadDone = false;
		bool isUserLoaded = false;
		DataIOManager.LoadUserAll(delegate(bool isSuccess) {
			isUserLoaded = isSuccess;
			isUserLoadDone = true;
		});
		while (!isUserLoadDone)
			yield return null;

		if (LCFacebook.isLogin)
		{
			string facebookUserID = UserManager.userIDFromFacebook;

			if (!isUserLoaded)
			{
				// 처음 보는 페이스북 계정
				UserManager.CreateFacebookAccount();
				if (!isAutoLogin)
					UserManager.isFirstFacebookLogin = true;
			}
			else if (LCSocialPlatform.myUserInfo.userId != facebookUserID)
			{
				// 게스트 (기기) 계정의 데이터를 페이스북 계정으로 옮긴다
				LCSocialPlatform.myUserInfo.userId = facebookUserID;
				LCSocialPlatform.myUserInfo.userName = LCFacebook.userName;
				if (!isAutoLogin)
					UserManager.isFirstFacebookLogin = true;
			}

			if (!isAutoLogin)
				UserManager.isFacebookLogin = true;

			if (!string.IsNullOrEmpty(LCFacebook.userPictureURL))
				LCSocialPlatform.myUserInfo.profileUrl = LCFacebook.userPictureURL;
			LCSocialPlatform.myUserInfo.userFirstName = LCFacebook.userFirstName ?? string.Empty;

			DataIOManager.SaveUserAll();

			// 4. 바뀐 계정의 유저 데이터를 서버에 보내고, 서버가 돌려준 값을 저장한다
			if (LCRestAPI.connectionType != LCRestAPIConnectionType.Disconnect)
			{
				bool isSyncDone = false;
				IXNEBEX.Server.Request.User.Sync(
					(LCRestAPIResultType returnType, WWW www, string returnString, Hashtable returnTable) =>
					{
						if (returnType != LCRestAPIResultType.TryAgain)
						{
							DataIOManager.SaveUserAll();
							isSyncDone = true;
						}
					}
				);

				while (!isSyncDone)
					yield return null;
			}
		}
		else if (!isUserLoaded)
		{
			// 페이스북 없이 처음 시작: 게스트 (기기) 계정
			UserManager.CreateDeviceAccount();
		}
		else
		{
			DiscoPandaGamePlatform.CheckPandaMissionUnlockedPreviously();
		}

		PandaManager.ArrangeAllPandaFromLevel(LCSocialPlatform.myUserInfo.level);

		if (finishCallback != null)
			finishCallback();
	}
}
