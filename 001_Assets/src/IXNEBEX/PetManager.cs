/*
 * Keeps the game's pet data and pet-collection data up to date. Pet records themselves live in
 * DiscoPandaGamePlatform.petList and DiscoPandaGamePlatform.petGambleCollectionInfo. A lazily
 * created singleton holds per-pet level tables, third-chance probability thresholds, and raw
 * gamble item and collection rows. The parsers turn server Hashtables into PETINFO and
 * collection-set objects, and their ref overloads merge into existing objects. Unlocking and level
 * changes pass through ArrangePetFromLevel, which copies that level's stats from the pet's
 * PetMoreInfo. Gamble rows have to be loaded with the Set methods before ArrangePetCollection
 * folds them into the platform's collection dictionary.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace IXNEBEX
{
    /// <summary>
    /// Only static methods are exposed, and the private constructor means the single instance comes
    /// from CheckInit. The instance holds the lookup tables, while the pets and collections stay in
    /// DiscoPandaGamePlatform.
    /// </summary>
    public class PetManager
    {
        /// <summary>
        /// Per-pet level tables keyed by pet id. Entries are created empty on first request by
        /// GetPetMoreInfo, so a pet with no loaded data still gets an object.
        /// </summary>
        Dictionary<string,PetMoreInfo> petMoreInfoDictionary = new Dictionary<string, PetMoreInfo>();
        /// <summary>
        /// Maps an upper cash bound to a hit percentage. SortedDictionary keeps the keys ascending,
        /// which GetThirdChanceProb relies on to find the first bound that covers a cash amount.
        /// </summary>
        SortedDictionary<int,int> petThirdChanceProbDictionary = new SortedDictionary<int, int>();
        /// <summary>
        /// Raw gamble item rows. They are appended by SetPetGambleItem with no de-duplication, and
        /// are read only by ArrangePetCollection and GetPetGambleItemList.
        /// </summary>
        List<PetGambleItemInfo> petGambleItemInfoList = new List<PetGambleItemInfo>();
        /// <summary>
        /// Raw collection-set reward rows. They are appended by SetPetGambleCollection and merged
        /// into the platform dictionary by ArrangePetCollection.
        /// </summary>
        List<PetGambleCollectionInfo> petGambleCollectionInfoList = new List<PetGambleCollectionInfo>();

        private PetManager()
        {
        }

        /// <summary>
        /// Stays null until the first CheckInit call creates it.
        /// </summary>
        private static PetManager instance = null;

        /// <summary>
        /// Unlocks by id and charges the normal cost. An unknown id resolves to null and returns
        /// false.
        /// </summary>
        public static bool UnlockPet( string id )
        {
            return UnlockPet( id, false );
        }

        public static bool UnlockPet( string id, bool isDontPayCost )
        {
            return UnlockPet(GetPetFromID(id), isDontPayCost);
        }

        public static bool UnlockPet( PETINFO pet )
        {
            return UnlockPet( pet, false );
        }

        /// <summary>
        /// Returns true only when the pet exists, has level &lt;= 0, and is not yet unlocked.
        /// Otherwise nothing changes.
        /// </summary>
        public static bool UnlockPet( PETINFO pet, bool isDontPayCost )
        {
            CheckInit ();

            // The payment test accepts either currency. Cash qualifies only when unlockCash > 0
            // and the user has enough cash. Coin qualifies under the same rule with unlockCoin.
            // isDontPayCost bypasses both tests.
            if( pet != null && pet.level <= 0 && !pet.isUnlocked ){
                // level 0 and !isUnlocked means the pet is totally locked
                if( isDontPayCost || ( pet.unlockCash > 0 && LCSocialPlatform.myUserInfo.cash>=pet.unlockCash ) || ( pet.unlockCoin > 0 && LCSocialPlatform.myUserInfo.coin>=pet.unlockCoin ) )
                {
                    // Cash is tried first. Example: unlockCash 50, unlockCoin 1000, cash 30, coin
                    // 2000 means the cash test fails and 1000 coin is deducted. With cash 60, 50
                    // cash is charged and coin is left untouched.
                    if( !isDontPayCost )
                    {
                        if( pet.unlockCash > 0 && LCSocialPlatform.myUserInfo.cash>=pet.unlockCash ){
                            LCSocialPlatform.myUserInfo.cash -= pet.unlockCash;
                        }else if( pet.unlockCoin > 0 ){
                            LCSocialPlatform.myUserInfo.coin -= pet.unlockCoin;
                        }
                    }

                    // A newly unlocked pet starts at level 1 with zero exp. ArrangePetFromLevel
                    // then loads level 1's param, exp bounds, rewards and costs from the pet's
                    // PetMoreInfo.
                    pet.level = 1;
                    pet.exp = 0;
                    pet.isUnlocked = true;
                    ArrangePetFromLevel( pet );

                    return true;
                }
            }
            return false;
        }

        public static bool SetPetLevel( string petID, int level )
        {
            return SetPetLevel(GetPetFromID(petID),level);
        }

        public static bool SetPetLevel( PETINFO pet, int level )
        {
            CheckInit();

            if( pet == null ){
                return false;
            }
            
            // The old level is kept in preLevel before the overwrite, so callers can compare
            // before and after a level change.
            pet.preLevel = pet.level;
            // The level is stored as given, without checking it against maxLevel. When PetMoreInfo
            // has no entry for it, ArrangePetFromLevel uses maxLevel's stats instead.
            pet.level = level;
            ArrangePetFromLevel( pet );
            
            return true;
        }

        /// <summary>
        /// This method will count DiscoPandaGamePlatform.petList
        /// to find how many pet is unlocked.
        /// </summary>
        /// <returns>The pet count.</returns>
        public static int GetMyPetCount()
        {
            // Counts pets by the isUnlocked flag alone, whatever their level.
            int count = 0;
            
            foreach( PETINFO pet in DiscoPandaGamePlatform.petList ){
                if( pet.isUnlocked ){
                    ++count;
                }
            }

            return count;
        }
        
        /// <summary>
        /// Builds a new PETINFO from a server row. The result is null only when petTable is null.
        /// </summary>
        public static PETINFO ParsePetFromResponse( Hashtable petTable )
        {
            PETINFO pet = new PETINFO();
            return ParsePetFromResponse( petTable, ref pet );
        }
        
        /// <summary>
        /// Merges a server row into an existing pet. Each field is overwritten only when its key is
        /// present and non-empty, so fields missing from the row keep their previous values.
        /// </summary>
        public static PETINFO ParsePetFromResponse( Hashtable petTable, ref PETINFO pet )
        {
            if( pet==null || petTable==null ){
                return null;
            }
            
            // id is read with no presence check. A Hashtable returns null for a missing key, so a
            // row without "id" throws NullReferenceException here.
            pet.id = petTable["id"].ToString();
            
            if( petTable["name"]!=null && petTable["name"].ToString()!=string.Empty ){
                pet.name = petTable["name"].ToString();
            }
            if( petTable["unlock_cash"]!=null && petTable["unlock_cash"].ToString()!=string.Empty ){
                // Numeric fields go through int.Parse on the value's text, so a non-numeric value
                // throws FormatException and stops the merge partway.
                pet.unlockCash = int.Parse( petTable["unlock_cash"].ToString() );
            }
            if( petTable["unlock_coin"]!=null && petTable["unlock_coin"].ToString()!=string.Empty ){
                pet.unlockCoin = int.Parse( petTable["unlock_coin"].ToString() );
            }
            if( petTable["unlock_level"]!=null && petTable["unlock_level"].ToString()!=string.Empty ){
                pet.unlockLevel = int.Parse( petTable["unlock_level"].ToString() );
            }
            if( petTable["max_level"]!=null && petTable["max_level"].ToString()!=string.Empty ){
                pet.maxLevel = int.Parse( petTable["max_level"].ToString() );
            }
            if( petTable["level"]!=null && petTable["level"].ToString()!=string.Empty ){
                pet.level = int.Parse( petTable["level"].ToString() );
            }
            if( petTable["exp_min"]!=null && petTable["exp_min"].ToString()!=string.Empty ){
                pet.minExp = int.Parse( petTable["exp_min"].ToString() );
            }
            if( petTable["exp_max"]!=null && petTable["exp_max"].ToString()!=string.Empty ){
                pet.maxExp = int.Parse( petTable["exp_max"].ToString() );
            }
            if( petTable["exp"]!=null && petTable["exp"].ToString()!=string.Empty ){
                pet.exp = int.Parse( petTable["exp"].ToString() );
            }
            if( petTable["param"]!=null && petTable["param"].ToString()!=string.Empty ){
                pet.param = int.Parse( petTable["param"].ToString() );
            }
            if( petTable["num"]!=null && petTable["num"].ToString()!=string.Empty ){
                pet.useCount = int.Parse( petTable["num"].ToString() );
            }
            if( petTable["coin"]!=null && petTable["coin"].ToString()!=string.Empty ){
                pet.coin = int.Parse( petTable["coin"].ToString() );
            }
            if( petTable["cash"]!=null && petTable["cash"].ToString()!=string.Empty ){
                pet.cash = int.Parse( petTable["cash"].ToString() );
            }
            if( petTable["hidden_level"]!=null && petTable["hidden_level"].ToString()!=string.Empty ){
                pet.hiddenLevel = int.Parse( petTable["hidden_level"].ToString() );
            }
            if( petTable["unlock_hidden_level"]!=null && petTable["unlock_hidden_level"].ToString()!=string.Empty ){
                // Boolean fields are unboxed with a cast, so the value has to already be a boxed
                // bool. A string such as "true" throws InvalidCastException.
                pet.isUnlockHiddenLevel = (bool)petTable["unlock_hidden_level"];
            }
            if( petTable["isunlock" ]!=null && petTable["isunlock"].ToString()!=string.Empty ){
                pet.isUnlocked = (bool)petTable["isunlock"];
            }
            if( petTable["marketing_sale"]!=null && petTable["marketing_sale"].ToString()!=string.Empty ){
                pet.unlockCostEventDiscount = int.Parse( petTable["marketing_sale"].ToString() );
            }
            if( petTable["exp_value"]!=null && petTable["exp_value"].ToString()!=string.Empty ){
                pet.rewardExp = int.Parse( petTable["exp_value"].ToString() );
            }
            if( petTable["levelup"]!=null && petTable["levelup"].ToString()!=string.Empty ){
                pet.isLevelUp = (bool)petTable["levelup"];
            }
            if( petTable["reward_coin"]!=null && petTable["reward_coin"].ToString()!=string.Empty ){
                pet.rewardCoin = int.Parse( petTable["reward_coin"].ToString() );
            }
            if( petTable["reward_cash"]!=null && petTable["reward_cash"].ToString()!=string.Empty ){
                pet.rewardCash = int.Parse( petTable["reward_cash"].ToString() );
            }
            if( petTable[ "prelevel"]!=null && petTable["prelevel"].ToString()!=string.Empty ){
                pet.preLevel = int.Parse( petTable["prelevel"].ToString() );
            }
            if( petTable["param_pvp"]!=null && petTable["param_pvp"].ToString()!=string.Empty ){
                pet.paramPVP = int.Parse( petTable["param_pvp"].ToString() );
            }
            if( petTable["cost_pvp"]!=null && petTable["cost_pvp"].ToString()!=string.Empty ){
                pet.costPVP = int.Parse( petTable["cost_pvp"].ToString() );
            }
            Debug.Log("PetManager.ParsePetFromResponse : pet.param = "+pet.param);

            return pet;
        }

        public static List<PETGAMBELSETINFO> ParsePetCollectionFromResponse( Hashtable petCollectionTable )
        {
            List<PETGAMBELSETINFO> petCollectionList = new List<PETGAMBELSETINFO>();
            return ParsePetCollectionFromResponse(petCollectionTable, ref petCollectionList);
        }

        public static List<PETGAMBELSETINFO> ParsePetCollectionFromResponse( Hashtable petCollectionTable, ref List<PETGAMBELSETINFO> petCollectionList )
        {
            if( petCollectionList==null || petCollectionTable==null ){
                return null;
            }

            List<PETGAMBELSETINFO> tmpPetCollectionList = petCollectionList;
            foreach( string petCollectionKey in petCollectionTable.Keys )
            {
                // The pattern is not anchored, so it matches "set" followed by digits anywhere in
                // the key. Keys that don't match are ignored. For "set3", group 1 gives 3.
                Match match = Regex.Match( petCollectionKey, "set(\\d+)" );
                if( match.Success ){
                    int index = int.Parse( match.Groups[1].Value );
                    // Set numbers are 1-based. "set0" fails this test and is skipped, while "set3"
                    // fills slot 2.
                    if( index >= 1 ){
                        // Hashtable key order is unspecified, so the list is padded with nulls up
                        // to the set number. "set3" may then arrive before "set1" without an index
                        // error, and slots with no matching key stay null.
                        while( petCollectionList.Count < index ){
                            petCollectionList.Add( null );
                        }
                        // tmpPetCollectionList is the same list object as petCollectionList, so
                        // this check sees the padding added just above. An existing set is reused
                        // and merged into rather than replaced.
                        if( tmpPetCollectionList[index-1]==null ){
                            petCollectionList[index-1] = new PETGAMBELSETINFO();
                        }
                        PETGAMBELSETINFO petCollectionSet = petCollectionList[index-1];
                        ParsePetCollectionSetFromResponse( petCollectionTable[petCollectionKey] as Hashtable, ref petCollectionSet );
                    }
                }
            }
            
            return petCollectionList;
        }

        public static PETGAMBELSETINFO ParsePetCollectionSetFromResponse( Hashtable petCollectionSetTable )
        {
            PETGAMBELSETINFO petCollectionSet = new PETGAMBELSETINFO();
            return ParsePetCollectionSetFromResponse( petCollectionSetTable, ref petCollectionSet );
        }

        public static PETGAMBELSETINFO ParsePetCollectionSetFromResponse( Hashtable petCollectionSetTable, ref PETGAMBELSETINFO petCollectionSet )
        {
            if( petCollectionSet==null || petCollectionSetTable==null ){
                return null;
            }
            
            // Keys matching "item<n>" fill itemList slot n-1, padding with nulls as in the set
            // parser. Any other key is checked against the known reward and name fields, and
            // unknown keys are ignored.
            foreach( string petCollectionSetKey in petCollectionSetTable.Keys )
            {
                Match match = Regex.Match( petCollectionSetKey, "item(\\d+)" );
                if( match.Success ){
                    int index = int.Parse( match.Groups[1].Value );
                    while( petCollectionSet.itemList.Count < index ){
                        petCollectionSet.itemList.Add( null );
                    }
                    if( index >= 1 && petCollectionSet.itemList[index-1]==null ){
                        petCollectionSet.itemList[index-1] = new PETGAMBLEITEMINFO();
                    }
                    PETGAMBLEITEMINFO petCollectionItem = petCollectionSet.itemList[index-1];
                    ParsePetCollectionItemFromResponse( petCollectionSetTable[petCollectionSetKey] as Hashtable, ref petCollectionItem );
                }else{
                    // Each recognised field is parsed only when its text is non-empty, so an empty
                    // value leaves the current value in place.
                    if( petCollectionSetKey == "reward_amount" && !string.IsNullOrEmpty( petCollectionSetTable[petCollectionSetKey].ToString() ) ){
                        petCollectionSet.rewardAmount = int.Parse( petCollectionSetTable[petCollectionSetKey].ToString() );
                    }else if( petCollectionSetKey == "again_reward_amount" && !string.IsNullOrEmpty( petCollectionSetTable[petCollectionSetKey].ToString() ) ){
                        petCollectionSet.rewardAmountAgain = int.Parse( petCollectionSetTable[petCollectionSetKey].ToString() );
                    }else if( petCollectionSetKey == "reward_type" && !string.IsNullOrEmpty( petCollectionSetTable[petCollectionSetKey].ToString() ) ){
                        // Only "coin", "cash" and "energy" are mapped, by exact case-sensitive
                        // comparison. Any other text leaves rewardType unchanged.
                        if( petCollectionSetTable[petCollectionSetKey].ToString().Equals("coin") ){
                            petCollectionSet.rewardType = REWARDTYPE.COIN;
                        }else if( petCollectionSetTable[petCollectionSetKey].ToString().Equals("cash") ){
                            petCollectionSet.rewardType = REWARDTYPE.CASH;
                        }else if( petCollectionSetTable[petCollectionSetKey].ToString().Equals("energy") ){
                            petCollectionSet.rewardType = REWARDTYPE.ENERGY;
                        }
                    }else if( petCollectionSetKey == "again_reward_type" && !string.IsNullOrEmpty( petCollectionSetTable[petCollectionSetKey].ToString() ) ){
                        if( petCollectionSetTable[petCollectionSetKey].ToString().Equals("coin") ){
                            petCollectionSet.rewardTypeAgain = REWARDTYPE.COIN;
                        }else if( petCollectionSetTable[petCollectionSetKey].ToString().Equals("cash") ){
                            petCollectionSet.rewardTypeAgain = REWARDTYPE.CASH;
                        }else if( petCollectionSetTable[petCollectionSetKey].ToString().Equals("energy") ){
                            petCollectionSet.rewardTypeAgain = REWARDTYPE.ENERGY;
                        }
                    }else if( petCollectionSetKey == "set_name" && !string.IsNullOrEmpty( petCollectionSetTable[petCollectionSetKey].ToString() ) ){
                        // The set name is normally a numeric text id resolved through
                        // PandaUITextMesh.GetText. If parsing or the lookup throws, the raw string
                        // is used as the name.
                        try {
                            petCollectionSet.setName = PandaUITextMesh.GetText(int.Parse( petCollectionSetTable[petCollectionSetKey].ToString() ));
                        } catch {
                            Debug.Log("PetManager.ParsePetCollectionSetFromResponse : Pet Collection Set Name set incorrectly");
                            petCollectionSet.setName = petCollectionSetTable[petCollectionSetKey].ToString();
                        }
                    }else if( petCollectionSetKey=="can_rewarded" && !string.IsNullOrEmpty( petCollectionSetTable[petCollectionSetKey].ToString() ) ){
                        // bool.Parse accepts "true" or "false" in any letter case, and also the
                        // text of a boxed bool, which is "True" or "False".
                        petCollectionSet.canReward = bool.Parse( petCollectionSetTable[petCollectionSetKey].ToString() );
                    }else if( petCollectionSetKey=="can_rewarded_count" && !string.IsNullOrEmpty( petCollectionSetTable[petCollectionSetKey].ToString() ) ){
                        petCollectionSet.rewardCount = int.Parse( petCollectionSetTable[petCollectionSetKey].ToString() );
                    }
                }
            }
            
            return petCollectionSet;
        }

        public static PETGAMBLEITEMINFO ParsePetCollectionItemFromResponse( Hashtable petCollectionItemTable )
        {
            PETGAMBLEITEMINFO petCollectionItem = new PETGAMBLEITEMINFO();
            return ParsePetCollectionItemFromResponse( petCollectionItemTable, ref petCollectionItem );
        }

        /// <summary>
        /// Fills one collection item from a row. As in the other parsers, only present, non-empty
        /// keys overwrite fields, and null arguments return null.
        /// </summary>
        public static PETGAMBLEITEMINFO ParsePetCollectionItemFromResponse( Hashtable petCollectionItemTable, ref PETGAMBLEITEMINFO petCollectionItem )
        {
            if( petCollectionItem==null || petCollectionItemTable==null ){
                return null;
            }
            
            if( petCollectionItemTable["name"]!=null && !string.IsNullOrEmpty( petCollectionItemTable["name"].ToString() ) ){
                try {
                    // Same fallback as the set name. A numeric value is treated as a text id, and
                    // anything unparsable is kept as literal text.
                    petCollectionItem.name = PandaUITextMesh.GetText(int.Parse( petCollectionItemTable["name"].ToString() ));
                } catch {
                    Debug.Log("PetManager.ParsePetCollectionItemFromResponse : Pet Collection Item Name set incorrectly");
                    petCollectionItem.name = petCollectionItemTable["name"].ToString();
                }
            }
            if( petCollectionItemTable["asset_name"]!=null && !string.IsNullOrEmpty( petCollectionItemTable["asset_name"].ToString() ) ){
                petCollectionItem.assetName = petCollectionItemTable["asset_name"].ToString();
            }
            if( petCollectionItemTable["item_id"]!=null && !string.IsNullOrEmpty( petCollectionItemTable["item_id"].ToString() ) ){
                petCollectionItem.itemId = int.Parse( petCollectionItemTable["item_id"].ToString() );
            }
            if( petCollectionItemTable["count"]!=null && !string.IsNullOrEmpty( petCollectionItemTable["count"].ToString() ) ){
                petCollectionItem.count = int.Parse( petCollectionItemTable["count"].ToString() );
            }
            if( petCollectionItemTable["level_id"]!=null && !string.IsNullOrEmpty( petCollectionItemTable["level_id"].ToString() ) ){
                petCollectionItem.levelId = int.Parse( petCollectionItemTable["level_id"].ToString() );
            }
            if( petCollectionItemTable["set_type"]!=null && !string.IsNullOrEmpty( petCollectionItemTable["set_type"].ToString() ) ){
                petCollectionItem.setType = petCollectionItemTable["set_type"].ToString();
            }
            if( petCollectionItemTable["item_desc"]!=null && !string.IsNullOrEmpty( petCollectionItemTable["item_desc"].ToString() ) ){
                try {
                    // The description uses the same text-id lookup, with the raw string kept when
                    // the lookup fails.
                    petCollectionItem.description = PandaUITextMesh.GetText(int.Parse( petCollectionItemTable["item_desc"].ToString() ));
                } catch {
                    Debug.Log("PetManager.ParsePetCollectionItemFromResponse : Pet Collection Item Desc set incorrectly");
                    petCollectionItem.description = petCollectionItemTable["item_desc"].ToString();
                }
            }
            return petCollectionItem;
        }

        public static void ClearAllPet()
        {
            CheckInit();
         	// Empties the shared platform pet list itself, so any caller holding the list from
         	// GetAllPetList sees it emptied too.
         	DiscoPandaGamePlatform.petList.Clear();
        }
        
        public static void SetPet( PETINFO pet )
        {
            CheckInit();
            
            if( pet==null ){
                return;
            }

            // Matches by id. If a pet with this id exists, the given object replaces it at the
            // same position; otherwise the pet is appended. This keeps list order stable across
            // server refreshes.
            int index = DiscoPandaGamePlatform.petList.FindIndex( delegate(PETINFO obj) {
                return obj.id==pet.id;
            });
            if( index>=0 ){
                DiscoPandaGamePlatform.petList[index] = pet;
            }else{
                DiscoPandaGamePlatform.petList.Add( pet );
            }
         }
        
        public static PETINFO GetPetFromID( string petID )
        {
            CheckInit();

            // Linear scan that returns the first pet with this id, or null if there is none.
            foreach( PETINFO pet in DiscoPandaGamePlatform.petList ){
                if( pet.id == petID ){
                    return pet;
                }
            }
            return null;
        }

        public static List<PETINFO> GetAllPetList()
        {
            CheckInit();

            // Returns the shared list itself, not a copy, so changes made by the caller change the
            // platform's pet data.
            return DiscoPandaGamePlatform.petList;
        }

        public static PetMoreInfo GetPetMoreInfo( string petID )
        {
            CheckInit();

            // Creates and caches an empty PetMoreInfo on first request. Later calls for the same
            // id return that same object, so level data added to it later becomes visible
            // everywhere it is held.
            if( !instance.petMoreInfoDictionary.ContainsKey( petID ) ){
                instance.petMoreInfoDictionary[petID] = new PetMoreInfo();
            }
            return instance.petMoreInfoDictionary[petID];
        }
        
        /// <summary>
        /// Re-derives every pet's stats from its current level. Call it after the PetMoreInfo
        /// tables are loaded or changed.
        /// </summary>
        public static void ArrangeAllPetFromLevel()
        {
            CheckInit();

            List<PETINFO> petList = GetAllPetList();
            foreach( PETINFO pet in petList ){
                ArrangePetFromLevel( pet );
            }
        }

        public static void ArrangePetFromLevel( PETINFO pet )
        {
            CheckInit();

            PetMoreInfo petMoreInfo = GetPetMoreInfo( pet.id );
            int level = pet.level;

            // A level with no table entry, such as 0 for a locked pet, falls back to maxLevel's
            // data. Example: level 0, maxLevel 5 reads row 5.
            if( !petMoreInfo.IsContainLevelInfo( pet.level ) ){
                level = pet.maxLevel;
            }

            pet.param = petMoreInfo[level].petParam;
            pet.minExp = petMoreInfo[level].expMin;
            pet.maxExp = petMoreInfo[level].expMax;
            // Rewards are routed by exact type string. A "cash" row sets only rewardCash and
            // leaves rewardCoin and rewardExp at their previous values. Any other type string sets
            // nothing.
            if( petMoreInfo[level].rewardType == "cash" ){
                pet.rewardCash = petMoreInfo[level].rewardAmount;
            }else if( petMoreInfo[level].rewardType == "coin" ){
                pet.rewardCoin = petMoreInfo[level].rewardAmount;
            }else if( petMoreInfo[level].rewardType == "exp" ){
                pet.rewardExp = petMoreInfo[level].rewardAmount;
            }
            // The cost goes to cash or coin according to the resource type. Any other resource
            // type leaves both unchanged.
            if( petMoreInfo[level].resourceType == "cash" ){
                pet.cash = petMoreInfo[level].cost;
            }else if( petMoreInfo[level].resourceType == "coin" ){
                pet.coin = petMoreInfo[level].cost;
            }
            // Clamps the used-count into 0..2, presumably so it can index the third-choice price
            // lists built next. For example, 5 becomes 2 and -1 becomes 0.
            pet.thirdChoiceUsedCount = Mathf.Max(0, Mathf.Min(pet.thirdChoiceUsedCount, 2));
            // the third-pet prices of the PetChancePrice sheet, in cash (the price sheet has no type column)
            pet.thirdChoicePrice = SetPrices( petMoreInfo.chance1stPrice, petMoreInfo.chance2ndPrice, petMoreInfo.chance3rdPrice );
            // The with-panda price list is built the same way from its own three sheet columns.
            // Both lists are tagged as cash on the next line.
            pet.thirdChoicePriceWithPanda = SetPrices( petMoreInfo.chance1stPriceWithPanda, petMoreInfo.chance2ndPriceWithPanda, petMoreInfo.chance3rdPriceWithPanda );
            pet.thirdChoicePriceType = pet.thirdChoicePriceTypeWithPanda = REWARDTYPE.CASH;
        }

        // the prices that the sheet sets (-1 is unset), in order
        private static ArrayList SetPrices( params int[] prices )
        {
            // Unset entries are dropped rather than kept as holes, so later prices move up.
            // Example: (100, -1, 300) gives [100, 300], and (-1, -1, -1) gives an empty list.
            ArrayList set = new ArrayList();
            foreach( int price in prices ){
                if( price >= 0 ) set.Add( price );
            }
            return set;
        }

        public static void ClearThirdChanceProb()
        {
            CheckInit();

            // Clear before reloading thresholds, since SetThirdChanceProb only adds or overwrites
            // keys and never removes old ones.
            instance.petThirdChanceProbDictionary.Clear();
        }
        
        public static void SetThirdChanceProb( int cashUntil, int probability )
        {
            CheckInit();

            // A repeated cashUntil overwrites the earlier probability instead of adding a second
            // threshold.
            instance.petThirdChanceProbDictionary[cashUntil] = probability;
        }

        public static int GetThirdChanceProb( int cash )
        {
            CheckInit();

            // Walks the bounds in ascending order and returns the probability of the first bound
            // that is at least cash. Example: with {100:50, 500:20}, cash 80 gives 50, cash 300
            // gives 20, and cash 600 gives 0. An empty table always gives 0.
            foreach( KeyValuePair<int,int> x in instance.petThirdChanceProbDictionary ){
                if( cash <= x.Key ){
                    return x.Value;
                }
            }
            return 0;
        }

        public static bool HitThirdChanceProb( int cash )
        {
            CheckInit();

            // Random.Range(0,100) never exceeds 99, so a stored probability of 100 or more hits
            // every time, and a negative one never hits.
            int hitProb = PetManager.GetThirdChanceProb( cash );
            // Random.Range(0,100) returns any value in [0,100)
            // when compare with < operator, it returns [0,hitProb-1] which does what we want
            // for example, if hitProb is 35, means there are 35% of chance to hit it
            // current code will return value from [0,34] which is 35 scales
            // if( hitProb==0 ) then it will return false
            return (UnityEngine.Random.Range(0,100) < hitProb );
        }

        public static void ClearPetGambleCollectionList()
        {
            CheckInit();
            // Clear before reloading, since SetPetGambleCollection only appends.
            instance.petGambleCollectionInfoList.Clear();
        }

        public static List<PetGambleCollectionInfo> GetPetGambleCollectionList()
        {
            CheckInit();
            return instance.petGambleCollectionInfoList;
        }

        public static void SetPetGambleCollection( PetGambleCollectionInfo petGambleCollectionInfo )
        {
            CheckInit();
            // Appends with no duplicate check. Rows with the same pet and set type are all applied
            // by ArrangePetCollection in order, so the last row's rewards win.
            instance.petGambleCollectionInfoList.Add( petGambleCollectionInfo );
        }

        public static void ClearPetGambleItemList()
        {
            CheckInit();
            instance.petGambleItemInfoList.Clear();
        }

        public static void SetPetGambleItem( PetGambleItemInfo petGambleItemInfo )
        {
            CheckInit();
            // Appends with no duplicate check. ArrangePetCollection merges items on id, so a
            // repeated row updates the same collection item.
            instance.petGambleItemInfoList.Add( petGambleItemInfo );
        }

        public static List<PetGambleItemInfo> GetPetGambleItemList()
        {
            CheckInit();
            return instance.petGambleItemInfoList;
        }

        public static bool IsPetCollectionItem( PetGambleItemInfo petGambleItem )
        {
            // Exact case-sensitive match on three set-type strings. Items of any other type are
            // left out of the collection by ArrangePetCollection.
            if( petGambleItem.type == "Aset" ||
                petGambleItem.type == "Bset" ||
                petGambleItem.type == "Cset" )
            {
                return true;
            }

            return false;
        }

        public static void ClearPetCollection()
        {
            CheckInit();
            // Empties the platform collection dictionary. ArrangePetCollection merges into
            // existing entries and never removes any, so clearing first is the only way to drop
            // stale sets.
            DiscoPandaGamePlatform.petGambleCollectionInfo.Clear();
        }

        /// <summary>
        /// Builds the platform collection dictionary from the two raw lists. The first loop creates
        /// or updates one set per pet id and set type with its reward data. The second loop
        /// attaches items to the set whose name equals the item's type. Lookups reuse existing sets
        /// and items, so calling this again updates rather than duplicates them.
        /// </summary>
        public static void ArrangePetCollection()
        {
            CheckInit();

            foreach( PetGambleCollectionInfo petGambleCollectionInfo in instance.petGambleCollectionInfoList )
            {
                if( !DiscoPandaGamePlatform.petGambleCollectionInfo.ContainsKey( petGambleCollectionInfo.petID ) ){
                    DiscoPandaGamePlatform.petGambleCollectionInfo.Add( petGambleCollectionInfo.petID, new List<PETGAMBELSETINFO>() );
                }
                
                List<PETGAMBELSETINFO> petGambleSet = DiscoPandaGamePlatform.petGambleCollectionInfo[petGambleCollectionInfo.petID];
                PETGAMBELSETINFO petCollectionSet = petGambleSet.Find(delegate(PETGAMBELSETINFO obj) {
                    // Sets are identified by name here, and the name comes from the row's setType.
                    // An item joins the same set only when its type string, such as "Aset", equals
                    // that setType.
                    return obj.setName==petGambleCollectionInfo.setType;
                });
                if( petCollectionSet==null ){
                    petCollectionSet = new PETGAMBELSETINFO();
                    petCollectionSet.setName = petGambleCollectionInfo.setType;
                    petGambleSet.Add(petCollectionSet);
                }
                // Unrecognised reward type strings leave the set's previous reward type in place,
                // but the amount on the next line is always overwritten.
                if( petGambleCollectionInfo.rewardType == "cash" ){
                    petCollectionSet.rewardType = REWARDTYPE.CASH;
                }else if( petGambleCollectionInfo.rewardType == "coin" ){
                    petCollectionSet.rewardType = REWARDTYPE.COIN;
                }else if( petGambleCollectionInfo.rewardType == "energy" ){
                    petCollectionSet.rewardType = REWARDTYPE.ENERGY;
                }
                petCollectionSet.rewardAmount = petGambleCollectionInfo.rewardValue;
                if( petGambleCollectionInfo.rewardAgainType == "cash" ){
                    petCollectionSet.rewardTypeAgain = REWARDTYPE.CASH;
                }else if( petGambleCollectionInfo.rewardAgainType == "coin" ){
                    petCollectionSet.rewardTypeAgain = REWARDTYPE.COIN;
                }else if( petGambleCollectionInfo.rewardAgainType == "energy" ){
                    petCollectionSet.rewardTypeAgain = REWARDTYPE.ENERGY;
                }
                petCollectionSet.rewardAmountAgain = petGambleCollectionInfo.rewardAgainValue;
            }

            foreach( PetGambleItemInfo petGambleItemInfo in instance.petGambleItemInfoList )
            {
                if( IsPetCollectionItem( petGambleItemInfo ) ){
                    
                    if( !DiscoPandaGamePlatform.petGambleCollectionInfo.ContainsKey( petGambleItemInfo.petID ) ){
                        DiscoPandaGamePlatform.petGambleCollectionInfo.Add( petGambleItemInfo.petID, new List<PETGAMBELSETINFO>() );
                    }
                    
                    List<PETGAMBELSETINFO> petGambleSet = DiscoPandaGamePlatform.petGambleCollectionInfo[petGambleItemInfo.petID];
                    PETGAMBELSETINFO petCollectionSet = petGambleSet.Find(delegate(PETGAMBELSETINFO obj) {
                        return obj.setName==petGambleItemInfo.type;
                    });
                    if( petCollectionSet==null ){
                        petCollectionSet = new PETGAMBELSETINFO();
                        petCollectionSet.setName = petGambleItemInfo.type;
                        petGambleSet.Add(petCollectionSet);
                    }
                    
                    // Items within a set are keyed by the gamble row's id. A matching item is
                    // refreshed in place and is not added a second time.
                    PETGAMBLEITEMINFO petCollectionItem = petCollectionSet.itemList.Find(delegate(PETGAMBLEITEMINFO obj) {
                        return obj.itemId == petGambleItemInfo.id;
                    });
                    if( petCollectionItem == null ){
                        petCollectionItem = new PETGAMBLEITEMINFO();
                        petCollectionItem.itemId = petGambleItemInfo.id;
                        petCollectionSet.itemList.Add(petCollectionItem);
                    }
                    petCollectionItem.setType = petGambleItemInfo.type;
                    petCollectionItem.name = petGambleItemInfo.itemName;
                    petCollectionItem.description = petGambleItemInfo.itemDesc;
                    petCollectionItem.assetName = petGambleItemInfo.assetName;
                    petCollectionItem.setType = petGambleItemInfo.type;
                    // levelId takes the row's itemID, while the item's identity above comes from
                    // the row's id field. These are two separate fields of the gamble row.
                    petCollectionItem.levelId = petGambleItemInfo.itemID;
                }
            }
        }

        public static Dictionary<string,List<PETGAMBELSETINFO>> GetAllPetCollection()
        {
            CheckInit();
            // Returns the shared dictionary itself, not a copy.
            return DiscoPandaGamePlatform.petGambleCollectionInfo;
        }

        public static List<PETGAMBELSETINFO> GetPetCollectionSetList( string petID )
        {
            CheckInit();
            // Scans the entries instead of indexing by key. It returns the set list for petID, or
            // null when the pet has no collection.
            foreach( KeyValuePair<string,List<PETGAMBELSETINFO>> x in DiscoPandaGamePlatform.petGambleCollectionInfo ){
                if( x.Key == petID ){
                    return x.Value;
                }
            }
            return null;
        }

        public static PETGAMBELSETINFO GetPetCollectionSet( string petID, string setName )
        {
            CheckInit();
            // Returns the first set of that pet whose name matches exactly. It returns null when
            // either the pet or the set is missing.
            List<PETGAMBELSETINFO> petCollectionSetList = GetPetCollectionSetList( petID );
            if( petCollectionSetList != null ){
                foreach( PETGAMBELSETINFO x in petCollectionSetList ){
                    if( x.setName == setName ){
                        return x;
                    }
                }
            }
            return null;
        }

        public static PETGAMBLEITEMINFO GetPetCollectionItem( int id )
        {
            CheckInit();
            // Searches every pet's sets and returns the first item with this id in dictionary
            // enumeration order, or null if none is found.
            foreach( KeyValuePair<string,List<PETGAMBELSETINFO>> x in DiscoPandaGamePlatform.petGambleCollectionInfo ){
                foreach( PETGAMBELSETINFO collectionSet in x.Value )
                {
                    foreach( PETGAMBLEITEMINFO collectionItem in collectionSet.itemList )
                    {
                        if( collectionItem.itemId == id ){
                            return collectionItem;
                        }
                    }
                }
            }
            return null;
        }

        public static int GetTakedRewardCountFromCollectionSet( string petID, string setName )
        {
            return GetTakedRewardCountFromCollectionSet( GetPetCollectionSet(petID, setName) );
        }
        
        public static int GetTakedRewardCountFromCollectionSet( PETGAMBELSETINFO collectionSet )
        {
            CheckInit();

            // The smallest item count in a set is how many times every item of the set is held.
            // Subtracting rewardCount gives the rewards still owed. Example: counts 3, 5 and 2
            // with rewardCount 1 give 2 - 1 = 1. A null or empty set gives 0.
            if( collectionSet != null && collectionSet.itemList != null && collectionSet.itemList.Count > 0 ){
                int min = int.MaxValue;
                foreach( PETGAMBLEITEMINFO collectionItem in collectionSet.itemList )
                {
                    min = Mathf.Min( min, collectionItem.count );
                }
                return min - collectionSet.rewardCount;
            }
            return 0;
        }

        private static void CheckInit()
        {
            // Lazily creates the singleton. Every method here that reads or writes the instance's
            // tables calls this first, so instance is never null when it is dereferenced.
            if( instance==null ){
                instance = new PetManager();
            }
        }
    }
}
