/*
 * One of two tab buttons that switch the friend screen between the invite list and the nudge list.
 * The chosen mode lives in the static InviteScroll.showingInviteTab. A click unhighlights the
 * partner tab, logs an event when the nudge tab is pressed, stores the mode and reloads the
 * current level. On load, each tab takes mats[0] or mats[1] by comparing its own inviteTab flag
 * with that static value, and turns off the loading screen that Selected turned on.
 */
using UnityEngine;
using System.Collections.Generic;


public class InviteNudgeTab : PandaUIButton
{
    public bool inviteTab = false;
    public InviteNudgeTab friendTab;

    public Material[] mats;
    
    void Awake()
    {
        
        if( InviteScroll.showingInviteTab == inviteTab )
        {
            renderer.material = mats[0];
        }
        else
        {
            renderer.material = mats[1];
        }

        GameManager.LoadingScreenOff();
    }

    protected override void Update()
    {
        base.Update();
    }

    public void Selected()
    {
        renderer.material = mats[0];
        InviteScroll.showingInviteTab = inviteTab;
        // Cleared so the reloaded InviteScroll skips its event notices once after a tab switch.
        InviteScroll.showEvent = false;
        GameManager.ShotLoadingScreenOn();
        Application.LoadLevel(Application.loadedLevel);
    }

    public void UnSelected()
    {
        renderer.material = mats[1];
    }

    protected override void ButtonClicked()
    {
        friendTab.UnSelected();

        if (!inviteTab)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("UserID", LCSocialPlatform.myUserInfo.userId);
            dictionary.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
            dictionary.Add("NudgeUserCount", "NudgeTabPressed");

            LCFlurry.LogFlurryWithParameters("Social_NudgeFriend", false, dictionary);
        }

        Selected();
    }
}
