/*
 * Holds the fever gauge for normal play: it drains each frame, fills from pops, and enters fever
 * mode when the value reaches fullFever. Listeners are told through feverStartCallback and
 * feverFinishCallback, and artChanger switches the art. The value lives in two fields that move in
 * opposite directions, and Update quits the app if their sum leaves 328 to 332. status picks the
 * drain rate, while feverMode and feverPopping pick how Popped treats a pop. FeverModeFinish ends
 * fever, optionally spending LongerFever items up to five times per fever. The shared object is
 * reached through the static instance set in the constructor, or found lazily by GetInstance.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Fever가 되기 까지 누적되는 게이지를 관리합니다.
/// </summary>
public class FeverGage : MonoBehaviour
{
	
	#region Members
	protected enum FeverStatus
	{
		Running,
		Stopped,
		Finishing
	}
	
	protected bool feverMode;
	
	protected float _fevers = 0.0f;
	/// <summary>
	/// The value is stored as (value + 13) * GameManager.randSeed and read back by dividing and
	/// subtracting 13. For example, with randSeed 2, setting 5 stores 36. randSeed must be nonzero
	/// and unchanged while a value is held.
	/// </summary>
	public virtual float fevers {
		get {
			return _fevers / GameManager.randSeed - 13.0f;
		}
		
		set {
			_fevers = (value + 13.0f) * GameManager.randSeed;
		}
	}
	/// <summary>
	/// Kept so that fevers + _fevers2 equals 330. Every path that assigns fevers resets this to 330
	/// minus the new value.
	/// </summary>
	protected float _fevers2 = 330.0f;
	/// <summary>
	/// This is static, so every gauge shares one capacity, and each Start overwrites it from the
	/// platform settings.
	/// </summary>
	public static float fullFever = 48.0f;
	
	public float FullFever {
		get {
			return fullFever;
		}
	}
	
	/// <summary>
	/// 처음에는 게이지가 꽉찼을 때 실행할 (Particl Effect와 같은) Component들이 모두 구성되지 않았기 때문에
	/// 단순 frame만 이동할 때 Component들을 접근하다 보면 MissingException이 발생할 수 있기 때문에
	/// 미리 Callback Delegation을 등록해 놓고 모든 Component가 구성된 후에 delegate invoke()를 실행하기 위한 Delegation입니다.
	/// </summary>
	public FeverStartCallback feverStartCallback;
	
	/// <summary>
	/// FeverMode의 종료를 알립니다.
	/// 이 delegation으로 notify되는 object는 FeverStartCallback으로 지정된 object와 같을 수 있습니다.
	/// </summary>
	public FeverFinishCallback feverFinishCallback;
	
	public InGameArtChanger artChanger;
	
	public atlas_BackDanceSprite[] backDance;
	
	protected FeverStatus status;
	
	/// <summary>
	/// shader의 material의 시간축의 진화를 제한하기 위해 fever 모드가 popping 중인지 
	/// </summary>
	protected bool feverPopping;
	
	public GameObject feverBall;
	float feverBallStartX;
	float feverBallEndX;
	/// <summary>
	/// Counts LongerFever extensions spent in the current fever; a real finish resets it to 0.
	/// </summary>
	int extendFeverCountInThisFever;
	
	public GameObject feverFBXPrefab;
	public GameObject dancingPandas;
	public SignFever feverStartSign;
	
	protected float gageDecreaseMult = 1.0f;
	
	// Singleton
	protected static FeverGage instance;
	#endregion
	
	#region Properties
	public float GageDecreaseMult {
		get {
			return gageDecreaseMult;
		}
	}
	#endregion
	
	#region MonoBehaviour
	/// <summary>
	/// Each constructed gauge overwrites instance, so GetInstance returns the most recently
	/// constructed one.
	/// </summary>
	protected FeverGage() : base() { instance = this; }
	
	private void Awake()
	{
		renderer.sharedMaterial.SetFloat("_Energy", 0.0f);
	}
	
	
	protected virtual void Start()
	{
		renderer.sharedMaterial.SetFloat("_Energy", 0.0f);
		
		// For guests, fixed tuning values replace the platform ones before fullFever is read from
		// them.
		if(GameManager.guestLoggedin){
			DiscoPandaGamePlatform.FeverGage_TotalAmount = 48f;
			
			//피버게이지 채우는 양
			DiscoPandaGamePlatform.NomalMode_GageIncreaseAmount = 1f;
			DiscoPandaGamePlatform.FeverMode_GageIncreaseAmount = 0.5f;
			
			//Perfect로 팝핑시 게이지 증가량
			DiscoPandaGamePlatform.NomalMode_PerfectGageIncreaseAmount = 2f;
			DiscoPandaGamePlatform.FeverMode_PerfectGageIncreaseAmount = 0.8f;		
			
			//피버모드가 아닐 때 판다들이 춤추는 사이에 시간마다 감소하는 것
			DiscoPandaGamePlatform.NomalMode_GageDecreaseSpeed = 1.0f;
			
			//피버모드일때 협력 미니게임에서 팝핑할 수 있는 시간동안 감소하는 것
			DiscoPandaGamePlatform.FeverMode_GageDecreaseSpeed = 12.0f;
		}
		
		fullFever = DiscoPandaGamePlatform.FeverGage_TotalAmount;
		
		fevers = 0.0f;
		_fevers2 = 330.0f;
		feverMode = false;
				
		artChanger.NormalMode();
		
		status = FeverStatus.Running;
		
		float feverControlAmout = 0;
	
		PANDAINFO pinfo = PandaChecker.GetActivePandainfo(true);
		if(pinfo != null){
			if(pinfo.IsEffectAvailable("fevercontrol") || GameManager.cashItemLongerPlay > 0){
				if(pinfo.IsEffectAvailable("startup") && DiscoPandaGamePlatform.startUpLevelDebuff.ContainsKey (LCSocialPlatform.myUserInfo.level)){
					float debuff_rate = DiscoPandaGamePlatform.startUpLevelDebuff[LCSocialPlatform.myUserInfo.level];					
					
					// With the startup effect and a debuff entry for the player's level, the
					// amount is 100 - (100 - param) * rate. For example, param 20 with rate 0.5
					// gives 60.
					feverControlAmout += 100f - (100f-pinfo.GetEffectParam("fevercontrol")) * debuff_rate;
				}else{
					feverControlAmout += pinfo.GetEffectParam("fevercontrol");
				}
			}
		}
		
		if (BuffPanda.usingFreePanda && BuffPanda.freePanda.IsEffectAvailable("fevercontrol")) {
			feverControlAmout += BuffPanda.freePanda.GetEffectParam("fevercontrol");
		}
		
		if(GameManager.cashItemLongerPlay > 0){
			feverControlAmout += GameManager.cashItemLongerPlay;
		}
		
		// The drain multiplier is 1 - total / 100. For example, a total of 30 gives 0.7, so fever
		// drains at 70% speed.
		gageDecreaseMult = 1.0f - feverControlAmout / 100.0f;
		
		feverBallStartX = feverBall != null ? feverBall.transform.position.x : 0f;
		// This is the distance the ball travels at a full gauge, added to its start x.
		feverBallEndX = 2.171232f;
	}
	
	public void StopFeverGage()
	{
		status = FeverStatus.Stopped;
	}
	
	public void ResumeFeverGage()
	{
		status = FeverStatus.Running;
	}
	
	public void FinishFeverGage()
	{
		status = FeverStatus.Finishing;
	}

	protected virtual void Update()
	{
		// for security	
		if(fevers + _fevers2 > 332.0f || fevers + _fevers2 < 328.0f)
		{
			Debug.Log("Error4 " + fevers + " " + _fevers2);
			Debug.Log("Application.Quit : " + this.name + "(" + this.GetType().ToString() + ")");
			Application.Quit();
		}
		
		// update stuff
		if(status == FeverStatus.Stopped)
		{
			;
		}
		else if(status == FeverStatus.Finishing)
		{
			// Finishing drains at 50 per second whether or not fever mode is on.
			AddFever(-Time.deltaTime * 50.0f);
		}
		else if(feverMode)
		{			
			if(GameManager.FeverType == 0){ //fever
				AddFever(-Time.deltaTime * DiscoPandaGamePlatform.FeverMode_GageDecreaseSpeed * gageDecreaseMult);
			}else if(GameManager.FeverType == 1){ //rush
				AddFever(-Time.deltaTime * 12f);
			}
		}
		else
		{
			AddFever(-Time.deltaTime * DiscoPandaGamePlatform.NomalMode_GageDecreaseSpeed);
		}
		
		// check if the fever (thus play) should end
		if(fevers < 0.0f)
		{
			fevers = 0.0f;
			_fevers2 = 330.0f;
		}
		
		// update uvs
		int i = 0;
		// The divisor is a fixed 48, not fullFever. For example, fevers 30 shows floor(5.625) = 5
		// dancers.
		for(; i < (int)(fevers * 9 / 48.0f); i++)
		{
			if(backDance.Length > i)
			{
				backDance[i].ShowPanda();
			}
		}
		for(; i < backDance.Length; i++)
		{
			backDance[i].HidePanda();
		}
		
		float currentFever;
		// A zero capacity is treated as an empty gauge instead of being divided by.
		if(fullFever == 0) currentFever = 0; else currentFever = fevers / fullFever;
		
		renderer.sharedMaterial.SetFloat("_Energy", currentFever);
		
		if (feverBall != null)
		{
			feverBall.transform.position = new Vector3(feverBallStartX + feverBallEndX * currentFever, feverBall.transform.position.y, feverBall.transform.position.z);
		}
	}
	#endregion

	#region Methods
	public bool ReadyForFeverMode()
	{
		return fevers >= fullFever;
	}
	
	public bool IsInFeverMode()
	{
		return feverMode;
	}
	
	public void AddFever(float addition)
	{
		// Every change goes through the fevers setter and is matched on _fevers2, keeping the sum
		// check at 330.
		fevers += addition;
		_fevers2 -= addition;
	}
	
	public void SetFever(float f)
	{
		fevers = f;
		_fevers2 = 330.0f - f;
	}
	
	public void Invoked()
	{
		feverStartCallback();
	}
	
	// 다른 스크립트에서 미싱을 팝핑했을 때 호출
	public virtual bool Popped(int chains, bool isPerfect)
	{
		if(!feverPopping)
		{
			// set fever to full if popped over
			if(isPerfect)
				AddFever(chains * DiscoPandaGamePlatform.NomalMode_PerfectGageIncreaseAmount);
			else
				AddFever(chains * DiscoPandaGamePlatform.NomalMode_GageIncreaseAmount);
			
			// Reaching full clamps the value, notifies listeners, plays the effect, enters fever
			// and starts the dancers. feverPopping then routes later pops to the else branch, so
			// only one pop per fill returns true.
			if(fevers >= fullFever)
			{
				fevers = fullFever;
				_fevers2 = 330.0f - fullFever;
				
				feverStartCallback();
				
				StartCoroutine("Co_FeverFBX");
				
				// fever mode on!
				feverMode = true;
				feverPopping = true;
				
				artChanger.FeverMode();
				for(int i=0;i<backDance.Length;i++)
				{
					backDance[i].StartFever();
				}
				
				if(GameManager.cashItemLongerPlay > 0) {
					PetImageShower.GetInstance().ShowPetImage( CashItemID.LongerPlay );
				}
				return true;
			}
		}
		else
		{
			// increase fever threshold when fever is in progress
			if(fevers > 0)
			{
				// During fever, pops extend the gauge with the fever-mode amounts, but only while
				// it is above 0, and the result is clamped to full.
				if(isPerfect)
					AddFever(chains * DiscoPandaGamePlatform.FeverMode_PerfectGageIncreaseAmount);
				else
					AddFever(chains * DiscoPandaGamePlatform.FeverMode_GageIncreaseAmount);
				
				if(fevers > fullFever)
				{
					fevers = fullFever;
					_fevers2 = 330.0f - fullFever;
				}
			}
			
			artChanger.FeverPop();
			
			// After a finish with autoPop false, feverPopping stays set, so the first pop
			// afterwards only plays FeverPop and clears it. Normal filling resumes on the next
			// pop.
			if(!feverMode)
				feverPopping = false;
		}
		
		return false;
	}
	
	
	IEnumerator Co_FeverFBX()
	{
		// Shows the effect object for about two seconds of smoothed frame time, then hides it.
		if(!feverFBXPrefab.activeInHierarchy) {
			feverFBXPrefab.SetActive(true);
		}
		
		float time = 0.0f;
		float kAnimTime = 2.0f;
		
		while(time <= kAnimTime) {
			time += Time.smoothDeltaTime;
			yield return null;
		}
		
		feverFBXPrefab.SetActive(false);
		
		yield return null;
	}
	
	public virtual void FeverModeStart()
	{
		feverStartCallback();
		
		feverMode = true;
		feverPopping = true;
		
		artChanger.FeverMode();
		for(int i=0;i<backDance.Length;i++)
		{
			backDance[i].StartFever();
			Debug.Log("Back dancer " + i +"Started" );
		}
	}
	
	public virtual void FeverModeFinish(bool autoPop = true, bool changeArt = true)
	{
		// The gauge is emptied even when an extension below returns early.
		fevers = 0;
		_fevers2 = 330.0f;
		
		if(!autoPop && GameManager.cashItemLongerFever > 0) {
			// A manual finish with an item left spends one, shows the pet image and stays in fever
			// with an empty gauge. The sixth attempt in one fever falls through to a real finish.
			if (extendFeverCountInThisFever < 5) {
				GameManager.cashItemLongerFever--;
				PetImageShower.GetInstance().ShowPetImage( CashItemID.LongerFever );
				++extendFeverCountInThisFever;
				return;
			}
		}
		
		feverFinishCallback(autoPop);
		
		feverMode = false;
		
		for(int i=0;i<backDance.Length;i++)
		{
			backDance[i].EndFever();
		}
		
		if(artChanger)
		{
			artChanger.NormalMode();
		}
		
		if(autoPop)
		{
			feverPopping = false;
		}
		
		extendFeverCountInThisFever = 0;
	}
	
	public static FeverGage GetInstance() {
		// A missing instance is found lazily by scene search, and an error is logged if there is
		// none.
		if(instance == null)
			instance = FindObjectOfType(typeof(FeverGage)) as FeverGage;
			
		if(instance == null)
			Debug.LogError("FeverGage needed");
		
		return instance;
	}
	#endregion
}
