/*
 * Fades the renderer's shared material color from one of six fixed colors to the next over
 * kColorChangeTime seconds, then shifts to the following pair and repeats without end, starting
 * from Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FeverModeBGColorChanger : MonoBehaviour {
	
#region public
	
#endregion
	
#region private
	List<Color> colorList;
	Color red = new Color(215f/255f, 39f/255f, 57f/255f);
	Color yellow = new Color(255f/255f, 238f/255f, 54f/255f);
	Color green = new Color(29f/255f, 202f/255f, 86f/255f);
	Color blue = new Color(29f/255f, 86f/255f, 202f/255f);
	Color purple = new Color(202f/255f, 29f/255f, 192f/255f);
	Color black = new Color(0f, 0f, 0f);
	public int colorNum1 = 0;
	public int colorNum2 = 1;
	public float kColorChangeTime = 1.0f;
#endregion
	
#region methods
	
	void Start()
	{
		Debug.Log("Fever Start!!");
		colorList = new List<Color>();
		colorList.Add(red);
		colorList.Add(yellow);
		colorList.Add(green);
		colorList.Add(blue);
		colorList.Add(purple);
		colorList.Add(black);
		
		StartCoroutine("Co_ColorChange");
	}
	
	IEnumerator Co_ColorChange()
	{
		float time = 0f;	
		// The blend factor time/kColorChangeTime climbs from 0 toward 1; with 1.0 seconds and time
		// 0.5, the color sits halfway between the two entries.
		while(time <= kColorChangeTime)
		{
			Color color = new Color( 
			  Mathf.Lerp(colorList[colorNum1].r,colorList[colorNum2].r, time/kColorChangeTime),
			  Mathf.Lerp(colorList[colorNum1].g,colorList[colorNum2].g, time/kColorChangeTime),
			  Mathf.Lerp(colorList[colorNum1].b,colorList[colorNum2].b, time/kColorChangeTime)
			);
			// Setting sharedMaterial changes every renderer that uses this material.
			renderer.sharedMaterial.SetColor("_Color", color);
			time += Time.smoothDeltaTime;
			
			yield return null;
		}
		
		++colorNum1;
		++colorNum2;
		
		// The wrap at 6 matches the six colors added in Start, so with the defaults the last pair
		// is black (5) fading to red (0).
		if(colorNum1 >= 6)
		{
			colorNum1 = 0;
		}
		if(colorNum2 >= 6)
		{
			colorNum2 = 0;
		}
		
		// Each fade ends by starting a fresh coroutine, which chains the cycle.
		StartCoroutine("Co_ColorChange");
	}
#endregion
}
