/*
 * Scales the button by the curve ac over elapsed time until it is clicked, or skips that when the
 * "collectionButtonAnim" preference is nonzero. Clicking restores the original scale.
 */
using UnityEngine;

public class collectionButtonAnimator : PandaUIButtonOpenPrefab
{
	public AnimationCurve ac;
	private Vector3 defaultScale;
	
	private float time1 = 0;
	
	private bool anim = true;
	
	void Awake()
	{
		int anime =  PlayerPrefs.GetInt("collectionButtonAnim",0);
		if(anime != 0)
			anim = false;
	}
	
	void Start()
	{
		base.Start();
		defaultScale = transform.localScale;
		time1 = 0;
	}
	
	void Update() 
	{
		base.Update();
		if(anim)
		{
			time1 += Time.deltaTime;
			float curveTime1 = ac.Evaluate(time1);
			// Multiplies the captured scale, so a curve value of 1.2 makes the button 20% larger.
			transform.localScale = defaultScale * curveTime1;
		}
	}
	
    protected override void ButtonClicked()
	{
		base.ButtonClicked();
		transform.localScale = defaultScale;
		anim = false;
	}
}
