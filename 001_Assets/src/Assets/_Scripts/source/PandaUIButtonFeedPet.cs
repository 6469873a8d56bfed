/*
 * Button that opens a confirmation modal only when a pet id is set, then asks the server to feed
 * that pet and reloads the current scene on success. A server-time mismatch triggers one
 * server-time fetch and a single resend; any other failure status goes to the loading screen's
 * error display.
 */
using UnityEngine;
using System.Collections;

public class PandaUIButtonFeedPet : PandaUIButtonOpenModal {
	public string petID = string.Empty;
	/// <summary>
	/// Set after the first server-time retry, so a second time-variation status is reported as an
	/// error instead of looping.
	/// </summary>
	bool failedAuthtryAgain = false;

	protected override void ButtonClicked(){
		if(petID != string.Empty){
			base.ButtonClicked();
		}
	}
	
	protected override void GotConfirmFromModal(){
		if(RestAPI.singleton != null && petID != string.Empty){
			RestAPI.singleton.FeedToPet( new RestAPIReturnCallback( RestAPICallback ), petID );
		}
	}
	
	void RestAPICallbackServerTime( System.Collections.Hashtable returnData ){
		if(returnData.ContainsKey("status")){
			if((int)returnData["status"] != (int)STATUS.SUCCESS){
				GameManager.loadingScreen.Error((STATUS)((int)returnData["status"]), "FP093GF:"+( returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty ));
				return;
			}
		}
		else{
			Debug.Log ("returnData[\"status\"] = null");
		}
		// With server time refreshed, the feed request is sent again.
		GotConfirmFromModal();
	}
	
	void RestAPICallback( System.Collections.Hashtable returnData ){
		if(returnData.ContainsKey("status")){
			if((int)returnData["status"] == (int)STATUS.SERVER_TIME_VARIATION && failedAuthtryAgain == false){
				RestAPI.singleton.GetServerUnixTime( new RestAPIReturnCallback( RestAPICallbackServerTime ));
				failedAuthtryAgain = true;
				return;
			}
			
			if((int)returnData["status"] != (int)STATUS.SUCCESS){
				GameManager.loadingScreen.Error((STATUS)((int)returnData["status"]), "FP093GF:"+( returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty ));
				return;
			}
		}
		else{
			// A reply without a status is logged and then handled like a success.
			Debug.Log ("returnData[\"status\"] = null");
		}
		
		// Reset so a later feed can retry once again before the current scene is reloaded.
		failedAuthtryAgain = false;
		Application.LoadLevel(Application.loadedLevel);
	}	
	
}
