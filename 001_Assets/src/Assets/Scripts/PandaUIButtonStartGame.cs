using System;
using System.Collections;
using System.Collections.Generic;
using WELROFEN;
using IXNEBEX;
using UnityEngine;
using Object = UnityEngine.Object;
using ZalreLia.RGA;

public class PandaUIButtonStartGame : PandaUIButtonLoadScene
{
    public ItemStore itemStore;
    public ConfirmModal m_NoUsePetConfirmModal;
    private bool m_NoUsePet;

	public GameObject readyTutorialPrefab;

	public static ArrayList al = new ArrayList();

	public GameObject enoughEnergy;
	public GameObject[] m_WontonList;

	public ConfirmModal errorNotice;


	public GameObject enoughCoin;
	public GameObject enoughCash;

	public bool forceHiddenpet;

	protected override void Start()
	{
		base.Start();
		#if UNITY_IPHONE
		if( Application.loadedLevelName == "ItemStore" && LCSocialPlatform.myUserInfo.isReadyPageFirstIn == false )
		{
			this.readyTutorialPrefab = Instantiate(this.readyTutorialPrefab) as GameObject;
			UserManager.AddNewTutorialStatusForSync( null, null, null, true );
		}

		#else    
		if( Application.loadedLevelName == "ItemStore" && LCSocialPlatform.myUserInfo.isReadyPageFirstIn == false )
		{
			readyTutorialPrefab = Instantiate(readyTutorialPrefab) as GameObject;
			UserManager.AddNewTutorialStatusForSync( null, null, null, true );
		}
		#endif

	}

	protected override void Update()
	{
		base.Update();

		if( Application.loadedLevelName == "RankingList" )
		{
            if( LCSocialPlatform.myUserInfo.level >= 4 )
			{
				gameObject.SetActive(false);
			}
			else
			{
				gameObject.SetActive(true);
			}
		}
	}


	public MoreItemChance itemChance;

	private bool IsMoreItem = false;
	private PetServerID showMorePet;

	private string thirdID;

	protected override void ButtonClicked()
	{
		if( CheckTooManyPlayedWithioutConnection() )
		{
			return;	
		}

		collider.enabled = false;

		GameManager.cashItemHiddenPet = 0;
		GameManager.cashItemHiddenPetUsed = 0;
		
		RGAnalyticsManager.SendEvent("Main_Menu", "Start");
		
		if ( LCSocialPlatform.myUserInfo.currentEnergy <= 0 )
		{
			Instantiate( enoughEnergy );
			collider.enabled = true;
			return;	
		}
		
		
			
			
		if( this.itemStore != null )
		{
			if( itemStore.items[0].use == true )
			{
				GameManager.cashItemSimpleColor = (int)itemStore.items[0].param;
				GameManager.cashItemSimpleColorUsed = itemStore.items[0].petLevelInt;
			}
			else
			{
				GameManager.cashItemSimpleColor = 0;
				GameManager.cashItemSimpleColorUsed =0;
			}
			
			if( itemStore.items[1].use == true )
			{
				GameManager.cashItemStarX2 = 0;
				GameManager.cashItemSpecialBlock = (int)itemStore.items[1].param;
				GameManager.cashItemSpecialBlockUsed = itemStore.items[1].petLevelInt;
			}
			else
			{
				GameManager.cashItemStarX2 = 0;
				GameManager.cashItemSpecialBlock = 0;
				GameManager.cashItemSpecialBlockUsed = 0;
			}

			if( itemStore.items[2].use == true )
			{
				GameManager.cashItemEasyPerfect	 = (int)itemStore.items[2].param;
				GameManager.cashItemEasyPerfectUsed	= itemStore.items[2].petLevelInt;
			}
			else
			{
				GameManager.cashItemEasyPerfect	 = 0;
				GameManager.cashItemEasyPerfectUsed	 = 0;
			}

			if( itemStore.items[3].use == true )
			{
				GameManager.cashItemEasyFever = (int)itemStore.items[3].param;
				GameManager.cashItemEasyFeverUsed = itemStore.items[3].petLevelInt;
			}
			else
			{
				GameManager.cashItemEasyFever = 0;
				GameManager.cashItemEasyFeverUsed = 0;
			}

			if( itemStore.items[4].use == true )
			{
				GameManager.cashItemLongerFever = (int)itemStore.items[4].param;
				GameManager.cashItemLongerFeverUsed = itemStore.items[4].petLevelInt;
			}
			else
			{
				GameManager.cashItemLongerFever = 0;
				GameManager.cashItemLongerFeverUsed = 0;
			}

			
			if( itemStore.items[5].use == true )
			{
				GameManager.cashItemLongerPlay = (int)itemStore.items[5].param;
				GameManager.cashItemLongerPlayUsed = itemStore.items[5].petLevelInt;
			}
			else
			{
				GameManager.cashItemLongerPlay = 0;
				GameManager.cashItemLongerPlayUsed = 0;
			}
			

		}


		al.Clear();
		if( itemStore != null )
		{
			foreach( Item i in itemStore.items )
			{
				if( i.use == true )
				{
					al.Add( (int)i.serverID );
				}	
			}
		}

		GameManager.GetNewRandomSeed();

		GameManager.higherRankScore = 99999999;

		int c = LCSocialPlatform.RankingList.Count;

		for( int i = 1; i < c; i++ )
		{
			if( LCSocialPlatform.RankingList[i].userId == LCSocialPlatform.myUserInfo.userId )
			{
				GameManager.higherRankScore = LCSocialPlatform.RankingList[i-1].score;
			}
		}
		

		if( RestAPI.singleton != null )
		{
			bool isAnyoneWithLevelEnough = false;

			for( int i = 0; i < DiscoPandaGamePlatform.petList.Count; i++ )
			{
				PETINFO ap = DiscoPandaGamePlatform.petList[i];
				if( ap.isUnlocked == true )
				{
					isAnyoneWithLevelEnough = true;
					break;
				}
			}


			if( m_NoUsePetConfirmModal != null && isAnyoneWithLevelEnough && al.Count == 0 && GameManager.NoUsePet == false )
			{
				m_NoUsePet = true;
				
				collider.enabled = true;
				
				GameManager.NoUsePet = true;
				
				ConfirmModal modal = Instantiate(m_NoUsePetConfirmModal) as ConfirmModal;
				modal.textTitle.text = PandaUITextMesh.GetText(2146);
				modal.textBody.text = PandaUITextMesh.GetText(2147);
				modal.modalConfirmCallback = new ModalConfirmCallback(PlayGame);
				
				if(AudioPlayer.GetInstance())
				{
					AudioPlayer.GetInstance().PlaySoundFile("Menu_Btn_select_default");
				}
			}
			else
			{
				m_NoUsePet = false;
				PlayGame();
			}
		}
		else
		{
			sceneName = "GameScene";
			
			base.ButtonClicked();
		}
	}

	private IEnumerator Co_EatWonton()
	{
		if( LCSocialPlatform.myUserInfo.currentEnergy > 0 )
		{
			Transform tr = null;
			Renderer rd = null;

			Color start = new Color(1f,1f,1f,0.5f);
			Color end = new Color(1f,1f,1f,0f);

			for( int i = 0; i <m_WontonList.Length ; i++)
			{
				if( m_WontonList[i].renderer.enabled == true )
				{
					tr = m_WontonList[i].transform;
					rd = m_WontonList[i].renderer;

					break;
				}
			}

			float time = 0f;

			tr.Translate( new Vector3(0,0,-6f));

			while( time < 1f )
			{
				tr.localScale = Vector3.Lerp( tr.localScale, tr.localScale * 1.4f, time);

				rd.material.SetColor("_TintColor", Color.Lerp( start, end, time));

				time += Time.deltaTime * 5f;

				yield return null;
			}

			tr.localScale = Vector3.Lerp( tr.localScale, tr.localScale * 1.4f, 1f);

			rd.material.SetColor("_TintColor", Color.Lerp( start, end, 1f));
		}


		GameManager.LoadingScreenOn( -20f );

        StartGame();

		yield return null;
	}

	private bool CheckTooManyPlayedWithioutConnection()
	{
		if( LCRestAPI.connectionType == LCRestAPIConnectionType.Disconnect )
		{
			int defaultLimit = 200;
			try
			{
				defaultLimit = int.Parse(PandaUITextMesh.GetServerText(18050));
			}catch(Exception){}
			if( UserManager.lastSyncInfo.gameCompleteCountDelta >= defaultLimit )
			{
				ConfirmModal modal = Instantiate(errorNotice) as ConfirmModal;
				
				modal.textTitle.text = PandaUITextMesh.GetText(10089);
                modal.textBody.text = PandaUITextMesh.GetText(10090);
				
				
				return true;
			}
		}
		
		return false;
	}
	
	protected override void PlayClickSound()
	{
		//just no sound
	}
	
	
	
	
	private bool IsMoreItemAvailable()
	{	
		if( Application.loadedLevelName == "RankingList" )
		{		
			return false;
		}

		if( forceHiddenpet )
		{
			return true;
		}

		int pickCount = 0;

		if( GameManager.cashItemSimpleColorUsed > 0 ) pickCount++;
		if( GameManager.cashItemSpecialBlockUsed > 0 ) pickCount++;
		if( GameManager.cashItemEasyPerfectUsed > 0 ) pickCount++;
		if( GameManager.cashItemEasyFeverUsed > 0 ) pickCount++;
		if( GameManager.cashItemLongerFeverUsed > 0 ) pickCount++;
		if( GameManager.cashItemLongerPlayUsed > 0 ) pickCount++;
		
		if( pickCount != 2 )
		{
			return false;
		}
		

		int availableCount = 0;
		
		foreach( PETINFO pi in DiscoPandaGamePlatform.petList )
		{
			if( pi.isUnlocked == true && pi.freeUse == false && pi.isFree == false )
			{
				availableCount++;
			}
		}

		if( availableCount < 3 )
		{
			return false;
		}

		int totalChooseableCount = 0;

		foreach( PETINFO pi in DiscoPandaGamePlatform.petList )
		{
			if( pi.thirdChoiceUsedCount > 0  &&  pi.thirdChoicePrice.Count > 0 && pi.freeUse == false && pi.isFree == false)
			{
				if(pi.id == ((int)101).ToString() && GameManager.cashItemSimpleColorUsed == 0) return true;
				if(pi.id == ((int)201).ToString() && GameManager.cashItemEasyFeverUsed == 0) return true;
				if(pi.id == ((int)301).ToString() && GameManager.cashItemSpecialBlockUsed == 0) return true;
				if(pi.id == ((int)401).ToString() && GameManager.cashItemEasyPerfectUsed == 0) return true;
				if(pi.id == ((int)601).ToString() && GameManager.cashItemLongerFeverUsed == 0) return true;
				if(pi.id == ((int)501).ToString() && GameManager.cashItemLongerPlayUsed == 0) return true;
			}

			if( pi.thirdChoicePrice.Count > 0 && pi.freeUse == false && pi.isFree == false)
			{
				if(pi.id == ((int)101).ToString() && GameManager.cashItemSimpleColorUsed == 0) totalChooseableCount++;
				if(pi.id == ((int)201).ToString() && GameManager.cashItemEasyFeverUsed == 0) totalChooseableCount++;
				if(pi.id == ((int)301).ToString() && GameManager.cashItemSpecialBlockUsed == 0) totalChooseableCount++;
				if(pi.id == ((int)401).ToString() && GameManager.cashItemEasyPerfectUsed == 0) totalChooseableCount++;
				if(pi.id == ((int)601).ToString() && GameManager.cashItemLongerFeverUsed == 0) totalChooseableCount++;
				if(pi.id == ((int)501).ToString() && GameManager.cashItemLongerPlayUsed == 0) totalChooseableCount++;
			}
		}
		
		if( totalChooseableCount > 0 )
		{
			return true;
		}
		
		return false;
	}




	private PetServerID GetMoreItemAvailable()
	{
		if( forceHiddenpet )
		{
			return PetServerID.Hidden;
		}

		foreach( PETINFO pi in DiscoPandaGamePlatform.petList )
		{
			if( pi.thirdChoiceUsedCount > 0  &&  pi.thirdChoicePrice.Count > 0 && pi.freeUse == false && pi.isFree == false )
			{
				if(pi.id == ((int)101).ToString() && GameManager.cashItemSimpleColorUsed == 0) return PetServerID.Chick;
				if(pi.id == ((int)201).ToString() && GameManager.cashItemEasyFeverUsed == 0) return PetServerID.Chipmunk;
				if(pi.id == ((int)301).ToString() && GameManager.cashItemSpecialBlockUsed == 0) return PetServerID.Rabbit;
				if(pi.id == ((int)401).ToString() && GameManager.cashItemEasyPerfectUsed == 0) return PetServerID.Cat;
				if(pi.id == ((int)601).ToString() && GameManager.cashItemLongerFeverUsed == 0) return PetServerID.Pig;
				if(pi.id == ((int)501).ToString() && GameManager.cashItemLongerPlayUsed == 0) return PetServerID.Turtle;
			}
		}
		


		bool isMyRankNotInTop50 = true;

		int c = Mathf.Min( 50, LCSocialPlatform.RankingList.Count );

		for( int i = 0; i < c; i++ )
		{
			if( LCSocialPlatform.RankingList[i].userId == LCSocialPlatform.myUserInfo.userId )
			{
				isMyRankNotInTop50 = false;
				break;
			}
		}
		
		if( LCSocialPlatform.myUserInfo.allBestScore >= int.Parse(PandaUITextMesh.GetServerText(1000))  )
		{
			isMyRankNotInTop50 = false;
		}

		int availableCount = 0;
		
		foreach( PETINFO pi in DiscoPandaGamePlatform.petList )
		{
			if( pi.isUnlocked == true && pi.freeUse == false && pi.isFree == false)
			{
				availableCount++;
			}
		}

		if( availableCount < int.Parse(PandaUITextMesh.GetServerText(1001 )) )
		{
			isMyRankNotInTop50 = false;
		}


		while(true)
		{
			int pn = UnityEngine.Random.Range(0,6);
			
			if( pn < 6 )
			{

				PETINFO pi = DiscoPandaGamePlatform.petList[pn];

				if( pi.thirdChoicePrice.Count > 0 && pi.freeUse == false && pi.isFree == false )
				{
					if(pi.id == ((int)101).ToString() && GameManager.cashItemSimpleColorUsed == 0) return PetServerID.Chick;
					if(pi.id == ((int)201).ToString() && GameManager.cashItemEasyFeverUsed == 0) return PetServerID.Chipmunk;
					if(pi.id == ((int)301).ToString() && GameManager.cashItemSpecialBlockUsed == 0) return PetServerID.Rabbit;
					if(pi.id == ((int)401).ToString() && GameManager.cashItemEasyPerfectUsed == 0) return PetServerID.Cat;
					if(pi.id == ((int)601).ToString() && GameManager.cashItemLongerFeverUsed == 0) return PetServerID.Pig;
					if(pi.id == ((int)501).ToString() && GameManager.cashItemLongerPlayUsed == 0) return PetServerID.Turtle;
				}
			}
			else
			{
				return PetServerID.Hidden;
			}
		}
	}

	public void PlayGame()
	{
		if( IsMoreItemAvailable() && LCRestAPI.connectionType != LCRestAPIConnectionType.Disconnect )
		{
			IsMoreItem = true;
			
			MoreItemChance item = Instantiate( itemChance ) as MoreItemChance;
			
			showMorePet = GetMoreItemAvailable();
			
			item.SetPet( showMorePet );
			
			item.button1.gameStartCallback = new GameStartCallback( PlayGameRealWithCheck );
			item.button2.gameStartCallback = new GameStartCallback( PlayGameRealWithCheck );			


			Dictionary<string, string> flurryParem = new Dictionary<string, string>();
			flurryParem.Add( "UserLevel", LCSocialPlatform.myUserInfo.level.ToString() );
			flurryParem.Add( "UserID", LCSocialPlatform.myUserInfo.userId );
			flurryParem.Add( "Show", bool.TrueString );
			
			LCFlurry.LogFlurryWithParameters( "PetShop_SpecialPet", false, flurryParem );
		}
		else
		{
			IsMoreItem = false;			
			PlayGameRealWithCheck( false, PetServerID.None );
		}
	}

	public void PlayGameRealWithCheck( bool useMorePet, PetServerID itemID )
	{
		PETINFO petinfo = PetManager.GetPetFromID( ((int)itemID).ToString() );

		if( itemStore != null && (itemStore.cashBar.CheckedPaid > 0 || itemStore.coinBar.CheckedPaid > 0) || useMorePet == true)
		{
			if( LCRestAPI.connectionType == LCRestAPIConnectionType.Disconnect )
			{
				GameManager.loadingScreen.Error( PandaUITextMesh.GetText(5000), PandaUITextMesh.GetText(5012) );
				collider.enabled = true;
				return;
			}
				
			if( useMorePet == true && petinfo.thirdChoicePriceType == REWARDTYPE.CASH && itemStore.cashBar.CanCashPaid( int.Parse(petinfo.thirdChoicePrice[ petinfo.thirdChoiceUsedCount ].ToString()) ) == false )
			{
				Instantiate( enoughCash );
				collider.enabled = true;
				return;
			}
			
			if( useMorePet == true &&  petinfo.thirdChoicePriceType == REWARDTYPE.COIN && itemStore.coinBar.CanCoinPaid( int.Parse(petinfo.thirdChoicePrice[ petinfo.thirdChoiceUsedCount ].ToString()) ) == false )
			{
				Instantiate( enoughCoin );
				collider.enabled = true;
				return;
			}


			int cash = 0;
			int coin = 0;

			if( useMorePet == true )
			{
				if( petinfo.thirdChoicePriceType == REWARDTYPE.CASH )
				{	
					cash += int.Parse(petinfo.thirdChoicePrice[ petinfo.thirdChoiceUsedCount ].ToString());
				}
				else if( petinfo.thirdChoicePriceType == REWARDTYPE.COIN )
				{
					coin += int.Parse(petinfo.thirdChoicePrice[ petinfo.thirdChoiceUsedCount ].ToString());
				}
			}

			GameManager.LoadingScreenOn( -20f );

			Server.Request.User.Consume( (LCRestAPIResultType returnType, WWW www, string returnString, Hashtable returnTable) =>
			                            {
				switch( returnType )
				{
				case LCRestAPIResultType.TryAgain:
					break;
				case LCRestAPIResultType.Success:		
					//CheckCommonError return true when error!
					if( Server.CheckCommonError(returnTable, true) == false)
					{
						PlayGameReal( useMorePet, itemID );
					}
					else
					{
						collider.enabled = true;
					}
					GameManager.LoadingScreenOff();
					break;
				default:
					GameManager.LoadingScreenOff();
					collider.enabled = true;
					break;
				}
			}, itemStore.cashBar.CheckedPaid + cash,  itemStore.coinBar.CheckedPaid + coin );
	
		}
		else
		{
			PlayGameReal( useMorePet, itemID );
		}
	}
	
	

	public void PlayGameReal( bool useMorePet, PetServerID itemID )
	{

		

		
		thirdID = null;
		
		if( useMorePet == true )
		{
			
			if( itemID == PetServerID.Hidden )
			{
				GameManager.cashItemHiddenPet = 4;
				GameManager.cashItemHiddenPetUsed = -1;
				thirdID = ((int)itemID).ToString();
				al.Add( (int)itemID );
			}
			else
			{
				foreach(PETINFO info in DiscoPandaGamePlatform.petList)
				{
					if( info.id == ((int)itemID).ToString() )
					{
						
						if( itemID == PetServerID.Chick )
						{
							GameManager.cashItemSimpleColor = info.param;
							GameManager.cashItemSimpleColorUsed = -(info.level);
						}
						else if( itemID == PetServerID.Rabbit )
						{
							GameManager.cashItemSpecialBlock = info.param;
							GameManager.cashItemSpecialBlockUsed = -(info.level);
						}
						else if( itemID == PetServerID.Cat )
						{
							GameManager.cashItemEasyPerfect = info.param;
							GameManager.cashItemEasyPerfectUsed = -(info.level);
						}
						else if( itemID == PetServerID.Chipmunk )
						{
							GameManager.cashItemEasyFever = info.param;
							GameManager.cashItemEasyFeverUsed = -(info.level);
						}
						else if( itemID == PetServerID.Pig )
						{
							GameManager.cashItemLongerFever = info.param;
							GameManager.cashItemLongerFeverUsed = -(info.level);
						}
						else if( itemID == PetServerID.Turtle )
						{
							GameManager.cashItemLongerPlay = info.param;
							GameManager.cashItemLongerPlayUsed = -(info.level);
						}

						thirdID = info.id;
						al.Add( (int)itemID );
						break;
					}
				}
			}
		}

		if( useMorePet == false && al.Count > 2 )
		{
			al.RemoveAt( al.Count-1 );
			
			foreach(PETINFO ppi in DiscoPandaGamePlatform.petList)
			{
				if( ppi.id == ((int)itemID).ToString() )
				{
					if( itemID == PetServerID.Chick )
					{
						GameManager.cashItemSimpleColor = 0;
						GameManager.cashItemSimpleColorUsed = 0;
					}
					else if( itemID == PetServerID.Rabbit )
					{
						GameManager.cashItemSpecialBlock = 0;
						GameManager.cashItemSpecialBlockUsed = 0;
					}
					else if( itemID == PetServerID.Cat )
					{
						GameManager.cashItemEasyPerfect = 0;
						GameManager.cashItemEasyPerfectUsed = 0;
					}
					else if( itemID == PetServerID.Chipmunk )
					{
						GameManager.cashItemEasyFever = 0;
						GameManager.cashItemEasyFeverUsed = 0;
					}
					else if( itemID == PetServerID.Pig )
					{
						GameManager.cashItemLongerFever = 0;
						GameManager.cashItemLongerFeverUsed = 0;
					}
					else if( itemID == PetServerID.Turtle )
					{
						GameManager.cashItemLongerPlay = 0;
						GameManager.cashItemLongerPlayUsed = 0;
					}
					break;
				}
			}
		}
		else if( al.Count > 3 )
		{
			al.RemoveAt( al.Count-1 );
		}
		
		
		
		if(AudioPlayer.GetInstance())
		{
			if( UnityEngine.Random.value < 0.5f )
			{
				AudioPlayer.GetInstance().PlaySoundFile("Game_StartEnd_Enterbtn");
			}
			else
			{
				AudioPlayer.GetInstance().PlaySoundFile("Game_StartEnd_Enterbtn");
			}
		}


		List<PETINFO> list = new List<PETINFO>();
		
		
		if( itemStore != null )
		{
			foreach( Item item in itemStore.items )
			{
				if(item.use)
				{
					foreach( PETINFO info in DiscoPandaGamePlatform.petList )
					{
						if( info.id == ((int)item.serverID).ToString() )
						{
							list.Add( info );
						}
					}
				}
			}
		}
		
		if( useMorePet )
		{
			foreach( PETINFO info in DiscoPandaGamePlatform.petList )
			{
				if( info.id == ((int)itemID).ToString() )
				{
					list.Add(info);
				}
			}
		}
		
		
		
		Server.Offline.Puzzle.StartOriginalMode( (LCRestAPIResultType returnType, WWW www, string returnString, Hashtable returnTable) =>
		                                        {
			//Save all modified user data at once.
			DataIOManager.SaveUserAll();
			StartCoroutine("Co_EatWonton");
		}, useMorePet ? ((int)itemID).ToString() : string.Empty,  list.ToArray() );

	}
	
	
	private bool failedAuthtryAgain = false;

	private void RestAPICallbackServerTime(Hashtable returnData)
	{
		if(returnData.ContainsKey("status"))
		{
			if((int)returnData["status"] != (int)STATUS.ERROR_NO)
			{
				GameManager.loadingScreen.Error((STATUS)returnData["status"], "SG094GF:" + ((returnData["errorCode"] != null)? returnData["errorCode"].ToString() : string.Empty));
				
				return;
			}
		}
		else
		{
			Debug.Log( "returnData[\"status\"] = null" );
		}

		PlayGame();
	}


	private void RestAPICallback(Hashtable returnData)
	{
		//check error
		if(returnData.ContainsKey("status"))
		{
			//retry time out error..
			if((int)returnData["status"] == (int)STATUS.ERROR_TIMEOUT && failedAuthtryAgain == false)
			{
				RestAPI.singleton.GetServerUnixTime( new RestAPIReturnCallback( RestAPICallbackServerTime ) );
				failedAuthtryAgain = true;
				return;
			}
			
			
			//Cannot Connect msg...
			if((int)returnData["status"] != (int)STATUS.ERROR_NO)
			{
				collider.enabled = true;
				GameManager.loadingScreen.Error((STATUS)returnData["status"], "SG094GF:" + ((returnData["errorCode"] != null)? returnData["errorCode"].ToString() : string.Empty));
				return;
			}
		}
		else
		{
			Debug.Log( "returnData[\"status\"] = null" );
		}

		#region Flurry : Pet Equip Flurry
		
		failedAuthtryAgain = false;
		string petstring = string.Empty;
		
		if(al.Count > 2)
		{
			Debug.Log( "TooManyPetsSelected" );
		}
		
		if(al.Count == 2 && (int)al[0] > (int)al[1])
		{
			petstring += ((int)al[1] + " | " + (int)al[0] + " | "  ) ;
		}
		else
		{
			foreach(int pid in al)
			{
				petstring += pid;
				petstring += " | ";
			}
		}
		
		Dictionary<string, string> flurryParem = new Dictionary<string, string>();
		flurryParem.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
		flurryParem.Add("UserID", LCSocialPlatform.myUserInfo.userId);
		
		string bgpairid = "None";
		PANDAINFO p = PandaChecker.GetActivePandainfo(true);
		
		if(p != null)
		{
			bgpairid = p.id.ToString(); 
		}
		
		flurryParem.Add("UsePanda", bgpairid );
		
		LCFlurry.LogFlurryWithParameters("User_Panda", false, flurryParem);
		
		foreach(PETINFO pet in DiscoPandaGamePlatform.petList)
		{
			if( itemStore != null)
			{
				foreach( Item item in itemStore.items )
				{
					if(item.use && item.nameStringID.ToString() == pet.name && pet.isUnlocked == false && pet.level == pet.maxLevel && pet.freeUse == false)
					{
						Dictionary<string, string> dict = new Dictionary<string, string>();
						dict.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
						dict.Add("UserID", LCSocialPlatform.myUserInfo.userId);
						dict.Add("PetID", pet.id);
						LCFlurry.LogFlurryWithParameters("PetShop_UseMaxLevelTicket", false, dict);
					}
				}
			}
		}
			
		string multiMaxLevel = string.Empty;
		foreach(PETINFO pet in DiscoPandaGamePlatform.petList)
		{
			if( itemStore != null)
			{
				foreach( Item item in itemStore.items )
				{
					if(item.use && item.nameStringID.ToString() == pet.name && pet.isUnlocked == false && pet.level == pet.maxLevel && pet.freeUse == false)
					{
						multiMaxLevel += (string.IsNullOrEmpty(multiMaxLevel) ? string.Empty : "_") + pet.id;
					}
					else if(item.use && item.nameStringID.ToString() == pet.name && pet.isUnlocked == false && pet.freeUse == true)
					{
						multiMaxLevel += (string.IsNullOrEmpty(multiMaxLevel) ? string.Empty : "_") + pet.id;
					}
					else if(item.use && item.nameStringID.ToString() == pet.name && pet.isUnlocked == true)
					{
						multiMaxLevel += (string.IsNullOrEmpty(multiMaxLevel) ? string.Empty : "_") + pet.id;
					}
				}
			}
		}

		#endregion
		
		StartCoroutine("Co_EatWonton");
	}

	private void StartGame()
	{
		//mark to has been equipped
		if(itemStore != null)
		{
			foreach( Item item in itemStore.items )
			{
				if(item.use)
				{
					foreach( PETINFO p in DiscoPandaGamePlatform.petList )
					{
						if(p.id == ((int)item.serverID).ToString())
						{
							p.isJoinedGame = true;
						}
					}
				}
			} 
		}
		
		collider.enabled = true;

		GameManager.IsTutorial = false;
		GameManager.isFeverGameMode = false;
		GameManager.isFixedFeverGameMode = false;
		GameManager.isFixedDiscoFeverGameMode = false;
		GameManager.isFixedGameMode = false;

		sceneName = "GameScene";
		RGAnalyticsManager.SendEvent("Disco_Ready", "Disco");
		
		
		if( LCSocialPlatform.myUserInfo.level == 1 )
		{
			//Must use not pet when first turorial
			al.Clear();

			GameManager.cashItemSimpleColor = 0;
			GameManager.cashItemSimpleColorUsed = 0;
			GameManager.cashItemStarX2 = 0;
			GameManager.cashItemSpecialBlock = 0;
			GameManager.cashItemSpecialBlockUsed = 0;
			GameManager.cashItemEasyPerfect = 0;
			GameManager.cashItemEasyPerfectUsed = 0;
			GameManager.cashItemEasyFever = 0;
			GameManager.cashItemEasyFeverUsed = 0;
			GameManager.cashItemLongerFever = 0;
			GameManager.cashItemLongerFeverUsed = 0;
			GameManager.cashItemLongerPlay = 0;
			GameManager.cashItemLongerPlayUsed = 0;
			
			
			GameManager.IsTutorial = true;
			
			sceneName = "GameSceneTutorial";
			RGAnalyticsManager.SendEvent("FTUE", "Disco");
		}
		
		base.ButtonClicked();
	}
}
