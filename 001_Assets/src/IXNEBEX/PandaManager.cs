/*
 * Keeps the player's pandas in the shared DiscoPandaGamePlatform.PandaList and a per-id cache of
 * level tables, behind static methods over a lazily created private instance. Server Hashtables
 * become PANDAINFO objects through ParsePandaFromResponse and enter the list through SetPanda.
 * ArrangePandaFromLevel then copies the current level's cost, effect, descriptions and choices
 * from the cached PandaMoreInfo onto the panda. The unlock and level-up methods check funds on
 * LCSocialPlatform.myUserInfo, deduct them, change the level and re-arrange the panda, so the
 * level tables must be in the cache before these run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace IXNEBEX
{
	/// <summary>
	/// Panda manager.
	/// </summary>
	public class PandaManager 
	{
		/// <summary>
		/// Level tables keyed by panda id string; filled lazily by GetMoreInfo and never cleared
		/// here, so ClearAllPanda leaves these entries in place.
		/// </summary>
		private Dictionary<string, PandaMoreInfo> pandaMoreInfoDictionary = new Dictionary<string, PandaMoreInfo> ();
		
		private PandaManager ()
		{
		}
		
		
		#region Singleton Interface
		/// <summary>
		/// Created on first use by CheckInit; every public method goes through it before touching
		/// the dictionary.
		/// </summary>
		private static PandaManager instance = null;
		
		#endregion
		
		#region Main Loop

		public static void ClearAllPanda()
		{
			CheckInit ();
			// Empties only the shared platform list; the cached level tables in
			// pandaMoreInfoDictionary survive.
			DiscoPandaGamePlatform.PandaList.Clear ();
		}
		
		public static PandaMoreInfo GetMoreInfo(string pandaID)
		{
			CheckInit ();
			// A missing id gets an empty PandaMoreInfo stored under it, so this never returns null
			// and the same object is handed out on later calls.
			if (instance.pandaMoreInfoDictionary.ContainsKey (pandaID) == false) 
			{
				instance.pandaMoreInfoDictionary [pandaID] = new PandaMoreInfo ();
			}
			
			return instance.pandaMoreInfoDictionary [pandaID];
		}
		
		#endregion
		#region Set

		
		public static void SetPanda(PANDAINFO panda)
		{
			// A null panda is ignored rather than added to the list.
			CheckInit ();
			if (panda == null) 
			{
				return;
			}
			// Matches on id, so a panda already in the list is replaced in place at its first
			// matching position and keeps its order; only an unseen id is appended.
			int nIndex = DiscoPandaGamePlatform.PandaList.FindIndex (obj => obj.id == panda.id);
			if (nIndex >= 0) 
			{
				DiscoPandaGamePlatform.PandaList [nIndex] = panda;
			} 
			else 
			{
				DiscoPandaGamePlatform.PandaList.Add(panda);
			}
		}
		#endregion
		
		#region Arrange
		
		public static void ArrangeAllPandaFromLevel(int userLevel)
		{
			CheckInit ();
			// Each panda in the list returned by PandaChecker is arranged in place.
			List<PANDAINFO> pandaList = PandaChecker.GetPandaInfoList ();
			foreach (PANDAINFO panda in pandaList) 
			{
				ArrangePandaFromLevel(panda, userLevel);
			}
		}
		
		
		public static void ArrangePandaFromLevel(PANDAINFO panda)
		{
			CheckInit ();
			// Supplies 1 as the user level.
			ArrangePandaFromLevel (panda, 1);
		}
		
		public static void ArrangePandaFromLevel(PANDAINFO panda, int userLevel)
		{
			CheckInit ();
			PandaMoreInfo moreInfo = GetMoreInfo (panda.id);
			// A locked panda (level 0 or below) is arranged with the level 1 entry, so the shop
			// can show its first-level cost and effect.
			int nLevel = Mathf.Max (1, panda.level);
			// With no entry for this level the panda is left unchanged.
			if (moreInfo.IsContainLevelInfo (nLevel)) 
			{
				PandaMoreLevelInfo levelInfo = moreInfo.GetLevelInfo(nLevel);
				panda.levelupCost = levelInfo.lvUpValue;
				// An lvUpType other than these four strings leaves the previous levelupCostType in
				// place.
				if(levelInfo.lvUpType == "coin")
				{
					panda.levelupCostType = COSTTYPE.COIN;
				}
				else if(levelInfo.lvUpType == "cash")
				{
					panda.levelupCostType = COSTTYPE.CASH;
				}
				else if(levelInfo.lvUpType == "money")
				{
					panda.levelupCostType = COSTTYPE.MONEY;
				}
				else if(levelInfo.lvUpType == "energy")
				{
					panda.levelupCostType = COSTTYPE.ENERGY;
				}
				// The panda id must be numeric here, since it is parsed to find the description
				// setting number.
				panda.skillDescription = PandaUITextMesh.GetServerText (PandaChecker.GetPandaDescriptionSettingNumber (int.Parse (panda.id)));
				panda.levelDescription = levelInfo.description;
				// At the last level there is no next entry, so the current description is shown as
				// the next one.
				panda.nextLevelDescription = moreInfo.IsContainLevelInfo (nLevel + 1) ? moreInfo.GetLevelInfo(nLevel + 1).description : levelInfo.description;
				panda.effectType = levelInfo.effectType;
				panda.effectParam = levelInfo.effectParam;
				
				// For "random" effects one of the three choices is drawn by weight; for other
				// effects all three are copied as they are.
				if (levelInfo.effectType == "random") 
				{
					// Negative weights count as 0. Example: weights 30, 0 and 70 give nSumProb =
					// 100.
					int nSumProb = (levelInfo.choiceProb1 > 0 ? levelInfo.choiceProb1 : 0) + (levelInfo.choiceProb2 > 0 ? levelInfo.choiceProb2 : 0) + (levelInfo.choiceProb3 > 0 ? levelInfo.choiceProb3 : 0);
					int nProbCheck = 0;
					// Random.Range with int bounds excludes the upper one, so nRandom lies in 0 to
					// nSumProb - 1, e.g. 0 to 99.
					int nRandom = UnityEngine.Random.Range (0, nSumProb);
					// All three slots start empty with value -1, so only the drawn slot carries
					// data afterwards.
					panda.choice_type_1 = string.Empty;
					panda.choice_value_1 = -1;
					panda.choice_type_2 = string.Empty;
					panda.choice_value_2 = -1;
					panda.choice_type_3 = string.Empty;
					panda.choice_value_3 = -1;
					
					// Each slot with a positive weight owns the window from nProbCheck to
					// nProbCheck + weight. With 30, 0, 70: 0 to 29 picks slot 1 and 30 to 99 picks
					// slot 3.
					if (levelInfo.choiceProb1 > 0) 
					{
						if (nRandom >= nProbCheck && nRandom < nProbCheck + levelInfo.choiceProb1) 
						{
							panda.choice_type_1 = levelInfo.choiceType1;
							panda.choice_value_1 = levelInfo.choiceValue1;
						}
						
						// Advancing only for positive weights keeps the windows back to back, so a
						// zero-weight slot takes no range and is never picked.
						nProbCheck += levelInfo.choiceProb1;
					} 
					if (levelInfo.choiceProb2 > 0) 
					{
						if (nRandom >= nProbCheck && nRandom < nProbCheck + levelInfo.choiceProb2) 
						{
							panda.choice_type_2 = levelInfo.choiceType2;
							panda.choice_value_2 = levelInfo.choiceValue2;
						}
						
						nProbCheck += levelInfo.choiceProb2;
					} 
					if (levelInfo.choiceProb3 > 0) 
					{
						if (nRandom >= nProbCheck && nRandom < nProbCheck + levelInfo.choiceProb3) 
						{
							panda.choice_type_3 = levelInfo.choiceType3;
							panda.choice_value_3 = levelInfo.choiceValue3;
						}
						
						nProbCheck += levelInfo.choiceProb3;
					}
				} 
				else 
				{
					// Non-random effects show all three choices together, taken straight from the
					// level entry.
					panda.choice_type_1 = levelInfo.choiceType1;
					panda.choice_value_1 = levelInfo.choiceValue1;
					panda.choice_type_2 = levelInfo.choiceType2;
					panda.choice_value_2 = levelInfo.choiceValue2;
					panda.choice_type_3 = levelInfo.choiceType3;
					panda.choice_value_3 = levelInfo.choiceValue3;
				}
			} 
		}
		

		public static bool SelectPanda(string pandaID)
		{
			CheckInit ();
			bool isSucceed = false;
			// Every panda in the list is written: the match is activated and all others are
			// deactivated, so at most one id stays active.
			foreach (PANDAINFO panda in DiscoPandaGamePlatform.PandaList) 
			{
				// A locked match (level 0) is deactivated too, which leaves no panda selected and
				// returns false.
				if (panda.id == pandaID && panda.level >= 1) 
				{
					panda.activated = true;
					isSucceed = true;
				} 
				else 
				{
					panda.activated = false;
				}
			}
			
			return isSucceed;
		}
		
		public static string GetSelectedPandaID()
		{
			// Returns null when no panda is active.
			PANDAINFO panda = GetSelectedPanda ();
			if (panda != null) 
			{
				return panda.id;
			}
			
			return null;
		}
		
		public static PANDAINFO GetSelectedPanda()
		{
			CheckInit ();
			// Returns the first active entry in list order, skipping null entries.
			foreach (PANDAINFO panda in DiscoPandaGamePlatform.PandaList) 
			{
				if (panda != null && panda.activated == true) 
				{
					return panda;
				}
			}
			
			return null;
		}

		#endregion
		
		#region Panda Unlock
		public static bool FastUnlockPanda(string pandaID)
		{
			// The cost is checked and paid.
			return FastUnlockPanda (pandaID, false);
		}
		public static bool FastUnlockPanda(string pandaID, bool isDontPayCost)
		{
			CheckInit ();
			// Stops at the first panda with this id. If that panda fails the check the loop goes
			// on to later entries and returns false when none pass.
			foreach (PANDAINFO panda in DiscoPandaGamePlatform.PandaList) 
			{
				if (panda.id == pandaID) 
				{
					// With isDontPayCost true the unlock check is skipped, so the panda is
					// unlocked without any funds or lock-state check.
					if (isDontPayCost || IsFastUnlockAble (panda) == true) 
					{
						// Level becomes exactly 1, unlike the mission unlock, which keeps a higher
						// level through Mathf.Max.
						panda.level = 1;
						if (isDontPayCost == false) 
						{
							// Only CASH, COIN and ENERGY are deducted; any other
							// fastUnlockCostType takes nothing from the user.
							switch (panda.fastUnlockCostType) 
							{
							case COSTTYPE.CASH:
								LCSocialPlatform.myUserInfo.cash -= panda.fastUnlockCost;
								break;
							case COSTTYPE.COIN:
								LCSocialPlatform.myUserInfo.coin -= panda.fastUnlockCost;
								break;
							case COSTTYPE.ENERGY:
								LCSocialPlatform.myUserInfo.currentEnergy -= panda.fastUnlockCost;
								break;
							}
						}
						
						// Re-arranging after the level change loads the level 1 cost and effects
						// onto the panda.
						ArrangePandaFromLevel(panda);
						
						return true;
					}
				}
			}
			
			return false;
		}
		
		public static bool IsFastUnlockAble(string pandaID)
		{
			CheckInit ();
			// pandaID must be numeric or int.Parse throws; the panda comes from PandaChecker, not
			// from the list scanned by FastUnlockPanda.
			return IsFastUnlockAble (PandaChecker.GetPandainfoFromID(int.Parse(pandaID)));
		}
		public static bool IsFastUnlockAble(PANDAINFO panda)
		{
			CheckInit ();
			// Only locked pandas (level 0 or below) qualify.
			if (panda != null && panda.level <= 0) 
			{
				// Funds must cover the cost in the panda's own currency; a cost type outside these
				// three always fails. Example: COIN cost 500 with 600 coins passes.
				if ((panda.fastUnlockCostType == COSTTYPE.CASH && panda.fastUnlockCost <= LCSocialPlatform.myUserInfo.cash) ||
				    (panda.fastUnlockCostType == COSTTYPE.COIN && panda.fastUnlockCost <= LCSocialPlatform.myUserInfo.coin) ||
				    (panda.fastUnlockCostType == COSTTYPE.ENERGY && panda.fastUnlockCost <= LCSocialPlatform.myUserInfo.currentEnergy)) 
				{
					return true;
				}
			}
			
			return false;
		}
		
		#endregion
		#region Panda Unlock By Mission
		public static bool MissionUnlockPanda(string pandaID)
		{
			return MissionUnlockPanda (pandaID, false);
		}
		public static bool MissionUnlockPanda(string pandaID, bool isDontPayCost)
		{
			CheckInit ();
			foreach (PANDAINFO panda in DiscoPandaGamePlatform.PandaList) 
			{
				if (panda.id == pandaID) 
				{
					if (isDontPayCost || IsMissionUnlockAble (panda) == true) 
					{
						// Mathf.Max keeps a level above 1 if one is already set, and lifts 0 to 1.
						panda.level = Mathf.Max (1, panda.level);
						if (isDontPayCost == false) 
						{
							// Mission unlock pays purchaseCost in purchaseCostType, not the
							// fast-unlock price.
							switch (panda.purchaseCostType) 
							{
							case COSTTYPE.CASH:
								LCSocialPlatform.myUserInfo.cash -= panda.purchaseCost;
								break;
							case COSTTYPE.COIN:
								LCSocialPlatform.myUserInfo.coin -= panda.purchaseCost;
								break;
							case COSTTYPE.ENERGY:
								LCSocialPlatform.myUserInfo.currentEnergy -= panda.purchaseCost;
								break;
							}
						}
						
						ArrangePandaFromLevel(panda);
						
						return true;
					}
				}
			}
			
			return false;
		}
		
		public static bool IsMissionUnlockAble(string pandaID)
		{
			CheckInit ();
			return IsMissionUnlockAble (PandaChecker.GetPandainfoFromID (int.Parse (pandaID)));
		}
		public static bool IsMissionUnlockAble(PANDAINFO panda)
		{
			CheckInit ();
			/*
			 * 1. Check Panda exits
			 * 2. Check panda unlock condition by-missiontype
			 * 3. retuen bool
			*/
			if (panda != null && panda.level <= 0) 
			{
				// Both the purchase price and the mission goal must be met.
				if ((panda.purchaseCostType == COSTTYPE.CASH && panda.purchaseCost <= LCSocialPlatform.myUserInfo.cash) ||
				    (panda.purchaseCostType == COSTTYPE.COIN && panda.purchaseCost <= LCSocialPlatform.myUserInfo.coin) ||
				    (panda.purchaseCostType == COSTTYPE.ENERGY && panda.purchaseCost <= LCSocialPlatform.myUserInfo.currentEnergy)) 
				{
					
					// The mission goal is met when the user's counter reaches missionCount.
					// Example: "userlevel" with missionCount 10 passes at user level 10 or higher.
					// An unknown missionType always fails.
					if ((panda.missionType == "userlevel" && panda.missionCount <= LCSocialPlatform.myUserInfo.level) ||
					    (panda.missionType == "gamecount" && panda.missionCount <= LCSocialPlatform.myUserInfo.gameCompleteCount) ||
					    (panda.missionType == "score" && panda.missionCount <= LCSocialPlatform.myUserInfo.allBestScore) ||
					    (panda.missionType == "petcount" && panda.missionCount <= PetManager.GetMyPetCount ()) ||
					    (panda.missionType == "pandacount" && panda.missionCount <= PandaChecker.GetMyPandaCount ()) ||
					    (panda.missionType == "invite" && panda.missionCount <= LCSocialPlatform.myUserInfo.EventCount_InviteCount)||
					    (panda.missionType == "perfectcount" && panda.missionCount <= LCSocialPlatform.myUserInfo.allBestPerfect)) 
					{
						return true;
					}
				}
			}
			
			return false;
		}
		
		#endregion
		
		#region Panda Level Up
		public static bool IsLevelUpAble(string pandaID)
		{
			CheckInit ();
			// pandaID must be numeric or int.Parse throws.
			return IsLevelUpAble (PandaChecker.GetPandainfoFromID (int.Parse (pandaID)));
		}
		public static bool IsLevelUpAble(PANDAINFO panda)
		{
			CheckInit ();
			/*
			 * 1. Check Panda exits
			 * 2. Check panda 
			 * 3. retuen bool
			*/
			if (panda != null && panda.level < panda.max_level) 
			{
				// Uses levelupCost and levelupCostType as last set by ArrangePandaFromLevel or the
				// parser; MONEY and any other type return false.
				if ((panda.levelupCostType == COSTTYPE.CASH && LCSocialPlatform.myUserInfo.cash >= panda.levelupCost) ||
				    (panda.levelupCostType == COSTTYPE.COIN && LCSocialPlatform.myUserInfo.coin >= panda.levelupCost) ||
				    (panda.levelupCostType == COSTTYPE.ENERGY && LCSocialPlatform.myUserInfo.currentEnergy >= panda.levelupCost)) 
				{
					
					return true;
				}
			}
			
			return false;
		}
		
		public static bool LevelUp(string pandaID)
		{
			// The cost is checked and paid.
			return LevelUp (pandaID, false);
		}
		public static bool LevelUp(PANDAINFO panda)
		{
			return LevelUp (panda, false);
		}
		public static bool LevelUp(string pandaID, bool isDontPayCost)
		{
			// The numeric id is resolved through PandaChecker; a non-numeric id throws in
			// int.Parse.
			return LevelUp (PandaChecker.GetPandainfoFromID (int.Parse (pandaID)), isDontPayCost);
		}
		public static bool LevelUp(PANDAINFO panda, bool isDontPayCost)
		{
			CheckInit ();
			/*
			 * 1. Check Panda exits
			 * 2. Check isDontPayCost or isAbleLevelUp
			 * 3. LevelUp and retuen bool
			*/
			if (panda != null) 
			{
				// With isDontPayCost true neither funds nor max_level are checked, so the level is
				// raised without either check.
				if (IsLevelUpAble(panda) == true || isDontPayCost == true) 
				{
					if (isDontPayCost == false) 
					{
						// The deduction happens before the level rises, so it uses the cost of the
						// level being left.
						switch (panda.levelupCostType) 
						{
						case COSTTYPE.CASH:
							LCSocialPlatform.myUserInfo.cash -= panda.levelupCost;
							break;
						case COSTTYPE.COIN:
							LCSocialPlatform.myUserInfo.coin -= panda.levelupCost;
							break;
						case COSTTYPE.ENERGY:
							LCSocialPlatform.myUserInfo.currentEnergy -= panda.levelupCost;
							break;
						}
					}
					
					// The new level's cost and effects are loaded by the arrange call that
					// follows, ready for the next level-up check.
					panda.level++;
					ArrangePandaFromLevel(panda);
					
					return true;
				}
			}
			
			return false;
		}
		
		public static bool LevelUpByTicket(string pandaID)
		{
			return LevelUpByTicket (PandaChecker.GetPandainfoFromID (int.Parse (pandaID)));
		}
		
		public static bool LevelUpByTicket(PANDAINFO panda)
		{
			CheckInit ();
			/*
			 * 1. Check Panda exits
			 * 2. Check ticket or isAbleLevelUp
			 * 3. LevelUp and retuen bool
			*/
			if (panda != null && panda.level < panda.max_level && LCSocialPlatform.myUserInfo.levelUpTicket > 0) 
			{
				// The ticket is spent and no currency is touched.
				LCSocialPlatform.myUserInfo.levelUpTicket --;
				panda.level++;
				ArrangePandaFromLevel(panda);
				
				return true;
			}
			
			return false;
		}
		
		#endregion
		
		public static PANDAINFO ParsePandaFromResponse(Hashtable pandaTable)
		{
			// A fresh PANDAINFO starts with its own defaults, and only the keys present in the
			// table are filled in.
			PANDAINFO panda = new PANDAINFO ();
			return ParsePandaFromResponse (pandaTable, ref panda);
		}
		
		/// <summary>
		/// With an existing panda this works as a partial update, since fields whose key is absent
		/// or empty keep their old values. Returns null if either argument is null.
		/// </summary>
		public static PANDAINFO ParsePandaFromResponse(Hashtable pandaTable, ref PANDAINFO panda)
		{
			if (panda == null || pandaTable == null) 
			{
				return null;
			}

			// id is read without a null check, so the table must carry an id.
			panda.id = pandaTable["id"].ToString ();
			if (pandaTable["name"] != null && pandaTable["name"].ToString () != string.Empty ) 
			{
				try
				{
					// A numeric value is taken as a text id and resolved through PandaUITextMesh;
					// a non-numeric one makes int.Parse throw and the raw string is used as the
					// name.
					panda.name = PandaUITextMesh.GetText (int.Parse (pandaTable["name"].ToString()));
				}
				catch
				{
					Debug.Log ("PandaMananer.ParsePandaFromResponse : Panda Name Set Incorectly)");
					panda.name = pandaTable["name"].ToString();
				}
			}
			if (pandaTable["level"] != null && pandaTable["level"].ToString () != string.Empty ) 
			{
				// Unlike the text fields, a non-numeric value here throws out of the whole method.
				panda.level = int.Parse (pandaTable["level"].ToString());
			}
			if (pandaTable["min_level"] != null && pandaTable["min_level"].ToString () != string.Empty ) 
			{
				panda.min_level = int.Parse (pandaTable["min_level"].ToString());
			}
			if (pandaTable["max_level"] != null && pandaTable["max_level"].ToString () != string.Empty ) 
			{
				panda.max_level = int.Parse (pandaTable["max_level"].ToString());
			}
			if (pandaTable["description"] != null && pandaTable["description"].ToString () != string.Empty ) 
			{
				try
				{
					panda.description = PandaUITextMesh.GetText(int.Parse (pandaTable["description"].ToString()));
				}
				catch
				{
					Debug.Log ("PandaMananer.ParsePandaFromResponse : Panda Desc Set Incorectly)");
					panda.description = pandaTable["description"].ToString();
				}
			}
			
			// levelup_type is read without a null check; an unmatched string leaves
			// levelupCostType as it was.
			if(pandaTable["levelup_type"].ToString () == "coin")
			{
				panda.levelupCostType = COSTTYPE.COIN;
			}
			else if(pandaTable["levelup_type"].ToString () == "cash")
			{
				panda.levelupCostType = COSTTYPE.CASH;
			}
			else if(pandaTable["levelup_type"].ToString () == "money")
			{
				panda.levelupCostType = COSTTYPE.MONEY;
			}
			else if(pandaTable["levelup_type"].ToString () == "energy")
			{
				panda.levelupCostType = COSTTYPE.ENERGY;
			}

			if (pandaTable["levelup_value"] != null && pandaTable["levelup_value"].ToString () != string.Empty ) 
			{
				panda.levelupCost = int.Parse (pandaTable["levelup_value"].ToString());
			}

			if (pandaTable["activated"] != null && pandaTable["activated"].ToString () != string.Empty ) 
			{
				// The unboxing cast needs a boxed bool; a string such as "true" throws
				// InvalidCastException.
				panda.activated = (bool)pandaTable["activated"];
			}
			if (pandaTable["quality"] != null && pandaTable["quality"].ToString () != string.Empty ) 
			{
				panda.quality = pandaTable["quality"].ToString ();
			}

			if (pandaTable["mission_script"] != null && pandaTable["mission_script"].ToString () != string.Empty ) 
			{
				try
				{
					panda.missionDescription = PandaUITextMesh.GetText(int.Parse (pandaTable["mission_script"].ToString()));
				}
				catch
				{
					Debug.Log ("PandaMananer.ParsePandaFromResponse : Panda Mission Desc Set Incorectly)");
					panda.missionDescription = pandaTable["mission_script"].ToString();
				}
			}
			
			// purchase_type is also read without a null check.
			if(pandaTable["purchase_type"].ToString () == "coin")
			{
				panda.purchaseCostType = COSTTYPE.COIN;
			}
			else if(pandaTable["purchase_type"].ToString () == "cash")
			{
				panda.purchaseCostType = COSTTYPE.CASH;
			}
			else if(pandaTable["purchase_type"].ToString () == "money")
			{
				panda.purchaseCostType = COSTTYPE.MONEY;
			}
			else if(pandaTable["purchase_type"].ToString () == "energy")
			{
				panda.purchaseCostType = COSTTYPE.ENERGY;
			}
			
			if (pandaTable["purchase_value"] != null && pandaTable["purchase_value"].ToString () != string.Empty ) 
			{
				panda.purchaseCost = int.Parse (pandaTable["purchase_value"].ToString());
			}


			
			if (pandaTable["effect_type"] != null && pandaTable["effect_type"].ToString () != string.Empty ) 
			{
				panda.effectType = pandaTable["effect_type"].ToString ();
			}
			if (pandaTable["effect_param"] != null && pandaTable["effect_param"].ToString () != string.Empty ) 
			{
				panda.effectParam = int.Parse (pandaTable["effect_param"].ToString());
			}

			if (pandaTable["choice"] != null && pandaTable["choice"].ToString () != string.Empty ) 
			{
				// The choice values are read before level_description, because the "multiple"
				// format below uses choice_value_1 and choice_value_2.
				Hashtable choiceTable = pandaTable["choice"] as Hashtable;
				// The choice entry must itself be a Hashtable, since the as cast yields null for
				// any other type.
				if (choiceTable["choice_type_1"] != null && choiceTable["choice_type_1"].ToString () != string.Empty ) 
				{
					panda.choice_type_1 = choiceTable["choice_type_1"].ToString ();
				}
				if (choiceTable["choice_value_1"] != null && choiceTable["choice_value_1"].ToString () != string.Empty ) 
				{
					panda.choice_value_1 = int.Parse (choiceTable["choice_value_1"].ToString());
				}
				if (choiceTable["choice_type_2"] != null && choiceTable["choice_type_2"].ToString () != string.Empty ) 
				{
					panda.choice_type_2 = choiceTable["choice_type_2"].ToString ();
				}
				if (choiceTable["choice_value_2"] != null && choiceTable["choice_value_2"].ToString () != string.Empty ) 
				{
					panda.choice_value_2 = int.Parse (choiceTable["choice_value_2"].ToString());
				}
				if (choiceTable["choice_type_3"] != null && choiceTable["choice_type_3"].ToString () != string.Empty ) 
				{
					panda.choice_type_3 = choiceTable["choice_type_3"].ToString ();
				}
				if (choiceTable["choice_value_3"] != null && choiceTable["choice_value_3"].ToString () != string.Empty ) 
				{
					panda.choice_value_3 = int.Parse (choiceTable["choice_value_3"].ToString());
				}
				
			}
			
			if (pandaTable["level_description"] != null && pandaTable["level_description"].ToString () != string.Empty ) 
			{
				try
				{
					// Fills the text's placeholders with effectParam, or with the first two choice
					// values for "multiple" effects, so effect_param and choice must already be
					// parsed. Example: effectParam 15 turns a template such as "+{0}%" into
					// "+15%".
					if (panda.effectType != "multiple")
					{
						panda.levelDescription = string.Format (PandaUITextMesh.GetText(int.Parse (pandaTable["level_description"].ToString())), panda.effectParam);
					}
					else
					{
						panda.levelDescription = string.Format (PandaUITextMesh.GetText(int.Parse (pandaTable["level_description"].ToString())), panda.choice_value_1, panda.choice_value_2);
					}
					Debug.Log ("PandaMananer.ParsePandaFromResponse : Panda Level Desc = " + panda.levelDescription);
				}
				catch
				{
					Debug.Log ("PandaMananer.ParsePandaFromResponse : Panda Level Desc Set Incorectly)");
					panda.levelDescription = pandaTable["level_description"].ToString();
				}
			}
			
			if (pandaTable["effect_type_next"] != null && pandaTable["effect_type_next"].ToString () != string.Empty ) 
			{
				panda.NextEffectType = pandaTable["effect_type_next"].ToString ();
			}
			if (pandaTable["effect_param_next"] != null && pandaTable["effect_param_next"].ToString () != string.Empty ) 
			{
				panda.nextEffectParam = int.Parse (pandaTable["effect_param_next"].ToString());
			}
			
			if (pandaTable["level_description_next"] != null && pandaTable["level_description_next"].ToString () != string.Empty ) 
			{
				// The next-level figure comes from the cached level table, so GetMoreInfo must
				// already hold this panda's levels when the table is parsed.
				PandaMoreInfo moreInfo = GetMoreInfo (panda.id);
				int nLevel = 0;
				// Example: level 3 of 5 uses entry 4, level 5 of 5 reuses entry 5, and level 0 of
				// 5 uses entry 1.
				if(panda.level != panda.max_level)
				{
					nLevel = Mathf.Max (1, panda.level + 1);
				}
				else
				{
					nLevel = panda.level;
				}
				PandaMoreLevelInfo levelInfo = moreInfo.GetLevelInfo (nLevel);
				// levelInfo is dereferenced outside the try, so nothing below catches a failure
				// here.
				int nEffectParam = levelInfo.effectParam;
				try
				{
					panda.nextLevelDescription = string.Format (PandaUITextMesh.GetText (int.Parse (pandaTable["level_description_next"].ToString())), nEffectParam);
				}
				catch
				{
					Debug.Log ("PandaMananer.ParsePandaFromResponse : Panda Level Desc Set Incorectly)");
					panda.nextLevelDescription = pandaTable["level_description_next"].ToString();
				}
			}
			
			if (pandaTable["skill_script"] != null && pandaTable["skill_script"].ToString () != string.Empty ) 
			{
				try
				{
					panda.skillDescription = PandaUITextMesh.GetText(int.Parse (pandaTable["skill_script"].ToString()));
				}
				catch
				{
					Debug.Log ("PandaMananer.ParsePandaFromResponse : Panda Skill Desc Set Incorectly)");
					panda.skillDescription = pandaTable["skill_script"].ToString();
				}
			}

			// Unlike levelup_type and purchase_type, this cost type is null-checked before
			// matching.
			if (pandaTable["fast_unlock_type"] != null && pandaTable["fast_unlock_type"].ToString () != string.Empty ) 
			{
				if(pandaTable["fast_unlock_type"].ToString () == "coin")
				{
					panda.fastUnlockCostType = COSTTYPE.COIN;
				}
				else if(pandaTable["fast_unlock_type"].ToString () == "cash")
				{
					panda.fastUnlockCostType = COSTTYPE.CASH;
				}
				else if(pandaTable["fast_unlock_type"].ToString () == "money")
				{
					panda.fastUnlockCostType = COSTTYPE.MONEY;
				}
				else if(pandaTable["fast_unlock_type"].ToString () == "energy")
				{
					panda.fastUnlockCostType = COSTTYPE.ENERGY;
				}
			}
			if (pandaTable["fast_unlock_value"] != null && pandaTable["fast_unlock_value"].ToString () != string.Empty ) 
			{
				panda.fastUnlockCost = int.Parse (pandaTable["fast_unlock_value"].ToString());
			}
			if (pandaTable["fast_unlock_sale"] != null && pandaTable["fast_unlock_sale"].ToString () != string.Empty ) 
			{
				panda.fastUnlockSaleCost = int.Parse (pandaTable["fast_unlock_sale"].ToString());
			}
			
			if (pandaTable["mission_type"] != null && pandaTable["mission_type"].ToString () != string.Empty ) 
			{
				panda.missionType = pandaTable["mission_type"].ToString ();
			}
			if (pandaTable["mission_count"] != null && pandaTable["mission_count"].ToString () != string.Empty ) 
			{
				panda.missionCount = int.Parse (pandaTable["mission_count"].ToString());
			}
			
			if (pandaTable["order_number"] != null && pandaTable["order_number"].ToString () != string.Empty ) 
			{
				panda.orderNumber = int.Parse (pandaTable["order_number"].ToString());
			}
			
			if (pandaTable["buyable"] != null && pandaTable["buyable"].ToString () != string.Empty ) 
			{
				// Like activated, this needs a boxed bool value.
				panda.buyable = (bool)pandaTable["buyable"];
			}
			
			if (pandaTable["cash_item_id"] != null && pandaTable["cash_item_id"].ToString () != string.Empty ) 
			{
				panda.cashItemID = pandaTable["cash_item_id"].ToString ();
			}
			
			if (pandaTable["marketing_sale"] != null && pandaTable["marketing_sale"].ToString () != string.Empty ) 
			{
				panda.eventDiscountUnlockCost = int.Parse(pandaTable["marketing_sale"].ToString());
			}
			
			if (pandaTable["expire_time"] != null && pandaTable["expire_time"].ToString () != string.Empty ) 
			{
				// double.Parse uses the current culture's number format.
				panda.expireTime = double.Parse(pandaTable["expire_time"].ToString());
			}
			
			
			if (pandaTable["attack_damage"] != null && pandaTable["attack_damage"].ToString () != string.Empty ) 
			{
				// The PvP stats log a parse failure and keep the old value instead of throwing out
				// of the method.
				try
				{
					panda.pvpAbilityAttack = int.Parse (pandaTable["attack_damage"].ToString());
				}
				catch(Exception e)
				{
					Debug.LogError(e);
				}
			}
			
			if (pandaTable["health"] != null && pandaTable["health"].ToString () != string.Empty ) 
			{
				try
				{
					panda.pvpAbilityStamina = int.Parse (pandaTable["health"].ToString());
				}
				catch(Exception e)
				{
					Debug.LogError(e);
				}
			}
			
			if (pandaTable["fever_damage"] != null && pandaTable["fever_damage"].ToString () != string.Empty ) 
			{
				try
				{
					panda.pvpAbilityFever = int.Parse (pandaTable["fever_damage"].ToString());
					
				}
				catch(Exception e)
				{
					Debug.LogError(e);
				}
			}
			
			if (pandaTable["attack_damage_next"] != null && pandaTable["attack_damage_next"].ToString () != string.Empty ) 
			{
				try
				{
					panda.pvpAbilityAttackNext = int.Parse (pandaTable["attack_damage_next"].ToString());
				}
				catch(Exception e)
				{
					Debug.LogError(e);
				}
			}
			
			if (pandaTable["health_next"] != null && pandaTable["health_next"].ToString () != string.Empty ) 
			{
				try
				{
					panda.pvpAbilityStaminaNext = int.Parse (pandaTable["health_next"].ToString());
				}
				catch(Exception e)
				{
					Debug.LogError(e);
				}
			}
			
			if (pandaTable["fever_damage_next"] != null && pandaTable["fever_damage_next"].ToString () != string.Empty ) 
			{
				try
				{
					panda.pvpAbilityFeverNext = int.Parse (pandaTable["fever_damage_next"].ToString());
				}
				catch(Exception e)
				{
					Debug.LogError(e);
				}
			}
			
			if (pandaTable["grade"] != null && pandaTable["grade"].ToString () != string.Empty ) 
			{
				// The grades have no try, so a non-numeric grade throws.
				panda.pvpGrade = int.Parse (pandaTable["grade"].ToString());
			}
			if (pandaTable["grade_next"] != null && pandaTable["grade_next"].ToString () != string.Empty ) 
			{
				panda.pvpGradeNext = int.Parse (pandaTable["grade_next"].ToString());
			}
			return panda;
		}
		
		
		/// <summary>
		/// Checks the init.
		/// </summary>
		private static void CheckInit()
		{
			// Creates the instance on first call and reuses it after that; nothing here guards
			// against two threads calling at once.
			if (instance == null) 
			{
				instance = new PandaManager ();
			}
		}

	}
}
