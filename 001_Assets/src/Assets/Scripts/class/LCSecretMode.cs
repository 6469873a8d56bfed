/*
 * Collects numeric inputs and, when they match the digits of a fixed key, switches the platform
 * between the product and beta servers and reloads the game. Each AddInput call restarts a
 * five-second timeout that clears the collected inputs, so the whole sequence must be entered
 * without a five-second pause. Both restart methods tear down the same persistent objects and
 * singletons before loading the loading scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LCSecretMode : MonoBehaviour {

	/// <summary>
	/// Inputs collected so far, compared position by position with the key's digits.
	/// </summary>
	List<int> _indexList = new List<int> ();
	readonly string _kSecretKey = "01244442";

	/// <summary>
	/// Same teardown as RestartToDevelopMode, but it selects the product server and turns develop
	/// mode off.
	/// </summary>
	void RestartToReleaseMode() {
		DiscoPandaGamePlatform.serverType = SERVERTYPE.PRODUCT;
		DiscoPandaGamePlatform.developMode = false;
		
		DestroyImmediate (AudioPlayer.GetInstance().gameObject);
		DestroyImmediate (LCSocialPlatform.LCSocialPlatformGameObject);
		LCSocialPlatform.userImageManager = null;
		DestroyImmediate (GameManager.loadingScreen.gameObject);
		DestroyImmediate (RestAPI.singleton.gameObject);
		RestAPI.singleton = null;
		LCInAppPurchaseManager.singleton = null;
		GameManager.loadingScreen = null;
		LCSocialPlatform.AllSocialInfoClear();
		AssetBundleManager.ClearAllAssetBundle();
		EmptyLoading.LoadLevelName = "AssetBundleLoad";
		Application.LoadLevel ("EmptyLoading");
	}

	void RestartToDevelopMode() {
		DiscoPandaGamePlatform.serverType = SERVERTYPE.BETA;
		DiscoPandaGamePlatform.developMode = true;

		DestroyImmediate (AudioPlayer.GetInstance().gameObject);
		DestroyImmediate (LCSocialPlatform.LCSocialPlatformGameObject);
		LCSocialPlatform.userImageManager = null;
		DestroyImmediate (GameManager.loadingScreen.gameObject);
		DestroyImmediate (RestAPI.singleton.gameObject);
		RestAPI.singleton = null;
		LCInAppPurchaseManager.singleton = null;
		GameManager.loadingScreen = null;
		LCSocialPlatform.AllSocialInfoClear();
		AssetBundleManager.ClearAllAssetBundle();
		EmptyLoading.LoadLevelName = "AssetBundleLoad";
		Application.LoadLevel ("EmptyLoading");
	}

	public void AddInput(int index) {
		StopCoroutine ("Co_CheckTimeout");
		StartCoroutine ("Co_CheckTimeout");

		_indexList.Add (index);
		Debug.Log("Count :" + _indexList.Count + " / " + _kSecretKey.Length);
		
		// The check runs only when the input count equals the key length. A wrong full-length
		// sequence is not cleared here, so further inputs push the count past the key length, and
		// nothing can match until the timeout clears the list.
		if (_indexList.Count != _kSecretKey.Length) 
			return;

		for (int i=0; i<_kSecretKey.Length; ++i) {
			// Each key character is parsed as one digit, e.g. '4' becomes 4, and compared with the
			// input at the same index.
			int num = System.Convert.ToInt32(_kSecretKey[i].ToString());


			Debug.Log("Num:" + num + "/Key:"+_kSecretKey[i]);

			if (num != _indexList[i])
				return;
		}

		// A match toggles the mode: develop mode restarts to release, otherwise to develop.
		if (DiscoPandaGamePlatform.developMode == true) {
			RestartToReleaseMode ();
		} else {
			RestartToDevelopMode ();
		}
	}

	IEnumerator Co_CheckTimeout() {
		yield return new WaitForSeconds (5f);
		Debug.Log ("Clear");
		_indexList.Clear ();
	}
}
