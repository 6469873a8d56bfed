/*
 * Each frame writes the pet gamble price into the text mesh: gotchatype 1 reads PetGambleInfo, any
 * other value PetGambleInfo2, showing cost_discount when the discount flag is set and cost
 * otherwise.
 */
using UnityEngine;

public class SetGotchaPrice : MonoBehaviour {

	public TextMesh tmesh;
	public int gotchatype = 1;

	// Use this for initialization
	void Awake () {

	}
	
	// Update is called once per frame
	void Update () {

		if (gotchatype == 1)
		{

			if (DiscoPandaGamePlatform.PetGambleInfo.isDiscount)
			{
				tmesh.text = DiscoPandaGamePlatform.PetGambleInfo.cost_discount.ToString();
			}
			else
			{
				tmesh.text = DiscoPandaGamePlatform.PetGambleInfo.cost.ToString();
			}
		}
		else
		{
			if (DiscoPandaGamePlatform.PetGambleInfo2.isDiscount)
			{
				tmesh.text = DiscoPandaGamePlatform.PetGambleInfo2.cost_discount.ToString();
			}
			else
			{
				tmesh.text = DiscoPandaGamePlatform.PetGambleInfo2.cost.ToString();
			}
		}
	}
}
