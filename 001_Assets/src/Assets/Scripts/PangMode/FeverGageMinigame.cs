/*
 * A minigame fever gauge that uses its own Mini capacity and rates and reports a loss through
 * feverTimeOverCallback when the gauge empties during fever mode. Popped is declared with new, so
 * it only runs when called through a FeverGageMinigame reference. ForcedFever enters fever with a
 * full gauge just as a filling pop does.
 */
using UnityEngine;

/// <summary>
/// 미니 게임에서 사용
/// </summary>
public class FeverGageMinigame : FeverGage
{
	public delegate void FeverTimeOverCallback();
	public FeverTimeOverCallback feverTimeOverCallback;
	
	#region Members
	private bool isCallFeverTimeOverCallback;
	#endregion
	
	#region MonoBehaviour
	private FeverGageMinigame() : base() { FeverGage.instance = this; }
	
	private void Start()
	{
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
		
		// fullFever is static, so this sets the capacity for every gauge.
		fullFever = DiscoPandaGamePlatform.FeverGage_Mini_TotalAmount;
		
		fevers = 0.0f;
		_fevers2 = 330.0f;
		feverMode = false;
				
		artChanger.NormalMode();
		
		status = FeverStatus.Running;
		
		PANDAINFO pinfo = PandaChecker.GetActivePandainfo(true);
		if(pinfo != null){
			if(pinfo.IsEffectAvailable("fevercontrol")){
				// Here the multiplier is the effect parameter / 100 directly, so 80 gives 0.8. A
				// free panda's value replaces the panda's value rather than adding to it. With
				// neither, the field keeps its default of 1.
				gageDecreaseMult = pinfo.GetEffectParam("fevercontrol")/100.0f;
			}
		}
		
		if (BuffPanda.usingFreePanda && BuffPanda.freePanda.IsEffectAvailable("fevercontrol")) {
			gageDecreaseMult = BuffPanda.freePanda.GetEffectParam("fevercontrol") / 100.0f;
		}
	}

	private void Update()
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
			AddFever(-Time.deltaTime * 50.0f);
		}
		else if(feverMode)
		{			
			if(GameManager.FeverType == 0){ //fever
				// The fever drain uses the Mini speed scaled by the multiplier set in Start.
				AddFever(-Time.deltaTime * DiscoPandaGamePlatform.FeverMode_Mini_GageDecreaseSpeed * gageDecreaseMult);
			}else if(GameManager.FeverType == 1){ //rush
				AddFever(-Time.deltaTime * 12f);
			}
		}
		else
		{
			AddFever(-Time.deltaTime * DiscoPandaGamePlatform.NomalMode_Mini_GageDecreaseSpeed);
		}
		
		// check if the fever (thus play) should end
		if(fevers < 0.0f)
		{
			fevers = 0.0f;
			_fevers2 = 330.0f;
		}
		
		// 의역: 피버 중에(단 Autopop 제외), 빈칸이 보이면 패배
		if(feverMode && fevers <= 0.0f && isCallFeverTimeOverCallback == false && feverTimeOverCallback != null)
		{
			isCallFeverTimeOverCallback = true;
			feverTimeOverCallback();
		}
		
		// update uvs
		int i = 0;
		// Unlike the base class, the dancer count here scales by fullFever.
		for(; i < (int)(fevers * 9 / FeverGage.fullFever); i++)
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
		
		renderer.sharedMaterial.SetFloat("_Energy", fevers / FeverGage.fullFever);
	}
	#endregion
	
	#region Methods	
	public new bool Popped(int chains, bool isPerfect)
	{
		if(!feverPopping)
		{
			// set fever to full if popped over
			if(isPerfect)
				AddFever(chains * DiscoPandaGamePlatform.NomalMode_Mini_PerfectGageIncreaseAmount);
			else
				AddFever(chains * DiscoPandaGamePlatform.NomalMode_Mini_GageIncreaseAmount);
			
			if(fevers >= fullFever)
			{
				fevers = fullFever;
				_fevers2 = 330.0f - fullFever;
				
				feverStartCallback();
				// feverStartSign must be assigned, since both a filling pop and ForcedFever call
				// it.
				feverStartSign.turnOnFeverSign();
				
				// fever mode on!
				feverMode = true;
				feverPopping = true;
				
				artChanger.FeverMode();
				for(int i=0;i<backDance.Length;i++)
				{
					backDance[i].StartFever();
				}
				return true;
			}
		}
		else
		{
			// increase fever threshold when fever is in progress
			if(fevers > 0)
			{
				if(isPerfect)
					AddFever(chains * DiscoPandaGamePlatform.FeverMode_Mini_PerfectGageIncreaseAmount);
				else
					AddFever(chains * DiscoPandaGamePlatform.FeverMode_Mini_GageIncreaseAmount);
				
				if(fevers > fullFever)
				{
					fevers = fullFever;
					_fevers2 = 330.0f - fullFever;
				}
			}
			
			artChanger.FeverPop();
			
			if(!feverMode)
				feverPopping = false;
		}
		
		return false;
	}	
	
	public void ForcedFever()
	{
		// Filling the gauge directly skips the pop amounts, and unlike Popped this returns
		// nothing.
		fevers = fullFever;
		_fevers2 = 330.0f - fullFever;
		
		feverStartCallback();
		feverStartSign.turnOnFeverSign();
		
		// fever mode on!
		feverMode = true;
		feverPopping = true;
		
		artChanger.FeverMode();
		for(int i=0;i<backDance.Length;i++)
		{
			backDance[i].StartFever();
		}
	}
	#endregion
}
