/*
 * Shows a vertically scrolling ranking list that the user drags. RestAPICallback turns the
 * "ranking" list of a server reply into one PokeUserInfo row per entry, numbered from 1, and adds
 * a closing lastInfo object. Update then places every row 2 units apart, shifts them all by
 * pageScrolled while the left mouse button drags, and deactivates those outside the visible band.
 * Start has to run before the callback, because it creates the list the rows are added to.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PokeScroll : MonoBehaviour {
	private int numOfFriends;
	public PokeUserInfo userInfoPrefab;
	private List<PokeUserInfo> userInfos;
	public GameObject lastInfoPrefab;
	private GameObject lastInfo;
	
	private Vector3 lastMouseInput;
	private float pageScrolled;
	
	// Use this for initialization
	void Start () {
		userInfos = new List<PokeUserInfo>();
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0)) {
			lastMouseInput = Input.mousePosition;
		}
		else if(Input.GetMouseButton(0)) {
			Vector3 nowMouseInput = Input.mousePosition;
			// Dragging upward makes pageScrolled more negative, which lifts every row because a
			// row's y is 2.5 - 2i - pageScrolled.
			pageScrolled += ((lastMouseInput.y-nowMouseInput.y)) * 0.02f;
			if(pageScrolled>0) pageScrolled = 0;
			// With 10 rows the floor is -15, which leaves row 9 at y -0.5 and lastInfo at -2.5.
			if(pageScrolled<5-(userInfos.Count*2)) pageScrolled = 5-(userInfos.Count*2);
			lastMouseInput = nowMouseInput;
		}
		
		int i=0;
		for(i=0; i<userInfos.Count; i++) {
			float deg = 2.5f-i*2-pageScrolled;
			userInfos[i].transform.position = new Vector3(0, deg, -1.5f);
			
			if(deg>4.4f || deg<-5)
				userInfos[i].gameObject.SetActiveRecursively(false);
			else
				userInfos[i].gameObject.SetActiveRecursively(true);
		}
		
		// The loop leaves i at the row count, so lastInfo takes the slot after the last row.
		float deg2 = 2.5f-i*2-pageScrolled;
		lastInfo.transform.position = new Vector3(0, deg2, -1.5f);
		if(deg2>4.4f || deg2<-5)
			lastInfo.SetActiveRecursively(false);
		else
			lastInfo.SetActiveRecursively(true);
	}
	
	void RestAPICallback(Hashtable returnData)
	{
		if(returnData.ContainsKey("status")) {
			if((int)returnData["status"] != 0) { //!요청에 대한 성공적인 리턴값이 아닌 경우
				GameManager.loadingScreen.Error((STATUS)(int)returnData["status"], "PS048GF:" + (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty));
				return;
			}
		} else {
			// A reply with no status is only logged and is still read as a ranking list.
			Debug.Log("returnData[\"status\"] = null");
		}	
		
		List<SocialUserInfo> data = returnData["ranking"] as List<SocialUserInfo>;
		numOfFriends = data.Count;
		
		int i;
		for(i=0; i<numOfFriends; i++) {
			PokeUserInfo rankingInfoTemp = (PokeUserInfo)(Instantiate(userInfoPrefab));
			// Update replaces this spot with its own layout on the next frame.
			rankingInfoTemp.transform.position = new Vector3(0, 4-i*2 , -1f);
			rankingInfoTemp.ranking.text = (i+1).ToString();
			rankingInfoTemp.username.text = data[i].userName;
			rankingInfoTemp.score.text = data[i].score.ToString();
			userInfos.Add(rankingInfoTemp);
		}
		
		lastInfo = (GameObject)(Instantiate(lastInfoPrefab));
		lastInfo.transform.position = new Vector3(0, 2.5f-i*2 , -1.5f);
	}
}
