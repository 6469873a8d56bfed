using UnityEngine;

/// <summary>
/// PvP 점수판. 얻은 점수를 공격 게이지(파워)로 바꾸고, 게이지가 차면 상대를 공격합니다.
/// 게임을 시작할 때와 공격한 뒤, 마지막 피버 공격 뒤에 시간을 다시 잽니다.
/// </summary>
public class PvPScoreBar : ScoreBar
{
	//마지막으로 ResetTimer() 한 뒤 지난 시간
	public float timer;
	
	protected PvPScoreBar() { instance = this; }
	
	protected override void Update()
	{
		base.Update();
		timer += Time.deltaTime;
		
		//피버 게이지가 차면 게이지와 플레이어 모두 피버를 시작하고, 게이지의 피버가 끝나면 마지막 점수로 마지막 피버 공격을 보낸다.
		FeverGage gage = FeverGage.GetInstance();
		if(!PvPMgrOwner.IsFeverMode && gage.ReadyForFeverMode())
		{
			gage.FeverModeStart();
			PvPMgrOwner.Inst.StartFeverAnim();
		}
		else if(PvPMgrOwner.IsFeverMode && !gage.IsInFeverMode())
		{
			PvPMgrOwner.Inst.LastFeverAttack(currentAddingScore);
		}
	}
	
	public void ResetTimer()
	{
		timer = 0.0f;
	}
	
	//피버 중에는 점수가 피버 공격이 되고, 아니면 점수 / POW_FACTOR 만큼 파워가 찬다 (서버의 AddPower와 같은 셈).
	public override void NewScoreGot(int addition, Vector3 position)
	{
		base.NewScoreGot(addition, position);
		
		if(PvPMgrOwner.IsFeverMode)
		{
			PvPMgrOwner.Inst.FeverAttack(addition);
			return;
		}
		
		float power = addition / PVPCONST.POW_FACTOR;
		float before = PvPMgrOwner.Power.Value % PVPCONST.MAX_POWER;
		PvPMgrOwner.Inst.SendRPCWithArg("AddPower", power.ToString());
		PvPMgrOwner.Power.Value += power;
		
		if(before + power >= PVPCONST.MAX_POWER)
		{
			PvPMgrOwner.Inst.StartAttackAnim(timer);
			ResetTimer();
		}
	}
	
	public static new PvPScoreBar GetInstance()
	{
		return ScoreBar.GetInstance() as PvPScoreBar;
	}
}
