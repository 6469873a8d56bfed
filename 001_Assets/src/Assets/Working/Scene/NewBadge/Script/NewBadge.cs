/*
 * Shows a newly earned user badge. Awake starts the light-rotation coroutine and fills the badge
 * material, cheer sound, reward icon and texts from LCSocialPlatform.myUserInfo. It then picks the
 * scene the close button loads next by overwriting buttonClose.sceneName in a fixed order, so
 * later checks win over earlier ones. The static targetSceneName is used once and cleared. Awake
 * ends by clearing myUserInfo.isNewBadge so the badge counts as seen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NewBadge : MonoBehaviour {

	public PandaUIButtonLoadScene buttonClose;

    public TextMesh m_TxtTitle;
    public TextMesh m_TxtName;

    public TextMesh m_TxtCashBonus;

    public MeshRenderer m_RenderStar;
    public MeshRenderer m_RenderCoin;
    public MeshRenderer m_RenderDiamond;

    public GameObject buttonShare;

    public GameObject badge;
    public Material[] badgeMats;

    public Transform m_LightingTransform2;
    public Transform m_LightingTransform;

    /// <summary>
    /// One-shot override for the scene after this one, set before this scene loads. Awake copies it
    /// into buttonClose and resets it to empty, so it applies to a single visit.
    /// </summary>
    public static string targetSceneName = string.Empty;

    void Awake() {
        // Started by name, which lets StopCoroutine("Co_LightRotation") stop it later.
        StartCoroutine("Co_LightRotation");
        NewTitleReward();

        // Without a Facebook login there is no sharing: the close button is moved to x = 0,
        // keeping its y and z, and the share button is destroyed.
        if(!WELROFEN.LCFacebook.isLogin) {
            buttonClose.transform.localPosition = new Vector3(0, buttonClose.transform.localPosition.y, buttonClose.transform.localPosition.z);
            Destroy(buttonShare.gameObject);
        }

        GameManager.LoadingScreenOff();

        // Precedence from lowest to highest is RankingList by default, RankUp on a new record
        // above higherRankScore, then targetSceneName, then PetLevelUp, then LevelUp. For example,
        // a user level-up sends the player to LevelUp even when targetSceneName was set, and
        // targetSceneName is still cleared.
        buttonClose.sceneName = "RankingList";
        if(LCSocialPlatform.myUserInfo.newRecord &&  GameManager.myLastRankedScore > GameManager.higherRankScore) {
            buttonClose.sceneName = "RankUp";
        }

        if(!string.IsNullOrEmpty(targetSceneName)) {
            buttonClose.sceneName = targetSceneName;
            targetSceneName = string.Empty;
        }

        if(LCSocialPlatform.myUserInfo.isLevelUp) {
            buttonClose.sceneName = "LevelUp";
        }
        else {
            // Only checked when the user did not level up; the first pet with isLevelUp is enough
            // to route to PetLevelUp.
            foreach(PETINFO pet in DiscoPandaGamePlatform.petList) {
                if(pet.isLevelUp) {
                    buttonClose.sceneName = "PetLevelUp";
                    break;
                }
            }
        }

        // Cleared after the screen is built so the badge is not announced again.
        LCSocialPlatform.myUserInfo.isNewBadge = false;

    }

    /// <summary>
    /// Fills the badge visuals from myUserInfo. An asset name UI_UserBadge_NN selects badgeMats[NN
    /// - 1], so badgeMats needs at least ten entries; an unrecognised name leaves the badge's
    /// material as it was.
    /// </summary>
    void NewTitleReward() {
        string badgeNum = string.Empty;

        if(LCSocialPlatform.myUserInfo.badgeAssetName == "UI_UserBadge_01") {
            badge.renderer.material = badgeMats[0];
            badgeNum = "1";
        }
        else if(LCSocialPlatform.myUserInfo.badgeAssetName == "UI_UserBadge_02") {
            badge.renderer.material = badgeMats[1];
            badgeNum = "2";
        }
        else if(LCSocialPlatform.myUserInfo.badgeAssetName == "UI_UserBadge_03") {
            badge.renderer.material = badgeMats[2];
            badgeNum = "3";
        }
        else if(LCSocialPlatform.myUserInfo.badgeAssetName == "UI_UserBadge_04") {
            badge.renderer.material = badgeMats[3];
            badgeNum = "4";
        }
        else if(LCSocialPlatform.myUserInfo.badgeAssetName == "UI_UserBadge_05") {
            badge.renderer.material = badgeMats[4];
            badgeNum = "5";
        }
        else if(LCSocialPlatform.myUserInfo.badgeAssetName == "UI_UserBadge_06") {
            badge.renderer.material = badgeMats[5];
            badgeNum = "6";
        }
        else if(LCSocialPlatform.myUserInfo.badgeAssetName == "UI_UserBadge_07") {
            badge.renderer.material = badgeMats[6];
            badgeNum = "7";
        }
        else if(LCSocialPlatform.myUserInfo.badgeAssetName == "UI_UserBadge_08") {
            badge.renderer.material = badgeMats[7];
            badgeNum = "8";
        }
        else if(LCSocialPlatform.myUserInfo.badgeAssetName == "UI_UserBadge_09") {
            badge.renderer.material = badgeMats[8];
            badgeNum = "9";
        }
        else if(LCSocialPlatform.myUserInfo.badgeAssetName == "UI_UserBadge_10") {
            badge.renderer.material = badgeMats[9];
            badgeNum = "10";
        }

        // Sound is skipped entirely when no AudioPlayer instance exists. Badges 01 to 03 pick one
        // of three cheers, 04 picks one of two, 05 to 07 play a fixed cheer, and 08 to 10 play
        // nothing.
        if(AudioPlayer.GetInstance()) {
            if(LCSocialPlatform.myUserInfo.badgeAssetName == "UI_UserBadge_01"
                || LCSocialPlatform.myUserInfo.badgeAssetName == "UI_UserBadge_02"
                || LCSocialPlatform.myUserInfo.badgeAssetName == "UI_UserBadge_03") {
                // Random.Range with ints excludes the upper bound, so rndCheer is 0, 1 or 2.
                int rndCheer = Random.Range(0, 3);
                if(rndCheer == 0) {
                    AudioPlayer.GetInstance().PlaySoundFile("Game_Cheer_00");
                }
                else if(rndCheer == 1) {
                    AudioPlayer.GetInstance().PlaySoundFile("Game_Cheer_01");
                }
                else {
                    AudioPlayer.GetInstance().PlaySoundFile("Game_Cheer_02");
                }
            }
            else if(LCSocialPlatform.myUserInfo.badgeAssetName == "UI_UserBadge_04") {
                int rndCheer = Random.Range(0, 2);
                if(rndCheer == 0) {
                    AudioPlayer.GetInstance().PlaySoundFile("Game_Cheer_02");
                }
                else {
                    AudioPlayer.GetInstance().PlaySoundFile("Game_Cheer_03");
                }
            }
            else if(LCSocialPlatform.myUserInfo.badgeAssetName == "UI_UserBadge_05") {
                AudioPlayer.GetInstance().PlaySoundFile("Game_Cheer_03");
            }
            else if(LCSocialPlatform.myUserInfo.badgeAssetName == "UI_UserBadge_06") {
                AudioPlayer.GetInstance().PlaySoundFile("Game_Cheer_04");
            }
            else if(LCSocialPlatform.myUserInfo.badgeAssetName == "UI_UserBadge_07") {
                AudioPlayer.GetInstance().PlaySoundFile("Game_Cheer_05");
            }
        }

        // Cleared first so a value left in the scene never shows through.
        m_TxtCashBonus.text = string.Empty;

        // A positive reward shows one currency icon and "+value", e.g. 30 gives "+30". CASH shows
        // the diamond and COIN the coin; any other type leaves both icons as set in the scene.
        // Zero or negative hides both icons and the text renderer.
        if(LCSocialPlatform.myUserInfo.badgeRewardValue > 0) {

            if(LCSocialPlatform.myUserInfo.badgeRewardType == REWARDTYPE.CASH) {
                m_RenderDiamond.enabled = true;
                m_RenderCoin.enabled = false;
            }
            else if(LCSocialPlatform.myUserInfo.badgeRewardType == REWARDTYPE.COIN) {
                m_RenderDiamond.enabled = false;
                m_RenderCoin.enabled = true;
            }

            m_TxtCashBonus.text = string.Format("+{0}", LCSocialPlatform.myUserInfo.badgeRewardValue);
        }
        else {
            m_RenderDiamond.enabled = false;
            m_RenderCoin.enabled = false;

            m_TxtCashBonus.renderer.enabled = false;
        }

        m_TxtTitle.text = LCSocialPlatform.myUserInfo.badgeName;
        // Text 2225 is a format string whose {0} receives the badge name just written to the
        // title.
        m_TxtName.text = string.Format(PandaUITextMesh.GetText(2225), m_TxtTitle.text);
    }

    /// <summary>
    /// Pulses the star's alpha between 1 and 0.85. PingPong runs 0 to 0.8 and back over 1.6 s and
    /// is divided by 0.8 to give 0..1; at Time.time 1.0, PingPong gives 0.6, lerp 0.75 and alpha
    /// 0.8875. The loop never ends, so it runs until stopped or until the object is destroyed.
    /// </summary>
    IEnumerator Co_CloseNotice() {
        yield return new WaitForSeconds(0.1f);

        Color startColor_Star = new Color(1, 1, 1, 1);
        Color endColor_Star = new Color(1, 1, 1, 0.85f);

        float time = 0.8f;

        while(true) {
            float lerp = Mathf.PingPong(Time.time, time) / time;
            m_RenderStar.material.color = Color.Lerp(startColor_Star, endColor_Star, lerp);

            yield return null;
        }
    }

    /// <summary>
    /// Turns the two lighting transforms about their local z axis in opposite directions, the first
    /// five times as fast as the second. It takes one step per physics tick, so the speed follows
    /// the fixed timestep rather than the frame rate.
    /// </summary>
    IEnumerator Co_LightRotation() {
        Vector3 axis = new Vector3(0, 0, 1f);
        float angle = 0.005f;
        float angle2 = -0.001f;

        while(true) {
            if(m_LightingTransform.localEulerAngles.z > 360 || m_LightingTransform.localEulerAngles.z < 0f) {
                angle *= -1;
            }

            if(m_LightingTransform2.localEulerAngles.z > 360 || m_LightingTransform2.localEulerAngles.z < 0f) {
                angle2 *= -1;
            }

            m_LightingTransform.RotateAroundLocal(axis, angle);
            m_LightingTransform2.RotateAroundLocal(axis, angle2);

            yield return new WaitForFixedUpdate();
        }
    }

}
