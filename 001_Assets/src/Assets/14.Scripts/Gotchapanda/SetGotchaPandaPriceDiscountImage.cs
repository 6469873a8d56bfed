/*
 * Runs once at Start: for gotchatype 1 (PandaGambleInfo) or any other value (PandaGambleInfo2), an
 * active discount prints the regular cost beside the sale image; otherwise this object and the
 * sale image are destroyed.
 */
using UnityEngine;

public class SetGotchaPandaPriceDiscountImage : MonoBehaviour {

	public UINumberPrinter tmesh;
	public int gotchatype = 1;

	[SerializeField]
	private GameObject saleImage;

	// Use this for initialization
	void Awake () {

	}
	
	void Start () {

		if (gotchatype == 1)
		{

			if (DiscoPandaGamePlatform.PandaGambleInfo.isDiscount)
			{
				tmesh.PrintNumber(DiscoPandaGamePlatform.PandaGambleInfo.cost);
			}
			else
			{
				Destroy(gameObject);
				Destroy(saleImage);
			}
		}
		else
		{
			if (DiscoPandaGamePlatform.PandaGambleInfo2.isDiscount)
			{
				tmesh.PrintNumber(DiscoPandaGamePlatform.PandaGambleInfo2.cost);
			}
			else
			{
				Destroy(gameObject);
				Destroy(saleImage);
			}
		}
	}
}
