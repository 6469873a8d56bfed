/*
 * Moves the game's CSV data tables between bundled Resources, a remote server, local storage files
 * and the DataIO parser classes. Base tables are read from storage first, fall back to Resources,
 * and then go as row lists to a per-sheet parser callback. They can be refreshed from the server
 * by comparing SHA-1 hashes of the stored copies with a list the server provides. User tables are
 * read from and written to storage only, through Apply and Save steps that convert between row
 * tables and in-memory game state. Base data must be loaded before user data is applied, because
 * the panda and pet apply steps report false on empty base lists.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using WELROFEN;

namespace IXNEBEX
{
    /// <summary>
    /// Static-only class. Each entry point takes an optional LCCallbackOnFinish that gets true or
    /// false. The work is split into per-domain Load, Sync, Apply and Save routines that share one
    /// small set of storage helpers.
    /// </summary>
    public class DataIOManager
    {
        /// <summary>
        /// Folder inside a Unity Resources directory that holds the bundled sheets.
        /// LoadCSVFromResources prepends it, so sheet "Panda" is loaded from "DataStorage/Panda".
        /// </summary>
        private const string PATH_RESOURCE = "DataStorage/";
        
        #region Privates
        /// <summary>
        /// Private, so no instance can be created; all state and behavior are static.
        /// </summary>
        private DataIOManager(){}
        /// <summary>
        /// Describes one base sheet for LoadForBaseMulti. It holds the sheet name, which serves as
        /// both the storage key and the Resources name, the parser callback that consumes its rows,
        /// and an optional first-column name for the CSV parser.
        /// </summary>
        private class LoadForBaseParameters
        {
            /// <summary>
            /// Receives the parsed rows of one sheet and returns whether it could apply them. A
            /// false return marks that sheet as failed in LoadForBaseMulti.
            /// </summary>
            public delegate bool LoadForBaseCallback(List<Hashtable> tableList);
            
            public string sheetname = string.Empty;
            /// <summary>
            /// Stays empty when the two-argument constructor is used. LoadForBase forwards whatever
            /// is here to LCStringParser.ParseCSVToTableList.
            /// </summary>
            public string firstColumnName = string.Empty;
            public LoadForBaseCallback loadForBase;
            
            private LoadForBaseParameters() {}
            
            public LoadForBaseParameters(string sheetname, LoadForBaseCallback loadForBase)
            {
                this.sheetname = sheetname;
                this.loadForBase = loadForBase;
            }
            public LoadForBaseParameters(string sheetname, LoadForBaseCallback loadForBase, string firstColumnName)
            {
                this.sheetname = sheetname;
                this.loadForBase = loadForBase;
                this.firstColumnName = firstColumnName;
            }
        }
        #endregion
        
        #region DataManager
        /// <summary>
        /// Loads the two panda base sheets in order, each with its own parser and first-key column.
        /// The callback gets true only if both sheets load and parse.
        /// </summary>
        private static void LoadBasePanda(LCCallbackOnFinish successCallback)
        {
            DataIOManager.LoadForBaseMulti(successCallback, 
                new LoadForBaseParameters("Panda"        , new LoadForBaseParameters.LoadForBaseCallback(PandaDataIO.LoadBasePandaFromTable)        ,  PandaDataIO.basePandaFirstKey),
                new LoadForBaseParameters("PandaLevelInfo", new LoadForBaseParameters.LoadForBaseCallback(PandaDataIO.LoadBasePandaLevelInfoFromTable), PandaDataIO.basePandaLevelInfoFirstKey));
		}

		/// <summary>
		/// Downloads both panda sheets from the server into storage. Syncing only writes files, so
		/// a later LoadBasePanda is needed before the new data is parsed.
		/// </summary>
		private static void SyncBasePanda(LCCallbackOnFinish successCallback)
        {
            DataIOManager.SyncForBaseMulti(successCallback, "Panda", "PandaLevelInfo");
        }
        /// <summary>
        /// Applies the saved UserPanda file on top of the base panda data. The steps run in a fixed
        /// order and stop at the first failure, which reports false: base list present, file read,
        /// rows applied.
        /// </summary>
        private static void ApplyUserPanda(LCCallbackOnFinish successCallback)
        {
            // Load Base
            List<PANDAINFO> pandaInfoList = PandaChecker.GetPandaInfoList();
            // A null or empty list means the base panda sheets have not been loaded yet, so user
            // rows would have nothing to attach to.
            if(pandaInfoList == null || pandaInfoList.Count <= 0) 
            {
                LCDebug.LogWarning("DataIOManager.ApplyUserPanda : Call me after success LoadPandaData!!! ");
                if(successCallback != null) { successCallback(false); }
                return;
            }
            
            // Load User
            List<Hashtable> csvHashList = null;
            // Reads from storage only. When no file has been saved yet, this returns false and the
            // whole apply reports false.
            bool isSuccessLoadUserPanda = DataIOManager.LoadForUser("UserPanda", out csvHashList);
            if(isSuccessLoadUserPanda == false) 
            {
                LCDebug.LogWarning("DataIOManager.ApplyUserPanda : Fail Load Table.");
                if(successCallback != null) { successCallback(false); }
                return;
            }
            
            // Parse
            bool isSuccessResult = PandaDataIO.ApplyUserDataFromTable(csvHashList);
            if(isSuccessResult == false) 
            {
                LCDebug.LogWarning("DataIOManager.ApplyUserPanda : Fail Parse Info");
                if(successCallback != null) { successCallback(false); }
                return;
            }
            
            // Success !!!
            if(successCallback != null) { successCallback(true); }
        }
        /// <summary>
        /// Inverse of ApplyUserPanda: PandaDataIO turns current state into rows plus an order list,
        /// and SaveForUser writes them as CSV to the UserPanda file.
        /// </summary>
        private static void SaveUserPanda(LCCallbackOnFinish successCallback)
        {
            // These starting lists are replaced by the out arguments of the parse call.
            List<string> sortOrderList = new List<string>();
            List<Hashtable> csvHashList = new List<Hashtable>();
            
            // Parse
            bool isSuccessParse = PandaDataIO.ParseUserDataToTable(out csvHashList, out sortOrderList);
            if(isSuccessParse == false)
            {
                LCDebug.LogWarning("DataIOManager.SaveUserPanda : Fail Parse Info ");
                if(successCallback != null) { successCallback(false); }
                return;
            }
            // Uses the same storage name that ApplyUserPanda reads, so a save followed by an apply
            // round-trips through one file.
            bool isSuccessSaveUserPanda = DataIOManager.SaveForUser("UserPanda", csvHashList, sortOrderList);
            if(isSuccessSaveUserPanda == false) 
            {
                LCDebug.LogWarning("DataIOManager.SaveUserPanda : Fail Save Table");
                if(successCallback != null) { successCallback(false); }
                return;
            }
            
            // Success !!!
            if(successCallback != null) { successCallback(true); }
        }
        
        /// <summary>
        /// Loads six pet-related sheets one after another. A failure in one sheet does not stop the
        /// others, but the callback then receives false.
        /// </summary>
        private static void LoadBasePet(LCCallbackOnFinish successCallback)
        {
            DataIOManager.LoadForBaseMulti(successCallback, 
                new LoadForBaseParameters("GameItem"            , new LoadForBaseParameters.LoadForBaseCallback(PetDataIO.LoadBasePetFromTable)               ,  PetDataIO.basePetFirstKey),
                new LoadForBaseParameters("GameItemLevel"       , new LoadForBaseParameters.LoadForBaseCallback(PetDataIO.LoadBasePetLevelInfoFromTable)      , PetDataIO.basePetLevelInfoFirstKey),
                new LoadForBaseParameters("PetChancePrice"      , new LoadForBaseParameters.LoadForBaseCallback(PetDataIO.LoadBasePetChancePriceFromTable)     , PetDataIO.basePetChancePriceFirstKey),
                new LoadForBaseParameters("PetChanceProb"       , new LoadForBaseParameters.LoadForBaseCallback(PetDataIO.LoadBasePetChanceProbFromTable)      , PetDataIO.basePetChanceProbFirstKey),
                new LoadForBaseParameters("PetGambleItem"       , new LoadForBaseParameters.LoadForBaseCallback(PetDataIO.LoadBasePetGambleItemFromTable)      , PetDataIO.basePetGambleItemFirstKey),
                new LoadForBaseParameters("PetGambleCollection" , new LoadForBaseParameters.LoadForBaseCallback(PetDataIO.LoadBasePetGambleCollectionFromTable), PetDataIO.basePetGambleCollectionFirstKey));
        }

		/// <summary>
		/// Names the same six sheets that LoadBasePet reads, so a sync followed by a load refreshes
		/// all of them.
		/// </summary>
		private static void SyncBasePet(LCCallbackOnFinish successCallback)
        {
            DataIOManager.SyncForBaseMulti(successCallback, "GameItem", "GameItemLevel", "PetChancePrice", "PetChanceProb", "PetGambleItem", "PetGambleCollection");
            
        }
        /// <summary>
        /// Follows the ApplyUserPanda pattern, but is gated on PetManager's pet list being
        /// non-empty.
        /// </summary>
        private static void ApplyUserPet(LCCallbackOnFinish successCallback)
        {
            // Load Base
            List<PETINFO> petInfoList = PetManager.GetAllPetList();
            if(petInfoList == null || petInfoList.Count <= 0) 
            {
                LCDebug.LogWarning("DataIOManager.ApplyUserPet : Call me after success LoadPetData!!! ");
                if(successCallback != null) { successCallback(false); }
                return;
            }
            
            // Load User
            List<Hashtable> csvHashList = null;
            bool isSuccessLoadUserPet = DataIOManager.LoadForUser("UserPet", out csvHashList);
            if(isSuccessLoadUserPet == false) 
            {
                LCDebug.LogWarning("DataIOManager.ApplyUserPet : Fail Load Table.");
                if(successCallback != null) { successCallback(false); }
                return;
            }
            
            // Parse
            bool isSuccessResult = PetDataIO.ApplyUserPetDataFromTable(csvHashList);
            if(isSuccessResult == false) 
            {
                LCDebug.LogWarning("DataIOManager.ApplyUserPet : Fail Parse Info");
                if(successCallback != null) { successCallback(false); }
                return;
            }
            
            // Success !!!
            if(successCallback != null) { successCallback(true); }
        }
        /// <summary>
        /// Writes pet rows to UserPet with the pet order list, stopping with false at the first
        /// failing step.
        /// </summary>
        private static void SaveUserPet(LCCallbackOnFinish successCallback)
        {
            List<string> sortOrderList = new List<string>();
            List<Hashtable> csvHashList = new List<Hashtable>();
            
            // Parse
            bool isSuccessParse = PetDataIO.ParseUserPetDataToTable(out csvHashList, out sortOrderList);
            if(isSuccessParse == false)
            {
                LCDebug.LogWarning("DataIOManager.SaveUserPet : Fail Parse Info ");
                if(successCallback != null) { successCallback(false); }
                return;
            }
            bool isSuccessSaveUserPet = DataIOManager.SaveForUser("UserPet", csvHashList, sortOrderList);
            if(isSuccessSaveUserPet == false) 
            {
                LCDebug.LogWarning("DataIOManager.SaveUserPet : Fail Save Table");
                if(successCallback != null) { successCallback(false); }
                return;
            }
            
            // Success !!!
            if(successCallback != null) { successCallback(true); }
        }
        /// <summary>
        /// Unlike the panda and pet apply steps, this makes no base-data check. It depends only on
        /// the UserPetCollection file existing and parsing.
        /// </summary>
        private static void ApplyUserPetCollection(LCCallbackOnFinish successCallback)
        {
            // Load User
            List<Hashtable> csvHashList = null;
            bool isSuccessLoadUserCollectionPet = DataIOManager.LoadForUser("UserPetCollection", out csvHashList);
            if(isSuccessLoadUserCollectionPet == false) 
            {
                LCDebug.LogWarning("DataIOManager.ApplyUserPetCollection : Fail Load Table.");
                if(successCallback != null) { successCallback(false); }
                return;
            }
            
            // Parse
            bool isSuccessResult = PetDataIO.ApplyUserPetCollectionDataFromTable(csvHashList);
            if(isSuccessResult == false) 
            {
                LCDebug.LogWarning("DataIOManager.ApplyUserPetCollection : Fail Parse Info");
                if(successCallback != null) { successCallback(false); }
                return;
            }
            
            // Success !!!
            if(successCallback != null) { successCallback(true); }
        }
        /// <summary>
        /// Writes the collection rows to the UserPetCollection file, failing early if PetDataIO
        /// cannot produce rows.
        /// </summary>
        private static void SaveUserPetCollection(LCCallbackOnFinish successCallback)
        {
            List<string> sortOrderList = new List<string>();
            List<Hashtable> csvHashList = new List<Hashtable>();
            
            // Parse
            bool isSuccessParse = PetDataIO.ParseUserPetCollectionDataToTable(out csvHashList, out sortOrderList);
            if(isSuccessParse == false)
            {
                LCDebug.LogWarning("DataIOManager.SaveUserPetCollection : Fail Parse Info ");
                if(successCallback != null) { successCallback(false); }
                return;
            }
            bool isSuccessSaveUserPetCollection = DataIOManager.SaveForUser("UserPetCollection", csvHashList, sortOrderList);
            if(isSuccessSaveUserPetCollection == false) 
            {
                LCDebug.LogWarning("DataIOManager.SaveUserPetCollection : Fail Save Table");
                if(successCallback != null) { successCallback(false); }
                return;
            }
            
            // Success !!!
            if(successCallback != null) { successCallback(true); }
        }
        
        /// <summary>
        /// Only the EXP sheet is needed for the base user data.
        /// </summary>
        private static void LoadBaseUser(LCCallbackOnFinish successCallback)
        {
            DataIOManager.LoadForBaseMulti(successCallback, 
                new LoadForBaseParameters("EXP", new LoadForBaseParameters.LoadForBaseCallback(UserDataIO.LoadBaseEXPFromTable), UserDataIO.baseEXPFirstKey));
        }

		private static void SyncBaseUser(LCCallbackOnFinish successCallback)
        {
            DataIOManager.SyncForBaseMulti(successCallback, "EXP");
        }
        /// <summary>
        /// Applies the saved User file without checking any base data first.
        /// </summary>
        private static void ApplyUserUser(LCCallbackOnFinish successCallback)
        {
            // Load User
            List<Hashtable> csvHashList = null;
            bool isSuccessLoadUser = DataIOManager.LoadForUser("User", out csvHashList);
            if(isSuccessLoadUser == false) 
            {
                LCDebug.LogWarning("DataIOManager.ApplyUserUser : Fail Load Table.");
                if(successCallback != null) { successCallback(false); }
                return;
            }
            
            // Parse
            bool isSuccessResult = UserDataIO.ApplyUserDataFromTable(csvHashList);
            if(isSuccessResult == false) 
            {
                LCDebug.LogWarning("DataIOManager.ApplyUserUser : Fail Parse Info");
                if(successCallback != null) { successCallback(false); }
                return;
            }
            
            // Success !!!
            if(successCallback != null) { successCallback(true); }
        }
        /// <summary>
        /// Writes the current user state to the User file, which is the file IsExistUserFile checks
        /// for.
        /// </summary>
        private static void SaveUserUser(LCCallbackOnFinish successCallback)
        {
            List<string> sortOrderList = new List<string>();
            List<Hashtable> csvHashList = new List<Hashtable>();
            
            // Parse
            bool isSuccessParse = UserDataIO.ParseUserDataToTable(out csvHashList, out sortOrderList);
            if(isSuccessParse == false)
            {
                LCDebug.LogWarning("DataIOManager.SaveUserUser : Fail Parse Info ");
                if(successCallback != null) { successCallback(false); }
                return;
            }
            bool isSuccessSaveUser = DataIOManager.SaveForUser("User", csvHashList, sortOrderList);
            if(isSuccessSaveUser == false) 
            {
                LCDebug.LogWarning("DataIOManager.SaveUserUser : Fail Save Table");
                if(successCallback != null) { successCallback(false); }
                return;
            }
            
            // Success !!!
            if(successCallback != null) { successCallback(true); }
        }
        #endregion
        
        #region IsExist
        /// <summary>
        /// Reports only whether the User file exists; the panda, pet and collection files are not
        /// checked.
        /// </summary>
        public static bool IsExistUserFile()
        {
            return DataIOManager.IsExistCSVFromStorage("User");
        }
        #endregion
        
        #region LocaleText
        /// <summary>
        /// Public, unlike the other base loaders, so locale text can also be loaded on its own. The
        /// third sheet is parsed by the push-message loader.
        /// </summary>
        public static void LoadBaseLocaleText(LCCallbackOnFinish successCallback)
        {
            DataIOManager.LoadForBaseMulti(successCallback, 
                new LoadForBaseParameters("LocalText"        , new LoadForBaseParameters.LoadForBaseCallback(LocaleTextDataIO.LoadBaseLocalTextFromTable)       , LocaleTextDataIO.baseLocalTextFirstKey),
                new LoadForBaseParameters("GameSetting"      , new LoadForBaseParameters.LoadForBaseCallback(LocaleTextDataIO.LoadBaseServerTextFromTable)      , LocaleTextDataIO.baseServerTextFirstKey),
                new LoadForBaseParameters("PushObnenixMessage" , new LoadForBaseParameters.LoadForBaseCallback(LocaleTextDataIO.LoadBasePushMessageFromTable)       , LocaleTextDataIO.basePushMessageFirstKey));                                               
        }

		/// <summary>
		/// Syncs the same three sheets that LoadBaseLocaleText reads.
		/// </summary>
		private static void SyncBaseLocaleText(LCCallbackOnFinish successCallback)
        {
            DataIOManager.SyncForBaseMulti(successCallback, "LocalText", "GameSetting", "PushObnenixMessage");
		
        }
        #endregion
        
        #region Setting        
        /// <summary>
        /// Loads four setting sheets, including the two gamble sheets that SaveBasePandaGamblePrice
        /// and SaveBasePetGamblePrice write back.
        /// </summary>
        private static void LoadBaseSetting(LCCallbackOnFinish successCallback)
        {
            DataIOManager.LoadForBaseMulti(successCallback, 
                new LoadForBaseParameters("TitleData"        , new LoadForBaseParameters.LoadForBaseCallback(SettingDataIO.LoadBaseTitleDataFromTable)        , SettingDataIO.baseTitleDataFirstKey),
                new LoadForBaseParameters("RechargeSetting"  , new LoadForBaseParameters.LoadForBaseCallback(SettingDataIO.LoadBaseRechargeSettingFromTable)  , SettingDataIO.baseRechargeSettingFirstKey),
                new LoadForBaseParameters("NSPetGamble"      , new LoadForBaseParameters.LoadForBaseCallback(SettingDataIO.LoadBasePetGambleDataFromTable)      , SettingDataIO.basePetGambleDataFirstKey),
                new LoadForBaseParameters("NSPandaGamble"    , new LoadForBaseParameters.LoadForBaseCallback(SettingDataIO.LoadBasePandaGambleDataFromTable)    , SettingDataIO.basePandaGambleDataFirstKey));
        }

		/// <summary>
		/// Downloads only TitleData and RechargeSetting; the two gamble sheets read by
		/// LoadBaseSetting are left as stored.
		/// </summary>
		private static void SyncBaseSetting(LCCallbackOnFinish successCallback)
        {
            DataIOManager.SyncForBaseMulti(successCallback, "TitleData", "RechargeSetting");
        }
        /// <summary>
        /// Writes the panda gamble data under the NSPandaGamble storage name through SaveForUser.
        /// Because LoadForBase reads storage before Resources, the next LoadBaseSetting parses this
        /// saved copy instead of the bundled one. If SyncBaseAll later finds a hash mismatch, the
        /// server's version replaces it.
        /// </summary>
        public static void SaveBasePandaGamblePrice(LCCallbackOnFinish successCallback)
        {
            List<string> sortOrderList = new List<string>();
            List<Hashtable> csvHashList = new List<Hashtable>();
            
            // Parse
            bool isSuccessParse = SettingDataIO.ParseBasePandaGambleDataToTable(out csvHashList, out sortOrderList);
            if(isSuccessParse == false)
            {
                LCDebug.LogWarning("DataIOManager.SaveBasePandaGamblePrice : Fail Parse Info ");
                if(successCallback != null) { successCallback(false); }
                return;
            }
            bool isSuccessSaveBasePandaGamblePrice = DataIOManager.SaveForUser("NSPandaGamble", csvHashList, sortOrderList);
            if(isSuccessSaveBasePandaGamblePrice == false) 
            {
                LCDebug.LogWarning("DataIOManager.SaveBasePandaGamblePrice : Fail Save Table");
                if(successCallback != null) { successCallback(false); }
                return;
            }
            
            // Success !!!
            if(successCallback != null) { successCallback(true); }
        }
        /// <summary>
        /// Same steps as SaveBasePandaGamblePrice, applied to the NSPetGamble sheet.
        /// </summary>
        public static void SaveBasePetGamblePrice(LCCallbackOnFinish successCallback)
        {
            List<string> sortOrderList = new List<string>();
            List<Hashtable> csvHashList = new List<Hashtable>();
            
            // Parse
            bool isSuccessParse = SettingDataIO.ParseBasePetGambleDataToTable(out csvHashList, out sortOrderList);
            if(isSuccessParse == false)
            {
                LCDebug.LogWarning("DataIOManager.SaveBasePetGamblePrice : Fail Parse Info ");
                if(successCallback != null) { successCallback(false); }
                return;
            }
            bool isSuccessSaveBasePetGamblePrice = DataIOManager.SaveForUser("NSPetGamble", csvHashList, sortOrderList);
            if(isSuccessSaveBasePetGamblePrice == false) 
            {
                LCDebug.LogWarning("DataIOManager.SaveBasePetGamblePrice : Fail Save Table");
                if(successCallback != null) { successCallback(false); }
                return;
            }
            
            // Success !!!
            if(successCallback != null) { successCallback(true); }
        }
        #endregion
        
        #region MainStore
        /// <summary>
        /// Loads the cash, coin and energy store sheets in that order.
        /// </summary>
        private static void LoadBaseMainStore(LCCallbackOnFinish successCallback)
        {
            DataIOManager.LoadForBaseMulti(successCallback, 
                new LoadForBaseParameters("CashItem"  , new LoadForBaseParameters.LoadForBaseCallback(MainStoreDataIO.LoadBaseCashItemFromTable)  , MainStoreDataIO.baseCashItemFirstKey),
                new LoadForBaseParameters("CoinItem"  , new LoadForBaseParameters.LoadForBaseCallback(MainStoreDataIO.LoadBaseCoinItemFromTable)  , MainStoreDataIO.baseCoinItemFirstKey),
                new LoadForBaseParameters("EnergyItem", new LoadForBaseParameters.LoadForBaseCallback(MainStoreDataIO.LoadBaseEnergyItemFromTable), MainStoreDataIO.baseEnergyItemFirstKey));
        }

		/// <summary>
		/// Syncs the three store sheets that LoadBaseMainStore reads.
		/// </summary>
		private static void SyncBaseMainStore(LCCallbackOnFinish successCallback)
        {
            DataIOManager.SyncForBaseMulti(successCallback, "CashItem", "CoinItem", "EnergyItem");
        }
        #endregion
        
        #region GameScore
        /// <summary>
        /// Loads six scoring sheets. NSPointRule, one of them, can also be rewritten locally by
        /// SaveBasePointRule.
        /// </summary>
        private static void LoadBaseGameScore(LCCallbackOnFinish successCallback)
        {
            DataIOManager.LoadForBaseMulti(successCallback, 
                new LoadForBaseParameters("ChainScore"                 , new LoadForBaseParameters.LoadForBaseCallback(GameScoreDataIO.LoadBaseChainScoreFromTable)                , GameScoreDataIO.baseChainScoreFirstKey),
                new LoadForBaseParameters("PerfectBonus"               , new LoadForBaseParameters.LoadForBaseCallback(GameScoreDataIO.LoadBasePerfectBonusFromTable)              , GameScoreDataIO.basePerfectBonusFirstKey),
                new LoadForBaseParameters("NSPointRule"                , new LoadForBaseParameters.LoadForBaseCallback(GameScoreDataIO.LoadBasePointRuleFromTable)                 , GameScoreDataIO.basePointRuleFirstKey),
                new LoadForBaseParameters("FeverMode"                  , new LoadForBaseParameters.LoadForBaseCallback(GameScoreDataIO.LoadBaseFeverModeFromTable)                 , GameScoreDataIO.baseFeverModeFirstKey),
                new LoadForBaseParameters("FeverPatternPerfectScore"   , new LoadForBaseParameters.LoadForBaseCallback(GameScoreDataIO.LoadBaseFeverPatternPerfectScoreFromTable)  , GameScoreDataIO.baseFeverPatternPerfectScoreFirstKey),
                new LoadForBaseParameters("InGameCondition"            , new LoadForBaseParameters.LoadForBaseCallback(GameScoreDataIO.LoadBaseInGameConditionFromTable)           , GameScoreDataIO.baseInGameConditionFirstKey));
        }

		/// <summary>
		/// Syncs all six scoring sheets, so a downloaded NSPointRule overwrites any copy saved by
		/// SaveBasePointRule.
		/// </summary>
		private static void SyncBaseGameScore(LCCallbackOnFinish successCallback)
        {
            DataIOManager.SyncForBaseMulti(successCallback, "ChainScore", "PerfectBonus", "NSPointRule", "FeverMode", "FeverPatternPerfectScore", "InGameCondition");
        }
        /// <summary>
        /// Stores the current point rules under NSPointRule through SaveForUser, so
        /// LoadBaseGameScore reads this copy from storage on its next run.
        /// </summary>
        public static void SaveBasePointRule(LCCallbackOnFinish successCallback)
        {
            List<string> sortOrderList = new List<string>();
            List<Hashtable> csvHashList = new List<Hashtable>();
            
            // Parse
            bool isSuccessParse = GameScoreDataIO.ParseBasePointRuleToTable(out csvHashList, out sortOrderList);
            if(isSuccessParse == false)
            {
                LCDebug.LogWarning("DataIOManager.SaveBasePointRule : Fail Parse Info ");
                if(successCallback != null) { successCallback(false); }
                return;
            }
            bool isSuccessSaveBasePointRule = DataIOManager.SaveForUser("NSPointRule", csvHashList, sortOrderList);
            if(isSuccessSaveBasePointRule == false) 
            {
                LCDebug.LogWarning("DataIOManager.SaveBasePointRule : Fail Save Table");
                if(successCallback != null) { successCallback(false); }
                return;
            }
            
            // Success !!!
            if(successCallback != null) { successCallback(true); }
        }
        #endregion
        
        #region Notice
        /// <summary>
        /// Loads the single Promotion sheet.
        /// </summary>
        private static void LoadBaseNotice(LCCallbackOnFinish successCallback)
        {
            DataIOManager.LoadForBaseMulti(successCallback, 
                new LoadForBaseParameters("Promotion", new LoadForBaseParameters.LoadForBaseCallback(NoticeDataIO.LoadBaseStorePromotionFromTable), NoticeDataIO.baseStorePromotionFirstKey));
        }

		private static void SyncBaseNotice(LCCallbackOnFinish successCallback)
        {
            DataIOManager.SyncForBaseMulti(successCallback, "Promotion");
        }
        #endregion
        
        #region AllCase
        /// <summary>
        /// Only the setup log file's existence is checked. SaveSetupStatus creates that file, and
        /// deleting it makes this return true again.
        /// </summary>
        public static bool IsMayBeSetupInit()
        {
            if(LCStorage.IsExist("DPGSetupLog.dpgd") == true)
            {
                // Impossible Setup Init
                return false;
            }
            else
            {
                // May be Setup Init
                return true;
            }
        }
        public static void SaveSetupStatus()
        {
            // Stores the current time as text; IsMayBeSetupInit reads back only whether the file
            // exists, not its content.
            LCStorage.SaveFromString(LCTimeHelper.currentDateTime.ToString(), "DPGSetupLog.dpgd");
        }
        /// <summary>
        /// Deletes the four user files named by the storage scheme ("DPG" + name + ".dpgd"). Base
        /// sheets and the setup log are kept.
        /// </summary>
        public static void RemoveUserAll()
        {
            LCStorage.Remove("DPGUser.dpgd");
            LCStorage.Remove("DPGUserPanda.dpgd");
            LCStorage.Remove("DPGUserPet.dpgd");
            LCStorage.Remove("DPGUserPetCollection.dpgd");
        }

		/// <summary>
		/// Read by SaveCSVToStorage on every write. True stores encrypted bytes and false stores
		/// plain bytes, whichever form the input arrived in.
		/// </summary>
		public static bool isEncryptWhenSave = true; // for debug mode

        /// <summary>
        /// Overload for callers that need no completion report.
        /// </summary>
        public static void LoadBaseAll() { DataIOManager.LoadBaseAll(null); }
        /// <summary>
        /// Passes the overall callback and all seven base loaders to LCCallback.JoinRequest. Each
        /// loader reports once, with true only if all of its sheets loaded and parsed.
        /// </summary>
        public static void LoadBaseAll(LCCallbackOnFinish successCallback)
        {
            LCCallback.JoinRequest(successCallback, 
                new LCCallbackVoidFromFinish(DataIOManager.LoadBaseLocaleText), 
                new LCCallbackVoidFromFinish(DataIOManager.LoadBaseGameScore), 
                new LCCallbackVoidFromFinish(DataIOManager.LoadBaseSetting), 
                new LCCallbackVoidFromFinish(DataIOManager.LoadBaseMainStore), 
                new LCCallbackVoidFromFinish(DataIOManager.LoadBasePanda), 
                new LCCallbackVoidFromFinish(DataIOManager.LoadBasePet), 
                new LCCallbackVoidFromFinish(DataIOManager.LoadBaseUser));
        }
        public static void LoadUserAll() { DataIOManager.LoadUserAll(null); }
        /// <summary>
        /// Must run after LoadBaseAll, because ApplyUserPanda and ApplyUserPet report false when
        /// the base lists are empty.
        /// </summary>
        public static void LoadUserAll(LCCallbackOnFinish successCallback)
        {
            LCCallback.JoinRequest(successCallback, 
                new LCCallbackVoidFromFinish(DataIOManager.ApplyUserPanda), 
                new LCCallbackVoidFromFinish(DataIOManager.ApplyUserPet), 
                new LCCallbackVoidFromFinish(DataIOManager.ApplyUserPetCollection), 
                new LCCallbackVoidFromFinish(DataIOManager.ApplyUserUser)
            );
            // These arrange calls follow JoinRequest in the same method and do not look at the
            // apply results, so they run even when a user file was missing. The panda step takes
            // its level from LCSocialPlatform.myUserInfo.
            UserManager.ArrangeUserFromLevel();
            PandaManager.ArrangeAllPandaFromLevel(LCSocialPlatform.myUserInfo.level);
            PetManager.ArrangeAllPetFromLevel();
            PetManager.ArrangePetCollection();
        }
        public static void SaveUserAll() { DataIOManager.SaveUserAll(null); }
        /// <summary>
        /// Hands the four user save routines to LCCallback.JoinRequest; each writes one of the
        /// files that RemoveUserAll deletes.
        /// </summary>
        public static void SaveUserAll(LCCallbackOnFinish successCallback)
        {
            LCCallback.JoinRequest(successCallback, 
                new LCCallbackVoidFromFinish(DataIOManager.SaveUserUser), 
                new LCCallbackVoidFromFinish(DataIOManager.SaveUserPanda), 
                new LCCallbackVoidFromFinish(DataIOManager.SaveUserPet), 
                new LCCallbackVoidFromFinish(DataIOManager.SaveUserPetCollection)
            );
        }
        
        /// <summary>
        /// Overload without a write-failure hook; a missing sheet that fails to write then only
        /// reports false.
        /// </summary>
        public static void SyncBaseAll(LCCallbackOnFinish successCallback) { SyncBaseAll(successCallback, null); }
        /// <summary>
        /// Asks the server for the list of sheets with their SHA-1 digests and brings local storage
        /// in line with it. A sheet whose stored bytes already hash to the listed digest counts as
        /// done without a download. A sheet that differs or is missing is fetched through
        /// SyncForBase. The callback fires once, after every listed sheet has reported, and gets
        /// false if any sheet failed. Synced sheets are only written to storage; a base load is
        /// still needed to parse them.
        /// </summary>
        public static void SyncBaseAll(LCCallbackOnFinish successCallback, LCCallbackVoidFromVoid writeFailCallback)
        {
		
            Server.Request.Data.CheckAllSheetWithHash(delegate(LCRestAPIResultType checkReturnType, WWW checkWWW, string checkReturnString, Hashtable checkReturnTable) {
                switch (checkReturnType)
                {
                // A TryAgain result ends this handler without calling successCallback.
                case LCRestAPIResultType.TryAgain:
                    break;
                case LCRestAPIResultType.Success:
                    // The entry must exist and print as non-empty before it is cast. A value that
                    // is not an ArrayList becomes null and falls to the Info Zero branch.
                    if(checkReturnTable != null && checkReturnTable["hash_list"] != null && string.IsNullOrEmpty(checkReturnTable["hash_list"].ToString()) == false)
                    {
                        ArrayList hashListArray = checkReturnTable["hash_list"] as ArrayList;
                        if(hashListArray != null && hashListArray.Count > 0)
                        {
                            // Worked case: a list of 5 sheets sets the maximum to 5. The callback
                            // below counts each report, and the fifth report triggers
                            // successCallback exactly once.
                            int sheetCountMax = hashListArray.Count;
                            int sheetCountNow = 0;
                            bool isProcessingSync = true;
                            bool isSomethingFailed = false;
                            // Counts every sheet report, whether it came from a hash match, a
                            // download or a skipped entry. Unlike SyncForBaseMulti, a failure does
                            // not end the batch early; it only sets isSomethingFailed. With 5
                            // sheets where the second fails, successCallback(false) still waits
                            // for the fifth report.
                            LCCallbackVoidFromBool processingSyncCallback = delegate(bool isSuccessProcessing) {
                                sheetCountNow++;
                                LCDebug.Log("DataIOManager.SyncBaseAll >> " + sheetCountNow + " / " + sheetCountMax + " ) : " + isSuccessProcessing);
                                if(isProcessingSync == true)
                                {
                                    if(isSuccessProcessing == false)
                                    {
                                        isSomethingFailed = true;
                                    }
                                    if(sheetCountNow >= sheetCountMax)
                                    {
                                        // Cleared before the callback, so any later report does
                                        // nothing.
                                        isProcessingSync = false;
                                        if(successCallback != null)
                                        {
                                            successCallback(!isSomethingFailed);
                                        }
                                    }
                                }
                            };
                            
                            foreach(Hashtable fileInfoTable in hashListArray)
                            {
                                string sheetname = string.Empty;
                                string targetHash = string.Empty;
                                // An entry lacking either field leaves these strings empty. It is
                                // then counted as a success below without touching storage.
                                LCStringParser.ParseToString(ref sheetname, fileInfoTable["sheet_name"]);
                                LCStringParser.ParseToString(ref targetHash, fileInfoTable["sha_1_digest"]);

                                if(string.IsNullOrEmpty(sheetname) == false && string.IsNullOrEmpty(targetHash) == false)
                                {
                                    if(DataIOManager.IsExistCSVFromStorage(sheetname) == true)
                                    {
                                        byte[] csvBytes = null;
                                        // Returns the decrypted bytes through csvBytes, so the
                                        // hash is taken over the plain CSV content, not the
                                        // encrypted file.
                                        string sheetString = DataIOManager.LoadCSVFromStorage(sheetname, out csvBytes);
                                        
                                        System.Security.Cryptography.SHA1 sha1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();
                                        // The server digest is compared as a lowercase hex string,
                                        // which is the form HexStringFromBytes produces.
                                        string computedHash = HexStringFromBytes(sha1.ComputeHash(csvBytes));
                                        if(computedHash == targetHash)
                                        {
                                            processingSyncCallback(true);
                                        }
                                        else
                                        {
                                            // A stale local copy is replaced. This path passes no
                                            // writeFailCallback, so a write error here shows up
                                            // only as a false result.
                                            DataIOManager.SyncForBase(sheetname, delegate(bool isSuccess) {
                                                processingSyncCallback(isSuccess);
                                            });
                                        }
                                    }
                                    else
                                    {
                                        // A sheet with no local file is downloaded, and here
                                        // writeFailCallback is forwarded so the caller learns of
                                        // storage write errors.
                                        DataIOManager.SyncForBase(sheetname, delegate(bool isSuccess) {
                                            processingSyncCallback(isSuccess);
                                        }, writeFailCallback);
                                    }
                                }
                                else
                                {
                                    processingSyncCallback(true);
                                }
                                
                            }
                        }
                        else
                        {
                            // An empty server list is treated as a failure rather than as nothing
                            // to sync.
                            LCDebug.LogWarning("DataIOManager.SyncBase : Info Zero...");
							if(successCallback != null)
							{
								successCallback(false);
							}
                        }
                    }
                    else
                    {
                        LCDebug.LogWarning("DataIOManager.SyncBase : No Info...");
						if(successCallback != null)
						{
							successCallback(false);
						}
                    }
					break;
                default:
                    // Any other result type is reported as a failure.
                    LCDebug.LogWarning("DataIOManager.SyncBase : Response status is " + checkReturnType.ToString());
                    if(successCallback != null)
                    {
                        successCallback(false);
                    }
                    break;
                }
            });
        }
        /// <summary>
        /// Two lowercase hex digits per byte, in order: bytes 0x0A, 0xFF give "0aff", and a 20-byte
        /// SHA-1 digest gives 40 characters.
        /// </summary>
        private static string HexStringFromBytes(byte[] bytes)
        {
            var sb = new System.Text.StringBuilder();
            foreach (byte b in bytes)
            {
                var hex = b.ToString("x2");
                sb.Append(hex);
            }
            return sb.ToString();
        }
        
		/// <summary>
		/// Overload that passes no first-column name to the parser.
		/// </summary>
		private static bool LoadForBase(string storagePath, string resourcePath, out List<Hashtable> csvTableList)
        {
            return DataIOManager.LoadForBase(storagePath, resourcePath, out csvTableList, null);
        }
		/// <summary>
		/// Storage is preferred over Resources, so a synced or locally saved copy shadows the
		/// bundled one. When storage is empty, the Resources copy is read and written to storage
		/// before parsing. The next call and SyncBaseAll's hash check then find a stored file.
		/// csvTableList stays null on any read failure.
		/// </summary>
		private static bool LoadForBase(string storagePath, string resourcePath, out List<Hashtable> csvTableList, string firstColumnName)
        {
            string csvString = string.Empty;
            csvTableList = null;
            
            csvString = DataIOManager.LoadCSVFromStorage(storagePath);
            if(string.IsNullOrEmpty(csvString) == true) // Can't Load() From Storage
            {
                csvString = DataIOManager.LoadCSVFromResources(resourcePath);
                if(string.IsNullOrEmpty(csvString) == true) // Can't Load() From resource
                {
                    LCDebug.LogWarning("DataIOManager.LoadForBase : Can't Read Init Data( " + resourcePath + " )");
                    return false;
                }
                // Save ( from Resource )
                DataIOManager.SaveCSVToStorage(storagePath, csvString);
            }
            
            // The parse result decides the return value. firstColumnName is null from the short
            // overload and may be empty when it comes from LoadForBaseParameters.
            return LCStringParser.ParseCSVToTableList(csvString, out csvTableList, firstColumnName);
        }
		
        /// <summary>
        /// Processes the given sheets one after another in argument order, counting successes. The
        /// callback receives true only if every sheet both loaded and parsed. Example: with three
        /// sheets where the second fails to parse, the first and third are still applied,
        /// successCount ends at 2, and the callback gets false. With no sheets at all, 0 &gt;= 0
        /// gives true.
        /// </summary>
        private static void LoadForBaseMulti(LCCallbackOnFinish successCallback, params LoadForBaseParameters[] loadForBaseParameters)
        {
            var thisLock = new System.Object();
            
            int successCount = 0;
            int targetCount = loadForBaseParameters.Length;
            // Per-sheet step: load through LoadForBase, using the sheet name for both storage and
            // Resources, then pass the rows to that sheet's parser callback.
            LCCallbackBoolFromT<LoadForBaseParameters> processLoadForBase = delegate(LoadForBaseParameters loadForBaseParameter) {
                lock (thisLock) 
                {
                    bool isSuccessResult = false;
                    
                    LCDebug.CoreLog("DataIOManager.LoadForBaseMulti : " + loadForBaseParameter.sheetname + " : Try !!!");
                    // Load
                    List<Hashtable> csvHashList = null;
                    bool isSuccessLoadPanda = DataIOManager.LoadForBase(loadForBaseParameter.sheetname, loadForBaseParameter.sheetname, out csvHashList, loadForBaseParameter.firstColumnName);
                    if(isSuccessLoadPanda == false) 
                    {
                        LCDebug.CoreLog("DataIOManager.LoadForBaseMulti : " + loadForBaseParameter.sheetname + " : Fail Load Table.");
                        isSuccessResult = false;
                    } 
                    else 
                    {
                        // Parse
                        bool isSuccessResult_Load = loadForBaseParameter.loadForBase(csvHashList);
                        if(isSuccessResult_Load == false) 
                        {
                            LCDebug.CoreLog("DataIOManager.LoadForBaseMulti : " + loadForBaseParameter.sheetname + " : Fail Parse Info");
                            isSuccessResult = false;
                        } 
                        else
                        {
                            isSuccessResult = true;
                        }
                    }
                    
                    return isSuccessResult;
                }
            };
            
            foreach(LoadForBaseParameters loadForBaseParameter in loadForBaseParameters)
            {
                if(processLoadForBase(loadForBaseParameter) == true)
                {
                    successCount++;
                }
            }
            
            if(successCount >= targetCount)
            {
                if(successCallback != null)
                {
                    successCallback(true);
                    successCallback = null;
                }
            }
            else
            {
                if(successCallback != null)
                {
                    successCallback(false);
                    successCallback = null;
                }
            }
        }
        
        /// <summary>
        /// Base sheets use the same storage naming and encryption rule as user files.
        /// </summary>
        private static bool SaveForBase(string filename, string csvString)
        {
            return DataIOManager.SaveCSVToStorage(filename, csvString);
        }
        private static bool SaveForBase(string filename, byte[] csvBytes)
        {
            return DataIOManager.SaveCSVToStorage(filename, csvBytes);
        }

		private static void SyncForBase(string sheetname, LCCallbackOnFinish onFinish)
        {
            DataIOManager.SyncForBase(sheetname, onFinish, null);
        }
        /// <summary>
        /// Requests one sheet from the server and stores the raw response bytes under the sheet's
        /// name. Success calls onFinish(true). A write failure calls onWriteFailCallback first,
        /// then onFinish(false). Any other non-TryAgain result calls onFinish(false), and TryAgain
        /// calls nothing.
        /// </summary>
        private static void SyncForBase(string sheetname, LCCallbackOnFinish onFinish, LCCallbackVoidFromVoid onWriteFailCallback)
        {
            Server.Request.Data.SyncSheetData(delegate(LCRestAPIResultType returnType, WWW www, string returnString, Hashtable returnTable) {
                switch (returnType)
				{
                case LCRestAPIResultType.TryAgain:
                    break;
                case LCRestAPIResultType.Success:
                    // The response body is saved as received; SaveCSVToStorage then encrypts or
                    // decrypts it according to isEncryptWhenSave.
                    bool isSaveSync = DataIOManager.SaveForBase(sheetname, www.bytes);
                    if(isSaveSync == true)
                    {
                        if(onFinish != null) { onFinish(true); }
                    }
                    else
                    {
						LCDebug.LogError("DataIOManager.SyncForBase : ( " + sheetname + " )Write Error!!!\n >> \n" + returnType.ToString());
                        if(onWriteFailCallback != null)
                        {
                            onWriteFailCallback();
                        }
						if(onFinish != null) { onFinish(false); }
                    }
                    break;
                default:
                    LCDebug.LogWarning("DataIOManager.SyncForBase : ( " + sheetname + " )Response status is " + returnType.ToString());
					if(onFinish != null) { onFinish(false); }
                    break;
				}
			}, sheetname);
        }
        /// <summary>
        /// Starts one SyncForBase per name right away and merges their reports. The first failure
        /// reports false at once and marks the batch finished, so later reports, including
        /// remaining successes, only log. True is reported only when the count reaches the number
        /// of names with no earlier failure. Example with three names where the second reply fails:
        /// reply 1 counts, reply 2 sends false, reply 3 is ignored.
        /// </summary>
        private static void SyncForBaseMulti(LCCallbackOnFinish successCallback, params string[] filenames)
        {
            var thisLock = new System.Object();
            
            bool isFinishSyncing = false;
            int syncCount = 0;
            int syncTargetCount = filenames.Length;
            LCCallbackOnFinish processingSyncCallback = delegate(bool isSuccess) {
                // Serialises updates to the shared counter and finished flag across replies.
                lock (thisLock) {
                    syncCount++;
                    LCDebug.CoreLog("DataIOManager.SyncForBaseMulti : " + string.Join(",", filenames) + " >> " + syncCount + " / " + syncTargetCount + " : " + isSuccess);
                    if(isSuccess == true)
                    {
                        if(isFinishSyncing == false && syncCount >= syncTargetCount) {
                            successCallback(true);
                            successCallback = null;
                            isFinishSyncing = true;
                        }
                    }
                    else
                    {
                        if(isFinishSyncing == false) {
                            successCallback(false);
                            successCallback = null;
                            isFinishSyncing = true;
                        }
                    }
                }
            };
            
            foreach(string filename in filenames)
            {
                DataIOManager.SyncForBase(filename, processingSyncCallback);
            }
        }
        
        /// <summary>
        /// Reads from storage only, with no Resources fallback. A missing or empty user file
        /// returns false with an info-level log, which is the expected state before the first save.
        /// </summary>
        private static bool LoadForUser(string storagePath, out List<Hashtable> csvTableList)
        {
            string csvString = string.Empty;
            csvTableList = null;
            
            csvString = DataIOManager.LoadCSVFromStorage(storagePath);
            if(string.IsNullOrEmpty(csvString) == true) // Can't Load() From Storage
            {
                LCDebug.Log("DataIOManager.LoadForUser : No User Data( " + storagePath + " )");
                return false;
            }
            
            // Parses without a first-column name, unlike the base sheets.
            return LCStringParser.ParseCSVToTableList(csvString, out csvTableList);
        }
        
        /// <summary>
        /// Converts the rows to CSV using the order list from the parse step, rejects an empty
        /// result, then writes through SaveCSVToStorage. Also used for the base sheets
        /// NSPandaGamble, NSPetGamble and NSPointRule.
        /// </summary>
        private static bool SaveForUser(string storagePath, List<Hashtable> csvTableList, List<string> sortOrderList)
        {
            string csvString = string.Empty;
            bool isSuccessSaveUser = LCStringParser.ParseTableListToCSV(csvTableList, out csvString, sortOrderList);
            if(isSuccessSaveUser == false || string.IsNullOrEmpty(csvString) == true) 
            {
                LCDebug.LogWarning("DataIOManager.SaveForUser : Fail Parse Table to CSV ");
                return false;
            }
            // Save( To Storage )
            return DataIOManager.SaveCSVToStorage(storagePath, csvString);
        }
        #endregion
        
        #region Resource
        #region Resources
        private static string LoadCSVFromResources(string resourcePath)
        {
            byte[] csvBytes = null;
            return LoadCSVFromResources(resourcePath, out csvBytes);
        }
        /// <summary>
        /// Loads a bundled TextAsset from DataStorage/ and returns its UTF-8 text, decrypting first
        /// when the bytes are marked as LCAES-encrypted. A missing asset or zero-length content
        /// returns null and leaves csvBytes null.
        /// </summary>
        private static string LoadCSVFromResources(string resourcePath, out byte[] csvBytes)
        {
            csvBytes = null;
            TextAsset assetLoadedString = Resources.Load(PATH_RESOURCE + resourcePath) as TextAsset;
            if(assetLoadedString == null)
            {
                return null;
            }
            if(assetLoadedString.bytes == null || assetLoadedString.bytes.Length <= 0)
            {
                return null;
            }
            csvBytes = assetLoadedString.bytes;
            if(LCSecurity.IsEncryptedByLCAES(csvBytes) == true)
            {
                csvBytes = LCSecurity.DecryptBytesByLCAES(csvBytes);
            }
            
            return System.Text.Encoding.UTF8.GetString(csvBytes);
        }
        #endregion
        
        #region Storage
        private static string LoadCSVFromStorage(string storagePath)
        {
            byte[] csvBytes = null;
            return LoadCSVFromStorage(storagePath, out csvBytes);
        }
        /// <summary>
        /// Reads the file for a storage name, decrypting when needed, and returns the text along
        /// with the plain bytes. A missing or empty file gives null text. Because encrypted and
        /// plain files are both accepted, changing isEncryptWhenSave does not stop existing files
        /// from loading.
        /// </summary>
        private static string LoadCSVFromStorage(string storagePath, out byte[] csvBytes)
        {
            csvBytes = LCStorage.LoadToBytes("DPG" + storagePath + ".dpgd"); // .dpgd = dpg data file
            if(csvBytes != null && csvBytes.Length > 0)
            {
                if(LCSecurity.IsEncryptedByLCAES(csvBytes) == true)
                {
                    csvBytes = LCSecurity.DecryptBytesByLCAES(csvBytes);
                }
                string rString = System.Text.Encoding.UTF8.GetString(csvBytes);
                return rString;
            }
            return null;
        }
        /// <summary>
        /// Encodes the text as UTF-8, the same encoding the load paths decode.
        /// </summary>
        private static bool SaveCSVToStorage(string storagePath, string csvString)
        {
            return SaveCSVToStorage(storagePath, System.Text.Encoding.UTF8.GetBytes(csvString));
        }
        /// <summary>
        /// Makes the stored form match isEncryptWhenSave. With the flag on, input that is already
        /// encrypted is stored unchanged and plain input is encrypted. With the flag off, encrypted
        /// input is decrypted and plain input is stored as given.
        /// </summary>
        private static bool SaveCSVToStorage(string storagePath, byte[] csvBytes)
        {
			if(DataIOManager.isEncryptWhenSave == true)
			{
				if(LCSecurity.IsEncryptedByLCAES(csvBytes) == true)
				{
					
					return LCStorage.SaveFromBytes(csvBytes, "DPG" + storagePath + ".dpgd");
				}
				else
				{
					
		             return LCStorage.SaveFromBytes(LCSecurity.EncryptBytesByLCAES(csvBytes), "DPG" + storagePath + ".dpgd");
				}
			}
			else
			{
				if(LCSecurity.IsEncryptedByLCAES(csvBytes) == true)
				{
					
		             return LCStorage.SaveFromBytes(LCSecurity.DecryptBytesByLCAES(csvBytes), "DPG" + storagePath + ".dpgd");
				}
				else
				{
					
		             return LCStorage.SaveFromBytes(csvBytes, "DPG" + storagePath + ".dpgd");
				}
			}
        }
        /// <summary>
        /// Uses the same "DPG" + name + ".dpgd" file name as loads and saves, so "User" checks
        /// DPGUser.dpgd.
        /// </summary>
        private static bool IsExistCSVFromStorage(string storagePath)
        {
            return LCStorage.IsExist("DPG" + storagePath + ".dpgd");
        }
        #endregion
        #endregion
    }
}
