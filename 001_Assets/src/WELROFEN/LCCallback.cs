/*
 * Starts several requests and merges their outcomes into one callback. Each request gets the same
 * completion delegate, which under a shared lock counts successes. It calls back true once all
 * have succeeded, or false on the first failure, and only logs any later reports.
 */
using UnityEngine;
using WELROFEN;

namespace WELROFEN
{
	public class LCCallback
	{
		private LCCallback()
		{ }

		public static void JoinRequest(LCCallbackOnFinish callback, params LCCallbackVoidFromFinish[] requests)
		{
			object thisLock = new object();
			bool isFinish = false;

			int requestCountMax = requests.Length;
			int requestCount = 0;

			LCCallbackOnFinish joinRequestCallback =
				delegate (bool isSuccess)
				{
					lock (thisLock)
					{
						LCDebug.CoreLog(requestCount + 1 + " / " + requestCountMax + " = " + isSuccess + (isFinish ? " but already finish." : string.Empty));

						if (isFinish == false && isSuccess == true)
						{
							requestCount++;
							if (requestCount >= requestCountMax)
							{
								if (callback != null)
								{
									callback(true);
								}
								isFinish = true;
							}
						}
						else if (isFinish == false && isSuccess == false)
						{
							if (callback != null)
							{
								callback(false);
							}
							isFinish = true;
						}
					}
				};

			// With an empty requests array nothing runs, so callback is never called.
			foreach (LCCallbackVoidFromFinish req in requests)
			{
				req(joinRequestCallback);
			}
		}
	}
}
