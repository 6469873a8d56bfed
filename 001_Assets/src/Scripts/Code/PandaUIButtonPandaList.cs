/*
 * Character-shop button on the main screen. Start restores the selected panda and reapplies a
 * panda saved during fever mode. It then locks or unlocks the button by user level and runs a
 * one-time tutorial unlock at level 2 or higher. SetPanda shows a "new" marker when any unowned
 * panda's mission is met. SetPandaReal and SetPandaReal2 then display the active or free panda's
 * face, level and description. They also persist the choice and load its voice clips. The tutorial
 * popup's confirm plays the lock model's animation. A coroutine then destroys the model and
 * re-runs the unlock check.
 */
using UnityEngine;
using System;
using System.Collections;

using ZalreLia;
using IXNEBEX;


using System.Collections.Generic;



public class PandaUIButtonPandaList : PandaUIButtonLoadScene {
		
		public Notice				popupNoticePrefab				= null;
		
		

		public GameObject       	pandaFace 						= null;
		public GameObject       	pandaLockFBX 					= null;
		
		public GameObject           pandaUnlockModalPrefab1			= null;



		public tk2dTextMesh			textLevel 						= null;
		public TextMesh        		textDesc 						= null;
		
		public GameObject			MSG								= null;
		public GameObject			MSGnew							= null;
		public Material[]			classMats;
		
		/// <summary>
		/// Static, so it lives beyond this instance and survives scene loads; it records which
		/// panda's sounds are currently loaded to skip reloading the same set.
		/// </summary>
		static	string				loadedSoundID					= string.Empty;
		
		public static string LoadedSoundID
		{
				get { return loadedSoundID; }
				set { loadedSoundID = value; }
		}
		
		// Use this for initialization
		void Awake () {
				
				// Hides the new marker and blocks clicks before Start decides the locked state;
				// SetPanda may turn the marker back on.
				MSGnew.renderer.enabled = false;
				collider.enabled = false;
		}
		
		protected override void    Start()
		{
				base.Start();

				
				string tmp = PlayerPrefs.GetString("CurrentPanda");
				// Falls back to the default panda ID when no selection was ever saved.
				if(string.IsNullOrEmpty(tmp)) tmp = "1101";
				IXNEBEX.PandaManager.SelectPanda(tmp);
				
				// Restores the panda saved during fever mode. Every panda is deactivated, then the
				// saved skin and its base panda are activated. The saved ID is cleared only when
				// the skin is found. int.Parse throws on a non-numeric ID.
				if(!string.IsNullOrEmpty(GameManager.savePandaIDInFeverMode))
				{

					List<PANDAINFO> pandaList = PandaChecker.GetPandaInfoList(true);
					if (pandaList != null) {
							foreach (PANDAINFO panda in pandaList) {
									panda.activated = false;
							}
					}

						PANDAINFO toActivate = PandaChecker.GetPandainfoFromID(int.Parse( GameManager.savePandaIDInFeverMode));
						PANDAINFO toActivate2 = PandaChecker.GetBasePandaInfoFromSkinID(int.Parse(GameManager.savePandaIDInFeverMode));
						if(toActivate != null) {
								toActivate.activated = true;
								toActivate2.activated = true;
								GameManager.savePandaIDInFeverMode = string.Empty ;
						}
				}

				if(pandaFace != null)
					pandaFace.renderer.enabled = false;

				// Stops the lock model's animation so it rests until UnlockPandaShop plays "play".
				if( pandaLockFBX )
					pandaLockFBX.animation.Stop();
				

				
				// Runs the lock check before SetPanda, so the face and text are shown for the
				// state just decided.
				CheckPandaShopUnlock();
				SetPanda();
		}
		/// <summary>
		/// Three cases. Below level 2 the button is hidden and the lock model shown. At level 2 or
		/// higher on the first visit, the default panda is unlocked offline and selected. That path
		/// also queues the selection and tutorial status for sync, saves all user data and opens
		/// the tutorial popup. At level 2 or higher after the tutorial, the button and face are
		/// shown and the lock model hidden.
		/// </summary>
		void CheckPandaShopUnlock()
		{
				if(LCSocialPlatform.myUserInfo.level >= 2) {
						if(!LCSocialPlatform.myUserInfo.isCharacterTutorialDone) {
								this.gameObject.collider.enabled = false;
								this.gameObject.renderer.enabled = false;
								if(pandaFace != null) pandaFace.renderer.enabled = false;
								if( pandaLockFBX ) pandaLockFBX.SetActive(true);
								IXNEBEX.Server.Offline.Panda.MissionUnlockPanda(null ,"1101", true);
								IXNEBEX.PandaManager.SelectPanda("1101");
								
								IXNEBEX.UserManager.lastSyncInfo.pandaNewSelected = "1101";
								
								SetCharacterTutorial();
								
								IXNEBEX.UserManager.AddNewTutorialStatusForSync(isCharacterTutorialDone: true);
								
								IXNEBEX.DataIOManager.SaveUserAll();
						} else {
								this.gameObject.collider.enabled = true;
								this.gameObject.renderer.enabled = true;
								if( pandaFace != null ) pandaFace.renderer.enabled = true;
								setPandaFace();
								
								if( pandaLockFBX ) pandaLockFBX.SetActive(false);
						}
				} 
				else if(LCSocialPlatform.myUserInfo.level < 2) {
						this.gameObject.collider.enabled = false;
						this.gameObject.renderer.enabled = false;
						if(pandaFace != null) pandaFace.renderer.enabled = false;
						if( pandaLockFBX ) pandaLockFBX.SetActive(true);
				}
		}
		protected override void Update()
		{
				base.Update();
		}
		
		protected override void ButtonClicked()
		{
				// Base behaviour runs first; the unlock sound plays only if an AudioPlayer
				// instance exists.
				base.ButtonClicked();
			
				if( AudioPlayer.GetInstance() )
					AudioPlayer.GetInstance().PlaySoundFile("Game_Unlock_CharacterShop");
		}
		
		/// <summary>
		/// Sets the marker if at least one panda with level below 1 has its mission met. For
		/// example, missionType "score" with missionCount 1000 and allBestScore 1200 qualifies. An
		/// unknown missionType never matches. The marker is never hidden here, only shown.
		/// </summary>
		public void    SetPanda()
		{
				for(int i=0; i<DiscoPandaGamePlatform.PandaList.Count; i++) {
						if(DiscoPandaGamePlatform.PandaList[i].level < 1)
						{
								if(  (DiscoPandaGamePlatform.PandaList[i].missionType == "userlevel"  &&  DiscoPandaGamePlatform.PandaList[i].missionCount <= LCSocialPlatform.myUserInfo.level)
								   || (DiscoPandaGamePlatform.PandaList[i].missionType == "gamecount"   &&  DiscoPandaGamePlatform.PandaList[i].missionCount <= LCSocialPlatform.myUserInfo.gameCompleteCount)
								   || (DiscoPandaGamePlatform.PandaList[i].missionType == "score"       &&  DiscoPandaGamePlatform.PandaList[i].missionCount <= LCSocialPlatform.myUserInfo.allBestScore)
								   || (DiscoPandaGamePlatform.PandaList[i].missionType == "petcount"    &&  DiscoPandaGamePlatform.PandaList[i].missionCount <= GetMyPetCount())
								   || (DiscoPandaGamePlatform.PandaList[i].missionType == "pandacount"  &&  DiscoPandaGamePlatform.PandaList[i].missionCount <= GetMyPandaCount())
								   || (DiscoPandaGamePlatform.PandaList[i].missionType == "invite"      &&  DiscoPandaGamePlatform.PandaList[i].missionCount <= LCSocialPlatform.myUserInfo.inviteCount)
								   || (DiscoPandaGamePlatform.PandaList[i].missionType == "perfectcount"&&  DiscoPandaGamePlatform.PandaList[i].missionCount <= LCSocialPlatform.myUserInfo.allBestPerfect)){
								if(MSGnew != null) 
									MSGnew.renderer.enabled = true;
								}

						}
				}
				
				
				// An owned free panda also raises the new marker, whatever the mission results.
				if(BuffPanda.freePanda.level > 0)
						if(MSGnew != null) 
								MSGnew.renderer.enabled = true;
				
				SetPandaReal();
		}

		/// <summary>
		/// Counts unlocked pets for the "petcount" mission.
		/// </summary>
		private int GetMyPetCount() {
				int value = 0;
				foreach(PETINFO pet in DiscoPandaGamePlatform.petList)
				{
						if(pet.isUnlocked) value++;
				}
				return value;
		}
		/// <summary>
		/// Counts pandas with level above 0, the same rule that treats level below 1 as not owned
		/// in SetPanda.
		/// </summary>
		private int GetMyPandaCount() {
				int value = 0;
				foreach(PANDAINFO panda in DiscoPandaGamePlatform.PandaList)
				{
						if(panda.level > 0) value++;
				}
				return value;
		}

		/// <summary>
		/// Clears the text and shows MSG as the empty state first. An activated active panda is
		/// shown and saved to PlayerPrefs, which turns off free-panda use. Otherwise the free panda
		/// is shown if in use. When neither holds, the texts stay empty and MSG stays visible.
		/// </summary>
		public void    SetPandaReal()
		{

				if(textLevel != null) 	textLevel.text = string.Empty;
				if(textDesc != null) 	textDesc.text = string.Empty;
				if(MSG != null)					MSG.renderer.enabled = true;

						
						PANDAINFO info = PandaChecker.GetActivePandainfo (true);
						if (info != null && info.activated) {
								SetPandaReal2 (info);

								BuffPanda.usingFreePanda = false;
								

								PlayerPrefs.SetInt ("UsingFreePanda", 0);

								// int.Parse requires a numeric panda ID.
								PlayerPrefs.SetInt ("UsingPanda", int.Parse (info.id));
								PlayerPrefs.SetInt ("UsingPandaLevel", info.level);

								PlayerPrefs.Save ();
								
						} else if (BuffPanda.usingFreePanda) {
								SetPandaReal2 (BuffPanda.freePanda);
						}
				
		}
	
	/// <summary>
	/// Loads the bust texture of the active panda into the face material; with no active panda the
	/// face is hidden.
	/// </summary>
	void setPandaFace()
	{
		PANDAINFO target = PandaChecker.GetActivePandainfo(true);		
		if(pandaFace != null && target != null) {

			Texture2D tex = PandaChecker.GetPandaInfoTextureBust(int.Parse(target.id));
			pandaFace.renderer.material.SetTexture("_MainTex", tex);
			pandaFace.renderer.enabled = true;

		} else if (pandaFace != null) {
				pandaFace.renderer.enabled = false;
		}
	}
	
	
	/// <summary>
	/// Displays the given panda and makes its ID the user's current pandaID. The face shown is
	/// still taken from the active panda, not from pandaInfo.
	/// </summary>
	public void    SetPandaReal2(PANDAINFO pandaInfo)
	{
		setPandaFace();
		if(MSG != null) MSG.renderer.enabled = false;

		if(textLevel != null) 	textLevel.text = "LV. " + pandaInfo.level;
		// Level descriptions store line breaks as the two characters backslash and n; this turns
		// them into real newlines.
		if(textDesc != null) 	textDesc.text = pandaInfo.levelDescription.Replace("\\n", "\n");
				
		LCSocialPlatform.myUserInfo.pandaID=pandaInfo.id;

				
				//Load Sound
				if( AudioPlayer.GetInstance () && loadedSoundID != pandaInfo.id 
						) {
								
						// Default clips go in first. Each override below replaces the same slot
						// only when the panda has a sound for that moment. The Fever8, store,
						// ready, oven and time-over slots have no default here.
						AudioPlayer.GetInstance().LoadSound( Soundlist.GameVoiceFever1, 	"Game_Fevervoice_1Disco" );
						AudioPlayer.GetInstance().LoadSound( Soundlist.GameVoiceFever2, 	"Game_Fevervoice_2Panda" );
						AudioPlayer.GetInstance().LoadSound( Soundlist.GameVoiceFever3, 	"Game_Fevervoice_3Panda" );
						AudioPlayer.GetInstance().LoadSound( Soundlist.GameVoiceFever7, 	"Game_Fevervoice_7Wongiok" );
						AudioPlayer.GetInstance().LoadSound( Soundlist.NewResultBJ  , 	"Game_Result_Boast" );
						AudioPlayer.GetInstance().LoadSound( Soundlist.Seconds10Left, 	"Game_StartEnd_10secondsleft" );
						
						if( PandaChecker.IsSoundAble(PandaAudioWhen.InGameFever1Disco, pandaInfo) )
						{
								AudioPlayer.GetInstance().LoadSound(Soundlist.GameVoiceFever1, PandaChecker.GetSoundName(PandaAudioWhen.InGameFever1Disco, pandaInfo));
						}
						if( PandaChecker.IsSoundAble(PandaAudioWhen.InGameFever2Panda, pandaInfo) )
						{
								AudioPlayer.GetInstance().LoadSound(Soundlist.GameVoiceFever2, PandaChecker.GetSoundName(PandaAudioWhen.InGameFever2Panda, pandaInfo));
						}
						if( PandaChecker.IsSoundAble(PandaAudioWhen.InGameFever3Panda, pandaInfo) )
						{
								AudioPlayer.GetInstance().LoadSound(Soundlist.GameVoiceFever3, PandaChecker.GetSoundName(PandaAudioWhen.InGameFever3Panda, pandaInfo));
						}
						if( PandaChecker.IsSoundAble(PandaAudioWhen.InGameFever7Wongiok, pandaInfo) )
						{
								AudioPlayer.GetInstance().LoadSound(Soundlist.GameVoiceFever7, PandaChecker.GetSoundName(PandaAudioWhen.InGameFever7Wongiok, pandaInfo));
						}
						if( PandaChecker.IsSoundAble(PandaAudioWhen.InGameFever8Wongiok, pandaInfo) )
						{
								AudioPlayer.GetInstance().LoadSound(Soundlist.GameVoiceFever8, PandaChecker.GetSoundName(PandaAudioWhen.InGameFever8Wongiok, pandaInfo));
						}
						if( PandaChecker.IsSoundAble(PandaAudioWhen.InGameResult, pandaInfo) )
						{
								AudioPlayer.GetInstance().LoadSound(Soundlist.NewResultBJ, PandaChecker.GetSoundName(PandaAudioWhen.InGameResult, pandaInfo));
						}
						if( PandaChecker.IsSoundAble(PandaAudioWhen.InGame10secLeft, pandaInfo) )
						{
								AudioPlayer.GetInstance().LoadSound(Soundlist.Seconds10Left, PandaChecker.GetSoundName(PandaAudioWhen.InGame10secLeft, pandaInfo));
						}		
						if( PandaChecker.IsSoundAble(PandaAudioWhen.CashStoreEnter, pandaInfo) )
						{
								AudioPlayer.GetInstance().LoadSound(Soundlist.Menu_Store_BJ, PandaChecker.GetSoundName(PandaAudioWhen.CashStoreEnter, pandaInfo));
						}
						if( PandaChecker.IsSoundAble(PandaAudioWhen.GameReady, pandaInfo) )
						{
								AudioPlayer.GetInstance().LoadSound(Soundlist.Menu_Effect_Energy_BJ, PandaChecker.GetSoundName(PandaAudioWhen.GameReady, pandaInfo));
						}					
						if( PandaChecker.IsSoundAble(PandaAudioWhen.CookieOvenResult, pandaInfo) )
						{
								AudioPlayer.GetInstance().LoadSound(Soundlist.CookieOven_Result_BJ, PandaChecker.GetSoundName(PandaAudioWhen.CookieOvenResult, pandaInfo));
						}				
						if( PandaChecker.IsSoundAble(PandaAudioWhen.InGameTimeover, pandaInfo) )
						{
								AudioPlayer.GetInstance().LoadSound(Soundlist.Finished_BJ, PandaChecker.GetSoundName(PandaAudioWhen.InGameTimeover, pandaInfo));
						}
						// Remembered after loading so a repeat call for the same panda skips every
						// LoadSound.
						loadedSoundID = pandaInfo.id;
						
				}
		
		}
		
		/// <summary>
		/// Shows the tutorial popup, whose confirm button calls UnlockPandaShop. It moves the lock
		/// model to z −13 and sets the tutorial-done flag at once.
		/// </summary>
		private void    SetCharacterTutorial()
		{
				Notice pned = Instantiate(popupNoticePrefab) as Notice;
				pned.ConfirmButton.deleteCallback = UnlockPandaShop;
				
				if( pandaLockFBX ) {
						Vector3 cPos = pandaLockFBX.transform.position;
						pandaLockFBX.transform.position = new Vector3(cPos.x, cPos.y, -13);			
				}
				
				
				LCSocialPlatform.myUserInfo.isCharacterTutorialDone = true;
				
				
		}
		
		/// <summary>
		/// Plays the unlock animation. The coroutine is started by name, so renaming
		/// DestoryPandaLockFBX breaks this call.
		/// </summary>
		private void    UnlockPandaShop()
		{
				if(pandaLockFBX) {	
						pandaLockFBX.SetActive(true);		
						pandaLockFBX.animation.Play("play");
						StartCoroutine("DestoryPandaLockFBX");
						Debug.Log("Panda Unlock Animation!!!");
						
				}
				
				
		}
		
		/// <summary>
		/// Yields each frame until the animation stops, then destroys the lock model and re-enables
		/// the button and face. Re-running CheckPandaShopUnlock then takes the tutorial-done
		/// branch. That branch finds pandaLockFBX destroyed, so its SetActive is skipped.
		/// </summary>
		IEnumerator DestoryPandaLockFBX()
		{
				while(pandaLockFBX.animation.isPlaying) {
						yield return null;
				}
				Destroy(pandaLockFBX);
				LCSocialPlatform.myUserInfo.isCharacterTutorialDone = true;
				this.gameObject.collider.enabled = true;
				this.gameObject.renderer.enabled = true;
				if(pandaFace != null) pandaFace.renderer.enabled = true;
				CheckPandaShopUnlock();		
				
				if( AudioPlayer.GetInstance() )
					AudioPlayer.GetInstance().PlaySoundFile("Game_Unlock_CharacterShop");
		}

}
