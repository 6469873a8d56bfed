/*
 * Holds one event notice as plain public fields with no behavior. A header holds the id, texts,
 * links, date range and type. Five parallel groups follow, each with two quest parameters, a
 * reward type and amount, and an end flag. The first group has no number in its names.
 */
using System;

// An event notice from the server's init data, with up to five quests and their rewards.
public class EVENTINFO
{
	public string id;
	public string title;
	public string description;
	public string imageUrl;
	public string pageLinkUrl;
	public bool isCheckBox;
	public DateTime beginDate;
	public DateTime endDate;
	public int eventType;

	public int eventParam1;
	public int eventParam2;
	public int eventRewardType;
	public int eventRewardAmount;
	public bool isEvent1End;

	public int event2Param1;
	public int event2Param2;
	public int event2RewardType;
	public int event2RewardAmount;
	public bool isEvent2End;

	public int event3Param1;
	public int event3Param2;
	public int event3RewardType;
	public int event3RewardAmount;
	public bool isEvent3End;

	public int event4Param1;
	public int event4Param2;
	public int event4RewardType;
	public int event4RewardAmount;
	public bool isEvent4End;

	public int event5Param1;
	public int event5Param2;
	public int event5RewardType;
	public int event5RewardAmount;
	public bool isEvent5End;
}
