/*
 * Holds the ItemBoards for all pets and scrolls them sideways by mouse drag with momentum. Start
 * calls the collection callback with null to build boardList at once, then puts the board for
 * GameManager.PetCollectionButtonID at x = 0 and the others at x = 20. While enableScroll is on,
 * Update later moves each board to its slot. boardList follows the order of
 * DiscoPandaGamePlatform.petList and holds only boards whose pet id appears there. pageScrolled is
 * static, so SetPageScroll can set it from elsewhere and it carries over between instances. On a
 * status-25 response the callback asks once for server time, and the server-time callback requests
 * the collection again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemCollection : MonoBehaviour
{

	public ItemBoard[] boards;
	private List<ItemBoard> boardList;
	public bool enableScroll = false;
	Vector3 lastMouseInput;
	static float pageScrolled;
	float lastMouseMovements;
	private static readonly float boxWidth = 9.50f;

	bool failedAuthtryAgainItemCollection = false;

	private void Start()
	{
		RestAPICallbackPetGambleCollection(null);
		foreach(ItemBoard board in boards )
		{
			if(GameManager.PetCollectionButtonID == board.petID)
			{
				board.transform.position = new Vector3(0,board.transform.position.y,board.transform.position.z);
			}
			else
			{
				board.transform.position = new Vector3(20,board.transform.position.y,board.transform.position.z);
			}
		}
	}

	private void OnDestroy()
	{
		if (ItemPieceSignNew.newCollections != null) 
		{
			ItemPieceSignNew.newCollections.Clear ();
		}
	}

	/// <summary>
	/// Each page is one board width, so page 2 gives -19.
	/// </summary>
	public static void SetPageScroll(int page)
	{
		pageScrolled = -boxWidth * page;
	}
	private void Update()
	{
		// delta scroll
		float scroll = 0;
		if ( Input.GetMouseButtonDown (0) )
		{
			lastMouseInput = Input.mousePosition;
			lastMouseMovements = 0;
		}
		else if( Input.GetMouseButton(0) || Input.GetMouseButtonUp (0) )
		{
			Vector3 scrInput = Input.mousePosition;
			// Horizontal mouse movement since the last frame, scaled by 0.02, so a 50-pixel drag
			// to the right adds 1.0; lastMouseMovements keeps the last nonzero step for momentum.
			scroll = -( lastMouseInput - scrInput ).x*0.02f;
			lastMouseInput = scrInput;
			if(scroll != 0)
			{
				lastMouseMovements = scroll;
			}
		}



		// Apply scroll
		if ( Input.GetMouseButton(0) || Input.GetMouseButtonUp (0) ) 
		{
			// While dragging, and on the release frame, the drag step is applied; otherwise the
			// remembered step keeps being added each frame.
			pageScrolled += scroll;
		} else {
			pageScrolled += lastMouseMovements;
		}

		// Scrolling is kept between 0 and 13 - Count * 9.5, e.g. -25 for four boards; with two or
		// fewer boards it stays at 0.
		if(pageScrolled > 0)
		{
			pageScrolled = 0;
		}

		if(boardList.Count>2)
		{
			if( pageScrolled < 13-boardList.Count*boxWidth )
			{
				pageScrolled = 13-boardList.Count*boxWidth;
			}
		}
		else
		{
			pageScrolled = 0;
		}

		// Once the button is not held, momentum moves 0.03 per frame toward zero, so a 0.1 step
		// adds 0.1, 0.07, 0.04 and 0.01 before stopping.
		if (Input.GetMouseButton (0) && !(Input.GetMouseButtonUp (0)) ) {
		} else {
			if (lastMouseMovements > 0) {
				lastMouseMovements -= 0.03f;
				if (lastMouseMovements < 0) {
					lastMouseMovements = 0;
				}
			} else if (lastMouseMovements < 0) {
				lastMouseMovements += 0.03f;
				if (lastMouseMovements > 0) {
					lastMouseMovements = 0;
				}
			}
		}

		for (int i = 0; i < boardList.Count; i++) {
			if (enableScroll) {
				// Board i sits at i * 9.5 - 1.7 plus the scroll offset.
				boardList[i].transform.position = new Vector3(i * boxWidth - 1.7f + pageScrolled, boardList[i].transform.position.y, boardList[i].transform.position.z);
			}
		}

		
	}



	/// <summary>
	/// A null argument (the Start call) or status 0 goes on to build the list. Status 25 on the
	/// first try asks for server time and sets the retry flag instead. Any other nonzero status
	/// shows an error prefixed with "IC086GF:" plus the error code.
	/// </summary>
	private void RestAPICallbackPetGambleCollection(Hashtable returnData)
	{
		if(returnData!=null)
		{
			if (returnData.ContainsKey ("status")) 
			{
				if((int)returnData["status"]==25 && !failedAuthtryAgainItemCollection)
				{
					RestAPI.singleton.GetServerUnixTime ( RestAPICallbackServerTime );
					failedAuthtryAgainItemCollection = true;
					return;
				}
				else if((int)returnData ["status"] != 0) 
				{
					GameManager.loadingScreen.Error((STATUS)((int)returnData["status"]), "IC086GF:"+ (returnData ["errorCode"] != null ? returnData ["errorCode"].ToString () : string.Empty));
					return;
				}
			}
			else
			{
				Debug.Log("returnData[\"status\"] = null");
			}
		}

		// Both flags are cleared after a usable response, so a later status 25 can trigger the
		// retry again.
		GameManager.itemCollectionRefreshNeeded = false;
		failedAuthtryAgainItemCollection = false;
		if( Application.loadedLevelName == "PetStore" )
		{
			PandaUIButtonGotcha.autoGotchaOpen = true;
		}

		ShowIfCollectionNew.newCollectionGot = false;


		// setting board List
		boardList = new List<ItemBoard>();
		List<PETINFO> petList = DiscoPandaGamePlatform.petList;

		// The break keeps each pet entry from adding more than one board.
		foreach (PETINFO item in petList) 
		{
			foreach (ItemBoard board in boards)
			{ 
				if (item.id == ((int)board.petID).ToString ()) 
				{
					boardList.Add (board);
					break;
				}
			}
		}

		GameManager.LoadingScreenOff();
	}
		

	private void RestAPICallbackServerTime(Hashtable returnData)
	{
		if (returnData.ContainsKey ("status")) 
		{
			if((int)returnData ["status"] != 0) 
			{
				GameManager.loadingScreen.Error((STATUS)((int)returnData["status"]), "IC086GF:"+ (returnData ["errorCode"] != null ? returnData ["errorCode"].ToString () : string.Empty));
				return;
			}
		}
		else
		{
			Debug.Log("returnData[\"status\"] = null");
		}

		// The collection is requested again only if a refresh is still needed and a status-25
		// retry is pending.
		if (GameManager.itemCollectionRefreshNeeded&&failedAuthtryAgainItemCollection) 
		{
			RestAPI.singleton.GetPetGambleCollection (RestAPICallbackPetGambleCollection);
		}
	}
}
