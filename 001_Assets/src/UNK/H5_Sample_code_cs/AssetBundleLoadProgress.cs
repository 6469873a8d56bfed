/*
 * Drives a loading panel that shows one status object, a progress bar, percent and count text, and
 * a looping panda animation. SetState hides every status object and progress widget, then shows
 * the one status object for the new state. The SetProgress/SetCount/SetAnimate methods turn their
 * own widgets back on when called. SetProgress sends one rate to both the bar shader and the
 * percent text. Start fills animStringList before it starts the coroutine, which reads from that
 * list by index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class AssetBundleLoadProgress : MonoBehaviour {
    //-------------------------------------
    // 변수들
    //-------------------------------------
	public enum ProgressStateType {

		None,
		CheckUpdate,
		Downloading,
		LoadMemory,
		StartGame,
    
	};
    /// <summary>
    /// SetAnimateString reveals this text one prefix at a time.
    /// </summary>
    private const string ANIMATION_TEXT = "LOADCOMPLETE!";
    
    //-------------------------------------
    // Serialize 필드
    //-------------------------------------
	[SerializeField] private GameObject stateCheckUpdate;			// 상태 - 번들 체크 및 업데이트 중
	[SerializeField] private GameObject stateDownloading;			// 상태 - 번들 다운로드 중
	[SerializeField] private GameObject stateLoadMemory;			// 상태 - 로딩 중
    
	[SerializeField] private GameObject progressBarBack;			// 진행바 배경
	[SerializeField] private GameObject progressBarFront;			// 진행바 값
    
	[SerializeField]private TextMesh progressAnimationText;			// 진행바 애니메이션 텍스트
	[SerializeField]private TextMesh progressCountText;				// 진행바 숫자 값
	[SerializeField]private TextMesh progressRatioText;				// 진행바 퍼센트 값

	[SerializeField]private GameObject pandaAnimation;				// 패널 애니메이션
    /// <summary>
    /// Holds clip names in the order the Animation component lists them. The coroutine picks from
    /// this list by index.
    /// </summary>
    private List<string> animStringList;							// 애니메이션 목록들
    
    
	public ProgressStateType progressState = AssetBundleLoadProgress.ProgressStateType.None;	//번들 로딩 단계
    public TextMesh loadingText = null;											// 로딩 텍스트
    public TextMesh tipText = null;												// 게임팁 텍스트

	private float progressProgressRate = 0;			// 진행바 값 변수

	/// <summary>
	/// Assigning this redraws the bar and the percent text through SetProgress.
	/// </summary>
	public float progressRate { get { return progressProgressRate; } set { SetProgress(value); } }
    
    
    //-------------------------------------
    // 초기화
    //-------------------------------------
	public void Start () {
        // Begins with every status object and progress widget hidden.
        SetState (AssetBundleLoadProgress.ProgressStateType.None);

		animStringList = new List<string>();

        // 애니매이션 목록들 등록
		foreach (AnimationState animData in pandaAnimation.animation) {
			animStringList.Add(animData.clip.name);
		}

        pandaAnimation.animation.Play ();
        StartCoroutine("Co_PandaAnimationPlay");
	}



    //-------------------------------------
    // 패널 다운로드 상태 관리
    //-------------------------------------

	public void SetState(ProgressStateType stateType)
	{
		// Resets everything first, so the bar and texts stay hidden until a SetProgress,
		// SetCountString or SetAnimateString call turns them back on.
		progressState = stateType;



		if (stateCheckUpdate.renderer.enabled)
			stateCheckUpdate.renderer.enabled = false;

		if (stateDownloading.renderer.enabled)
			stateDownloading.renderer.enabled = false;

		if (stateLoadMemory.renderer.enabled)
			stateLoadMemory.renderer.enabled = false;
		
		if (progressBarBack.renderer.enabled)
			progressBarBack.renderer.enabled = false;

		if (progressBarFront.renderer.enabled)
			progressBarFront.renderer.enabled = false;
		
		if (progressAnimationText.renderer.enabled)
			progressAnimationText.renderer.enabled = false;

		if (progressCountText.renderer.enabled)
			progressCountText.renderer.enabled = false;

		if (progressRatioText.renderer.enabled)
			progressRatioText.renderer.enabled = false;
		switch(progressState)
		{
		case ProgressStateType.CheckUpdate:
			if (!stateCheckUpdate.renderer.enabled)
				stateCheckUpdate.renderer.enabled = true;
			break;
		case ProgressStateType.Downloading:
			if (!stateDownloading.renderer.enabled)
				stateDownloading.renderer.enabled = true;
			break;
		case ProgressStateType.LoadMemory:
			if (!stateLoadMemory.renderer.enabled)
				stateLoadMemory.renderer.enabled = true;
			break;

		// StartGame shows the same object as LoadMemory. None shows nothing.
		case ProgressStateType.StartGame:
			if (!stateLoadMemory.renderer.enabled)
				stateLoadMemory.renderer.enabled = true;
			break;
		default:
			break;
		}
	}

    //-------------------------------------
    // 진행 정도 표시
    //-------------------------------------

	/// 진행도를 표시합니다.
	public void SetProgress(float rate) {
		SetProgressBar (rate);
		SetProgressString (rate);
	}

	public void SetCountString(int countNow, int countMax)
	{
		// This is float division, so a zero countMax does not throw.
		float fPercent = (float)countNow/(float)countMax * (100);
		int nPercent = 0;
		// Piecewise remap: 0–30% of the count fills 0–50% of the bar, and 30–100% fills 50–100%.
		// For example, 15% gives 25, 30% gives 50, and 65% gives 46.43+28.57=75.
		if(fPercent < 30)
		{
			nPercent = (int)((((float)50/(float)30) * (fPercent)));
		}
		else{
			nPercent = (int)((((float)50/((float)100-(float)30)) * (fPercent)) + 100 - (((float)50/((float)100-(float)30)) * 100));
		}
		SetProgress(nPercent / 100f);
	}

	/// 진행 숫자 값을 표시합니다.
	public void SetCountString(string countString) {
		if (!progressCountText.renderer.enabled)
			progressCountText.renderer.enabled = true;
		
		progressCountText.text = countString;
	}
    
    // Progress Bar 설정
	public void SetProgressBar(float rate) {
		if (!progressBarBack.renderer.enabled)
			progressBarBack.renderer.enabled = true;
		if (!progressBarFront.renderer.enabled)
			progressBarFront.renderer.enabled = true;

		// The bar's fill is driven by the material's "_Energy" shader value, not by its scale.
		progressBarFront.renderer.material.SetFloat ("_Energy", rate);
	}
    
    // 퍼센트 표시
	public void SetProgressString(float rate) {
		if (!progressRatioText.renderer.enabled)
			progressRatioText.renderer.enabled = true;
		
		// The rate is not clamped here. For example, 0.456 shows "45%" and 1.2 shows "120%".
		progressRatioText.text = string.Format ("{0:##0}%", (int)(rate * 100));
	}
    
    // 애니메이션 표시
	public void SetAnimateString(float rate) {
		if (!progressAnimationText.renderer.enabled)
			progressAnimationText.renderer.enabled = true;
		
		// Clamps to 0..1 so Substring stays in range. For example, 0.5 takes (int)(13*0.5)=6
		// characters, "LOADCO".
		rate = Mathf.Max(0, Mathf.Min(rate, 1));
		progressAnimationText.text = ANIMATION_TEXT.Substring(0, (int)(ANIMATION_TEXT.Length * rate));

	}
    
    
    
    //-------------------------------------
    // 패널 애니메이션 플레이
    //-------------------------------------
	private IEnumerator Co_PandaAnimationPlay() {
        // Waits until the current clip finishes before choosing the next one.
        while (pandaAnimation.animation.isPlaying) {
			yield return null;
		}
		// The int overload excludes the upper bound, so this gives 1–8. Remapping 2→3 and 5→4
		// leaves indices 1,3,4,6,7,8, with 3 and 4 twice as likely. Index 0 is never picked, and
		// the list needs at least 9 clips.
		int animNum = Random.Range (1, 9);

		if (animNum == 2) {
			animNum = 3;
		}else if(animNum == 5){
			animNum = 4;
		}

        string animName = animStringList[animNum];
        pandaAnimation.animation.Play(animName);
        
        // 다음 애니메이션 등록.
        StartCoroutine("Co_PandaAnimationPlay");
        yield break;
    }

}
