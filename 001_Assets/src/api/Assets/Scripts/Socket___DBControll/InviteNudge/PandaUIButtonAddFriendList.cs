/*
 * Load-more button at the end of the friend list; a click appends the next batch through
 * InviteScroll.AddFriendList, with the click animation turned off.
 */
using UnityEngine;

public class PandaUIButtonAddFriendList : PandaUIButton
{
    public InviteScroll m_Scroll;
	protected override void Start()
	{
		base.Start();

	    clickAnimation = false;
	}

    protected override void ButtonClicked()
    {
        m_Scroll.AddFriendList();
    }
}
