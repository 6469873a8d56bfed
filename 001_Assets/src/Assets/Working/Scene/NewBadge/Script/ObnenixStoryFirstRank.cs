/*
 * Renders a camera view into a runtime render texture shown on rtImageTarget. It shows the
 * player's place among last week's top three with a rank material and their score, and sends a
 * player ranked fourth or lower straight to the LastWeekRank scene. If DoneObnenixStory is still
 * false when the object is destroyed, an analytics event records that nothing was posted.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObnenixStoryFirstRank : MonoBehaviour {
    public RenderTexture rt;
    public GameObject rtImageTarget;
    public PetLevelClothes[] petPrefab;

    public ObnenixStoryButtonFirstRank ksButton;

    public GameObject rankImage;
    public Material[] rankMats;

    public bool DoneObnenixStory = false;

    public UINumberPrinter numberText;

    void Awake() {
        // 720 x 405 with a 16-bit depth buffer; the camera draws into it instead of the screen,
        // and the target material samples it as _MainTex.
        rt = new RenderTexture(720, 405, 16);
        camera.targetTexture = rt;
        camera.aspect = 1.7333333f;
        rtImageTarget.renderer.material.SetTexture("_MainTex", rt);

        int i = 0;
        for(i = 0; i < LCSocialPlatform.lastWeekRankingList.Count; i++) {
            if(LCSocialPlatform.lastWeekRankingList[i].userId == LCSocialPlatform.myUserInfo.userId) {
                // Index 0 to 2 picks rankMats[0..2]. A player absent from the list keeps the
                // scene's defaults.
                if(i < 3) {
                    rankImage.renderer.material = rankMats[i];
                    numberText.PrintNumber(LCSocialPlatform.lastWeekRankingList[i].score);
                }
                else {
                    Application.LoadLevel("LastWeekRank");
                    return;
                }
            }
        }

        DoneObnenixStory = false;
    }

    void OnDestroy() {
        if(!DoneObnenixStory) {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("UserID", LCSocialPlatform.myUserInfo.userId);
            dic.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
            dic.Add("ObnenixPost", false.ToString());
            LCFlurry.LogFlurryWithParameters("Scene_" + "WeeklyTop3", false, dic);
        }
    }
}
