/*
 * Builds a scrollable message inbox. Awake shows a loading screen and requests the message list.
 * On success, the callback creates one MessageFrame per entry in the shared user message list,
 * fills in its text, sender name, reward icon and amount, and stores the frames in msgInfos. Each
 * frame, Update turns mouse drags into a scroll offset with decaying momentum, then repositions
 * the frames and deactivates those outside the visible band. MessageReceived removes one message,
 * destroys every frame and rebuilds them by calling the callback directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WELROFEN;

public class MessageBox : MonoBehaviour {
	
	private string levelName;
	
	public MessageFrame mFramePrefab;
	private bool loaded = false;
	
	public TextMesh m_TextEmpty;
	public GameObject m_imgEmpty;
	
	public PandaUIButtonAcceptAll m_BtnAcceptAll;
	
	private List<MessageFrame> msgInfos;
	
	/// <summary>
	/// Vertical spacing between frames in world units, used both for layout and for the scroll
	/// limits.
	/// </summary>
	private static readonly float rankBlockHeight = 2.1f;
	
	private Vector3 lastMouseInput;
	private float lastMouseMovements;
	
	/// <summary>
	/// Scroll offset. -2 is the top limit, and Update keeps it there whenever there are four
	/// messages or fewer.
	/// </summary>
	private float pageScrolled = -2f;
	
	
	void Awake ()
	{
		msgInfos = new List<MessageFrame>();

		// Only the Success and default branches of the callback turn this screen off, so a
		// TryAgain result leaves it on.
		GameManager.LoadingScreenOn(-20f);
		IXNEBEX.Server.Request.Message.GetMessageList(GetAllMessageCallback);
		levelName = Application.loadedLevelName;
	
	}
	
	private void Update ()
	{

		float movements = 0;
			
		
		if(Input.GetMouseButtonDown(0)) 
		{ 
			lastMouseInput = Input.mousePosition;
			lastMouseMovements = 0;
		}
		else if(Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)) 
		{ 
			Vector3 currentMouseInput = Input.mousePosition;		
			
			// The drag distance is scaled by 0.02, so a 100-pixel downward drag adds 2 units and
			// moves the frames down.
			movements = (lastMouseInput.y - currentMouseInput.y)*0.02f;
			lastMouseInput = currentMouseInput;	
			
			// A zero delta keeps the last non-zero delta, which becomes the fling speed after
			// release.
			if(movements != 0)
				lastMouseMovements = movements;
		}
		
		// While the button is held, and on the release frame, the scroll follows the pointer.
		// Otherwise it coasts on the stored momentum.
		if(Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
			pageScrolled += movements;
		else
			pageScrolled += lastMouseMovements;
		if(pageScrolled > -2) pageScrolled = -2;
		
		if(msgInfos.Count > 4)
		{
			// Bottom limit. With 10 messages it is 8 - 21 = -13, so the offset stays within [-13,
			// -2].
			if(pageScrolled < 8 - (msgInfos.Count * rankBlockHeight)) pageScrolled =8 - (msgInfos.Count * rankBlockHeight);
		}
		else pageScrolled = -2;
		
		// Momentum decays by 0.03 per frame toward zero without crossing it, for example 0.1,
		// 0.07, 0.04, 0.01, 0.
		if(!Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
		{
			if(lastMouseMovements > 0)
			{
				lastMouseMovements -= 0.03f;
				if(lastMouseMovements < 0 ) lastMouseMovements = 0;
			}
			else if(lastMouseMovements < 0)
			{
				lastMouseMovements += 0.03f;
				if(lastMouseMovements > 0) lastMouseMovements = 0;
			}
		}
		
		
		for(int i=0 ; i<msgInfos.Count ; i++)
		{
			// With the offset at -2, frame 0 sits at 4.5 and frame 1 at 2.4.
			float position = 2.5f-(i*rankBlockHeight)-pageScrolled;
			msgInfos[i].transform.position = new Vector3(0, position, -1.5f);
			
			if(position > 6.7f || position < -6.4f)
			{
				msgInfos[i].gameObject.SetActiveRecursively( false );
			}
			else
			{
				msgInfos[i].gameObject.SetActiveRecursively( true );	
			}
			
			for(int j = 0 ; j<msgInfos[i].transform.childCount ; j++)
			{
				// The shader receives clipping bounds. Children without a usable renderer throw,
				// and the empty catch skips them.
				try{
				msgInfos[i].transform.GetChild(j).renderer.material.SetFloat("_TopBound", 6.4f);
				msgInfos[i].transform.GetChild(j).renderer.material.SetFloat("_DownBound", -3.6f);
				}
				catch{}
			}
		}
	}
	
	private void GetAllMessageCallback(LCRestAPIResultType returnType, WWW www, string returnString, Hashtable returnTable)
	{
		switch(returnType)
		{
			case LCRestAPIResultType.TryAgain:
				break;
			case LCRestAPIResultType.Success:
				GameManager.LoadingScreenOff();
				// Frames are built from the cached user message list, not from the response
				// arguments, which lets MessageReceived pass nulls.
				for(int i=0; i<LCSocialPlatform.myUserInfo.messageList.Count; i++)
				{
					MessageFrame tempFrame = (Instantiate(mFramePrefab) as MessageFrame);
					tempFrame.id = LCSocialPlatform.myUserInfo.messageList[i].id;
					tempFrame.mb = this;
					
					string senderID = LCSocialPlatform.myUserInfo.messageList[i].senderId;
					tempFrame.senderType = LCSocialPlatform.myUserInfo.messageList[i].senderType;
					
					int textID = 0;
	
					// A numeric message is treated as a text-table id. Any other message is shown
					// literally, with escaped "\n" sequences turned into line breaks.
					if(int.TryParse(LCSocialPlatform.myUserInfo.messageList[i].message, out textID))
					{
						tempFrame.tmesh.text = PandaUITextMesh.GetText(textID);
					}
					else
					{
						tempFrame.tmesh.text = LCSocialPlatform.myUserInfo.messageList[i].message.Replace("\\n","\n");
					}
					
					//profile picture
					if(string.IsNullOrEmpty(LCSocialPlatform.myUserInfo.messageList[i].imageUrl)==false)
					{
						
						LCSocialPlatform.LoadUserProfileImage_URL(
						PLATFORM.AfreecaTV, tempFrame.picture, LCSocialPlatform.myUserInfo.messageList[i].imageUrl,false);
					}
					

					
					// Admin messages with an empty sender name get a fixed studio name. Any type
					// other than admin or sys counts as user-to-user: an empty body is replaced by
					// a localized text, and the twinkle sign is removed.
					if(tempFrame.senderType == "admin")
					{
						if(string.IsNullOrEmpty(LCSocialPlatform.myUserInfo.messageList[i].senderName) == true)
						{
						    tempFrame.username.text = "Northwind Studio";
						}
						else
						{
						    tempFrame.username.text = LCSocialPlatform.myUserInfo.messageList[i].senderName;
						}
					}
					else if(tempFrame.senderType == "sys")
					{
						tempFrame.username.text = LCSocialPlatform.myUserInfo.messageList[i].senderName;
					}
					
					else//from user to user
					{
						if(string.IsNullOrEmpty(LCSocialPlatform.myUserInfo.messageList[i].message) == true)
						{
							tempFrame.tmesh.text = PandaUITextMesh.GetText(2021);
						}
						tempFrame.username.text = LCSocialPlatform.myUserInfo.messageList[i].senderName;	
						Destroy(tempFrame.signTwinkle);
					}
					
					Debug.Log(i + " : " + LCSocialPlatform.myUserInfo.messageList[i].itemType);

					// System and admin senders get the "Many" variant of the icon. Item types not
					// listed here show no icon.
					if(LCSocialPlatform.myUserInfo.messageList[i].itemType == ITEMTYPE.CASH)
					{
						if(tempFrame.senderType == "sys" || tempFrame.senderType == "admin")
						{
							tempFrame.signManyCash.renderer.enabled = true;

						}
						else
						{
							tempFrame.signCash.renderer.enabled = true;
						}
					}

					else if(LCSocialPlatform.myUserInfo.messageList[i].itemType == ITEMTYPE.COIN)
					{
					
						if(tempFrame.senderType == "sys" || tempFrame.senderType == "admin")
						{
							tempFrame.signManyCoin.renderer.enabled = true;
						}
						else
						{
							tempFrame.signCoin.renderer.enabled = true;
						}
					}
					else if(LCSocialPlatform.myUserInfo.messageList[i].itemType == ITEMTYPE.ENERGY)
					{
					
						if(tempFrame.senderType == "sys" || tempFrame.senderType == "admin")
						{
							tempFrame.signManyEnergy.renderer.enabled = true;
						}
						else
						{
							tempFrame.signEnergy.renderer.enabled = true;
						}
					}
					
					else if(LCSocialPlatform.myUserInfo.messageList[i].itemType == ITEMTYPE.EXP)
					{
						if(tempFrame.senderType == "sys" || tempFrame.senderType == "admin")
						{
							tempFrame.signManyExp.renderer.enabled = true;
						}
						
						else
						{
							tempFrame.signExp.renderer.enabled = true;
						}
						
					}
					
					// Wrapping runs before "|" becomes a line break, so each "|" counts as one
					// character toward the line length.
					tempFrame.tmesh.text = SpliteString(tempFrame.tmesh.text, 22);
					tempFrame.tmesh.text = tempFrame.tmesh.text.Replace("|", "\n");
					
					tempFrame.numOfRewardText.text = "+" + LCSocialPlatform.myUserInfo.messageList[i].itemAmount.ToString();
						
					
					// Update overwrites this position on the next frame. Frames start inactive
					// until Update activates those inside the band.
					tempFrame.transform.position = new Vector3(0, i*-rankBlockHeight+4, -3);
					
					tempFrame.gameObject.SetActiveRecursively( false );
					
					msgInfos.Add(tempFrame);
				}
				// The new-message count is reset once the list has been shown.
				LCSocialPlatform.myUserInfo.numOfNewMessage = 0;
			
				// The empty-state text stays hidden in both branches. Only the image and the
				// accept-all button change with the message count.
				if(LCSocialPlatform.myUserInfo.messageList.Count > 0)
				{
					m_TextEmpty.renderer.enabled = false;
					m_imgEmpty.renderer.enabled = false;
					m_BtnAcceptAll.gameObject.active = true;
				}
				else
				{
					m_TextEmpty.renderer.enabled = false;
					m_imgEmpty.renderer.enabled = true;	
					m_BtnAcceptAll.gameObject.active = false;
				}
				
				// Logs an analytics event for opening the inbox, with the user's level and id.
				Dictionary<string, string> flurryParameters = new Dictionary<string, string>();
				flurryParameters.Add("UserLevel", LCSocialPlatform.myUserInfo.level + "");
                flurryParameters.Add("UserID", LCSocialPlatform.myUserInfo.userId);
				LCFlurry.LogFlurryWithParameters("Scene_MessageBox", false, flurryParameters);
				break;
			
			// Any other result hides the loading screen and builds no frames.
			default:
				GameManager.LoadingScreenOff();
				break;
		}
	}
	
	/// <summary>
	/// Removes only the first message with a matching id. When nothing matches, the list still gets
	/// rebuilt. The scroll offset is kept, and Update clamps it to the new limits.
	/// </summary>
	public void MessageReceived(string id)
	{
		for(int i = 0 ; i < LCSocialPlatform.myUserInfo.messageList.Count ; i++)
		{
			if(LCSocialPlatform.myUserInfo.messageList[i].id == id)
			{
				LCSocialPlatform.myUserInfo.messageList.RemoveAt(i);
				break;
			}
		}
		
		foreach(MessageFrame msg in msgInfos)
		{
			Destroy(msg.gameObject);
		}
		msgInfos.Clear();
		
		loaded = false;
		
		GetAllMessageCallback(LCRestAPIResultType.Success, null, null, null);
	}
	
	
	
	//string Slicer
	private string SpliteString(string textBody, int lineLength)
	{
		// Text of 22 characters or fewer is returned unchanged. An existing "\n" within the first
		// lineLength characters ends a line there. Otherwise a line break is forced after
		// lineLength + 1 characters, even mid-word. For example, 30 characters without breaks
		// become 23 characters, a newline, then the last 7.
		string sReturn = string.Empty;
		
		int maxLength = lineLength;
		int legthSubString = maxLength;
		
		while (legthSubString < textBody.Length)
		{
			int i = textBody.IndexOf("\n", 0, Mathf.Min(lineLength, textBody.Length)) ;
			if (i != -1 && i < maxLength)
			{
				sReturn += textBody.Substring (0, i + 1);
				textBody = textBody.Substring(i + 1);
			}
			else 
			{
				sReturn += textBody.Substring (0, maxLength + 1 ) + "\n";
				textBody = textBody.Substring(maxLength + 1);
			}
		}
		sReturn += textBody;
		return sReturn;
	}
}
