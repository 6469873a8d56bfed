/*
 * Modal that shows up to two rewards side by side. SetReward shows or hides each slot depending on
 * whether its type is NONE. For a shown slot, PlaceReward applies the material and size of the
 * small cash, coin or energy icon and returns that reward's name text. The body always comes from
 * texts 2294 and 2295. GotConfirm runs the registered callback, if there is one, and DeleteModal
 * moves the modal 20 units back on z before destroying it.
 */
using UnityEngine;

public class WeeklyRewardModal_Twin : MonoBehaviour {
	public ModalConfirmCallback modalConfirmCallback = null;
	public TextMesh textTitle = null;
	public TextMesh textBody = null;
	public TextMesh reward1CountText = null;
	public GameObject reward1Image = null;
	public TextMesh reward2CountText = null;
	public GameObject reward2Image = null;
    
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
    
    public void SetReward(REWARDTYPE reward1Type, int reward1Count)
    {
        // The single-reward form hides the second slot by passing NONE.
        SetReward(reward1Type, reward1Count, REWARDTYPE.NONE, 0);
    }
	
	public void SetReward(REWARDTYPE reward1Type, int reward1Count, REWARDTYPE reward2Type, int reward2Count) {
		string reward1Name = string.Empty;
        string reward2Name = string.Empty;

        // Renderers are switched on again here because an earlier call may have hidden this slot.
        if (reward1Type != REWARDTYPE.NONE)
        {
            reward1Image.renderer.enabled = true;
            reward1CountText.renderer.enabled = true;

            reward1Name = PlaceReward(reward1Type, ref reward1Image);
            // The count text is set even when PlaceReward returns early for an unhandled type, in
            // which case the image keeps its previous material and size.
            reward1CountText.text = "X " + reward1Count.ToString();
        }
        else
        {
            reward1Image.renderer.enabled = false;
            reward1CountText.renderer.enabled = false;
        }

        if (reward2Type != REWARDTYPE.NONE)
        {
            reward2Image.renderer.enabled = true;
            reward2CountText.renderer.enabled = true;

            reward2Name = PlaceReward(reward2Type, ref reward2Image);
            reward2CountText.text = "X " + reward2Count.ToString();
        }
        else
        {
            reward2Image.renderer.enabled = false;
            reward2CountText.renderer.enabled = false;
        }

        textBody.text = PandaUITextMesh.GetText(2294) + "\n" + PandaUITextMesh.GetText(2295);
	}

    string PlaceReward(REWARDTYPE rewardType, ref GameObject rewardImage)
    {
        string assetName = string.Empty;
        string itemName = string.Empty;
        switch (rewardType)
        {
            case REWARDTYPE.CASH:
                assetName = "UI_Cash_Small";
                itemName = PandaUITextMesh.GetText(2098);
                break;
            case REWARDTYPE.COIN:
                assetName = "UI_Coin_Small";
                itemName = PandaUITextMesh.GetText(3001);
                break;
            case REWARDTYPE.ENERGY:
                assetName = "UI_Energy_On";
                itemName = PandaUITextMesh.GetText(3002);
                break;
            // Any other type returns an empty name before the image is touched.
            default:
                return string.Empty;
        }

        foreach (Material mat in rewardMaterials)
        {
            // With no matching material the image keeps its old one.
            if (mat.name == assetName)
                rewardImage.renderer.material = mat;
        }
        Vector2 imageSize = Vector2.zero;
        switch (assetName)
        {
            case "UI_Cash": imageSize = new Vector2(75f, 53f); break;
            case "UI_Cash_Small": imageSize = new Vector2(54f, 40f); break;
            case "UI_Coin": imageSize = new Vector2(65f, 68f); break;
            case "UI_Coin_Small": imageSize = new Vector2(53f, 55f); break;

            case "UI_Cookie_Icon3": imageSize = new Vector2(79f, 71f); break;
            case "UI_Cookie_Icon4": imageSize = new Vector2(74f, 93f); break;
            case "UI_Cookie_Icon5": imageSize = new Vector2(94f, 92f); break;

            case "UI_Energy_Icon3": imageSize = new Vector2(92f, 70f); break;
            case "UI_Energy_Icon4": imageSize = new Vector2(109f, 71f); break;
            case "UI_Energy_On": imageSize = new Vector2(63f, 60f); break;

            default:
                imageSize = new Vector2(94f, 148f);
                rewardImage.transform.localPosition = new Vector3(
                    rewardImage.transform.localPosition.x,
                    rewardImage.transform.localPosition.y + 30f * stdScaleY / 0.3662343f / transform.localScale.y,
                    rewardImage.transform.localPosition.z);
                break;
        }
        // For UI_Energy_On at parent scale 1 this gives x = 63 × 25/1350 / 0.6958333 ≈ 1.68 and y
        // = 60 × 25/1350 / 0.3662343 ≈ 3.03.
        rewardImage.transform.localScale = new Vector3(
                    imageSize.x * stdScaleX / 0.6958333f / transform.localScale.x,
                    imageSize.y * stdScaleY / 0.3662343f / transform.localScale.y, 1);
        
        return itemName;
    }
}
