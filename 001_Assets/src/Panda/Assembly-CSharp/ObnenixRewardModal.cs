/*
 * A standalone reward popup that shows an icon and a count. SetReward maps a reward key to an
 * asset name and applies the rewardMaterials entry with that name. Confirming runs the optional
 * callback. DeleteModal moves the popup 20 units along z and then destroys it.
 */
using UnityEngine;

public class ObnenixRewardModal : MonoBehaviour
{
	public ModalConfirmCallback modalConfirmCallback;

	public TextMesh textTitle;

	public TextMesh textBody;

	public TextMesh textTail;

	public TextMesh rewardCountText;

	public GameObject rewardImage;

	public Material[] rewardMaterials;

	private float stdScaleX = 0.018518519f;

	private float stdScaleY = 0.018518519f;

	public void GotConfirm()
	{
		if (modalConfirmCallback != null)
		{
			modalConfirmCallback();
		}
	}

	public void DeleteModal()
	{
		base.transform.position += new Vector3(0f, 0f, 20f);
		Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Only "cash", "coin" and "energy" map to an asset name. Any other key returns an empty
	/// string, so normally no material matches and the image keeps its current material.
	/// </summary>
	private string RewardConvertToAssetName(string str)
	{
		if (str == "cash")
		{
			return "UI_Cash";
		}
		if (str == "coin")
		{
			return "UI_Coin";
		}
		if (str == "energy")
		{
			return "UI_Energy_Icon3";
		}
		return string.Empty;
	}

	public void SetReward(string assetName, int rewardCount)
	{
		assetName = RewardConvertToAssetName(assetName);
		Material[] array = rewardMaterials;
		// There is no break, so if several materials share the name, the last one wins.
		foreach (Material material in array)
		{
			if (material.name == assetName)
			{
				rewardImage.renderer.material = material;
			}
		}
		rewardCountText.text = "X " + rewardCount;
	}
}
