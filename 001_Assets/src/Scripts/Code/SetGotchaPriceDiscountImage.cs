/*
 * Every frame prints the first gamble cost when gotchatype is 1, and the second gamble cost for
 * any other value.
 */
using UnityEngine;
using ZalreLia;
using IXNEBEX;

public class SetGotchaPriceDiscountImage : MonoBehaviour {
		

		public UINumberPrinter tmesh;

	public int gotchatype= 1;
	
	
	void Awake () {
			
	}
	
	// Update is called once per frame
	void Update () {
		if (gotchatype == 1) {
		tmesh.PrintNumber (DiscoPandaGamePlatform.PetGambleInfo.cost);
		} else 
		{
			tmesh.PrintNumber (DiscoPandaGamePlatform.PetGambleInfo2.cost);		}
	}
}
