/*
 * Runs one player's side of a two-player PvP session on the server. When the object is
 * network-instantiated, it reads that player's data and registers with the PvPServerData shared by
 * every creator in the same session. The control handlers then change that shared data under this
 * player's id and broadcast confirmed values over uLink. The handlers index HP, Power, Fever and
 * ConsumedItems by id, so they depend on the entries that InitPlayerData creates. Damage handlers
 * end in CheckGameOver, which reports the result through RestAPI once per session.
 */
using UnityEngine;
using System.Collections;

public class PvPMgrCreator : PvPMgrBaseServer
{
	int _sessionId;
 	EUSER_TYPE _eUserType;
 	EMATCH_TYPE _eMatchType;
 	
 	PvPServerData _gameData;
	PvPUserInfo _userData;
	
	public PvPMgrCreator() 
	{
	}
	
 	/// <summary>
 	/// True only when at least two players have entries and every entry is true, so one ready
 	/// player alone never starts the game.
 	/// </summary>
 	bool ReadyToPlay()
 	{
 		if (_gameData.ReadyToPlay.Count < 2)
 		{
 			return false;
 		}
 		
 		foreach( var _item in _gameData.ReadyToPlay )
 		{
 			if (_item.Value == false)
 			{
 				return false; 
 			}
 		}
 		return true;
 	}
	
	#region Start PvP
 	/// <summary>
 	/// Does nothing once the session has started or while this player is disconnected.
 	/// </summary>
 	void PlayerReady()
 	{
 		if( _gameData.Started == true) 	return ;
 		if( _userData.NetworkInfo.isConnected == false ) return ;
 			
 		Debug.Log("> Session : "+_sessionId+" , PlayerReady :" + _userData.Id );
 		
 		// InitPlayerData resets this player's stats and schedules this method again after 17
 		// seconds, so readiness is re-sent until the session starts.
 		InitPlayerData();
 		
 		if (_gameData.ReadyToPlay.ContainsKey(_userData.Id) == false)
 		{
			_gameData.ReadyToPlay.Add(_userData.Id, true);
		}
		else
		{
			_gameData.ReadyToPlay[_userData.Id] = true;
		}
		
		SendRPC("ReadyToPlayCallback", uLink.RPCMode.All);

		// The player whose call completes the ready set flips Started, so PlayGame is broadcast
		// only once.
		if( ReadyToPlay() )
		{
			Debug.Log("> Session : "+_sessionId+", Start :" + _userData.Id );
			
			_gameData.Started = true;
			
			SendRPC("PlayGame", uLink.RPCMode.All);
		}
 	}
 	
 	/// <summary>
 	/// Only marks the flag false and sends no RPC; other clients are not told.
 	/// </summary>
 	void CancelReady() 
 	{
 		if (_gameData.ReadyToPlay.ContainsKey(_userData.Id) == false)
 		{
			_gameData.ReadyToPlay.Add(_userData.Id, false);
		}
		else
		{
			_gameData.ReadyToPlay[_userData.Id] = false;
		}
 	}
 	
 	#endregion
 	
 	#region Control Handler
	
	void AddPower(object power)
	{
		if( _gameData.Finished ) return ;
		
		// Stored power needs the entry that InitPlayerData added.
		_gameData.Power[_userData.Id] += (float)System.Convert.ToDouble(power);
		
		// Others get the total before it wraps; with a maximum of 100, 90 plus 20 sends 110 and
		// then stores 10.
		SendRPCWithArg("SetConfirmedPower", _gameData.Power[_userData.Id].ToString(), uLink.RPCMode.Others);
		
		_gameData.Power[_userData.Id] %= PVPCONST.MAX_POWER;
	}
	
	void FeverAttack(object score)
	{
		if( _gameData.Finished ) return ;
		
		int fScore = System.Convert.ToInt32(score);		
		// Algebraically the bracket is 1 + (SCORE_BALLANCE/score - 1)², so damage is smallest when
		// score equals SCORE_BALLANCE and grows as score moves away from it.
		float fAmount = _userData.FeverDamage / PVPCONST.FEVER_BALLANCE * (2 + ((PVPCONST.SCORE_BALLANCE * PVPCONST.SCORE_BALLANCE - 2*PVPCONST.SCORE_BALLANCE*fScore) / (fScore*fScore)));
		// Every fever attack deals at least 10 damage.
		fAmount = (fAmount < 10)?10:fAmount;
		
		// HP under this player's id starts at GetEnemyMaxHP, so damage this player deals is
		// subtracted from its own key.
		_gameData.HP[_userData.Id] -= fAmount;
		
		SendRPCWithArg("SetConfirmedHP", _gameData.HP[_userData.Id].ToString(), uLink.RPCMode.All );
		
		SendRPCWithArg("FeverAttack", score.ToString(), uLink.RPCMode.Others);
		
		CheckGameOver();
	}
	
	void LastFeverAttack(object score) 
	{
		if( _gameData.Finished ) return ;

		SendRPCWithArg("LastFeverAttack", score.ToString(), uLink.RPCMode.Others);

		_gameData.Fever[_userData.Id] = 0;
		// Ends a fever early by freeing a Busy status; a Done status is left as it is.
		if( _gameData.Status == EAI_STATUS.Busy )
		{
			_gameData.Status = EAI_STATUS.Idle;
		}
	}
	
	void StartFeverAnim()
	{		
		if( _gameData.Finished ) return ;
			
		SendRPC("StartFeverAnim", uLink.RPCMode.Others);
		
		// Fever is filled to the maximum at the start, and LastFeverAttack clears it.
		_gameData.Fever[_userData.Id] = PVPCONST.MAX_FEVER;	
		
		StartCoroutine(Co_FeverTimer());
	}
	
	void SetFeverValue(object v)
	{
		// Only relays the value and stores nothing.
		SendRPCWithArg("SetFeverValue", System.Convert.ToString(v), uLink.RPCMode.Others);
	}
	
	/// <summary>
	/// Keeps the shared session status Busy for FEVER_ANIM_TIME unless it is already Done.
	/// </summary>
	IEnumerator Co_FeverTimer()
	{
		if( _gameData.Status != EAI_STATUS.Done ) 
		{
			_gameData.Status = EAI_STATUS.Busy;

			yield return new WaitForSeconds( PVPCONST.FEVER_ANIM_TIME );
			 
			_gameData.Status = EAI_STATUS.Idle;
		}
		
		yield return null;
	}

	void StartAttackAnim(object t)
	{
		if( _gameData.Finished ) return ;
	
		float fTime = (float)System.Convert.ToDouble(t);

		float fTimeBallance = 1f;		
		// Faster attacks earn more: below STD_LIMIT the multiplier is 1+2·ADV.
		fTimeBallance = (fTime < PVPCONST.STD_LIMIT)?(1.0f + (PVPCONST.ADV * 2)):fTimeBallance;
		// Between STD_LIMIT and STD_LIMIT+DELTA_LIMIT it is 1+ADV, and from there on it stays at
		// 1.
		fTimeBallance = (fTime >= (PVPCONST.STD_LIMIT) && fTime < (PVPCONST.STD_LIMIT + PVPCONST.DELTA_LIMIT))?(1.0f + PVPCONST.ADV):fTimeBallance;

		float fDamage = _userData.AttackDamage * PVPCONST.ATTACK_BALLANCE;
		
		float fCritAmount = fDamage * PVPCONST.CRITICAL_BONUS * fTimeBallance;
		float fAmount = fDamage * fTimeBallance;
		
		// Random.Range with ints excludes the upper bound and returns 0 to 99, so CRITICAL_CHANCE
		// acts as a percentage.
		if( Random.Range( 0 , 100 ) < PVPCONST.CRITICAL_CHANCE )
		{		
			_gameData.HP[_userData.Id] -= fCritAmount;
			
			// The payload is "time&amount" so receivers can split out both values.
			SendRPCWithArg("StartAttackAnim", string.Format("{0}&{1}", fTime, fCritAmount ), uLink.RPCMode.Others); 
		}
		else
		{
			_gameData.HP[_userData.Id] -= fAmount;
			
			SendRPCWithArg("StartAttackAnim", string.Format("{0}&{1}", fTime, fAmount ), uLink.RPCMode.Others); 
		}

		
		SendRPCWithArg("SetConfirmedHP", _gameData.HP[_userData.Id].ToString(), uLink.RPCMode.All );
		
		CheckGameOver();
	}
	
	void ConsumeItem(object type)
	{
		if( _gameData.Finished ) return ;
		
		string sType = System.Convert.ToString(type);
		// The parse ignores case and throws on an unknown name; enum values with no case below do
		// nothing.
		EITEM_TYPE eType = (EITEM_TYPE)System.Enum.Parse(typeof(EITEM_TYPE), sType, true);
		
		switch( eType )
		{
			case EITEM_TYPE.HPUp:
				ItemHPUp();
				break;
			case EITEM_TYPE.AttackUp:
				ItemPowerUp();
				break;
			case EITEM_TYPE.FeverUp:
				ItemFeverUp();
				break;
		}
	}
	
	void ItemHPUp()
	{
		// Heals the first other player's key, which is where the rival's damage is subtracted. The
		// amount is Health·ITEM_HP_UP truncated to an int.
		foreach( string id in _gameData.Players )
		{
			if( id != _userData.Id )
			{	
				_gameData.HP[id] += (int)(_userData.Health * PVPCONST.ITEM_HP_UP);	
				SendRPCWithArg("SetConfirmedHP2", _gameData.HP[id].ToString(), uLink.RPCMode.Others);			
				break;
			}
		}

		SendRPC("ItemHPUp", uLink.RPCMode.Others); 
		_gameData.ConsumedItems[_userData.Id].Add( (int)EITEM_TYPE.HPUp );
	}
	
	void ItemPowerUp()
	{
		SendRPC("ItemPowerUp", uLink.RPCMode.Others); 
		_gameData.ConsumedItems[_userData.Id].Add( (int)EITEM_TYPE.AttackUp );
	}
	
	void ItemFeverUp()
	{
		SendRPC("ItemFeverUp", uLink.RPCMode.Others); 	
		_gameData.ConsumedItems[_userData.Id].Add( (int)EITEM_TYPE.FeverUp );
	}
	
	void CheckGameOver()
	{
		// The Finished flag means the result is reported only once, even if both players drop to
		// zero.
		if(_gameData.HP[_userData.Id] <= 0 && false == _gameData.Finished)
		{			
			_gameData.Finished = true;
				
			SendRPC("EndGame", uLink.RPCMode.All);	
			
			string rivalPlayer = string.Empty;
			// The rival is the first other id; with no other player it stays empty.
			foreach( string playerId in _gameData.Players )
			{
				if( _userData.Id != playerId )
				{
					rivalPlayer = playerId;					
					break;
				}				
			}		
			
			System.Collections.Generic.List<int> myConsumedItems = null;
			System.Collections.Generic.List<int> rivalConsumedItems = null;			
			
			myConsumedItems = _gameData.ConsumedItems[_userData.Id];
			// rivalConsumedItems stays null when no other player has an entry.
			foreach (var item in _gameData.ConsumedItems)
			{
				if( item.Key != _userData.Id )
				{
					rivalConsumedItems = item.Value;
					break;
				}
			}
			
			// AI matches are tagged "rival" and others "none". The AI prefix is stripped from the
			// rival id in both cases.
			if( _eMatchType == EMATCH_TYPE.WithAI )
			{
				RestAPI.singleton.SendPvPResult(new RestAPIReturnCallback(_gameData.RestAPICallback), _userData.Id, rivalPlayer.Replace(PVPCONST.AI_KEYWORD+"_", string.Empty), 1, 0, 0, "rival", myConsumedItems, rivalConsumedItems );
			}
			else
			{
				RestAPI.singleton.SendPvPResult(new RestAPIReturnCallback(_gameData.RestAPICallback), _userData.Id, rivalPlayer.Replace(PVPCONST.AI_KEYWORD+"_", string.Empty), 1, 0, 0, "none", myConsumedItems, rivalConsumedItems );
			}
		}
	}
	#endregion Control Handler

	void InitPlayerData()
	{
		Debug.Log( string.Format("> Session:{0}, Init {1} : Panda:({2}), HP({3}), Attack({4}), Fever({5})", _sessionId, _userData.Id, _userData.ActivatedPandaId , _userData.Health, _userData.AttackDamage, _userData.FeverDamage ));
		
		if( false == _gameData.Players.Contains(_userData.Id) )
		{
			_gameData.Players.Add(_userData.Id);
		}
			
		if( false == _gameData.HP.ContainsKey(_userData.Id))
		{
			// Sets this key to the enemy's maximum HP, which this player's attacks then reduce.
			_gameData.HP.Add(_userData.Id, _gameData.GetEnemyMaxHP(_userData.Id) );
		}
		else
		{
			_gameData.HP[_userData.Id] = _gameData.GetEnemyMaxHP(_userData.Id);
		}
		
		if( false == _gameData.Power.ContainsKey(_userData.Id) )
		{
			_gameData.Power.Add(_userData.Id, 0);
		}
		else
		{
			_gameData.Power[_userData.Id] = 0;
		}
		
		if( false == _gameData.Fever.ContainsKey(_userData.Id) )
		{
			_gameData.Fever.Add(_userData.Id, 0);
		}
		else
		{
			_gameData.Fever[_userData.Id] = 0;
		}
		
		if( false == _gameData.ConsumedItems.ContainsKey(_userData.Id)) 
		{
			_gameData.ConsumedItems.Add(_userData.Id, new System.Collections.Generic.List<int>() );
		}	
		else
		{
			_gameData.ConsumedItems[_userData.Id].Clear();
		}
		
		Invoke("PlayerReady", 17f);		
	}
	
 	#region  uLink Events Handler
	/// <summary>
	/// The reads must match the order the data was written: user info, session id, user type, then
	/// match type.
	/// </summary>
	void uLink_OnNetworkInstantiate(uLink.NetworkMessageInfo info)
	{
		if (((uLink.NetworkViewBase)info.networkView).initialData != null)
		{
			_userData 		= ((uLink.NetworkViewBase)info.networkView).initialData.Read<PvPUserInfo>();
			_sessionId 		= ((uLink.NetworkViewBase)info.networkView).initialData.Read<int>();
			
			_eUserType 		= ((uLink.NetworkViewBase)info.networkView).initialData.Read<EUSER_TYPE>();
			_eMatchType		= ((uLink.NetworkViewBase)info.networkView).initialData.Read<EMATCH_TYPE>();

			// Every creator in the session receives data keyed by the same session id. A
			// WeakReference keeps the list from holding this object alive.
			_gameData = PvPServerDataManager.Inst.CreateInGameData(_sessionId);
			_gameData.Creators.Add(new System.WeakReference(this));			
			
			_gameData.AttackDamage.Add( _userData.Id, _userData.AttackDamage );
			_gameData.FeverDamage.Add( _userData.Id, _userData.FeverDamage);
			_gameData.MaxHealth.Add( _userData.Id, _userData.Health);
		}		
	}

 	#endregion uLink Events Handler
 	
}
