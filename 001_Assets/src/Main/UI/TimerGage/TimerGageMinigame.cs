using UnityEngine;

/// <summary>
/// 미니게임(피버 도전)의 타이머. 목표를 채우면 시간이 다 되기 전에 끝낼 수 있습니다.
/// </summary>
public class TimerGageMinigame : TimerGage
{
	private TimerGageMinigame() { instance = this; }
	
	/// <summary>
	/// 타이머를 끝냅니다. 시간이 남아 있을 때 불리면 멈추고 이후 콜백은 부르지 않습니다 (StageManagerMinigame 이 직접 마무리).
	/// 시간이 다 되어 불린 것이면(-2초 이후) 마지막 콜백(-3초)까지 계속 잽니다.
	/// </summary>
	public void FinishMinigameTimer()
	{
		if(itemedTime <= -2.0f)
			return;
		
		time = 0.0f;
		_time2 = timeFull;
		lastTime = time;
		blackMarketTimer = 0.0f;
		enabled = false;
	}
	
	//미니게임에서는 히든 상점을 띄우지 않는다.
	protected override bool CanBlackMarketShow()
	{
		return false;
	}
}
