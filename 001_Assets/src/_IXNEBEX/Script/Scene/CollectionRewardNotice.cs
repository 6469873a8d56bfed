/*
 * Fills in a reward popup. The type string "cash", "coin" or "energy" picks the label text and
 * destroys the other two icons. The amount is shown as "X" followed by the number, and the set
 * name is formatted into the body text. The initial-reward image is destroyed unless initialReward
 * is true. Any other type string keeps all three icons and leaves the label unchanged.
 */
using UnityEngine;

public class CollectionRewardNotice : MonoBehaviour {

	public TextMesh title;
	public TextMesh body;
	public TextMesh rewardType;
	public TextMesh rewardAmount;
	public GameObject imageEnergy;
	public GameObject imageCash;
	public GameObject imageCoin;
	public GameObject imageInitialReward;

	public void SetReward(string type, int amount, string setName, bool initialReward)
	{
		if(type == "cash")
		{
			rewardType.text = PandaUITextMesh.GetText(3000);
			Destroy(imageEnergy);
			Destroy(imageCoin);
		}
		else if(type == "coin")
		{
			rewardType.text = PandaUITextMesh.GetText(3001);
			Destroy(imageEnergy);
			Destroy(imageCash);
		}
		else if(type == "energy")
		{
			rewardType.text = PandaUITextMesh.GetText(3002);
			Destroy(imageCoin);
			Destroy(imageCash);
		}
		rewardAmount.text = "X"+amount;
		body.text = string.Format(PandaUITextMesh.GetText(2198),  setName);
		

		if(!initialReward)
		{
			Destroy(imageInitialReward);
		}
	}
}
