/*
 * Shows an integer with one digit object per place value, swapping each digit's material and
 * showing commas and an optional percent sign. PrintNumber sets the target value. Without
 * increaseAnim the digits are redrawn at once and the component is disabled. With it, Update
 * counts the shown value up toward the target each frame, tinting and enlarging the digits during
 * the count.
 */
using UnityEngine;

public class UINumberPrinter : MonoBehaviour
{
	[SerializeField]
	private GameObject[] numbers;

	[SerializeField]
	private Material[] numMats;

	[SerializeField]
	private GameObject[] commas;

	[SerializeField]
	private GameObject percent;

	public int numberPrinted;

	public int numberToBePrinted;

	public int increaseSpeed = 1;

	public bool UsePercent;

	public int maxNumber = 99999999;

	public int minNumber;

	public bool increaseAnim;

	public bool increaseColor;

	public Color normalColor;

	public Color uppingColor;

	public float colorTransiting;

	public bool increaseScale;

	public Vector3 normalScale;

	private void Awake()
	{
		SetNumberMats(numberPrinted);
		// Once disabled here, Update never runs, so PrintNumber must draw the digits directly.
		if (!increaseAnim)
		{
			base.enabled = false;
		}
		colorTransiting = 0f;
		normalScale = base.transform.localScale;
		SetColorAndScale();
	}

	public void SetColorAndScale()
	{
		if (increaseColor)
		{
			// Blends from normal to upping colour by colorTransiting, which also scales the object
			// up to 1.3 times its size at full value.
			Color tintColor = normalColor * (1f - colorTransiting) + uppingColor * colorTransiting;
			Material[] array = numMats;
			foreach (Material material in array)
			{
				material.SetColor("_TintColor", tintColor);
			}
			GameObject[] array2 = commas;
			foreach (GameObject gameObject in array2)
			{
				gameObject.GetComponent<Renderer>().sharedMaterial.SetColor("_TintColor", tintColor);
			}
		}
		if (increaseScale)
		{
			base.transform.localScale = normalScale * (1f + 0.3f * colorTransiting);
		}
	}

	public void Update()
	{
		if (numberPrinted != numberToBePrinted)
		{
			// Counting up moves by increaseSpeed per frame without overshooting; speed 5 from 10
			// to a target of 23 shows 15, 20, 23. A smaller target is shown at once.
			if (numberPrinted < numberToBePrinted)
			{
				if (numberPrinted + increaseSpeed <= numberToBePrinted)
				{
					numberPrinted += increaseSpeed;
				}
				else
				{
					numberPrinted = numberToBePrinted;
				}
			}
			else if (numberPrinted > numberToBePrinted)
			{
				numberPrinted = numberToBePrinted;
			}
			SetNumberMats(numberPrinted);
			if (increaseColor && colorTransiting != 1f)
			{
				// The colour rises at 8 per second while counting, reaching full in an eighth of a
				// second, and fades at 2 per second once the target is reached.
				colorTransiting += Time.deltaTime * 8f;
				if (colorTransiting > 1f)
				{
					colorTransiting = 1f;
				}
				SetColorAndScale();
			}
		}
		else if (increaseColor && colorTransiting != 0f)
		{
			colorTransiting -= Time.deltaTime * 2f;
			if (colorTransiting < 0f)
			{
				colorTransiting = 0f;
			}
			SetColorAndScale();
		}
	}

	public void PrintNumber(int number)
	{
		if (numberToBePrinted != number)
		{
			numberToBePrinted = number;
			if (!increaseAnim)
			{
				SetNumberMats(numberToBePrinted);
			}
		}
	}

	/// <summary>
	/// Digits fill from numbers[0] as the ones place. The value is first clamped to
	/// minNumber..maxNumber, and digits beyond numbers.Length are dropped.
	/// </summary>
	private void SetNumberMats(int number)
	{
		int i = 0;
		for (i = 0; i < numbers.Length; i++)
		{
			numbers[i].GetComponent<Renderer>().enabled = false;
		}
		for (i = 0; i < commas.Length; i++)
		{
			commas[i].GetComponent<Renderer>().enabled = false;
		}
		int num = number;
		if (num < minNumber)
		{
			num = minNumber;
		}
		else if (num > maxNumber)
		{
			num = maxNumber;
		}
		for (i = 0; i < numbers.Length; i++)
		{
			int num2 = num % 10;
			numbers[i].GetComponent<Renderer>().material = numMats[num2];
			numbers[i].GetComponent<Renderer>().enabled = true;
			num /= 10;
			// Stopping once no higher digits remain means no leading zeros, and 0 shows as a
			// single digit.
			if (num == 0)
			{
				break;
			}
			// A comma is placed after every third digit only when more digits follow: 1234567
			// shows commas after digits 2 and 5, counted from 0, while 123 shows none.
			if (commas.Length > i / 3 && i % 3 == 2)
			{
				commas[i / 3].GetComponent<Renderer>().enabled = true;
			}
		}
		if (UsePercent)
		{
			percent.GetComponent<Renderer>().enabled = true;
		}
		// Stores the unclamped value, so Update compares the target against the requested number,
		// not the displayed one.
		numberPrinted = number;
	}
}
