/*
 * Each frame writes the panda gamble price into the text mesh: gotchatype 1 reads PandaGambleInfo,
 * any other value PandaGambleInfo2, showing cost_discount when the discount flag is set and cost
 * otherwise, so the label follows later changes to those settings.
 */
using UnityEngine;

public class SetGotchaPandaPrice : MonoBehaviour {

	public TextMesh tmesh;
	public int gotchatype = 1;

	// Use this for initialization
	void Awake () {

	}
	
	// Update is called once per frame
	void Update () {

		if (gotchatype == 1)
		{

			if (DiscoPandaGamePlatform.PandaGambleInfo.isDiscount)
			{
				tmesh.text = DiscoPandaGamePlatform.PandaGambleInfo.cost_discount.ToString();
			}
			else
			{
				tmesh.text = DiscoPandaGamePlatform.PandaGambleInfo.cost.ToString();
			}
		}
		else
		{
			if (DiscoPandaGamePlatform.PandaGambleInfo2.isDiscount)
			{
				tmesh.text = DiscoPandaGamePlatform.PandaGambleInfo2.cost_discount.ToString();
			}
			else
			{
				tmesh.text = DiscoPandaGamePlatform.PandaGambleInfo2.cost.ToString();
			}
		}
	}
}
