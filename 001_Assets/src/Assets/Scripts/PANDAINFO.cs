/*
 * Data record of one panda: costs, unlock mission, effects, PvP stats and skins. It answers three
 * questions: whether the panda is activated, what value a given effect type has, and whether its
 * unlock mission is met. Effect lookups check effectType first, then the three choice slots in
 * order. The mission check compares missionCount with a counter from LCSocialPlatform.myUserInfo,
 * IXNEBEX.PetManager or PandaChecker.
 */
using System.Collections.Generic;

// A panda as the server and the base data describe it (RestAPI.SubParsingPandaInfo, IXNEBEX.PandaManager).
public class PANDAINFO
{
	public string id;
	public string name;
	public string description;
	public string quality;
	public int level;
	public int min_level;
	public int max_level;
	public int orderNumber;
	public bool activated;
	public bool buyable;
	public string cashItemID;
	public double expireTime;

	public COSTTYPE purchaseCostType;
	public int purchaseCost;
	public COSTTYPE levelupCostType;
	public int levelupCost;
	public COSTTYPE fastUnlockCostType;
	public int fastUnlockCost;
	public int fastUnlockSaleCost;
	public int eventDiscountUnlockCost;

	public string missionType;
	public int missionCount;
	public string missionDescription;
	public bool isAlreadyMissionUnlock;

	public string skillDescription;
	public string levelDescription;
	public string nextLevelDescription;
	public string effectType;
	public int effectParam;
	public string NextEffectType;
	public int nextEffectParam;
	public string choice_type_1;
	public int choice_value_1;
	public string choice_type_2;
	public int choice_value_2;
	public string choice_type_3;
	public int choice_value_3;

	public int pvpAbilityAttack;
	public int pvpAbilityStamina;
	public int pvpAbilityFever;
	public int pvpAbilityAttackNext;
	public int pvpAbilityStaminaNext;
	public int pvpAbilityFeverNext;
	public int pvpGrade;
	public int pvpGradeNext;

	public List<PANDASKININFO> pandaSkinInfo;

	public bool IsActivated()
	{
		return activated;
	}

	// The panda has the effect either as its own effect type or as one of its choices
	// (effect types "multiple" and "random").
	public bool IsEffectAvailable(string type)
	{
		if (string.IsNullOrEmpty(type))
			return false;

		return effectType == type || choice_type_1 == type || choice_type_2 == type || choice_type_3 == type;
	}

	/// <summary>
	/// When a type sits in several slots, the first of effectType, choice 1, 2 and 3 supplies the
	/// value. Empty or unmatched types give 0.
	/// </summary>
	public int GetEffectParam(string type)
	{
		if (string.IsNullOrEmpty(type))
			return 0;

		if (effectType == type)
			return effectParam;
		if (choice_type_1 == type)
			return choice_value_1;
		if (choice_type_2 == type)
			return choice_value_2;
		if (choice_type_3 == type)
			return choice_value_3;

		return 0;
	}

	// The unlock mission of the panda is accomplished by the player.
	public bool isMissionUnlocked()
	{
		// Missing user info or an empty missionType counts as locked. The mission is met once the
		// counter reaches missionCount; for example, missionCount 5 with level 5 passes.
		UserInfo user = LCSocialPlatform.myUserInfo;
		if (user == null || string.IsNullOrEmpty(missionType))
			return false;

		switch (missionType)
		{
		case "userlevel":		return missionCount <= user.level;
		case "gamecount":		return missionCount <= user.gameCompleteCount;
		case "score":			return missionCount <= user.allBestScore;
		case "petcount":		return missionCount <= IXNEBEX.PetManager.GetMyPetCount();
		case "pandacount":		return missionCount <= PandaChecker.GetMyPandaCount();
		case "invite":			return missionCount <= user.EventCount_InviteCount;
		case "perfectcount":	return missionCount <= user.allBestPerfect;
		}

		// A missionType outside the switch is never unlocked.
		return false;
	}
}
