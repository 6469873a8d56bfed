/*
 * Runs HTTP GET and POST requests as coroutines on one persistent MonoBehaviour and reports each
 * outcome through an LCRestAPIResultCallback. LCRestAPI's static SendByHTTPGet and SendByHTTPPost
 * take a send number and hand the request to LCRestAPIObject.instance. Its SendByHTTP overloads
 * all lead to Co_SendByHTTP, which checks connectivity and builds the form and URL. It can then
 * rewrite both with security keys, and it retries after a timeout or an error. The same object
 * polls the network type to fire connection-change callbacks, and on each scene load it clears the
 * per-scene callbacks, which take precedence over the global ones while set.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System;
using UnityEngine;
using WELROFEN;

public class LCRestAPIObject : MonoBehaviour
{
	static int memoryCheckCount = 0;

	/// <summary>
	/// Last network type seen by Co_CheckConnectionStatus. Awake seeds it so that the first poll
	/// fires a callback only on an actual change.
	/// </summary>
	LCRestAPIConnectionType lastConnectionStatus = LCRestAPIConnectionType.Disconnect;

	public LCRestAPIObject()
	{
		
	}
	
	static LCRestAPIObject lcRestAPIObjectInstance = null;
	/// <summary>
	/// Reading this property creates a GameObject holding this component if no instance exists yet.
	/// </summary>
	public static LCRestAPIObject instance { get { CheckInstance(); return lcRestAPIObjectInstance; } }
	
	void Awake()
	{
		// Registers this component as the singleton, or destroys its GameObject if another
		// instance already holds the slot.
		CheckInstance(this);
		
		lastConnectionStatus = LCRestAPI.connectionType;

		// Started by name, so StopCoroutine with the same string can end it; otherwise it loops
		// for the object's lifetime.
		StartCoroutine("Co_CheckConnectionStatus");
	}

	/// <summary>
	/// Logs heap sizes and the textures used in the scene, then destroys each listed texture whose
	/// name matches no renderer's main texture. Finishes by unloading unused assets and forcing a
	/// collection.
	/// </summary>
	static void TextureMemoryProfile()
	{
		Debug.Log("========================Memory Profiling in Scene : " + Application.loadedLevelName + "============================");

		// All
		UnityEngine.Object[] arrAssetTexture2D = Resources.FindObjectsOfTypeAll<Texture2D>();

		// Asset
		UnityEngine.Object[] arrAssetTexture2DOnlyAssets = UnityEngine.Object.FindObjectsOfTypeIncludingAssets(typeof(Texture2D));
		
		// Runtime
		UnityEngine.Object[] arrRunTimeTexture2D = UnityEngine.Object.FindObjectsOfTypeIncludingAssets(typeof(Texture2D));

		// Profiler sizes are in bytes, and integer division truncates to whole KB, so 1500 bytes
		// logs as 1KB.
		Debug.Log ("Mono Heap Size : " + (Profiler.GetMonoHeapSize() / 1024).ToString () + "KB");
		Debug.Log ("Total Allocated Size : " + (Profiler.GetTotalAllocatedMemory() / 1024).ToString () + "KB");

		Renderer[] arrOjbjectRenderer = FindObjectsOfType<Renderer>();
		for (int i = 0; i < arrOjbjectRenderer.Length; i++ ) {
			if (arrOjbjectRenderer[i].material.mainTexture != null) {
				Debug.Log ("Texture Name in this Scene: " + arrOjbjectRenderer[i].material.mainTexture.name) ;
			}
		}

		Debug.Log("-------------RunTime Object Size--------------"); 
		for (int i = 0; i < arrRunTimeTexture2D.Length; i++)
		{
			// 각 오브젝트의 메모리 점유율...
			int intTextureSize = Profiler.GetRuntimeMemorySize(arrAssetTexture2D[i])/1024; 
			Debug.Log(arrRunTimeTexture2D[i].name + " : " + intTextureSize + " KB");

			for (int j = 0; j < arrOjbjectRenderer.Length; j++ ) {
				if (arrOjbjectRenderer[j].material.mainTexture != null) {
					if (arrOjbjectRenderer[j].material.mainTexture.name == arrRunTimeTexture2D[i].name) {
						break;
					}
				}

				// This is reached only when the loop gets to the last renderer without breaking on
				// a name match. With zero renderers the inner loop never runs, so nothing is
				// destroyed.
				if(j == arrOjbjectRenderer.Length - 1) {
					// Destroy
					Debug.Log (arrAssetTexture2D[i].name + " Destroyed");
					Destroy (arrAssetTexture2D[i]);
				}
			}
		}
		Resources.UnloadUnusedAssets ();
		GC.Collect();
		Debug.Log("========================End Profiling============================");
	}
	// called when scene transit.
	void OnLevelWasLoaded (int level) {
		// Runs on every scene load and frees unused assets and asset bundles before the new scene
		// carries on.
		Resources.UnloadUnusedAssets ();
		System.GC.Collect();

		AssetBundleManager.CleanAssetBundle();

		// The asset list is cleared only when all three singletons report an instance.
		if ( PandaChecker.Instance != null && 
		     AudioPlayer.GetInstance() != null && 
		     AssetArtChanger.instance != null ) {
			AssetBundleManager.ClearAssetList();
		}

		// Dropping the per-scene handlers stops code from the previous scene from being notified,
		// and the global handlers take over.
		LCRestAPI.connectionChangeCallbackInThisScene = null;
		LCRestAPI.sendFailedByDisconnectCallbackInThisScene = null;
	}

	static void CheckInstance()
	{
		CheckInstance(null);
	}
	
	static void CheckInstance(LCRestAPIObject newLCRestAPIGameObject)
	{
		// With an argument, the first registered component wins and survives scene loads; any
		// later one has its GameObject destroyed.
		if (newLCRestAPIGameObject != null) {
			if (lcRestAPIObjectInstance != null) {
				Destroy(newLCRestAPIGameObject.gameObject);
			} else {
				lcRestAPIObjectInstance = newLCRestAPIGameObject;
				DontDestroyOnLoad(newLCRestAPIGameObject.gameObject);
			}
		} else if (lcRestAPIObjectInstance == null) {
			// AddComponent runs Awake at once, which registers the new component and marks it
			// DontDestroyOnLoad before this line stores the same reference.
			lcRestAPIObjectInstance = new GameObject ("LCRestAPI(AutoCreated)").AddComponent<LCRestAPIObject> ();
		}
	}
	
	/// <summary>
	/// Each shorter overload fills in defaults and calls a longer one. No method type means GET, no
	/// skip flag means false (so the security-key step runs), and no progress callback means null.
	/// </summary>
	public void SendByHTTP(string uri, LCRestAPIResultCallback callback)
	{
		SendByHTTP(uri, callback, null);
	}

	public void SendByHTTP(string uri, LCRestAPIResultCallback callback, bool isSkipLCSecutiryKey)
	{
		SendByHTTP(uri, callback, null, isSkipLCSecutiryKey);
	}

	public void SendByHTTP(string uri, LCRestAPIResultCallback callback, bool isSkipLCSecutiryKey, LCCallbackVoidFromT<float> progressCallback)
	{
		SendByHTTP(uri, callback, null, isSkipLCSecutiryKey, progressCallback);
	}

	public void SendByHTTP(string uri, LCRestAPIResultCallback callback, Hashtable getParameters)
	{
		SendByHTTP(uri, callback, LCRestAPIHTTPType.Get, getParameters, null);
	}

	public void SendByHTTP(string uri, LCRestAPIResultCallback callback, Hashtable getParameters, bool isSkipLCSecutiryKey)
	{
		SendByHTTP(uri, callback, LCRestAPIHTTPType.Get, getParameters, null, isSkipLCSecutiryKey);
	}

	public void SendByHTTP(string uri, LCRestAPIResultCallback callback, Hashtable getParameters, bool isSkipLCSecutiryKey, LCCallbackVoidFromT<float> progressCallback)
	{
		SendByHTTP(uri, callback, LCRestAPIHTTPType.Get, getParameters, null, isSkipLCSecutiryKey, progressCallback);
	}

	public void SendByHTTP(string uri, LCRestAPIResultCallback callback, 
	                       LCRestAPIHTTPType methodType, Hashtable getParameters, Hashtable postParameters)
	{
		SendByHTTP(uri, callback, methodType, getParameters, postParameters, false);
	}

	public void SendByHTTP(string uri, LCRestAPIResultCallback callback, 
	                       LCRestAPIHTTPType methodType, Hashtable getParameters, Hashtable postParameters, bool isSkipLCSecutiryKey)
	{
		SendByHTTP(uri, callback, methodType, getParameters, postParameters, isSkipLCSecutiryKey, null);
	}

	public void SendByHTTP(string uri, LCRestAPIResultCallback callback, 
	                       LCRestAPIHTTPType methodType, Hashtable getParameters, Hashtable postParameters, 
	                       bool isSkipLCSecutiryKey, LCCallbackVoidFromT<float> progressCallback)
	{
		CheckInstance(); 
		// The coroutine runs on this component, so it stops if this object's GameObject is
		// destroyed.
		StartCoroutine(Co_SendByHTTP(uri, callback, methodType, getParameters, postParameters, isSkipLCSecutiryKey, progressCallback));
	}
	
	private IEnumerator Co_SendByHTTP(string uri, LCRestAPIResultCallback callback, 
	                                  LCRestAPIHTTPType methodType, Hashtable getParameters, Hashtable postParameters, bool isSkipLCSecutiryKey, LCCallbackVoidFromT<float> progressCallback)
	{
		// Yields one frame before doing anything, so the callback never fires inside the
		// SendByHTTP call itself.
		yield return null;

		// When offline, nothing is sent. The caller's callback gets Disconnect with null data, and
		// then exactly one failure handler runs: the per-scene one if set, otherwise the global
		// one.
		if (LCRestAPI.connectionType == LCRestAPIConnectionType.Disconnect) {
			LCDebug.CoreLogWarning("LCRestAPIObject.Co_SendByHTTP : NotConnect >> " + uri);
			if (callback != null)
			{
				callback(LCRestAPIResultType.Disconnect, null, null, null);	
			}
			if (LCRestAPI.sendFailedByDisconnectCallbackInThisScene != null) {
				LCRestAPI.sendFailedByDisconnectCallbackInThisScene(LCRestAPIResultType.Disconnect);
			} else if (LCRestAPI.sendFailedByDisconnectCallback != null) {
				LCRestAPI.sendFailedByDisconnectCallback(LCRestAPIResultType.Disconnect);
			}
			yield break;
		}

		// Make Post WWWForm Data
		WWWForm postWWWForm = new WWWForm();
		// Only a POST with at least one parameter fills the form. A POST with a null or empty
		// table becomes GET here, though the security-key step may switch it back to POST.
		if (methodType == LCRestAPIHTTPType.Post && postParameters != null && postParameters.Count > 0) {
			// Keys are cast to string and values go through ToString, so a non-string key or a
			// null value throws.
			foreach (string key in postParameters.Keys) {
				postWWWForm.AddField(key, postParameters[key].ToString());
			}
		} else if (methodType == LCRestAPIHTTPType.Post) {
			if (postParameters == null || postParameters.Count <= 0)
				methodType = LCRestAPIHTTPType.Get;
		}

		// Make URL
		string url = uri;
		if (getParameters != null) {
			foreach (string key in getParameters.Keys) {
				// The first parameter is joined with "?" and later ones with "&", so uri "a" with
				// {x:1} becomes "a?x=1". Hashtable order is not defined, so parameter order can
				// vary.
				url += (url.Contains("?") ? "&" : "?") + key + "=" + getParameters[key].ToString();
			}
		}
		// Escaping runs on the finished URL, so "&", "=" or "?" inside a value still act as
		// separators.
		url = Uri.EscapeUriString(url);

		// Send Request
		TimeSpan waitDelay = new TimeSpan(0, 0, 15);
		int retryCount = 0;
		float progressRate = 0f;
		string sendURL;
		WWW www;
		// retryCount rises on a timeout or an error, and the loop repeats while it is at most
		// retryCountWhenSend. With the default of 1 that allows two attempts, and only a failed
		// attempt is followed by the one-second pause.
		do {
			LCRestAPIHTTPType sendMethodType;
			byte[] sendPostWWWFormData;

			if (!isSkipLCSecutiryKey) {
				// Runs again on every attempt, so each retry calls LCRestAPISecurity anew rather
				// than reusing earlier keys.
				CheckAndGenerateLCSecurityKey(methodType, url, postWWWForm.data, out sendMethodType, out sendURL, out sendPostWWWFormData);
			} else {
				sendMethodType = methodType;
				sendURL = (string)url.Clone();
				sendPostWWWFormData = postWWWForm.data;
			}

			LCDebug.CoreLog("LCRestAPIObject.Co_SendByHTTP : Request >> " + sendURL);
			switch (sendMethodType) {
			case LCRestAPIHTTPType.Post:
				www = new WWW(sendURL, sendPostWWWFormData);
				LCDebug.CoreLog("LCRestAPIObject.Co_SendByHTTP : Request(Post) >> " + Encoding.Default.GetString(sendPostWWWFormData));
				break;
			case LCRestAPIHTTPType.Get:
				www = new WWW(sendURL);
				break;
			// Any method value other than Post or Get reports StatusError once and ends without
			// retrying.
			default:
				LCDebug.LogWarning("LCRestAPIObject.Co_SendByHTTP : Method is Wrong !!!");
				if (callback != null) 
				{
					callback(LCRestAPIResultType.StatusError, null, null, null);	
				}
				yield break;
			}

			DateTime startTime = DateTime.UtcNow;
			while (!www.isDone) {
				
				yield return null;

				// Progress is reported only when its value changed since the last frame.
				if (progressCallback != null && progressRate != www.progress) {
					progressRate = www.progress;
					progressCallback(www.progress);
				}

				if (DateTime.UtcNow - startTime > waitDelay) {
					retryCount++;
					LCDebug.CoreLogWarning("LCRestAPIObject.Co_SendByHTTP : TryAgain(Time) >> " + sendURL);
					// With isReturnCallbackWhenTryAgain true (the default), the callback can fire
					// with TryAgain one or more times before the final result, so not every call
					// is final.
					if (callback != null && LCRestAPI.isReturnCallbackWhenTryAgain) {
						callback(LCRestAPIResultType.TryAgain, null, null, null);	
					}
					break;
				}
			}

			// Also reached after a timeout if the request finished in the same frame. An error
			// counts as a retry; otherwise the loop ends with the response.
			if (www.isDone) {
				// 수신 프로그래스를 100%로 맞춰준다.
				if (progressCallback != null) 
				{
					progressRate = www.progress;
					progressCallback(www.progress);
				}

				if (www.error != null) {
					retryCount++;
					LCDebug.CoreLogWarning("LCRestAPIObject.Co_SendByHTTP : TryAgain(Error) >> " + sendURL + " >> " + www.error);
					if (callback != null && LCRestAPI.isReturnCallbackWhenTryAgain) {
						callback(LCRestAPIResultType.TryAgain, null, null, null);	
					}
				} else {
					break;
				}
			}

			// Delay for Next Request
			yield return new WaitForSeconds(1f);

		} while (retryCount <= LCRestAPI.retryCountWhenSend);

		// Analysis of Result
		if (www.isDone == false && retryCount > LCRestAPI.retryCountWhenSend) {
			LCDebug.CoreLogWarning("LCRestAPIObject.Co_SendByHTTP : TimeOut >> " + sendURL);
			if (callback != null) callback(LCRestAPIResultType.TimeOver, www, null, null);	
		} else if (www.error != null) {
			LCDebug.CoreLogWarning("LCRestAPIObject.Co_SendByHTTP : Error >> " + sendURL + " >> " + www.error);
			if (callback != null) callback(LCRestAPIResultType.StatusError, www, null, null);	
		} else {
			LCDebug.CoreLog("LCRestAPIObject.Co_SendByHTTP : Response URL >> " + sendURL);
			LCDebug.CoreLog("LCRestAPIObject.Co_SendByHTTP : Response >> " + www.text);

			Hashtable jsonParsing = null;
			// JSON decoding is tried only when the text contains both braces. A failed parse or a
			// non-object result leaves jsonParsing null, and Success is still reported with the
			// raw text.
			if (www.text.Contains("{") && www.text.Contains("}")) {
				try {
					jsonParsing = JSON.JsonDecode(www.text) as Hashtable;
				} catch (Exception e) {
					LCDebug.CoreLogWarning("LCRestAPIObject.Co_SendByHTTP : Json Parse Failed >> " + e);
				}
			}
			if (callback != null) callback(LCRestAPIResultType.Success, www, www.text, jsonParsing);	
		}
	}

	private void CheckAndGenerateLCSecurityKey(LCRestAPIHTTPType methodType, string url, byte[] postWWWFormData, 
	                                           out LCRestAPIHTTPType resultMethodType, out string resultURL, out byte[] resultPostWWWFormData)
	{
		// Outputs start as the inputs and change only when isUserLCSecurityKey or
		// isUserLCSecurityKeyDevLog is set.
		resultMethodType = methodType;
		resultURL = (string)url.Clone();
		resultPostWWWFormData = postWWWFormData;

		// Check & Generate LCSecurityKey
		if (LCRestAPI.isUserLCSecurityKey || LCRestAPI.isUserLCSecurityKeyDevLog) {
			// Parse pid
			string pid = string.Empty;
			// Captures the pid value up to the next "=", "?" or "&", so "?pid=42&x=1" gives "42".
			// With no pid in the URL, an empty "pid=" is appended and pid stays empty.
			string pattern_pid = "pid\\=([^\\=\\?\\&]*)";
			if (Regex.IsMatch(resultURL, pattern_pid)) {
				Match match = Regex.Match(resultURL, pattern_pid);
				if (!string.IsNullOrEmpty(match.Groups[1].Value)) {
					pid = match.Groups[1].Value;
				}
			} else {
				resultURL += (!resultURL.Contains("?") ? "?" : "&") + "pid=";
			}

			// GenerateLCSecurityKey
			string[] securityKeys = LCRestAPISecurity.GenerateLCSecurityKey(pid);
			LCDebug.CoreLog("LCRestAPIObject.CheckAndGenerateLCSecurityKey >> LCSecurityKey generated");

			// Apply LCSecuiryKey to SendProcess
			if (LCRestAPI.isUserLCSecurityKey) {
				// With keys in use every request is sent as POST, even one built as GET.
				resultMethodType = LCRestAPIHTTPType.Post;

				// An existing utime value is replaced. The pattern needs at least one value
				// character, so an empty "utime=" does not match and a second utime is appended.
				string pattern_utime = "utime\\=[^\\=\\?\\&]+";
				if (Regex.IsMatch(resultURL, pattern_utime)) {
					resultURL = Regex.Replace(resultURL, pattern_utime, "utime=" + securityKeys[1]);
				} else {
					resultURL += (!resultURL.Contains("?") ? "?" : "&") + "utime=" + securityKeys[1];
				}

				// The form bytes are handled as ASCII text so that sk can be replaced or appended
				// after "&". An empty form becomes just the sk pair.
				string resultPostWWWFormDataString = Encoding.ASCII.GetString(postWWWFormData);
				string pattern_post_work = "sk\\=[^\\=\\?\\&]+";
				if (Regex.IsMatch(resultPostWWWFormDataString, pattern_post_work)) {
					resultPostWWWFormDataString = Regex.Replace(resultPostWWWFormDataString, pattern_post_work, "sk=" + securityKeys[0]);
				} else {
					resultPostWWWFormDataString += (!string.IsNullOrEmpty(resultPostWWWFormDataString) ? "&" : string.Empty) + "sk=" + securityKeys[0];
				}

				resultPostWWWFormData = Encoding.ASCII.GetBytes(resultPostWWWFormDataString);
			}

			if (LCRestAPI.isUserLCSecurityKeyDevLog) {
				// Same replace-or-append rule as utime, applied to testlog in the URL.
				string pattern_testlog = "testlog\\=[^\\=\\?\\&]+";
				if (Regex.IsMatch(resultURL, pattern_testlog)) {
					resultURL = Regex.Replace(resultURL, pattern_testlog, "testlog=" + securityKeys[2]);
				} else {
					resultURL += (!resultURL.Contains("?") ? "?" : "&") + "testlog=" + securityKeys[2];
				}
			}
		}
	}

	/// <summary>
	/// Polls every connectionCheckDelay seconds and fires a callback only when the type differs
	/// from the last poll. The per-scene callback takes precedence, and the global one runs only
	/// when no per-scene one is set.
	/// </summary>
	private IEnumerator Co_CheckConnectionStatus()
	{
		while (true) {
			LCRestAPIConnectionType currentConnectionType = LCRestAPI.connectionType;
			if (lastConnectionStatus != currentConnectionType) {
				lastConnectionStatus = currentConnectionType;
				switch (currentConnectionType) {
				case LCRestAPIConnectionType.Carrier:
					LCDebug.CoreLog("LCRestAPIObject.Co_CheckConnectionStatus : Carrier");
					if (LCRestAPI.connectionChangeCallbackInThisScene != null) {
						LCRestAPI.connectionChangeCallbackInThisScene(LCRestAPIConnectionType.Carrier);
					} else if (LCRestAPI.connectionChangeCallback != null) {
						LCRestAPI.connectionChangeCallback(LCRestAPIConnectionType.Carrier);
					}
					break;
				case LCRestAPIConnectionType.Wifi:
					LCDebug.CoreLog("LCRestAPIObject.Co_CheckConnectionStatus : Wifi");
					if (LCRestAPI.connectionChangeCallbackInThisScene != null) {
						LCRestAPI.connectionChangeCallbackInThisScene(LCRestAPIConnectionType.Wifi);
					} else if (LCRestAPI.connectionChangeCallback != null) {
						LCRestAPI.connectionChangeCallback(LCRestAPIConnectionType.Wifi);
					}
					break;
				default:
					LCDebug.CoreLog("LCRestAPIObject.Co_CheckConnectionStatus : Disconnect");
					if (LCRestAPI.connectionChangeCallbackInThisScene != null) {
						LCRestAPI.connectionChangeCallbackInThisScene(LCRestAPIConnectionType.Disconnect);
					} else if (LCRestAPI.connectionChangeCallback != null) {
						LCRestAPI.connectionChangeCallback(LCRestAPIConnectionType.Disconnect);
					}
					break;
				}
			}
			yield return new WaitForSeconds(LCRestAPI.connectionCheckDelay);
		}
	}
}

namespace WELROFEN
{
	public class LCRestAPI 
	{
		/// <summary>
		/// The InThisScene variants are cleared on each scene load. While set, they replace the
		/// global handlers rather than run alongside them.
		/// </summary>
		public static LCRestAPIErrorCallback sendFailedByDisconnectCallback;
		public static LCRestAPIErrorCallback sendFailedByDisconnectCallbackInThisScene;

		public static LCRestAPIConnectedCallback connectionChangeCallback;
		public static LCRestAPIConnectedCallback connectionChangeCallbackInThisScene;

		private LCRestAPI()
		{
			
		}

		/// <summary>
		/// sendID is shared by both send methods, and the lock makes each returned number unique
		/// even across threads. The number goes back to the caller but is not passed into the
		/// request.
		/// </summary>
		static int sendID = 0;
		static object sendIDLock = new object();

		/// <summary>
		/// Seconds between connection polls.
		/// </summary>
		public static float connectionCheckDelay = 0.5f; // sec;
		/// <summary>
		/// Extra attempts after the first, so 1 allows two attempts in total.
		/// </summary>
		public static int retryCountWhenSend = 1;
		public static int waitDelayWhenSend = int.MaxValue; // ms;
		public static bool isReturnCallbackWhenTryAgain = true;
		/// <summary>
		/// Turns on the sk and utime rewrite and forces POST; the DevLog flag below adds testlog to
		/// the URL.
		/// </summary>
		public static bool isUserLCSecurityKey = false;
		public static bool isUserLCSecurityKeyDevLog = false;

		public static int SendByHTTPPost(string uri, LCRestAPIResultCallback callback, 
		                                 Hashtable getParameters = null, Hashtable postParameters = null, bool isSkipLCSecutiryKey = false, LCCallbackVoidFromT<float> progressCallback = null)
		{
			int tmpSendID = 0;
			lock (sendIDLock) { tmpSendID = sendID++; }
			// The request is still sent as GET when postParameters is null or empty, unless the
			// security-key step forces POST.
			LCRestAPIObject.instance.SendByHTTP(uri, callback, LCRestAPIHTTPType.Post, getParameters, postParameters, isSkipLCSecutiryKey, progressCallback);
			return tmpSendID;
		}

		public static int SendByHTTPGet(string uri, LCRestAPIResultCallback callback, 
		                                Hashtable getParameters = null, bool isSkipLCSecutiryKey = false, LCCallbackVoidFromT<float> progressCallback = null)
		{
			int tmpSendID = 0;
			lock (sendIDLock) { tmpSendID = sendID++; }
			LCRestAPIObject.instance.SendByHTTP(uri, callback, LCRestAPIHTTPType.Get, getParameters, null, isSkipLCSecutiryKey, progressCallback);
			return tmpSendID;
		}

		public static LCRestAPIConnectionType connectionType
		{
			get {
				// Maps the platform code onto the enum by integer value; any code other than the
				// Wifi or Carrier values counts as Disconnect. The platform is queried on every
				// read, so each send and each poll checks afresh.
				int result = LCPlatform.AndroidCheckNetworkStatus(); 
				switch (result) {
				case (int)LCRestAPIConnectionType.Wifi:
					return LCRestAPIConnectionType.Wifi;
				case (int)LCRestAPIConnectionType.Carrier:
					return LCRestAPIConnectionType.Carrier;
				default:
					return LCRestAPIConnectionType.Disconnect;
				}
			}
		}

		public static LCRestAPIResultCallback JoinCallback(LCRestAPIResultCallback callback, params LCRestAPIResultCallback[] callbacks)
		{
			// The returned delegate calls callback first, then each entry of callbacks in array
			// order, skipping nulls and passing the same arguments to all.
			return delegate(LCRestAPIResultType returnType, WWW www, string returnString, Hashtable returnTable) {
				if (callback != null) callback(returnType, www, returnString, returnTable);
				foreach (LCRestAPIResultCallback rescb in callbacks) 
					if (rescb != null) rescb(returnType, www, returnString, returnTable);
			};
		}
	}
}
