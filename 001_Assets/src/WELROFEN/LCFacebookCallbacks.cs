/*
 * Facebook callback delegates: success only, success with the FBResult, or both plus a user list.
 */
using System.Collections.Generic;
using Facebook;

namespace WELROFEN
{
	public delegate void LCFacebookSuccessCallback(bool isSuccess);

	public delegate void LCFacebookReturnCallback(bool isSuccess, FBResult result);

	public delegate void LCFacebookReturnCallbackWithUserList(bool isSuccess, FBResult result, List<LCFacebookUserInfo> userList);
}
