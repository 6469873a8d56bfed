/*
 * Account-removal button that destroys itself in Start when LCFacebook reports a login. After the
 * inherited modal is confirmed, it asks the server to remove the account, but only when a
 * connection exists. A reply whose status is success_reset_player logs out if needed, deletes
 * local user data and restarts the game; any other non-empty status shows a network error.
 */
using IXNEBEX;
using WELROFEN;
using UnityEngine;

public class PandaUIButtonGameUnregister : PandaUIButtonOpenModal
{
	protected override void Start()
	{
		base.Start();

		if (LCFacebook.isLogin)
		{
			Destroy(gameObject);
		}
	}

	protected override void GotConfirmFromModal()
	{
		// 네트워크 끊어진 상태
		if (LCRestAPI.connectionType == LCRestAPIConnectionType.Disconnect)
		{
			// 네트워크 에러 메세지를 온라인 상태일 때와 똑같이 띄워준다.
			GameManager.loadingScreen.Error(PandaUITextMesh.GetText(5000), PandaUITextMesh.GetText(5012));
		}
		else
		{
			Server.Request.User.RemoveAccount(RemoveAccountCallback);
		}
	}

	private void RemoveAccountCallback(LCRestAPIResultType returnType, WWW www, string returnString, System.Collections.Hashtable returnTable)
	{
		switch (returnType)
		{
		// TryAgain and every other result type except Success do nothing, so no notice appears.
		case LCRestAPIResultType.TryAgain:
			break;
		case LCRestAPIResultType.Success:
			// A missing or empty status also does nothing, whereas an unknown non-empty status
			// shows an error.
			if (returnTable["status"] != null && returnTable["status"].ToString() != string.Empty)
			{
                if (returnTable["status"].ToString() == "success_reset_player")
                {
                    if (LCFacebook.isLogin)
                    {
                        LCFacebook.Logout();
                    }

                    DataIOManager.RemoveUserAll();
                    SettingManager.GameRestart();
                }
				else
				{
					GameManager.loadingScreen.Error(STATUS.NetworkConnentError);
				}
			}
			break;
		default:
			break;
		}
	}
}
