/*
 * Message button. Every frame it shows newSign while the user has unread messages. A click logs an
 * analytics event. If the REST connection is disconnected, the click shows an error. Otherwise it
 * records the current scene in the window queue and loads the MessageBox scene.
 */
using UnityEngine;
using System;

using ZalreLia;
using ZalreLia.RGA;
using IXNEBEX;

public class PandaUIButtonMessage : PandaUIButton {
		public GameObject newSign;
		
		// Use this for initialization
		protected override void Start () {
				base.Start();
				
		}
		
		
		protected override void Update() {
				base.Update();
				CheckNewSign();
		}
		
		protected override void	ButtonClicked()
		{
				RGAnalyticsManager.SendEvent("StartScreen", "Message");
				
				if(WELROFEN.LCRestAPI.connectionType == WELROFEN.LCRestAPIConnectionType.Disconnect) {
						GameManager.loadingScreen.Error(PandaUITextMesh.GetText(5000), PandaUITextMesh.GetText(5012));
						return;
				}
				
				GameManager.windowQueue.Add(Application.loadedLevelName);
				// Drops a MessageBox entry from the queue so the queue never holds the message
				// scene itself.
				if(GameManager.windowQueue.Contains("MessageBox")) {
						GameManager.windowQueue.Remove("MessageBox");
				}
				Application.LoadLevel("MessageBox");
		}
		
		void	CheckNewSign()
		{
				if(newSign != null) {
						if(LCSocialPlatform.myUserInfo.numOfNewMessage > 0) {
								if(!newSign.activeInHierarchy) 
										newSign.SetActive(true);		
						} else {
								newSign.SetActive(false);
						}
				}
		}
		
}
