/*
 * Moves the hero panda outside fever. At start it records its height, takes a random x between -4
 * and 4, and runs. In fever it flies up to y 13 unless it is a BJ dancer; otherwise it drops back
 * to the recorded height. It then runs between x -4 and 4, or dances with optional drift until it
 * passes 6.5 either way. State changes come at random, and in fever only dances are chosen.
 */
using UnityEngine;

public class HeroPandaNormal : MonoBehaviour {
	
	private enum Status { Idle, Run, Dance }
	private Status status;
	
	private bool lookAtLeft;
	private bool isIamBJDancer;
	
	private float startPosY;
	
	private Vector3 movement;
	
	private string runPostFix = string.Empty;
	
	
	void Start () {
		int pandaID = PandaChecker.GetActivePandaID(true);
		PandaAssetData pandaAssetData = PandaChecker.GetPandaAssetData(pandaID);
		PANDAINFO pandainfo = PandaChecker.GetActivePandainfo(true);
		///panda 타입 체크
		if(pandaAssetData != null && pandaAssetData.isPandaFemale)
			runPostFix = "_Female";
		
		isIamBJDancer = PandaChecker.IsBJDancingFever(pandainfo);

		// Later frames come back down to this height after the fever flight.
		startPosY = transform.position.y;
		transform.position = new Vector3(Random.value * 8f - 4f, transform.position.y, transform.position.z);
		Run();
	}
	
	void Update () {

		if(FeverGage.GetInstance().IsInFeverMode() && !isIamBJDancer)
		{
			if(transform.position.y < 13f)
			{
				transform.position += new Vector3(0, Time.deltaTime * 20f, 0);
			}
		}
		else //FEVER 끝남
		{
			if(transform.position.y > startPosY)
			{
				transform.position -= new Vector3(0,Time.deltaTime * 20f, 0);
				if(transform.position.y < startPosY)
				{
					transform.position = new Vector3(transform.position.x, startPosY, transform.position.z);
				}
			}
			else //팬다 제자리 급강하 끝
			{
				//좌우 회전 처리
				if(lookAtLeft == true)
				{
					transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
				}
				else {
					transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
				}
				
				//좌우 왕복 무빙
				if(status == Status.Run)
				{
					if(lookAtLeft == true)
					{
						transform.Translate(Time.deltaTime * 2, 0, 0);
						if(transform.position.x < -4f)
						{
							lookAtLeft = false;
						}
					}
					else
					{
						transform.Translate(-Time.deltaTime * 2, 0, 0);
						if(transform.position.x > 4f)
						{
							lookAtLeft = true;
						}
					}
				}
				else if(status == Status.Dance)
				{
					if(Random.value < 0.001f)
					{
						lookAtLeft = !lookAtLeft;
					}
					
					if(lookAtLeft == true)
					{
						transform.position -= movement;
					}
					else {
						transform.position += movement;
					}
					
					// Dancing uses the wider 6.5 limit, so drifting dances can leave the running
					// range before switching to Run status; the animation is not changed here.
					if(transform.position.x < -6.5f || transform.position.x > 6.5f)
					{
						status = Status.Run;
					}
				}

				
				// A BJ dancer in fever never keeps running: any Run status is replaced with a
				// dance in the same frame.
				if(FeverGage.GetInstance().IsInFeverMode() && status == Status.Run)
				{
					Dance();	
				}
				
				//상태 변환
				if(Random.value < 0.003f)
				{
					// About once every 333 frames: outside fever an even split between Run and
					// Dance, in fever always a dance.
					if(Random.value < 0.5f && !FeverGage.GetInstance().IsInFeverMode())
					{
						Run();
					}
					else
					{
						Dance();
					}
				}
			} //팬다 제자리 급강하 끝 else
		}
	}
	
	private void Idle()
	{
		animation.CrossFade("Idle");
		status = Status.Idle;
	}
	
	private void Run()
	{
		animation.CrossFade("Run01" + runPostFix);
		status = Status.Run;
	}
	
	private void Dance()
	{
		if(FeverGage.GetInstance().IsInFeverMode())
		{
			// Same picks as in HeroPandaFever: Fever01 to Fever03 in fever, otherwise Dance01 to
			// Dance16, with drift only for 06 and 12.
			int num = Random.Range (1, 4);
			animation.CrossFade(string.Format("Fever{0:00}", num));
			movement = Vector3.zero;
		}
		else
		{
			int num = Random.Range (1, 17);
			animation.CrossFade(string.Format("Dance{0:00}", num));
			
			if(num == 6 || num == 12)
			{
				movement = new Vector3(Time.deltaTime * -0.3f, 0f, 0f);
			}
			else
			{
				movement = Vector3.zero;
			}
		}
		
		status = Status.Dance;
	}
}
