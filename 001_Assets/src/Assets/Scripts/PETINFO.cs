using System.Collections;

// A pet as the server and the base data describe it (RestAPI.SubParsingPetInfo, IXNEBEX.PetManager).
// id is the pet's PetServerID as a string.
public class PETINFO
{
	public string id;
	public string name;
	/// <summary>
	/// A level equal to maxLevel + 1 marks the hidden level for Item.
	/// </summary>
	public int level;
	public int preLevel;
	public int maxLevel;
	public int hiddenLevel;
	public bool isUnlockHiddenLevel;
	/// <summary>
	/// The level bar fills by (exp - minExp) / (maxExp - minExp); exp 150 between 100 and 200 gives
	/// 0.5.
	/// </summary>
	public int exp;
	public int minExp;
	public int maxExp;
	public bool isLevelUp;

	public bool isUnlocked;
	public int unlockLevel;
	public int unlockCash;
	public int unlockCoin;
	public int unlockCostEventDiscount;

	public int param;
	public int paramPVP;
	public int costPVP;
	public int coin;
	public int cash;

	public int useCount;
	public bool isFree;
	public bool freeUse;
	public int freeUseCount;
	public bool isJoinedGame;

	// price of taking the pet as the third pet, by the number of times it was taken (server "chance_prices")
	public ArrayList thirdChoicePrice;
	public REWARDTYPE thirdChoicePriceType;
	public ArrayList thirdChoicePriceWithPanda;
	public REWARDTYPE thirdChoicePriceTypeWithPanda;
	/// <summary>
	/// This indexes thirdChoicePrice when paying for the third pet, so it must stay below that
	/// list's Count.
	/// </summary>
	public int thirdChoiceUsedCount;

	public int rewardExp;
	public int rewardCoin;
	public int rewardCash;
}
