/*
 * Celebrates last week's ranking by showing one reward amount with its icon, or the week gamble
 * total when there is no reward. It removes the share button when Facebook is not logged in. It
 * also starts two endless coroutines: one flips the panda's material and one slowly turns two
 * light sprites.
 */
using WELROFEN;
using UnityEngine;
using System.Collections;

public class LWCelebration : MonoBehaviour
{	
	public GameObject rewardCashImage;
    public GameObject rewardCoinImage;
    public GameObject rewardEnergyImage;
    public TextMesh rewardNumber;
	public TextMesh rankingText;
	public GameObject buttonClose;
    public MeshRenderer m_CongratPanda;
	public GameObject buttonShare;

    public Transform m_LightingTransform2;
	public Transform m_LightingTransform;
	public Material[] m_PandaMaterial = new Material[3];

	// Use this for initialization
	void Awake ()
	{
        // -1 means no reward of that kind, and cash wins over coin and coin over energy, so only
        // one icon is ever enabled here.
        if (LCSocialPlatform.myUserInfo.lastWeekRankCashReward != -1)
        {
            rewardNumber.text = "+" + LCSocialPlatform.myUserInfo.lastWeekRankCashReward;
            rewardCashImage.renderer.enabled = true;
        }
        else if (LCSocialPlatform.myUserInfo.lastWeekRankCoinReward != -1)
        {
            rewardNumber.text = "+" + LCSocialPlatform.myUserInfo.lastWeekRankCoinReward;
            rewardCoinImage.renderer.enabled = true;
        }
        else if (LCSocialPlatform.myUserInfo.lastWeekRankEnergyReward  != -1)
        {
            rewardNumber.text = "+" + LCSocialPlatform.myUserInfo.lastWeekRankEnergyReward;
            rewardEnergyImage.renderer.enabled = true;
        }
        else
        {
            // With no rank reward, no icon is enabled and the number is type1 + type2 of the week
            // gamble, e.g. 3 + 4 shows "7" with no plus sign.
            rewardNumber.text = (DiscoPandaGamePlatform.weekGambleType.type1 + DiscoPandaGamePlatform.weekGambleType.type2).ToString();
        }

		// 페이스북 로그인이 안 되어 있다면, 공유하기 비활성화...
		if (!LCFacebook.isLogin)
		{
			// With the share button gone, the close button is moved to x = 0 so it sits alone in
			// the middle.
			buttonClose.transform.localPosition = new Vector3(0,buttonClose.transform.localPosition.y,buttonClose.transform.localPosition.z);
			Destroy(buttonShare.gameObject);
		}

        // The coroutines are started by name, so they can be stopped by name; otherwise they run
        // until this object is destroyed.
        StartCoroutine("Co_PandaAnimation");
        StartCoroutine("Co_LightRotation");

	}

    public void SetRanking(int rank)
    {
        // Text 2000 is a format string whose {0} receives the rank.
        rankingText.text = string.Format(PandaUITextMesh.GetText(2000),rank);
    }

    public IEnumerator Co_PandaAnimation()
    {
        float waitTime = 0.1f;
        int index = 0;
        while (true)
        {
            // Flipbook that changes frame every 0.1 s; with three materials the order is 0, 1, 2,
            // 0, ...
            m_CongratPanda.material = m_PandaMaterial[index];

            ++index;

            if (index >= m_PandaMaterial.Length)
            {
                index = 0;
            }

            yield return new WaitForSeconds(waitTime);
        }
    }
    
    public IEnumerator Co_LightRotation()
	{
		float angle = 0.005f;
        float angle2 = -0.001f;
        Vector3 axis = new Vector3(0, 0, 1);
		    
		while (true)
		{
            if (m_LightingTransform.localEulerAngles.z > 360 || m_LightingTransform.localEulerAngles.z < 0) { angle *= -1; }
            if (m_LightingTransform2.localEulerAngles.z > 360 || m_LightingTransform2.localEulerAngles.z < 0) { angle2 *= -1; }

            // The two lights turn by different small steps in opposite directions, so they drift
            // apart.
            m_LightingTransform.RotateAroundLocal(axis, angle);
            m_LightingTransform2.RotateAroundLocal(axis, angle2);
            // Waiting for the fixed update ties the turn speed to the physics timestep rather than
            // to the frame rate.
            yield return new WaitForFixedUpdate();
		}
	}
}
