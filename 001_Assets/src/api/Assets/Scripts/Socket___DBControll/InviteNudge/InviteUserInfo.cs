/*
 * One list row that holds the name text, action label, picture and button, and passes the list
 * index, the invite-or-nudge mode and the availability flag on to PandaUIButtonInviteUser.
 */
using UnityEngine;

public class InviteUserInfo : MonoBehaviour
{

    public TextMesh username;
    public TextMesh whattodo;
    public zneGifAnimation picture;

    public PandaUIButtonInviteUser button;

    public void CanInviteOrNudge(bool can)
    {
        button.CanInviteOrNudge(can);
    }

    public void SetFriendNumber(int number, bool inviteOrNudge)
    {
        // Callers pass a one-based number, which is stored zero-based as an index into
        // noAppFriendList or RankingList.
        button.friendNumber = number -1;

        button.inviteOrNudge = inviteOrNudge;

        if(inviteOrNudge)
        {
            whattodo.text = PandaUITextMesh.GetText(2014);
        }
        else
        {
            whattodo.text = PandaUITextMesh.GetText(2015);
        }
    }
}
