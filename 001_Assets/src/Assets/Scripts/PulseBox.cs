/*
 * Pulses its object's scale and the tint of two materials along animation curves that repeat over
 * the length of the scale curve. TurnOn and TurnOnFinishing show it and restart the cycle. In
 * finishing mode the tint blends toward finishingColor, and TurnOff is ignored until
 * TurnOffFinishing.
 */
using UnityEngine;

public class PulseBox : MonoBehaviour {
	
	public AnimationCurve scaleCurve;
	public AnimationCurve alphaCurve;
	
	private float curveUnitTime;
	
	private Vector3 defaultScale;
	
	public Material[] mats;

	public GameObject BGBoard;
	
	private bool finishing = false;
	public Color normalColor;
	public Color finishingColor;
	
	
	private float time;
	
	/// <summary>
	/// Multiplies the scale curve's deviation from 1, and Impact sets it to 3 for one cycle. For
	/// example, a curve value of 1.1 gives 1.1x normally and 1.3x while impacting.
	/// </summary>
	public float impacting = 1;
	
	void Awake()
	{
		finishing = false;
		defaultScale = transform.localScale;
		curveUnitTime = scaleCurve.keys[scaleCurve.length -1].time;
	}
	
	public void TurnOn()
	{
		time = 0;
		gameObject.SetActiveRecursively(true);
	}
	
	public void TurnOff()
	{
		if(!finishing)
			gameObject.SetActiveRecursively(false);
	}
	
	public void TurnOnFinishing()
	{
		time = 0;
		gameObject.SetActiveRecursively(true);
		finishing = true;
	}

	public void TurnOffFinishing()
	{
		gameObject.SetActiveRecursively(false);
		finishing = false;
	}
	
	public void Impact()
	{
		time = 0;
		impacting = 3;
	}
	
	// Update is called once per frame
	void Update () 
	{
		time += Time.deltaTime;
		if(time > curveUnitTime)
		{
			time -= curveUnitTime;
			impacting = 1;
		}
		float scaleAspect = scaleCurve.Evaluate(time);
		transform.localScale = defaultScale * (1 + (scaleAspect - 1) * impacting);
		if(finishing == true)
		{
			// The blend weight is twice the alpha curve value: at 0.25 the color is half
			// normalColor and half finishingColor.
			Color changingColor = normalColor * (1 - alphaCurve.Evaluate(time) * 2) + finishingColor * (alphaCurve.Evaluate(time) * 2);
			mats[0].SetColor("_TintColor", new Color(changingColor.r, changingColor.g, changingColor.b, alphaCurve.Evaluate(time) * 1.5f));
			mats[1].SetColor("_TintColor", new Color(changingColor.r, changingColor.g, changingColor.b, alphaCurve.Evaluate(time) * 1.5f));
		}else
		{
			mats[0].SetColor("_TintColor", new Color(normalColor.r, normalColor.g, normalColor.b, alphaCurve.Evaluate(time) * 1.5f));
			mats[1].SetColor("_TintColor", new Color(normalColor.r, normalColor.g, normalColor.b, alphaCurve.Evaluate(time) * 1.5f));
		}
	}

}
