/*
 * Button for the pet level-up scene that snapshots the ObnenixStoryPetLevelUp render texture and
 * logs a post event. A click saves the current active render texture, reads ks.rt into a new
 * Texture2D and sets ks.DoneObnenixStory, so ks does not log a no-post event when destroyed.
 * SocialPlaformCallback restores the saved render texture and loads sceneName.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObnenixStoryButtonPetLevelUp : PandaUIButton {

    public ObnenixStoryPetLevelUp ks;
    RenderTexture lastRT;
    public string petName;
    public string sceneName;

    protected override void ButtonClicked() {
        // ReadPixels copies from RenderTexture.active, so ks.rt is made active first and the
        // previous one is kept in lastRT.
        lastRT = RenderTexture.active;
        RenderTexture.active = ks.rt;
        Texture2D tex = new Texture2D(ks.rt.width, ks.rt.height);
        tex.ReadPixels(new Rect(0, 0, ks.rt.width, ks.rt.height), 0, 0);
        tex.Apply();
        
        ks.DoneObnenixStory = true;

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("UserID", LCSocialPlatform.myUserInfo.userId);
        dic.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
        dic.Add("ObnenixPost", true.ToString());
        LCFlurry.LogFlurryWithParameters("Scene_" + "PetLevelUp", false, dic);
    }

    void SocialPlaformCallback(SOCIALPROTOCOL protocol, bool isSuccess) {
        Debug.Log("ObnenixStoryButton SocialPlaformCallback");
        Debug.Log("sceneName = " + sceneName);
        Debug.Log("protocol = " + protocol);
        Debug.Log("isSuccess = " + isSuccess);
        RenderTexture.active = lastRT;
        Application.LoadLevel(sceneName);
    }

}
