// Social platform of a user (profile images, messages, clans).
public enum PLATFORM
{
	Facebook,
	AfreecaTV,
	Old_Obnenix
}

// The social-platform call that a SocialPlaformCallback answers.
public enum SOCIALPROTOCOL
{
	INIT,
	LOGIN,
	LOGOUT,
	GETUSERINFO,
	GETFRIENDLIST,
	REQUESTAPP,
	POST
}

public enum SOCIALMESSAGETYPE
{
	INVITE,
	GIFT,
	GROUPGIFT,
	NUDGE,
	RANKBRAG
}

public enum KAKAOSTORYMESSAGETYPE
{
}

// What a feed post tells about.
public enum FacebookPostType
{
	None,
	SingleBestScoreAtAll,
	SingleBestScoreAtWeek,
	SingleRankerAtWeek,
	PVPWinFirst,
	PVPWinConsecutive,
	PVPLoseConsecutive,
	PVPRankerAtWeek,
	PandaPurchase,
	PandaUnlock,
	PetPurchase,
	PetUnlock,
	PetLevelUp
}
