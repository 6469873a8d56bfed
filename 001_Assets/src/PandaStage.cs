/*
 * Shows a set of panda skins as a rotating carousel on an elliptical stage. LoadPanda fills
 * pandaIDList, optionally adding negated mirror IDs, and resets the position state. SetFocusPanda,
 * ShowNext and ShowPrevious change the target front index and restart Co_ShowStageAnimation. Each
 * frame that coroutine eases the front position along stageRadiusAnimationCurve and places, scales
 * and tints one object per ID. The front entry becomes a live animated panda and the rest become
 * textured image prefabs. Buttons are shown by skin count, and with two skins in back-and-forth
 * mode only one is visible, swapping after each move.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PandaStage : MonoBehaviour {
	//----------------------------------------------------------------
	//	팬더 캐러셀 스테이지
	//----------------------------------------------------------------
	
	//----------상수
	const int	SHOW_PANDA_MAX = 3;
	
	//-----------var
	[SerializeField] GameObject showStageTarget;
	/// <summary>
	/// Instantiated for every non-front entry; its material must expose _MainTex and _TintColor,
	/// which the coroutine sets.
	/// </summary>
	[SerializeField] GameObject pandaImagePrefab;
	
	//-----------var 애니메이션 관련
	[SerializeField] AnimationCurve stageRadiusAnimationCurve;
	/// <summary>
	/// Transition length in seconds: both rate fields count up to this value, and the animation
	/// curve is sampled over 0..this value.
	/// </summary>
	[SerializeField] float stageRadiusAnimationDelay;
	[SerializeField] float stageRadiusWidth = 0.3f;//가로 폭
	[SerializeField] float stageRadiusHeight = 0.15f;//세로폭
	[SerializeField] float stageRadiusDeep = 1f;//깊이
	/// <summary>
	/// Scale at 180 degrees equals this value. With 0.5: at 0 degrees the scale is 1, and at 180
	/// degrees cos is -1, so (-1*-0.5+0.5)=1 and the scale is 1-0.5*1=0.5.
	/// </summary>
	[SerializeField] float stageBackScale = 0.5f;//뒤의 판다가 앞으로 튀어나오는 정도
	/// <summary>
	/// Elapsed seconds for the stage growing out from its center. Only LoadPanda resets it to 0, so
	/// later moves find it already at the delay and the radius stays full.
	/// </summary>
	float stageRadiusDistanceRate = 0;//0%~100%
	/// <summary>
	/// Current fractional front position; it is unwrapped, so it can be negative or exceed the
	/// count.
	/// </summary>
	float stageFrontNow = 0;
	/// <summary>
	/// Unwrapped integer target: ShowNext lowers it and ShowPrevious raises it without wrapping.
	/// </summary>
	int	 stageFrontTarget = 0;
	/// <summary>
	/// Front position when the current transition started, interpolated toward stageFrontTarget.
	/// </summary>
	float stageFrontLast = 0;
	float stageFrontRate = 0;//시작과 끝인지 아닌지, 애니메이션커브에 전달하기 위한 비율
	/// <summary>
	/// Copied into a local when the coroutine starts; false makes it jump to the end state in a
	/// single frame.
	/// </summary>
	bool isAnimation = true;//초기 재생
	
	//-----------var 판다 관련
	List<int>			pandaIDList = new List<int>();
	/// <summary>
	/// Keyed by every ID in pandaIDList, mirrors included, so the coroutine can index any of them;
	/// the value is the shown object, or null.
	/// </summary>
	Dictionary<int,GameObject>	pandaObjectTable = new Dictionary<int,GameObject>();
	[SerializeField] bool isForcedShowMax = true;
	[SerializeField] bool isDontFullRotateWhen2 = true;//무조건 2인 경우, 회전안하고 왔다갔다 하는 것으로 표시
	
	//------------var 보여지는 판다 인덱스
	int StageFrontTarget {
		// Wraps the unwrapped target into 0..Count-1, e.g. -1 with 3 entries gives ((-1%3)+3)%3 =
		// 2.
		get {
			if (stageFrontTarget < 0)
				return 	 ((stageFrontTarget % pandaIDList.Count) + pandaIDList.Count) % pandaIDList.Count;
			else 
				return (stageFrontTarget % pandaIDList.Count);
		}
	}
	
	//-----------UI
	[SerializeField] PandaUIButtonCallback buttonSkinNext;
	[SerializeField] PandaUIButtonCallback buttonSkinPrevious;
	
	//-----------팬더 스킨 창
	[SerializeField] PandaBox pandaBox;
	
	//-----------callback 
	public delegate void PandaStageDelegate(int pandaID);
	/// <summary>
	/// Both are invoked with the absolute ID after the index changes and before pandaBox is
	/// updated.
	/// </summary>
	public PandaStageDelegate buttonSkinNextCallback;
	public PandaStageDelegate buttonSkinPreviousCallback;
	
	//-----------내부 함수
	void Start() {
		//좌우 이동 버튼 설정
		buttonSkinNext.collider.enabled = false;
		// Both buttons stay hidden until LoadPanda decides which ones to show.
		buttonSkinNext.renderer.enabled = false;
		buttonSkinPrevious.collider.enabled = false;	
		buttonSkinPrevious.renderer.enabled = false;
		
		//next, Previousbutton callback 설정
		buttonSkinNext.pandaUIButtonCallback = delegate() {
			ShowNext();
		};
		buttonSkinPrevious.pandaUIButtonCallback = delegate() {
			ShowPrevious();
		};
	}
	
	//------------인터페이스
	public void LoadPanda(int pandaID) {//해당 판다로 로드
		
		// Destroys the old objects first; Dictionary.Add below throws if an ID is already present.
		ClearStagePanda();
		pandaIDList = PandaChecker.GetSkinIDList(pandaID, true);
		foreach(int iPandaID in pandaIDList) {
			pandaObjectTable.Add(iPandaID, null);
		}
		
		
		//이 쪽에서 3개로 강제한다면. 끝말로 미러링!
		if (isForcedShowMax==true && pandaIDList.Count>1 && isDontFullRotateWhen2==false) {
			// Fetches the list again and appends negated IDs, so [5,7] becomes [5,7,-5,-7];
			// Mathf.Abs maps mirrors back when displaying.
			List<int> originIDList = PandaChecker.GetSkinIDList(pandaID, true);
			foreach(int originID in originIDList) {
				pandaIDList.Add(-originID);//미러!!
				pandaObjectTable.Add(-originID, null);
			}
		}
		

		
		
		// 스킨이 1개를 넘는 경우 true 체크
		if (pandaIDList.Count <= 1) {
			// With zero or one skin there is nothing to rotate to.
			buttonSkinNext.collider.enabled = false;
			buttonSkinNext.renderer.enabled = false;
			buttonSkinPrevious.collider.enabled = false;	
			buttonSkinPrevious.renderer.enabled = false;	
		} else {
			//무조건 2인 경우, 회전안하고 왔다갔다 하는 것으로 표시
			if (isDontFullRotateWhen2 == true && pandaIDList.Count < 3) {
				// Two entries at index 0: only Previous shows, since ShowPrevious raises the
				// target to 1.
				buttonSkinNext.collider.enabled = false;
				buttonSkinNext.renderer.enabled = false;
				buttonSkinPrevious.collider.enabled = true;	
				buttonSkinPrevious.renderer.enabled = true;	
			} else if (pandaIDList.Count > 1) {
				buttonSkinNext.collider.enabled = true;
				buttonSkinNext.renderer.enabled = true;
				buttonSkinPrevious.collider.enabled = true;	
				buttonSkinPrevious.renderer.enabled = true;
			}
		}
		
		
		// Clearing the distance rate makes the stage grow from its center again.
		stageFrontTarget = 0;
		stageFrontLast   = 0;
		stageFrontNow    = 0;
		stageFrontRate   = 0;
		stageRadiusDistanceRate = 0;
		// Stopping by string only affects coroutines started by string, which is why every start
		// here uses the name.
		StopCoroutine("Co_ShowStageAnimation");
		isAnimation = true;
		StartCoroutine("Co_ShowStageAnimation");
	}
	
	public bool SetFocusPanda(int pandaID) {
		return SetFocusPanda(pandaID, true);
	}
	/// <summary>
	/// Matches the exact signed ID. It animates from the current unwrapped position straight to
	/// index i, so after several ShowNext calls it may pass through more than one step.
	/// </summary>
	public bool SetFocusPanda(int pandaID, bool isAnimation) {
		for (int i=0;i<pandaIDList.Count;i++) {
			if (pandaIDList[i] == pandaID) {
				stageFrontLast = stageFrontNow;
				stageFrontTarget = i;
				stageFrontRate	= 0;
				StopCoroutine("Co_ShowStageAnimation"); 
				this.isAnimation = isAnimation;
				StartCoroutine("Co_ShowStageAnimation");
				
				//무조건 2인 경우, 회전안하고 왔다갔다 하는 것으로 표시
				if(isDontFullRotateWhen2 == true && pandaIDList.Count > 1 && pandaIDList.Count < 3) {
					// In two-entry mode only Next is left visible, whichever index matched.
					buttonSkinNext.collider.enabled = true;
					buttonSkinNext.renderer.enabled = true;
					buttonSkinPrevious.collider.enabled = false;	
					buttonSkinPrevious.renderer.enabled = false;	
				}
				return true;
			}
		}
		// The state is left unchanged when the ID is not in the list.
		return false;
	}
	
	public int ShowNext() {
		return ShowNext(true);
	}
	public int ShowNext(bool isAnimation) {
		stageFrontLast = stageFrontNow;
		// Decrementing brings the lower index to the front, e.g. target 0 with 3 entries becomes
		// -1, which wraps to index 2.
		stageFrontTarget--;
		stageFrontRate	= 0;
		
		StopCoroutine("Co_ShowStageAnimation"); 
		this.isAnimation = isAnimation;
		StartCoroutine("Co_ShowStageAnimation");
		
		// Mirror IDs are negative, so the absolute value is what callers and pandaBox receive.
		int showPandaID = Mathf.Abs(pandaIDList[StageFrontTarget]);
		
		if(buttonSkinNextCallback != null) buttonSkinNextCallback(showPandaID);
		
		if(pandaBox != null)
		{
			//팬더 박스 tab셋팅	

			if(PandaChecker.IsSkinID(showPandaID))
				pandaBox.SetPandaData(PandaChecker.GetPandaListIndex(showPandaID), false, showPandaID);
			else {
				pandaBox.SetPandaData(PandaChecker.GetPandaListIndex(showPandaID), false);
			}

		}

		
		//무조건 2인 경우, 회전안하고 왔다갔다 하는 것으로 표시
		if (isDontFullRotateWhen2 == true && pandaIDList.Count < 3) {
			// Toggling both buttons leaves only the opposite button visible, so two entries
			// alternate instead of cycling.
			buttonSkinNext.collider.enabled = !buttonSkinNext.collider.enabled;
			buttonSkinNext.renderer.enabled = !buttonSkinNext.renderer.enabled;
			buttonSkinPrevious.collider.enabled = !buttonSkinPrevious.collider.enabled;	
			buttonSkinPrevious.renderer.enabled = !buttonSkinPrevious.renderer.enabled;		
		}
		
		return showPandaID;
	}
	
	public int ShowPrevious() {
		return ShowPrevious(true);
	}	
	/// <summary>
	/// Destroys every shown object and empties both collections, creating them instead if they are
	/// null.
	/// </summary>
	void ClearStagePanda() {
		//팬더를 모두 없앤다
		if(pandaObjectTable != null)
		{
			foreach(KeyValuePair<int,GameObject> kv in pandaObjectTable)
			{
				if(kv.Value != null)
					Destroy(kv.Value);
			}
			pandaObjectTable.Clear();
		}
		else {
			pandaObjectTable = new Dictionary<int, GameObject>();
		}
		
		if(pandaIDList != null)
		{
			pandaIDList.Clear();
		}
		else {
			pandaIDList = new List<int>();
		}
	}
	
	public int ShowPrevious(bool isAnimation) {
		stageFrontLast = stageFrontNow;
		// Mirror of ShowNext: incrementing moves the carousel the other way.
		stageFrontTarget++;
		stageFrontRate	= 0;
		
		StopCoroutine("Co_ShowStageAnimation"); 
		this.isAnimation = isAnimation;
		StartCoroutine("Co_ShowStageAnimation");
		
		int showPandaID = Mathf.Abs(pandaIDList[StageFrontTarget]);
		
		if(buttonSkinPreviousCallback != null) buttonSkinPreviousCallback(showPandaID);

		if(pandaBox != null)
		{
			//팬더 박스 tab셋팅	
			if(PandaChecker.IsSkinID(showPandaID))
				pandaBox.SetPandaData(PandaChecker.GetPandaListIndex(showPandaID), false, showPandaID);
			else {
				pandaBox.SetPandaData(PandaChecker.GetPandaListIndex(showPandaID), false);
			}

		}
		
		//무조건 2인 경우, 회전안하고 왔다갔다 하는 것으로 표시
		if (isDontFullRotateWhen2 == true && pandaIDList.Count < 3) {
			buttonSkinNext.collider.enabled = !buttonSkinNext.collider.enabled;
			buttonSkinNext.renderer.enabled = !buttonSkinNext.renderer.enabled;
			buttonSkinPrevious.collider.enabled = !buttonSkinPrevious.collider.enabled;	
			buttonSkinPrevious.renderer.enabled = !buttonSkinPrevious.renderer.enabled;		
		}		
		return showPandaID;
	}
	
	
	IEnumerator Co_ShowStageAnimation(){
		// A later move restarts the coroutine, so the local copy fixes the mode for this run only.
		bool isAnimation = this.isAnimation;
		//--- 흐름
		//1.보이는 판다  최대 카운트 여부에 따라 SHOW_PANDA_MAX이거나 pandaIDList.Count
		//2. 360도를 보이는 판다 MAX로 나누어서 규모를 산정
		//3. 보여지는앞판다턴에 따라서 판다의 각도, 스케일, alpha율 결정
		//4. 앞 판다는 실제 판다, 나머지는 배경 판다 이미지로 생성
		//5. 판다의 보이는 부분 결정
		//6. 판다의 안보이는 부분 결정
		
		
		if(pandaIDList != null && pandaIDList.Count >=0)
		{
			// With isForcedShowMax the count is always 3, giving 120 degrees per slot; otherwise
			// two entries give 180 degrees.
			int		showMaxCount		= Mathf.Min(SHOW_PANDA_MAX, pandaIDList.Count);
			if(isForcedShowMax)
				showMaxCount = SHOW_PANDA_MAX;
			float	degreePerFront		= 360f / (float)showMaxCount;
			// These locals shadow the fields: they hold curve outputs, while this.* hold elapsed
			// seconds.
			float	stageFrontRate		= 0;
			float	stageRadiusDistanceRate = 0;
			float pandaScale = 1.25f;
			// Runs until both counters reach the delay. If the delay is 0, both start at 0 and the
			// body never runs.
			while (this.stageFrontRate < stageRadiusAnimationDelay || this.stageRadiusDistanceRate < stageRadiusAnimationDelay) {
				//stage radius front rate
				if(isAnimation==false) this.stageFrontRate = stageRadiusAnimationDelay;
				else 
					this.stageFrontRate	+= Time.smoothDeltaTime;
				
				if(this.stageFrontRate >= stageRadiusAnimationDelay) {
					this.stageFrontRate = stageRadiusAnimationDelay;
				}
				
				//stage radius distance rate
				if(isAnimation==false) this.stageRadiusDistanceRate = stageRadiusAnimationDelay;
				else this.stageRadiusDistanceRate	+= Time.smoothDeltaTime;
				if(this.stageRadiusDistanceRate >= stageRadiusAnimationDelay) {
					this.stageRadiusDistanceRate= stageRadiusAnimationDelay;
					
				}
				
				//애니메이션 커브를 거침
				stageFrontRate = stageRadiusAnimationCurve.Evaluate(this.stageFrontRate);
				// Sampling the curve with seconds means its time axis should span
				// 0..stageRadiusAnimationDelay.
				stageRadiusDistanceRate = stageRadiusAnimationCurve.Evaluate(this.stageRadiusDistanceRate);
			
				
				//현재 front 위치 계산	
				stageFrontNow		= stageFrontLast + (stageFrontTarget - stageFrontLast) * stageFrontRate;
				
				//판다를 돈다!!
				for(int iList=0; iList<pandaIDList.Count; iList++) {
					int pandaID = pandaIDList[iList];
					
					// Signed slot distance from the front. C# % keeps the sign, so a front of -1
					// gives -1%3 = -1.
					float iListDistance = iList - (stageFrontNow % pandaIDList.Count);
					
					// The two checks pick the shortest way around the ring, e.g. 3 entries, front
					// 0, entry 2: distance 2 versus 2-3=-1, so -1 is used.
					if(Mathf.Abs(iListDistance) > Mathf.Abs((iList - stageFrontNow %pandaIDList.Count) -pandaIDList.Count))
						iListDistance = iList - (stageFrontNow%pandaIDList.Count) -pandaIDList.Count;
					
					if(Mathf.Abs(iListDistance) > Mathf.Abs((iList - stageFrontNow %pandaIDList.Count) + pandaIDList.Count))
						iListDistance = iList - (stageFrontNow%pandaIDList.Count) +pandaIDList.Count;
					
					//현재 각도
					float pandaAngleInShow = (iListDistance * degreePerFront);

					
					//현재의 크기(작아지고)
					float pandaScaleInShow = (1f - ((1f- stageBackScale)*(Mathf.Cos(pandaAngleInShow*Mathf.Deg2Rad)*-0.5f+0.5f)));
					
					//현재의 투명율(사라지고)
					float pandaAlphaInShow = (Mathf.Abs(pandaAngleInShow) < 90) ? 1f : ((1f -  ((Mathf.Abs(pandaAngleInShow)-90f) / 90f)));
					
					//실제 판다가 보이는 것
					if(Mathf.Abs(pandaAngleInShow) <= 180f)	
					{						
						// Every visible object is then placed on an ellipse: x = width*sin, y =
						// height*(1-cos)/2, z = -deep*cos, each scaled by the distance rate, so 0
						// degrees is nearest and 180 degrees is furthest and highest.
						if(iList  == StageFrontTarget) {
							// The object's name records its kind; an object of the wrong kind is
							// destroyed and rebuilt.
							if(pandaObjectTable[pandaID] != null && pandaObjectTable[pandaID].name != "RealPanda") {
								Destroy(pandaObjectTable[pandaID]);
								pandaObjectTable[pandaID] = null;
							}
							
							if(pandaObjectTable[pandaID] == null)
							{
								// An empty holder at the stage origin carries the scale and
								// position, while the panda model sits inside it.
								pandaObjectTable[pandaID] = new GameObject();
								pandaObjectTable[pandaID].transform.parent = showStageTarget.transform;
								pandaObjectTable[pandaID].transform.localPosition = Vector3.zero;
								pandaObjectTable[pandaID].transform.localScale = Vector3.one;
								pandaObjectTable[pandaID].name = "RealPanda";
								
								//실제판다를 만든거에요
								GameObject realPanda = PandaChecker.InstantiateDancingPandaNormal(Mathf.Abs(pandaID)).gameObject;
								// Turns the model 180 degrees about Y so it faces the camera.
								realPanda.transform.localEulerAngles = new Vector3(0, 180, 0);
								
								//애니메이션 중 하나를 골라 반복 재생
								List<string> pandaAnimNameList = new List<string>();
								foreach(AnimationState animState in realPanda.animation) {
									pandaAnimNameList.Add(animState.clip.name);
								}
								// Picks a random clip, retrying while the index is 10 or 14.
								int animNumber = 0;
								do {
									animNumber = Random.Range(0, pandaAnimNameList.Count);
								} while(animNumber == 10 || animNumber == 14);
								realPanda.animation[pandaAnimNameList[animNumber]].wrapMode = WrapMode.Loop;
								realPanda.animation.Play(pandaAnimNameList[animNumber]);
								
								realPanda.transform.parent = pandaObjectTable[pandaID].transform;
								// Offsets the model inside its holder.
								realPanda.transform.localPosition =new Vector3(0, -0.4312047f, 0);
							}
						}
						
						else {
							//배경판다가 보이는것
							if(pandaObjectTable[pandaID] != null && pandaObjectTable[pandaID].name != "BackPanda") {
								Destroy(pandaObjectTable[pandaID]);
								pandaObjectTable[pandaID] = null;
							}
							
							if(pandaObjectTable[pandaID] == null)
							{
								// A fresh prefab instance textured with this entry's info image.
								pandaObjectTable[pandaID] = Instantiate(pandaImagePrefab) as GameObject;
								pandaObjectTable[pandaID].transform.parent = showStageTarget.transform;
								pandaObjectTable[pandaID].transform.localScale = Vector3.one;
								pandaObjectTable[pandaID].transform.localPosition = Vector3.zero;
								
								pandaObjectTable[pandaID].renderer.material.SetTexture("_MainTex", PandaChecker.GetPandaInfoTexture(Mathf.Abs(pandaID)));
								// This name also enables tinting below: alpha is 1 under 90
								// degrees and then falls linearly, e.g. 135 degrees gives 0.5, so
								// the tint alpha is 0.25.
								pandaObjectTable[pandaID].name = "BackPanda";
							}
						}
						
						// 현재 각도에 의해 위치 결정
						pandaObjectTable[pandaID].transform.localPosition = 
							new Vector3(
									stageRadiusWidth *
									Mathf.Sin(pandaAngleInShow*Mathf.Deg2Rad)*
									stageRadiusDistanceRate, 
									
									
									stageRadiusHeight *
									(Mathf.Cos(pandaAngleInShow*Mathf.Deg2Rad)*-0.5f +0.5f) * 
									stageRadiusDistanceRate, 
									
									
									-stageRadiusDeep *
									Mathf.Cos(pandaAngleInShow*Mathf.Deg2Rad)* 
									stageRadiusDistanceRate);
						
						// 판다의 색상별 처리
						if(pandaObjectTable[pandaID].name == "BackPanda")
							pandaObjectTable[pandaID].renderer.material.SetColor("_TintColor", 
								new Color(0.5f,0.5f,0.5f,0.5f*pandaAlphaInShow));
						// The base factor of 1.25 is multiplied by the angle-based scale.
						pandaObjectTable[pandaID].transform.localScale = 
							new Vector3( pandaScaleInShow*pandaScale,
										pandaScaleInShow*pandaScale,
										pandaScaleInShow*pandaScale);
					} 
					
					else {
						//보이는 라인에서 벗어나는 판다는 안보이게
						if(pandaObjectTable[pandaID] != null) 
						{
							// Only happens with more than 3 entries, e.g. 4 entries at distance 2
							// give 240 degrees.
							Destroy(pandaObjectTable[pandaID]);
							pandaObjectTable[pandaID] = null;
						}
					}
				}
				
				// One placement pass per frame.
				yield return null;
			}
		}
		yield return null;
	}
	
	
}
