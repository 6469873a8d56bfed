/*
 * Modal that shows one reward. SetReward picks the reward image's material by name, scales the
 * image from a fixed pixel size for that asset, and fills the count and body texts. GotConfirm
 * runs the registered callback, if there is one, and DeleteModal removes the modal.
 */
using UnityEngine;

public class WeeklyRewardModal : MonoBehaviour {
	public ModalConfirmCallback modalConfirmCallback = null;
	public TextMesh textTitle = null;
	public TextMesh textBody = null;
	public TextMesh rewardCountText = null;
	public GameObject rewardImage = null;

	public Material[] rewardMaterials = null;
	
	private float stdScaleX = 25f / 1350f;
	private float stdScaleY = 25f / 1350f;
	
	public void GotConfirm() {
		// modalConfirmCallback이 null이 아니라면 등록된 게 있다는 거니까 해당 핸들러 Call
		if(modalConfirmCallback != null) modalConfirmCallback();
	}
	
	public void DeleteModal() {
		// 이상하게 DeleteModal 이후에도 visible 상태로 남아 있는 경우가 있어서 강제로 치워둔다.
		transform.position += new Vector3(0, 0, 20);
		
		Destroy(gameObject);
	}
	
	public void SetReward(string assetName, int rewardCount, string itemName) {
		Debug.Log(assetName + " / " + rewardCount);
		foreach(Material mat in rewardMaterials) {
			// If no material matches, the old material stays; if several match, the last one wins.
			if(mat.name == assetName)
				rewardImage.renderer.material = mat;
		}
		Vector2 imageSize = Vector2.zero;
		switch(assetName) {
		case "UI_Cash":			imageSize = new Vector2(75f, 53f); break;
		case "UI_Cash_Small":	imageSize = new Vector2(54f, 40f); break;
		case "UI_Coin":			imageSize = new Vector2(65f, 68f); break;
		case "UI_Coin_Small":	imageSize = new Vector2(53f, 55f); break;
			
		case "UI_Cookie_Icon3":	imageSize = new Vector2(79f, 71f); break;
		case "UI_Cookie_Icon4":	imageSize = new Vector2(74f, 93f); break;
		case "UI_Cookie_Icon5":	imageSize = new Vector2(94f, 92f); break;
			
		case "UI_Energy_Icon3":	imageSize = new Vector2(92f, 70f); break;
		case "UI_Energy_Icon4":	imageSize = new Vector2(109f, 71f); break;
		case "UI_Energy_On":	imageSize = new Vector2(63f, 60f); break;
			
		default:
			imageSize = new Vector2(94f, 148f);
			// For an unknown name the image is raised by about 1.52 units at parent scale 1. The
			// offset is added to its current spot, so it adds up over repeated calls.
			rewardImage.transform.localPosition = new Vector3(
				rewardImage.transform.localPosition.x,
				rewardImage.transform.localPosition.y + 30f * stdScaleY / 0.3662343f / transform.localScale.y,
				rewardImage.transform.localPosition.z);
			break;
		}
		// For UI_Coin at scale 1 this gives x = 65 × 25/1350 / 0.6958333 ≈ 1.73 and y = 68 ×
		// 25/1350 / 0.3662343 ≈ 3.44.
		rewardImage.transform.localScale = new Vector3(
					imageSize.x *stdScaleX / 0.6958333f / transform.localScale.x,
					imageSize.y *stdScaleY / 0.3662343f / transform.localScale.y, 1);
		rewardCountText.text = "X " + rewardCount.ToString();
		
		textBody.text = string.Format(PandaUITextMesh.GetText(2250), itemName, rewardCount.ToString());
	}
}
