/*
 * Closes a pop-up when pressed, after first refreshing the ItemStore on the "Items" object in the
 * PetStore scene. modalWindow slides toward x = -14, and Destroyit then clears
 * GameManager.isPopedUp, runs deleteCallback and destroys credit.
 */
using UnityEngine;
using System.Collections;

public class exit : PandaUIButton{
	
	public DeleteCallback deleteCallback; 
	public GameObject modalWindow;
	public GameObject credit;
	
	protected override void Update(){
		base.Update();
	}
	
	protected override void ButtonClicked()
	{
		if(Application.loadedLevelName == "PetStore"){
			ItemStore ItemStoreObj = GameObject.Find("Items").GetComponent<ItemStore>();
			if (ItemStoreObj){
				ItemStoreObj.PetStoreRefresh();	
			}
		}
		DestroyCredit();	//destroy		
	}
	public void DestroyCredit()
	{
		StartCoroutine("Co_WindowMoveRight");		
	}
	
	/// <summary>
	/// Only x is interpolated, using time / 0.5 as the fraction, so the slide takes about half a
	/// second.
	/// </summary>
	IEnumerator Co_WindowMoveRight()	// modalWindow를 원룸해야함.. 처음 생성되는 위치 오른쪽
	{
		float time = 0;
		Vector3 startPos = modalWindow.transform.position;
		Vector3 endPos = new Vector3(-14, 0, startPos.z);
		
		while(time < 0.5f)
		{
			modalWindow.transform.position = new Vector3(Mathf.Lerp(startPos.x, endPos.x, time / 0.5f), startPos.y, startPos.z);
			time += Time.smoothDeltaTime;
			yield return null;
		}
		
		// This sets the button's own transform, not modalWindow, to endPos.
		transform.position = endPos;	// modalWindow를 시작위치에서 목표위치까지 이동
		StartCoroutine("Destroyit");
	}
	IEnumerator Destroyit()
	{
		GameManager.isPopedUp = false;
		if (deleteCallback != null) 
		{
			deleteCallback();
		}
		if(modalWindow != null)
		{
			Destroy(credit.gameObject);
		}		
		yield return null;
	}
}
