/*
 * Shows a streak count with digit materials. Zero hides every renderer. Values below ten use the
 * single number object. Larger values use number10 for tens and number01 for units.
 */
using UnityEngine;

public class StreakNumberPrinter : MonoBehaviour {
	
	public GameObject number, number01, number10;
	public Material [] numberMats;
	
	// Use this for initialization
	void Awake () {
		// Everything stays hidden until SetNumber is called.
		renderer.enabled =false;
		number.renderer.enabled = false;
		number01.renderer.enabled = false;
		number10.renderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void SetNumber(int number1)
	{
		if(number1 == 0)
		{
			renderer.enabled =false;
			number.renderer.enabled = false;
			number01.renderer.enabled = false;
			number10.renderer.enabled = false;
		}
		else if(number1 < 10)
		{
			renderer.enabled = true;
			number.renderer.enabled = true;
			number01.renderer.enabled = false;
			number10.renderer.enabled = false;
			number.renderer.material = numberMats[number1];			
		}
		else
		{
			renderer.enabled = true;
			number.renderer.enabled = false;
			number01.renderer.enabled = true;	
			number10.renderer.enabled = true;
			// For 27 the units show numberMats[7] and the tens numberMats[2]; numberMats is
			// indexed by digit, so inputs are expected in 0 to 99.
			number01.renderer.material = numberMats[number1%10];
			number10.renderer.material = numberMats[number1/10];
		}
	}
}
