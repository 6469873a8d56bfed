/*
 * Plays the default animation, then keeps cross-fading into randomly chosen clips from the
 * object's Animation list. Each coroutine waits until nothing is playing, cross-fades, starts a
 * fresh copy of itself by name and ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PandaTitleAnimationManager : MonoBehaviour {

    List<string> animNameList;

	// Use this for initialization
	void Start () {

        animNameList = new List<string>();
        foreach(AnimationState _data in gameObject.animation)
        {
            animNameList.Add(_data.clip.name);
        }

        gameObject.animation.Play();

        StartCoroutine("Co_PandaAnimationPlay"); 
	}

    IEnumerator Co_PandaAnimationPlay()
    {
        while(gameObject.animation.isPlaying)
        {
            yield return null;
        }

        // Random.Range with ints excludes 9, giving 1 to 8. 2 and 5 are rerolled, index 0 is never
        // picked, and the list needs at least nine clips.
        int animNum = Random.Range(1, 9);

        while (animNum == 2 || animNum == 5)
        {
            animNum = Random.Range(1, 9);
        }


        string animName = animNameList[animNum];

        gameObject.animation.CrossFade(animName);

        StartCoroutine("Co_PandaAnimationPlay");
    }

}
