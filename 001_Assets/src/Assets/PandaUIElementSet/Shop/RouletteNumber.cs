/*
 * Prints a random number at start and, while numberRandom is set, once per whole second;
 * PrintNumber shows a given value instead.
 */
using UnityEngine;

public class RouletteNumber : MonoBehaviour
{
	[SerializeField]
	private UINumberPrinter uiNumberPrinter;

	public bool numberRandom;

	private void Start () {
		this.ChangeNumberRandom();
	}

	private void Update () {
		if ((this.numberRandom == true) &&
		    ((int)(Time.time / 1f) != (int)(Time.time - Time.smoothDeltaTime / 1f))) {
			this.ChangeNumberRandom();
		}
	}

	public void ChangeNumberRandom() {
		// A digit 1–9 times 10^0 to 10^3, since the int Range upper bounds are exclusive; for
		// example, 7 and 2 give 700.
		this.uiNumberPrinter.PrintNumber(UnityEngine.Random.Range(1,10) * (int)Mathf.Pow(10, (float)UnityEngine.Random.Range(0,4)));
	}

	public void PrintNumber(int number) {
		this.uiNumberPrinter.PrintNumber(number);
	}
}
