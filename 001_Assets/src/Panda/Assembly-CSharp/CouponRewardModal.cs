/*
 * A standalone reward popup. Confirming runs the optional callback. DeleteModal moves the popup 20
 * units along z and then destroys it. SetReward shows the count as "X n".
 */
using UnityEngine;

public class CouponRewardModal : MonoBehaviour
{
	public ModalConfirmCallback modalConfirmCallback;

	public TextMesh textTitle;

	public TextMesh textBody;

	public TextMesh rewardCountText;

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

	public void SetReward(int rewardCount)
	{
		rewardCountText.text = "X " + rewardCount;
	}
}
