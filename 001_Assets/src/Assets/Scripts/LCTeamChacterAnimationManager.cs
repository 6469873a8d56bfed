/*
 * Plays random dance clips one after another: Start collects every clip name on the Animation
 * component, then the coroutine crossfades a random clip once, waits for it to end and restarts
 * itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LCTeamChacterAnimationManager : MonoBehaviour {
	
	private List<string> animationNameList;
	
	// Use this for initialization
	void Start () {
		animationNameList = new List<string>();
		foreach(AnimationState aniState in animation)
		{
			animationNameList.Add(aniState.clip.name);
		}
		
		StartCoroutine("Co_CharacterAnimationPlay");
	}
	
	private IEnumerator Co_CharacterAnimationPlay()
	{
		int animNum = Random.Range(0, animationNameList.Count);
		
		// Multiplying the current x scale by ±1 flips the facing relative to the last pass.
		float flipScale = 1;
		if(Random.value < 0.5f)
			flipScale = -1;
			
		transform.localScale = new Vector3(transform.localScale.x * flipScale, transform.localScale.y, transform.localScale.z);		
		
		animation[animationNameList[animNum]].wrapMode = WrapMode.Once;
		animation.CrossFade(animationNameList[animNum]);	//애니메이션 재생
		
		while(animation.isPlaying)
			yield return null;
		
		StartCoroutine("Co_CharacterAnimationPlay");	
	}
}
