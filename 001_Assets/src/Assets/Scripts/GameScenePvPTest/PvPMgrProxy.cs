/*
 * Stands for the opponent's side of a PvP match on this client and turns incoming RPCs into
 * changes on shared gauges, effects, sounds and the opponent's panda and pet. Handlers are called
 * by name; the owner side calls SendRPCWithArg("SetPetInfo", …) and SendRPC("UnusePet"), which
 * land in the matching methods here. Shared state lives in static fields (the UI references, User,
 * PetId, PetLevel, Panda, Pet), so it outlives any one proxy instance. Awake registers the
 * instance and uLink_OnNetworkInstantiate fills User, which CreatePanda then needs. OnDestroy and
 * Clear tear everything down.
 */
using System;

using UnityEngine;

/// <summary>
/// PvP 매니저에서 사용할 공통 요소(ex: 타일 게이지)에 대한 RPC 인터페이스를 제공하는 클래스
/// User, Enemy 구분하여 proxy 가 다르다.
/// </summary>
public class PvPMgrProxy : PvPMgrBaseClient {
	// static ----------------
	
	private static PvPMgrProxy	_inst = null;
	/// <summary>
	/// Set in Awake and set back to null only by Clear.
	/// </summary>
	static public PvPMgrProxy	Inst { get { return _inst; } }

	/// <summary>
	/// Gauges and effects are static, so handlers reach them from any instance. Some handlers check
	/// for null first and others use them directly.
	/// </summary>
	public static HPGage		HP;
	public static AttackGage	Power;
	public static PvPAttackEffect AttackEffect;
	public static PvPFeverEffect FeverEffect;
	public static PvPItemAlarm	ItemAlarm;
	public static PvPSideFever	SideFever;
	public static PvPInterruptPanda InterruptPanda;

	public RPCCallback RPCCallback_ReadyToPlay;
	public RPCCallback RPCCallback_PlayGame;

	private static EPVP_CURRENT_EFFECT _eEffect = EPVP_CURRENT_EFFECT.None;
	/// <summary>
	/// The setter reacts only to Result, where it turns the fever effect off. Every other value
	/// falls through with no action.
	/// </summary>
	public static EPVP_CURRENT_EFFECT EPvPEffect {
		get { return _eEffect; }
		set {
			switch (value) {
			case EPVP_CURRENT_EFFECT.Attack:
				break;
			
			case EPVP_CURRENT_EFFECT.Damage:
				break;
			
			case EPVP_CURRENT_EFFECT.Fever:
				break;
			
			case EPVP_CURRENT_EFFECT.Result:
				FeverEffect.Off();
				break;
			
			case EPVP_CURRENT_EFFECT.End:
				break;
			
			default:
				break;
			}
		}
	}

    public static PvPPanda Panda { get; private set; }
    public static PetLevelClothes Pet { get; private set; }
    public readonly static Vector3 Pos = new Vector3(2.5f, 6f, 3f) ;
    public readonly static Vector3 PetPos = new Vector3(5f, 6f, 3f) ;
    /// <summary>
    /// PetId is static and outlives earlier proxies, so it is cleared here. Without this, a pet
    /// from the previous opponent could be shown.
    /// </summary>
    private void Awake() {
		_inst = this;
		_eEffect = EPVP_CURRENT_EFFECT.None;
        PetId = string.Empty;
	}

#region RPC

	private void SetConfirmedPower(object power) {
		if (Power == null) return;
		
		float fPower = (float)Convert.ToDouble ( power );
		Power.Value = fPower;
	}

	/// <summary>
	/// The confirmed value goes into the owner's gauge, PvPMgrOwner.HP, while the proxy's HP is
	/// only checked for null. Tile shake follows the owner's rate: it is on at 0.05 and off at 0.5.
	/// </summary>
	private void SetConfirmedHP(object hp) {
		if (HP == null) return;
		
		float fHP = (float)Convert.ToDouble ( hp );
		PvPMgrOwner.HP.Value = fHP;
		if (PvPMgrOwner.HP.ValueRate <= 0.1f)
			PvPTile.OnShake = true;
		else
			PvPTile.OnShake = false;

        // If either side is at zero, the audio is left alone. If either is below 10%, warning
        // sounds play and the BGM pitch rises to 1.4. Otherwise the pitch goes back to 1.
        if (PvPMgrOwner.HP.Value <= 0 || HP.Value <= 0) {
        } else if( PvPMgrOwner.HP.ValueRate < 0.1f || HP.ValueRate < 0.1f){
			if (AudioPlayer.GetInstance()){
				AudioPlayer.GetInstance().PlaySound(Soundlist.AttackShortPvP);
				AudioPlayer.GetInstance().ChangeBGMPitch(1.4f);
				AudioPlayer.GetInstance().PlaySound(Soundlist.Seconds10LeftPvP);				
			}
		}else {
			if (AudioPlayer.GetInstance()){
				AudioPlayer.GetInstance().ChangeBGMPitch(1f);
				
			}
			

		}
	}

	private void SetConfirmedFever(object fever) {
	}

	private void SetFeverValue(object v) {
		if (SideFever == null) return;

		float p = (float)Convert.ToDouble ( v );
		SideFever.Value = p;
	}

	/// <summary>
	/// The payload is "timeGap&amp;damage". For example, "0.2&amp;15" gives a timeGap of 0.2 and 15
	/// damage. A payload with no '&amp;' makes data[1] fail.
	/// </summary>
	private void StartAttackAnim(object timeDamage) {
		AttackEffect.NormalAttack();
        string[] data = Convert.ToString(timeDamage).Split('&');
        
        float timeGap = (float)Convert.ToDouble(data[0]);
        float damage=(float)Convert.ToDouble(data[1]);

        if (PvPMgrOwner.HP.Value <= 0 || HP.Value <= 0)
        {
        }
        else if (AudioPlayer.GetInstance()) {
            // The opponent's own victory voice is used if their panda has one; otherwise the
            // generic boast clip plays. Either way it starts after 0.5 s.
            if (PandaChecker.IsSoundAble(PandaAudioWhen.InGameResult, int.Parse(User.ActivatedPandaId))) {
                AudioPlayer.GetInstance().PlaySoundFileDelayed(0.5f, PandaChecker.GetSoundName(PandaAudioWhen.InGameResult, int.Parse(User.ActivatedPandaId)));
            } else {
                AudioPlayer.GetInstance().PlaySoundFileDelayed(0.5f, "Game_Result_Boast");
            }
        }
        InterruptPanda.NormalAttack((int)damage);

        // timeGap sets the rating. Below STD_LIMIT it is Perfect, below STD_LIMIT + DELTA_LIMIT it
        // is Greate, and anything else is Good.
        if (timeGap < PVPCONST.STD_LIMIT)
        {
            AttackEffect.CommentType = ESCORE_COMMENT.Perfect;

        }
        else if (timeGap < PVPCONST.STD_LIMIT + PVPCONST.DELTA_LIMIT)
        {
            AttackEffect.CommentType = ESCORE_COMMENT.Greate;
        }
        else
        {
            AttackEffect.CommentType = ESCORE_COMMENT.Good;
        }
	}

	private void StartFeverAnim() {
		FeverEffect.OnSideFever(false);
		FeverEffect.OnPandaEffect(false);
	}

	public int NumOfFever { get; set; }
	/// <summary>
	/// Ends a fever streak. The streak count gathered by FeverAttack goes to the final effect, the
	/// gauges switch back from fever to power, and the count goes back to zero. After three
	/// FeverAttack calls (which pass 0, 1 and 2), this passes 3.
	/// </summary>
	public void LastFeverAttack(object score)
	{
        if (PvPMgrOwner.HP.Value <= 0 || HP.Value <= 0)
        {
        } else if(AudioPlayer.GetInstance() && PvPMgrOwner.HP.Value > 0f) {
            if (PandaChecker.IsSoundAble(PandaAudioWhen.InGameResult, int.Parse(User.ActivatedPandaId))) {
                AudioPlayer.GetInstance().PlaySoundFileDelayed(1.5f, PandaChecker.GetSoundName(PandaAudioWhen.InGameResult, int.Parse(User.ActivatedPandaId)));
            } else {
                AudioPlayer.GetInstance().PlaySoundFileDelayed(1.5f, "Game_Result_Boast");
            }
		}
        InterruptPanda.FeverAttack();
		AttackEffect.LastFeverAttack(NumOfFever);
		FeverEffect.OffPandaEffect(false);
		
		SideFever.Enable = false;
		
		Power.Enable = true;

        NumOfFever = 0;
	}

	/// <summary>
	/// The count is passed before it is raised, so the first fever attack in a streak gets 0.
	/// </summary>
	public void FeverAttack(object score)
	{

        if (HP.Value <= 0 || HP.Value <= 0)
        {
        } else if(AudioPlayer.GetInstance() && HP.Value > 0f) {
		}
		AttackEffect.FeverAttack(NumOfFever);
		
		NumOfFever ++;
	}

	private void ItemPowerUp() {
		ItemAlarm.ShowAlarm(EITEM_TYPE.AttackUp, false);
		AttackEffect.OnAttackUp = true;
	}

	private void ItemFeverUp() {
		ItemAlarm.ShowAlarm(EITEM_TYPE.FeverUp, false);
	}

	/// <summary>
	/// The value received is the new absolute HP, not an amount to add. Plus then plays the gauge's
	/// increase feedback.
	/// </summary>
	private void ItemHPUp(object hp) {
		if (HP == null) return;
		
		ItemAlarm.ShowAlarm(EITEM_TYPE.HPUp, false);

		float fHP = (float)Convert.ToDouble ( hp );
		HP.Value = fHP;
		HP.Plus();
	}

	private void ItemStone() {
		if (AudioPlayer.GetInstance()) {
			AudioPlayer.GetInstance().PlaySoundFile("Game_voice_stonedumpling");
		}
		ItemAlarm.ShowAlarm(EITEM_TYPE.Stone, false);
		AttackEffect.ItemAttack();
	}

	private void ItemSmoke() {
		if (AudioPlayer.GetInstance()) {
			AudioPlayer.GetInstance().PlaySoundFile("Game_ItemEffect_x4Item");
			AudioPlayer.GetInstance().PlaySoundFileDelayed(0.3f, "Game_voice_takemygift");			
		}
		// Spawns the smoke prefab over the local user's side of the screen.
		Instantiate(ItemAlarm.UserSmokePref);
	}

	/// <summary>
	/// PvP가 모두 끝났을때 최종 결과를 처리한다.
	/// </summary>
	private void EndGame() {
		// 강제 You Lose!
		EPvPEffect = EPVP_CURRENT_EFFECT.Result;
		PvPMgrOwner.EPvPEffect = EPVP_CURRENT_EFFECT.Result;

        PvPStageManager.Inst.EndGame(false);
        
		PvPMgrOwner.HP.Value = 0f;
		GameResultMulti.WinLose = "Lose";
		int randomValue = UnityEngine.Random.Range(1,2);
		Panda.Play(string.Format("Win{0}", randomValue), WrapMode.Loop);
		PvPMgrOwner.Panda.Play("Lose1", WrapMode.Once);
		PvPMgrOwner.Panda.CrossFadeQueued("Lose2", WrapMode.Loop, 0.2f);
	}

	private void ReceiveResult(object numOfStar) {
	}

	private void PlayGame(){
		if (MultiItemStore.Inst != null) {
			MultiItemStore.Inst.StartGame();
		}
	}
	
	/// <summary>
	/// User must already be set by uLink_OnNetworkInstantiate. If the panda id gives no instance,
	/// the panda falls back to id 1000. The negative X scale mirrors the panda so it faces the
	/// other side. CreatePet runs last, so the pet info has to arrive before this call.
	/// </summary>
	public void CreatePanda(){
		Panda = PandaChecker.InstantiatePvPPanda(int.Parse(User.ActivatedPandaId)) ;
		if(Panda == null ) Panda = PandaChecker.InstantiatePvPPanda(1000) ;
		Panda.Rotation = new Vector3(0f, 180f, 0f);
		Panda.Scale = new Vector3(-1.3f, 1.3f, 1f);
		Panda.Position = Pos;
		Panda.SetDefualt("Dance01");
		Panda.Play("Dance01", WrapMode.Loop);
        CreatePet();
	}
    public static string PetId { get; private set; }
    public static int PetLevel { get; private set; }
    /// <summary>
    /// The payload is "id,level". For example, "3,5" sets PetId to "3" and PetLevel to 5. The store
    /// preview is only rebuilt while the MultiItemStore scene is loaded.
    /// </summary>
    private void SetPetInfo(object petInfo) {
        string str = Convert.ToString(petInfo);
        Debug.Log( str);
        PetId = str.Split(',')[0];
        PetLevel = int.Parse(str.Split(',')[1]);
        if (Application.loadedLevelName == "MultiItemStore" && MultiProxyPet.Ints != null) {
            MultiProxyPet.Ints.DeletePet();
            if (!string.IsNullOrEmpty(PetId)) {
                PetServerID ePetId = (PetServerID)int.Parse(PetId);
                MultiProxyPet.Ints.SetPet(ePetId, PetLevel, false, PetMotion.Dance);
            }
        }
	}

    /// <summary>
    /// Counterpart of SetPetInfo for an opponent with no pet. It also removes any pet shown in the
    /// store.
    /// </summary>
    private void UnusePet() {
        PetId = string.Empty;
        PetLevel = 0;
        if (Application.loadedLevelName == "MultiItemStore" && MultiProxyPet.Ints != null) {
            MultiProxyPet.Ints.DeletePet();
        }
    }

    /// <summary>
    /// Does nothing without a PetId. Only the six listed pet ids load a prefab; any other id leaves
    /// Pet as it was.
    /// </summary>
    public void CreatePet() {
        if (string.IsNullOrEmpty(PetId)) return;
        
        PetServerID ePetId = (PetServerID)int.Parse(PetId);
        Debug.Log(ePetId.ToString());
        if (ePetId == PetServerID.Chick) {
            Pet = (PetLevelClothes)Instantiate(Resources.Load("InGamePet_CHICK", typeof(PetLevelClothes)));
        } else if (ePetId == PetServerID.Rabbit) {
            Pet = (PetLevelClothes)Instantiate(Resources.Load("InGamePet_RABBIT", typeof(PetLevelClothes)));
        } else if (ePetId == PetServerID.Cat) {
            Pet = (PetLevelClothes)Instantiate(Resources.Load("InGamePet_CAT", typeof(PetLevelClothes)));
        } else if (ePetId == PetServerID.Chipmunk) {
            Pet = (PetLevelClothes)Instantiate(Resources.Load("InGamePet_CHIPMUNK", typeof(PetLevelClothes)));
        } else if (ePetId == PetServerID.Pig) {
            Pet = (PetLevelClothes)Instantiate(Resources.Load("InGamePet_PIG", typeof(PetLevelClothes)));
        } else if (ePetId == PetServerID.Turtle) {
            Pet = (PetLevelClothes)Instantiate(Resources.Load("InGamePet_TURTLE", typeof(PetLevelClothes)));
        }
        if (Pet != null) {
            Pet.SetLevel(PetLevel);
            Pet.petMaterial.SetFloat("_Bright",1f);
            Pet.transform.localPosition = PetPos;
            Pet.transform.localScale = new Vector3(-1f, 1f, .1f);
            Pet.animation.Play("Dance");
        }
    }

	private void ReadyToPlayCallback(){
		if(DiscoPandaGamePlatform.developMode) Debug.Log("> Proxy : ReadyToPlayCallback") ;
			if(MultiItemStore.Inst != null){
				MultiItemStore.Inst.EnemyReady();
			}
	}
	
	public static EUSER_TYPE EUserType { get; private set; }
    public static PvPUserInfo User { get; private set; }

    /// <summary>
    /// The initial data must be read in the order it was written: user info, an int that is
    /// discarded, then the user type. Pet info is reset here (level -1 means not yet received). The
    /// owner then sends its own pet info, or UnusePet, so the other client can show it.
    /// </summary>
    private void uLink_OnNetworkInstantiate( uLink.NetworkMessageInfo info )
    {
		if(DiscoPandaGamePlatform.developMode) Debug.Log(" > Proxy : uLink_OnNetworkInstantiate") ;
        if ( info.networkView.initialData != null ){
			User        = info.networkView.initialData.Read<PvPUserInfo>() ;
            info.networkView.initialData.Read<int>();
            EUserType   = info.networkView.initialData.Read<EUSER_TYPE>();

            MultiItemStore.Inst.EnemyFound();
            PetId = string.Empty;
            PetLevel = -1;
            if (PvPMgrOwner.Inst != null) {
                if (!string.IsNullOrEmpty(PvPMgrOwner.PetId)) {
                    PvPMgrOwner.Inst.SendRPCWithArg("SetPetInfo", string.Format("{0},{1}", PvPMgrOwner.PetId, PvPMgrOwner.PetLevel.ToString()));
                } else {
                    PvPMgrOwner.Inst.SendRPC("UnusePet");
                }
            }
        }
    }

    private void uLink_OnDisconnectedFromServer( uLink.NetworkDisconnection mode )
    {
        Debug.Log( name + " uLink_OnDisconnectedFromServer :" + mode.ToString() );
    }

	/// <summary>
	/// Cleanup depends on the scene. In the store, the client reconnects for the next match, drops
	/// the owner connection, destroys the opponent's panda and pet, and marks the opponent as gone.
	/// In the PvP scene, if the match has not ended, the fever visuals are switched off and the
	/// power gauge is turned back on.
	/// </summary>
	public void OnDestroy(){
        if (Application.loadedLevelName == "MultiItemStore") {
            // Connect Server for Next Time
            if (ClientConnector.Inst != null) {
                ClientConnector.Inst.Disconnect() ;
                ClientConnector.Inst.DelayConnect() ;
            }
            
            // Disconnect PvPMgrOwner
            if (PvPMgrOwner.Inst != null) PvPMgrOwner.Inst.DisconnectImmediate() ;
            // Destroy Enemy Panda
            if (Panda != null) {
                if (Panda.gameObject != null) {
                    Destroy(Panda.gameObject);
                }
                Panda = null;
            }
            if (Pet != null) {
                if (Pet.gameObject != null) {
                    Destroy(Pet.gameObject);
                }
                Pet = null;
                PetId = string.Empty;
            }
            if (MultiItemStore.Inst != null) {
                MultiItemStore.Inst.EnemyDisappeared();
                MultiItemStore.Inst.SetReady(false);
            }
        } else if (Application.loadedLevelName == "GameScenePvPTest") {
            if (!PvPStageManager.Inst.End) {
                if (InterruptPanda != null) {
                    InterruptPanda.Off();
                }
                if (FeverEffect != null) {
                    FeverEffect.OffPandaEffect(false);
                }
                if (SideFever != null) {
                    SideFever.Enable = false;
                }
                if (Power != null) {
                    Power.Enable = true;
                }
            }
        }
	}
    
    /// <summary>
    /// Full teardown that does not depend on the scene. It also nulls the static instance, so Inst
    /// no longer points at this object once it is destroyed.
    /// </summary>
    public void Clear() {
        // remove panda and pet
        if (Panda != null) {
            if (Panda.gameObject != null) {
                Destroy(Panda.gameObject);
            }
            Panda = null;
        }
        if (Pet != null) {
            if (Pet.gameObject != null) {
                Destroy(Pet.gameObject);
            }
            Pet = null;
        }
        if (MultiProxyPet.Ints != null) {
            MultiProxyPet.Ints.DeletePet();
        }
        // reset pet information
        PetId = string.Empty;
        // remove proxy object
        _inst = null;
        Destroy(gameObject);
    }
#endregion // RPC
}
