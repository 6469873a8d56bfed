/*
 * Turns server data already decoded into Hashtables into PETINFO and PANDAINFO objects, as part of
 * the RestAPI class. Each parser either fills an object passed in by the caller or builds a new
 * one. It then copies every recognised key whose value is present and non-empty, converting the
 * text to int, double, bool or an enum along the way. Absent or empty keys leave the target field
 * as it was, so a reused object keeps its earlier values for them. The panda parser passes each
 * entry of its skins list to SubParsingPandaSkinInfo and sorts the results.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public partial class RestAPI : MonoBehaviour
{
		#region pet info

	/// <summary>
	/// SubParsingPetInfo for common parse of petinfo
	/// </summary>
	/// <returns>The pet info.</returns>
	/// <param name="petInfo">Pet info.</param>
	/// <param name="info">Reference info with null check.</param>
	protected PETINFO SubParsingPetInfo (Hashtable petInfo, PETINFO info = null)
	{
		// Passing an existing PETINFO makes this a partial update: only keys present in petInfo
		// overwrite fields, and all other fields keep what the object already held.
		if (info == null)
			info = new PETINFO ();

		// The id key is read with no guard, so it must be present. A missing key makes the
		// Hashtable indexer return null, and ToString on null throws NullReferenceException.
		info.id = petInfo ["id"].ToString ();
		
		// Every optional field uses the same guard: skip when the key is missing (indexer gives
		// null) or when its text is empty. For example, "unlock_cash" = "150" sets unlockCash to
		// 150, while "" leaves unlockCash unchanged.
		if (petInfo ["name"] != null && petInfo ["name"].ToString () != string.Empty)
			info.name = petInfo ["name"].ToString ();
		
		// int.Parse accepts only whole-number text in the int range. Text like "12.5" or a value
		// above 2147483647 throws out of this method, and nothing here catches it.
		if (petInfo ["unlock_cash"] != null && petInfo ["unlock_cash"].ToString () != string.Empty)
			info.unlockCash = int.Parse (petInfo ["unlock_cash"].ToString ());
		
		if (petInfo ["unlock_coin"] != null && petInfo ["unlock_coin"].ToString () != string.Empty)
			info.unlockCoin = int.Parse (petInfo ["unlock_coin"].ToString ());
		
		if (petInfo ["unlock_level"] != null && petInfo ["unlock_level"].ToString () != string.Empty)
			info.unlockLevel = int.Parse (petInfo ["unlock_level"].ToString ());
		
		if (petInfo ["max_level"] != null && petInfo ["max_level"].ToString () != string.Empty)
			info.maxLevel = int.Parse (petInfo ["max_level"].ToString ());
		
		if (petInfo ["level"] != null && petInfo ["level"].ToString () != string.Empty)
			info.level = int.Parse (petInfo ["level"].ToString ());
		
		if (petInfo ["exp_min"] != null && petInfo ["exp_min"].ToString () != string.Empty)
			info.minExp = int.Parse (petInfo ["exp_min"].ToString ());
		
		if (petInfo ["exp_max"] != null && petInfo ["exp_max"].ToString () != string.Empty)
			info.maxExp = int.Parse (petInfo ["exp_max"].ToString ());
		
		if (petInfo ["exp"] != null && petInfo ["exp"].ToString () != string.Empty)
			info.exp = int.Parse (petInfo ["exp"].ToString ());
		
		if (petInfo ["param"] != null && petInfo ["param"].ToString () != string.Empty)
			info.param = int.Parse (petInfo ["param"].ToString ());
		// The server key "num" is stored as useCount.
		if (petInfo ["num"] != null && petInfo ["num"].ToString () != string.Empty)
			info.useCount = int.Parse (petInfo ["num"].ToString ());
		// This is an unboxing cast, so the stored value must already be a boxed bool. The guard
		// only rules out null and empty text; any other type throws InvalidCastException.
		if (petInfo ["free"] != null && petInfo ["free"].ToString () != string.Empty)
			info.isFree = (bool)petInfo ["free"];
		// The max_free flag goes to freeUse, and max_free_count goes to freeUseCount just below.
		if (petInfo ["max_free"] != null && petInfo ["max_free"].ToString () != string.Empty)
			info.freeUse = (bool)petInfo ["max_free"];
		if (petInfo ["max_free_count"] != null && petInfo ["max_free_count"].ToString () != string.Empty)
			info.freeUseCount = int.Parse (petInfo ["max_free_count"].ToString ());
		
		if (petInfo ["coin"] != null && petInfo ["coin"].ToString () != string.Empty)
			info.coin = int.Parse (petInfo ["coin"].ToString ());
		
		if (petInfo ["cash"] != null && petInfo ["cash"].ToString () != string.Empty)
			info.cash = int.Parse (petInfo ["cash"].ToString ());

		// A new ArrayList is created each time the key is present, so the previous list on a
		// reused info is replaced, not appended to. The elements are copied by reference one at a
		// time.
		if (petInfo ["chance_prices"] != null && petInfo ["chance_prices"].ToString () != string.Empty) {	
			info.thirdChoicePrice = new ArrayList ();
			// The "as" cast gives null when the value is not an ArrayList, so the value is
			// expected to be a decoded array.
			ArrayList list = petInfo ["chance_prices"] as ArrayList;
			for (int i = 0; i<list.Count; i++) {
				info.thirdChoicePrice.Add (list[i]);
			}
		}

		// The match is exact and case-sensitive. A value outside "coin", "cash" and "energy"
		// leaves thirdChoicePriceType at its earlier value.
		if (petInfo ["chance_price_type"] != null && petInfo ["chance_price_type"].ToString () != string.Empty) {
			if (petInfo ["chance_price_type"].ToString ().Equals ("coin")) {
				info.thirdChoicePriceType = REWARDTYPE.COIN;
			} else if (petInfo ["chance_price_type"].ToString ().Equals ("cash")) {
				info.thirdChoicePriceType = REWARDTYPE.CASH;
			} else if (petInfo ["chance_price_type"].ToString ().Equals ("energy")) {
				info.thirdChoicePriceType = REWARDTYPE.ENERGY;
			}
		}

		// This mirrors chance_prices but fills the WithPanda list from the keys ending in "_mame".
		if (petInfo ["chance_prices_mame"] != null && petInfo ["chance_prices_mame"].ToString () != string.Empty) {	
			info.thirdChoicePriceWithPanda = new ArrayList ();
			ArrayList list = petInfo ["chance_prices_mame"] as ArrayList;
			for (int i = 0; i<list.Count; i++) {
				info.thirdChoicePriceWithPanda.Add (list[i]);
			}
		}
		
		// This uses the same three-way mapping as chance_price_type but writes
		// thirdChoicePriceTypeWithPanda.
		if (petInfo ["chance_price_type_mame"] != null && petInfo ["chance_price_type_mame"].ToString () != string.Empty) {
			if (petInfo ["chance_price_type_mame"].ToString ().Equals ("coin")) {
				info.thirdChoicePriceTypeWithPanda = REWARDTYPE.COIN;
			} else if (petInfo ["chance_price_type_mame"].ToString ().Equals ("cash")) {
				info.thirdChoicePriceTypeWithPanda = REWARDTYPE.CASH;
			} else if (petInfo ["chance_price_type_mame"].ToString ().Equals ("energy")) {
				info.thirdChoicePriceTypeWithPanda = REWARDTYPE.ENERGY;
			}
		}
		
		// The fields from hidden_level onward use the same skip-if-missing-or-empty guard. The
		// flags among them again need a boxed bool.
		if (petInfo ["chance_used_count"] != null && petInfo ["chance_used_count"].ToString () != string.Empty)
			info.thirdChoiceUsedCount = int.Parse (petInfo ["chance_used_count"].ToString ());

		if (petInfo ["hidden_level"] != null && petInfo ["hidden_level"].ToString () != string.Empty)
			info.hiddenLevel = int.Parse (petInfo ["hidden_level"].ToString ());

		if (petInfo ["unlock_hidden_level"] != null && petInfo ["unlock_hidden_level"].ToString () != string.Empty)
			info.isUnlockHiddenLevel = (bool)petInfo ["unlock_hidden_level"];

		if (petInfo ["isunlock"] != null && petInfo ["isunlock"].ToString () != string.Empty)
			info.isUnlocked = (bool)petInfo ["isunlock"];
		
		// The server key marketing_sale is stored here as unlockCostEventDiscount.
		if (petInfo ["marketing_sale"] != null && petInfo ["marketing_sale"].ToString () != string.Empty)
			info.unlockCostEventDiscount = int.Parse (petInfo ["marketing_sale"].ToString ());
		
		// exp_value becomes rewardExp. levelup, reward_coin, reward_cash and prelevel below
		// likewise fill reward and level-change fields.
		if (petInfo ["exp_value"] != null && petInfo ["exp_value"].ToString () != string.Empty)
			info.rewardExp = int.Parse (petInfo ["exp_value"].ToString ());
		
		
		if (petInfo ["levelup"] != null && petInfo ["levelup"].ToString () != string.Empty)
			info.isLevelUp = (bool)petInfo ["levelup"];
		
		if (petInfo ["reward_coin"] != null && petInfo ["reward_coin"].ToString () != string.Empty)
			info.rewardCoin = int.Parse (petInfo ["reward_coin"].ToString ());
		
		if (petInfo ["reward_cash"] != null && petInfo ["reward_cash"].ToString () != string.Empty)
			info.rewardCash = int.Parse (petInfo ["reward_cash"].ToString ());

		if (petInfo ["prelevel"] != null && petInfo ["prelevel"].ToString () != string.Empty)
			info.preLevel = int.Parse (petInfo ["prelevel"].ToString ());

		// The PvP values are parsed without a try/catch here, unlike in the panda parser, so bad
		// text throws.
		if (petInfo ["param_pvp"] != null && petInfo ["param_pvp"].ToString () != string.Empty)
			info.paramPVP = int.Parse (petInfo ["param_pvp"].ToString ());

		if (petInfo ["cost_pvp"] != null && petInfo ["cost_pvp"].ToString () != string.Empty)
			info.costPVP = int.Parse (petInfo ["cost_pvp"].ToString ());

		// The returned object is the same one passed in as info when the caller supplied one.
		return info;
	}

	#endregion

		#region panda info

	/// <summary>
	/// Fills a PANDAINFO from one decoded panda Hashtable, either updating the given info in place
	/// or building a new one. id, levelup_type and purchase_type must all be present, because they
	/// are read without a null check. Optional keys are skipped when missing or empty. The
	/// pandaSkinInfo list is always rebuilt from the skins key.
	/// </summary>
	protected PANDAINFO SubParsingPandaInfo (Hashtable pandaInfo, PANDAINFO info = null)
	{	
		if (info == null)
			info = new PANDAINFO ();
		
		// Like the pet parser, this throws NullReferenceException when there is no id key.
		info.id = pandaInfo ["id"].ToString ();

		if (pandaInfo ["name"] != null && pandaInfo ["name"].ToString () != string.Empty)
			info.name = pandaInfo ["name"].ToString ();

		if (pandaInfo ["level"] != null && pandaInfo ["level"].ToString () != string.Empty)
			info.level = int.Parse (pandaInfo ["level"].ToString ());

		// Description strings are copied as-is. An empty string is treated as absent, so it cannot
		// clear an earlier description.
		if (pandaInfo ["level_description"] != null && pandaInfo ["level_description"].ToString () != string.Empty)
			info.levelDescription = pandaInfo ["level_description"].ToString ();

		if (pandaInfo ["min_level"] != null && pandaInfo ["min_level"].ToString () != string.Empty)
			info.min_level = int.Parse (pandaInfo ["min_level"].ToString ());

		if (pandaInfo ["max_level"] != null && pandaInfo ["max_level"].ToString () != string.Empty)
			info.max_level = int.Parse (pandaInfo ["max_level"].ToString ());

		if (pandaInfo ["description"] != null && pandaInfo ["description"].ToString () != string.Empty)
			info.description = pandaInfo ["description"].ToString ();
				
		// levelup_type has no null guard, so a missing key throws. Only the exact strings "coin",
		// "cash", "money" and "energy" map to a COSTTYPE; any other text leaves levelupCostType
		// unchanged.
		if (pandaInfo ["levelup_type"].ToString () == "coin")
			info.levelupCostType = COSTTYPE.COIN;
		else if (pandaInfo ["levelup_type"].ToString () == "cash")
			info.levelupCostType = COSTTYPE.CASH;
		else if (pandaInfo ["levelup_type"].ToString () == "money")
			info.levelupCostType = COSTTYPE.MONEY;
		else if (pandaInfo ["levelup_type"].ToString () == "energy")
			info.levelupCostType = COSTTYPE.ENERGY;
		
		if (pandaInfo ["levelup_value"] != null && pandaInfo ["levelup_value"].ToString () != string.Empty)
			info.levelupCost = int.Parse (pandaInfo ["levelup_value"].ToString ());
				
		// activated must be a boxed bool, or the cast throws InvalidCastException.
		if (pandaInfo ["activated"] != null && pandaInfo ["activated"].ToString () != string.Empty)
			info.activated = (bool)pandaInfo ["activated"];

		if (pandaInfo ["quality"] != null && pandaInfo ["quality"].ToString () != string.Empty)
			info.quality = pandaInfo ["quality"].ToString ();

		if (pandaInfo ["mission_script"] != null && pandaInfo ["mission_script"].ToString () != string.Empty)
			info.missionDescription = pandaInfo ["mission_script"].ToString ();
				
		// purchase_type has the same unguarded lookup and four-way mapping as levelup_type,
		// feeding purchaseCostType.
		if (pandaInfo ["purchase_type"].ToString () == "coin")
			info.purchaseCostType = COSTTYPE.COIN;
		else if (pandaInfo ["purchase_type"].ToString () == "cash")
			info.purchaseCostType = COSTTYPE.CASH;
		else if (pandaInfo ["purchase_type"].ToString () == "money")
			info.purchaseCostType = COSTTYPE.MONEY;
		else if (pandaInfo ["purchase_type"].ToString () == "energy")
			info.purchaseCostType = COSTTYPE.ENERGY;
		
		if (pandaInfo ["purchase_value"] != null && pandaInfo ["purchase_value"].ToString () != string.Empty)
			info.purchaseCost = int.Parse (pandaInfo ["purchase_value"].ToString ());

		if (pandaInfo ["effect_type"] != null && pandaInfo ["effect_type"].ToString () != string.Empty)
			info.effectType = pandaInfo ["effect_type"].ToString ();

		if (pandaInfo ["effect_param"] != null && pandaInfo ["effect_param"].ToString () != string.Empty)
			info.effectParam = int.Parse (pandaInfo ["effect_param"].ToString ());

		// choice holds a nested table of up to three type/value pairs. Each half of each pair is
		// copied on its own, so a pair can be only partly filled.
		if (pandaInfo ["choice"] != null && pandaInfo ["choice"].ToString () != string.Empty) {

			// The "as" cast gives null when choice is not a Hashtable, so the nested value is
			// expected to be a decoded object.
			Hashtable choicehash = pandaInfo ["choice"] as Hashtable;
			if (choicehash ["choice_type_1"] != null && choicehash ["choice_type_1"].ToString () != string.Empty) {
				info.choice_type_1 = choicehash ["choice_type_1"].ToString ();
			}
			if (choicehash ["choice_value_1"] != null && choicehash ["choice_value_1"].ToString () != string.Empty) {	
				info.choice_value_1 = int.Parse (choicehash ["choice_value_1"].ToString ());
			}
			if (choicehash ["choice_type_2"] != null && choicehash ["choice_type_2"].ToString () != string.Empty) {
				info.choice_type_2 = choicehash ["choice_type_2"].ToString ();
			}
			if (choicehash ["choice_value_2"] != null && choicehash ["choice_value_2"].ToString () != string.Empty) {
				info.choice_value_2 = int.Parse (choicehash ["choice_value_2"].ToString ());
			}
			if (choicehash ["choice_type_3"] != null && choicehash ["choice_type_3"].ToString () != string.Empty) {
				info.choice_type_3 = choicehash ["choice_type_3"].ToString ();
			}
			if (choicehash ["choice_value_3"] != null && choicehash ["choice_value_3"].ToString () != string.Empty) {	
				info.choice_value_3 = int.Parse (choicehash ["choice_value_3"].ToString ());
			}

		}
		
		// The _next keys hold the values for the following level and fill the Next fields beside
		// the current ones.
		if (pandaInfo ["effect_type_next"] != null && pandaInfo ["effect_type_next"].ToString () != string.Empty)
			info.NextEffectType = pandaInfo ["effect_type_next"].ToString ();
				
		if (pandaInfo ["effect_param_next"] != null && pandaInfo ["effect_param_next"].ToString () != string.Empty)
			info.nextEffectParam = int.Parse (pandaInfo ["effect_param_next"].ToString ());
		
		if (pandaInfo ["level_description_next"] != null && pandaInfo ["level_description_next"].ToString () != string.Empty)
			info.nextLevelDescription = pandaInfo ["level_description_next"].ToString ();

		if (pandaInfo ["skill_script"] != null && pandaInfo ["skill_script"].ToString () != string.Empty)
			info.skillDescription = pandaInfo ["skill_script"].ToString ();
				
		// Unlike levelup_type and purchase_type, fast_unlock_type is guarded, so a missing key is
		// allowed and simply leaves fastUnlockCostType as it was.
		if (pandaInfo ["fast_unlock_type"] != null && pandaInfo ["fast_unlock_type"].ToString () != string.Empty) {
			if (pandaInfo ["fast_unlock_type"].ToString () == "coin")
				info.fastUnlockCostType = COSTTYPE.COIN;
			else if (pandaInfo ["fast_unlock_type"].ToString () == "cash")
				info.fastUnlockCostType = COSTTYPE.CASH;
			else if (pandaInfo ["fast_unlock_type"].ToString () == "money")
				info.fastUnlockCostType = COSTTYPE.MONEY;
			else if (pandaInfo ["fast_unlock_type"].ToString () == "energy")
				info.fastUnlockCostType = COSTTYPE.ENERGY;
		}
		
		if (pandaInfo ["fast_unlock_value"] != null && pandaInfo ["fast_unlock_value"].ToString () != string.Empty)
			info.fastUnlockCost = int.Parse (pandaInfo ["fast_unlock_value"].ToString ());
		
		// fast_unlock_sale is read into its own field, separate from fast_unlock_value.
		if (pandaInfo ["fast_unlock_sale"] != null && pandaInfo ["fast_unlock_sale"].ToString () != string.Empty)
			info.fastUnlockSaleCost = int.Parse (pandaInfo ["fast_unlock_sale"].ToString ());
				
		if (pandaInfo ["mission_type"] != null && pandaInfo ["mission_type"].ToString () != string.Empty)
			info.missionType = pandaInfo ["mission_type"].ToString ();
		
		if (pandaInfo ["mission_count"] != null && pandaInfo ["mission_count"].ToString () != string.Empty)
			info.missionCount = int.Parse (pandaInfo ["mission_count"].ToString ());

		if (pandaInfo ["order_number"] != null && pandaInfo ["order_number"].ToString () != string.Empty)
			info.orderNumber = int.Parse (pandaInfo ["order_number"].ToString ());

		if (pandaInfo ["buyable"] != null && pandaInfo ["buyable"].ToString () != string.Empty)
			info.buyable = (bool)pandaInfo ["buyable"];

		if (pandaInfo ["cash_item_id"] != null && pandaInfo ["cash_item_id"].ToString () != string.Empty)
			info.cashItemID = pandaInfo ["cash_item_id"].ToString ();

		// The same server key as on pets, but stored here as eventDiscountUnlockCost.
		if (pandaInfo ["marketing_sale"] != null && pandaInfo ["marketing_sale"].ToString () != string.Empty)
			info.eventDiscountUnlockCost = int.Parse (pandaInfo ["marketing_sale"].ToString ());

		// expire_time is the only field parsed as double, so fractional text like "3600.5" is
		// accepted.
		if (pandaInfo ["expire_time"] != null && pandaInfo ["expire_time"].ToString () != string.Empty)
			info.expireTime = double.Parse (pandaInfo ["expire_time"].ToString ());

		
		#region pvp_properties
		// Each PvP ability parse is wrapped so that bad text is logged through Debug.LogError and
		// the field keeps its old value, instead of aborting the whole panda parse.
		if (pandaInfo ["attack_damage"] != null && pandaInfo ["attack_damage"].ToString () != string.Empty) {
			try {
				info.pvpAbilityAttack = int.Parse (pandaInfo ["attack_damage"].ToString ());
			} catch (Exception e) {
				Debug.LogError (e);
			}
		}
		
		if (pandaInfo ["health"] != null && pandaInfo ["health"].ToString () != string.Empty) {		
			try {
				info.pvpAbilityStamina = int.Parse (pandaInfo ["health"].ToString ());
			} catch (Exception e) {
				Debug.LogError (e);
			}
		}
		
		if (pandaInfo ["fever_damage"] != null && pandaInfo ["fever_damage"].ToString () != string.Empty) {
			try {
				info.pvpAbilityFever = int.Parse (pandaInfo ["fever_damage"].ToString ());
			} catch (Exception e) {
				Debug.LogError (e);
			}
		}
		
		if (pandaInfo ["attack_damage_next"] != null && pandaInfo ["attack_damage_next"].ToString () != string.Empty) {
			try {
				info.pvpAbilityAttackNext = int.Parse (pandaInfo ["attack_damage_next"].ToString ());
			} catch (Exception e) {
				Debug.LogError (e);
			}
		}
		
		if (pandaInfo ["health_next"] != null && pandaInfo ["health_next"].ToString () != string.Empty) {		
			try {
				info.pvpAbilityStaminaNext = int.Parse (pandaInfo ["health_next"].ToString ());
			} catch (Exception e) {
				Debug.LogError (e);
			}
		}
		
		if (pandaInfo ["fever_damage_next"] != null && pandaInfo ["fever_damage_next"].ToString () != string.Empty) {
			try {
				info.pvpAbilityFeverNext = int.Parse (pandaInfo ["fever_damage_next"].ToString ());
			} catch (Exception e) {
				Debug.LogError (e);
			}
		}

		// grade and grade_next are parsed without the try/catch used for the ability values above,
		// so non-integer text here does throw.
		if (pandaInfo ["grade"] != null && pandaInfo ["grade"].ToString () != string.Empty) {
			info.pvpGrade = int.Parse (pandaInfo ["grade"].ToString ());
		}

		if (pandaInfo ["grade_next"] != null && pandaInfo ["grade_next"].ToString () != string.Empty) {
			info.pvpGradeNext = int.Parse (pandaInfo ["grade_next"].ToString ());
		}
		#endregion

		// The skin list is replaced on every call, even for a reused info, so an update with no
		// skins key leaves the panda with an empty list rather than its previous skins.
		info.pandaSkinInfo = new List<PANDASKININFO> ();
		if (pandaInfo ["skins"] != null && pandaInfo ["skins"].ToString () != string.Empty) {
			// Only a non-null, non-empty ArrayList is iterated. Any other value type leaves the
			// list empty.
			ArrayList slist = pandaInfo ["skins"] as ArrayList;
			if (slist != null && slist.Count > 0) {
				
				// The foreach casts each element to Hashtable, so an element of another type
				// throws InvalidCastException.
				foreach (Hashtable stable in slist) {
					PANDASKININFO sinfo = SubParsingPandaSkinInfo (stable);
					info.pandaSkinInfo.Add (sinfo);
				}
				
				// The skins are sorted in ascending orderNumber. For example, parsed order 3, 1, 2
				// becomes 1, 2, 3. List.Sort is not stable, so skins with equal orderNumber may
				// end up in any relative order.
				info.pandaSkinInfo.Sort (
					delegate(PANDASKININFO x, PANDASKININFO y) {
						return x.orderNumber.CompareTo (y.orderNumber);
					}
				);	
			}
		}
		
		// As with pets, this returns the caller's object when one was passed in.
		return info;
	}


	#endregion
}
