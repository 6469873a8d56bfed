/*
 * Switches the game scene between normal and fever looks by swapping background and ground
 * materials, toggling the PulseBox and fever objects, and resetting the background tint. Fever
 * mode also spawns two music notes that scroll upward in a loop, and normal mode destroys them.
 * Start must run first, since it creates the note list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InGameArtChanger : MonoBehaviour {
	
	public Material matBGNormal;
	public Material matBGFever;
	
	public GameObject BG;
	
	public Material matGroundNormal;
	public Material matGroundFever;
	
	public GameObject Ground;

	public PulseBox feverBox;
	
	public GameObject[] feverObjects;

	public GameObject bgBox;
	
	public GameObject feverEffectMusicNotesPrefab;
	public List<GameObject> feverEffectMusicNotes;
	
	// Use this for initialization
	void Start () {
		feverEffectMusicNotes = new List<GameObject>();	
	}
	
	public virtual void NormalMode()
	{
		BG.renderer.material = matBGNormal;
		Ground.renderer.material = matGroundNormal;
		feverBox.TurnOff();
		foreach(GameObject temp in feverObjects)
		{
			temp.SetActiveRecursively(false);
		}
		bgBox.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
		FinishFeverEffectMusicNotes();
	}

	public virtual void FeverMode()
	{
		BG.renderer.material = matBGFever;
		Ground.renderer.material = matGroundFever;
		feverBox.TurnOn();
		foreach(GameObject temp in feverObjects)
		{
			temp.SetActiveRecursively(true);
		}
		bgBox.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
		SetFeverEffectMusicNotes();
	} 
	
	private void SetFeverEffectMusicNotes()
	{
		// InstantiateEffect appends the two new notes, so indexes 0 and 1 are that pair, and each
		// gets its own scroller.
		InstantiateEffect();
		for(int i = 0; i < 2; ++i)
		{
			feverEffectMusicNotes[i].SetActive(true);
			StartCoroutine(Co_EffectMove(feverEffectMusicNotes[i], i));
		}
	}
	
	private void FinishFeverEffectMusicNotes()
	{
		foreach(GameObject temp in feverEffectMusicNotes)
		{
			if(temp)
				Destroy(temp);
		}
		// Coroutines still moving these notes find them null and stop.
		feverEffectMusicNotes.Clear();
	}
	
	private void InstantiateEffect()
	{
		GameObject obj1;
		obj1 = Instantiate(feverEffectMusicNotesPrefab) as GameObject;
		obj1.transform.localEulerAngles = new Vector3(0, 180, 0);
		obj1.transform.position = new Vector3(0, 0, 1.41f);
		feverEffectMusicNotes.Add(obj1);
		
		GameObject obj2;
		obj2 = Instantiate(feverEffectMusicNotesPrefab) as GameObject;
		obj2.transform.localEulerAngles = new Vector3(0, 180, 0);
		// The second note starts 25 units below the first, which keeps the pair staggered.
		obj2.transform.position = new Vector3(0, -25, 1.41f);
		feverEffectMusicNotes.Add(obj2);
		
		foreach(GameObject temp in feverEffectMusicNotes)
		{
			if(temp)
				temp.gameObject.SetActive(false);
		}
	}
	
	private IEnumerator Co_EffectMove(GameObject effect, int type)
	{
		// Note 0 starts at y 0 and gets half the time (3.25 s). Note 1 starts at -25 with 6.5 s,
		// so both rise to 27 at about 8 units per second.
		float kMoveTime = 6.5f;
		float time = 0;
		Vector3 startPos = new Vector3(0,0,0);
		if(effect)	
			startPos = effect.transform.position;
		
		if(type == 0)		// 첫줄은 딜레이
			kMoveTime /= 2;
		
		while(time <= kMoveTime)
		{
			if(effect == null)          // 삭제된 화면의 코루틴과 연결되어 버그 발생 >> 종료
				yield break;
				
			effect.transform.position = new Vector3(0, Mathf.Lerp(startPos.y, 27, time / kMoveTime), effect.transform.position.z);
			time += Time.smoothDeltaTime;
			
			yield return null;
		}
		
		if(effect == null)          // 삭제된 화면의 코루틴과 연결되어 버그 발생 >> 종료
			yield break;
		
		// Each finished pass resets the note to -25 and restarts it as type 1 with the full 6.5 s,
		// looping until the note is destroyed.
		effect.transform.position = new Vector3(0, -25, 1.41f);
		type = 1;
		StartCoroutine(Co_EffectMove(effect, type));
	}
	
	public virtual void FinishingMode()
	{
		feverBox.TurnOnFinishing();	
	}

	public virtual void Finished()
	{
		feverBox.TurnOffFinishing();
	}
	
	public virtual void FeverPop()
	{
		feverBox.Impact();		
	}
	
}
