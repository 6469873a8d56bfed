using System;

/// <summary>
/// Another player as the social layer shows them: a friend, a ranking row, a clan row.
/// Carries the user fields plus what the player may do to them (gift, nudge, brag, invite).
/// </summary>
[Serializable]
public class SocialUserInfo : UserInfo
{
	public bool canGift;
	public bool canNudge;
	public bool canBrag;
	public bool canInvite;
	public bool canPushObnenix;
	public int giftRemainTime;
	public int clanScore;
}
