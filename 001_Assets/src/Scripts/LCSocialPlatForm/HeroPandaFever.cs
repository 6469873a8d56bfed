/*
 * Moves the hero panda during fever. Outside fever, or when the panda is a BJ dancer, it flies up
 * to y 13. In fever it drops back to startPosY, then wanders between x -4 and 4, dancing and
 * sometimes running. Start takes the female run suffix and the BJ-dancer flag from PandaChecker
 * and begins dancing.
 */
using UnityEngine;

public class HeroPandaFever : MonoBehaviour {
	
	private enum Status { Idle, Run, Dance }
	private Status status;
	
	private bool lookAtLeft;
	private bool isIamBJDancer;
	
	public float startPosY;
	
	private Vector3 movement;

	void Start () {
		int pandaID = PandaChecker.GetActivePandaID(true);
		PandaAssetData pandaAssetData = PandaChecker.GetPandaAssetData(pandaID);
		PANDAINFO pandainfo = PandaChecker.GetActivePandainfo(true);
		///panda 타입 체크
		if(pandaAssetData != null && pandaAssetData.isPandaFemale)
			runPostFix = "_Female";
		
		isIamBJDancer = PandaChecker.IsBJDancingFever(pandainfo);
		
		Dance();
	}
	
	
	private string runPostFix = string.Empty;
	void Update () {
		
		if(!FeverGage.GetInstance().IsInFeverMode() || isIamBJDancer)
		{
			if(transform.position.y < 13f)
			{
				transform.position += new Vector3(0, Time.deltaTime * 20f, 0);
			}
		}
		else
		{
			if(transform.position.y > startPosY)
			{
				transform.position -= new Vector3(0,Time.deltaTime * 20f, 0);
				if(transform.position.y < startPosY)
				{
					// Clamps the overshoot so the drop stops exactly at startPosY, which switches
					// to the patrol branch on the next frame.
					transform.position = new Vector3(transform.position.x, startPosY, transform.position.z);
				}
			}
			else
			{
				if(lookAtLeft == true)
				{
					transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
				}
				else {
					transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
				}
				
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
					
					if(transform.position.x < -4f || transform.position.x > 4f)
					{
						// Only status changes, with no CrossFade, so the dance animation keeps
						// playing while it runs.
						status = Status.Run;
					}
				}

				
				// About once every 333 frames a new dance is picked, and it also replaces a run.
				if(Random.value < 0.003f)
				{
					Dance();
				}
				
				if(lookAtLeft == true)
				{
					if(transform.position.x < -4f)
					{
						lookAtLeft = false;
					}
				}
				else
				{
					if(transform.position.x > 4f)
					{
						lookAtLeft = true;
					}
				}
			}
			
			// The dance drift is also applied while the panda is still descending.
			if(status == Status.Dance)
			{
				if(lookAtLeft == true)
				{
					transform.position -= movement;
				}
				else {
					transform.position += movement;
				}
			}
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
			// Random.Range with ints excludes the upper bound, giving Fever01 to Fever03 here and
			// Dance01 to Dance16 below.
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
				// The drift per frame is fixed from the deltaTime of the frame the dance was
				// picked.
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
