/*
 * After the tap, loads base data and then user data through nested callbacks, prepares the account
 * and pandas, and switches to the game start scene; while the Facebook login flag is set the
 * button hides itself.
 */
using UnityEngine;
using WELROFEN;

// 게스트 버튼으로 게스트 로그인을 합니다.
public class PandaUIButtonGuestLogin : PandaUIButton
{
	protected override void Start()
	{
		base.Start();
		
		if (LCFacebook.isLogin == true)
		{
			gameObject.SetActive(false);
		}
	}
	
	protected override void Update()
	{
		base.Update();

		if (LCFacebook.isLogin == true)
		{
			gameObject.SetActive(false);
		}
	}

	protected override void ButtonClicked()
	{
		IXNEBEX.DataIOManager.LoadBaseAll(delegate(bool isSuccessBaseLoad)
		{
			LCDebug.Log("isSuccessBaseLoad : " + isSuccessBaseLoad);
												
			if(isSuccessBaseLoad == true)
			{
				IXNEBEX.DataIOManager.LoadUserAll(delegate(bool isSuccessApplyUser)
				{
					LCDebug.Log("isSuccessApplyUser : " + isSuccessApplyUser);

					// A failed user load falls back to creating a device account; both branches
					// still arrange pandas from the current level and change scene.
					if(isSuccessApplyUser == false)
					{
						IXNEBEX.UserManager.CreateDeviceAccount();
					}
					else
					{
						DiscoPandaGamePlatform.CheckPandaMissionUnlockedPreviously();
					}
					
					IXNEBEX.PandaManager.ArrangeAllPandaFromLevel(LCSocialPlatform.myUserInfo.level);
					
					Application.LoadLevel("GameStartSceneSelector");

				});
			}
			else
			{
				Debug.LogError("LoginObject.Start : Init Error");
			}
		});
	}
}
