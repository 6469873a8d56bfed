using UnityEngine;
using System.Collections;

public class CreditModal : MonoBehaviour {

	public GameObject title;	// 팝업 안의 패널 오브젝트 
	
	public GameObject exit;	// exit 버튼 오브젝트
	
	public Vector3 temp;	
	
	//최초 생성위치 지정  >> 보통 화면 밖에 설정
	public Vector3 point = new Vector3(0, -3.9f, -60);
	
	public bool touched = true;			
	
	public float kMoveLeftTime = 0.5f;	// modalWindow를 움직임
	public float speed2 = 0.1f;
	public float kMoveUpTime = 3;
	
	// Use this for initialization
	void Start () {
		GameManager.isPopedUp = true;
		
		StartCoroutine("Co_WindowMoveLeft"); // modalWindow를 움직이고 싶다
	}
	
	void Update () 
	{
		if(Input.touchCount > 0)
			if(Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				if(title.transform.localPosition.y > -0.55f)
				{
					touched = false;
					StopCoroutine("Co_WindowMoveUp");
					Vector3 temp = Input.GetTouch(0).deltaPosition;
					title.transform.Translate(0,temp.y * 0.04f,0);
				}
			}
		
		if(Input.touchCount == 0 && touched == false)
		{
			StartCoroutine("Co_WindowMoveUp");
			touched = true;
		}	
		
		if(title.transform.localPosition.y >= 5.5f)
		{
			
			StopCoroutine("Co_WindowMoveUp");
			Debug.Log("hello");
			title.transform.localPosition = new Vector3(0f, -0.6f, -60f);
			StartCoroutine("Co_WindowMoveUp");
		}
	}
	
	IEnumerator Co_WindowMoveLeft()	// modalWindow를 원룸해야함.. 처음 생성되는 위치 오른쪽
	{
		float time = 0;
		Vector3 startPos = transform.localPosition;
		Vector3 endPos = new Vector3(0, 0, startPos.z);
		
		while(transform.localPosition.x != 0)
		{
			transform.localPosition = new Vector3(Mathf.Lerp(startPos.x, endPos.x, time / 0.5f), startPos.y, startPos.z);
			time += Time.smoothDeltaTime;
			yield return null;
		}
		
		transform.localPosition = endPos;	// modalWindow를 시작위치에서 목표위치까지 이동
		StartCoroutine("Co_WindowMoveUp");
	}
	
	IEnumerator Co_WindowMoveUp()	// modalWindow를 객체들 위로 올림
	{
		float time = 0;
		Vector3 startPos = title.transform.localPosition;
		Vector3 endPos = new Vector3(0, 4, startPos.z);
		
		while(transform.localPosition.y != 5.5f)
		{
			title.transform.Translate(0, speed2, 0);
			time += Time.smoothDeltaTime;
			yield return null;
		}
		
		title.transform.localPosition = endPos;	// modalWindow를 시작위치에서 목표위치까지 이동
	}
	void OnDestroy()
	{
		GameManager.isPopedUp = false;
	}		
	
}
