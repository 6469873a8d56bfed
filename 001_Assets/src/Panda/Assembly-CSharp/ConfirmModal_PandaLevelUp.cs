/*
 * Fills the panda level-up confirm dialog from one PANDAINFO. It shows name and description texts,
 * a gauge at the next level, current and next level texts, and PvP ability values with their gains
 * and up arrows. It also sets grade badges before and after, the cost currency icon and price, and
 * the user's level-up ticket count. When the user has no tickets, the ticket button is switched
 * off.
 */
using System;

using UnityEngine;

public class ConfirmModal_PandaLevelUp : ConfirmModal
{
	[SerializeField]
	private TextMesh pandaNameText;

	[SerializeField]
	private TextMesh pandaDetailText;

	[SerializeField]
	private GameObject pandaLevelGage;

	[SerializeField]
	private TextMesh pandaLevelText;

	[SerializeField]
	private TextMesh pandaCurrentLevelText;

	[SerializeField]
	private TextMesh pandaAbilityNextText;

	[SerializeField]
	private TextMesh pandaAbilityCurrentText;

	[SerializeField]
	private TextMesh TextTicketNum;

	[SerializeField]
	private PVPAvilityViewer pvpAbilityViewer;

	[SerializeField]
	private SignPvPGrade signGradeBefore;

	[SerializeField]
	private SignPvPGrade signGradeAfter;

	[SerializeField]
	private TextMesh pandaAbilityAddAttackText;

	[SerializeField]
	private TextMesh pandaAbilityAddDefenceText;

	[SerializeField]
	private TextMesh pandaAbilityAddFeverText;

	[SerializeField]
	private GameObject upArrowPVPAttack;

	[SerializeField]
	private GameObject upArrowPVPDefence;

	[SerializeField]
	private GameObject upArrowPVPFever;

	[SerializeField]
	private GameObject upArrowPVPGrade;

	[SerializeField]
	private GameObject upArrowSingleAbillity;

	[SerializeField]
	private GameObject buttonCashImage;

	[SerializeField]
	private GameObject buttonCoinImage;

	[SerializeField]
	private GameObject buttonEnergyImage;

	[SerializeField]
	private TextMesh buttonPriceText;

	public PandaUIButtonCallback buttonLevelUpTicket;

	[SerializeField]
	private ScaleAnimator buttonLevelUpTicketScaleAnimator;

	public void SetPandaInfo(PANDAINFO pandaInfo)
	{
		// The base panda's info is looked up from the numeric id and is used only when the id is a
		// skin. int.Parse throws if the id string is not an integer.
		PANDAINFO basePandaInfoFromSkinID = PandaChecker.GetBasePandaInfoFromSkinID(int.Parse(pandaInfo.id));
		pandaNameText.text = pandaInfo.name;
		// Stored texts hold literal backslash-n pairs, which are turned into real line breaks
		// here.
		pandaDetailText.text = pandaInfo.skillDescription.Replace("\\n", "\n");
		// The gauge shows the level after the upgrade as a fraction of the maximum. Level 4 with
		// max_level 10 gives (4+1)/10 = 0.5.
		pandaLevelGage.renderer.material.SetFloat("_Energy", ((float)pandaInfo.level + 1f) / (float)pandaInfo.max_level);
		pandaLevelText.text = "LEVEL  " + (pandaInfo.level + 1);
		pandaCurrentLevelText.text = "LEVEL  " + pandaInfo.level;
		pandaAbilityNextText.text = pandaInfo.nextLevelDescription.Replace("\\n", "\n");
		pandaAbilityCurrentText.text = pandaInfo.levelDescription.Replace("\\n", "\n");
		// The viewer's own add texts are blanked. The gain for each stat is passed as the third
		// argument, and this modal's add texts are written separately below.
		pvpAbilityViewer.SetAttackAddText(" ");
		pvpAbilityViewer.SetDefenceAddText(" ");
		pvpAbilityViewer.SetFeverAddText(" ");
		pvpAbilityViewer.SetAbilityAttack(pandaInfo.pvpAbilityAttack, true, pandaInfo.pvpAbilityAttackNext - pandaInfo.pvpAbilityAttack);
		pvpAbilityViewer.SetAbilityDefence(pandaInfo.pvpAbilityStamina, true, pandaInfo.pvpAbilityStaminaNext - pandaInfo.pvpAbilityStamina);
		pvpAbilityViewer.SetAbilityFever(pandaInfo.pvpAbilityFever, true, pandaInfo.pvpAbilityFeverNext - pandaInfo.pvpAbilityFever);
		// An arrow shows only when the next value is strictly greater than the current one. A zero
		// or negative difference hides it.
		upArrowPVPAttack.renderer.enabled = pandaInfo.pvpAbilityAttackNext - pandaInfo.pvpAbilityAttack > 0;
		upArrowPVPDefence.renderer.enabled = pandaInfo.pvpAbilityStaminaNext - pandaInfo.pvpAbilityStamina > 0;
		upArrowPVPFever.renderer.enabled = pandaInfo.pvpAbilityFeverNext - pandaInfo.pvpAbilityFever > 0;
		if (pandaInfo.pvpAbilityAttackNext - pandaInfo.pvpAbilityAttack > 0)
		{
			// For example, attack 20 with attack-next 25 shows "+5". A gain of zero or less leaves
			// the text empty.
			pandaAbilityAddAttackText.text = "+" + (pandaInfo.pvpAbilityAttackNext - pandaInfo.pvpAbilityAttack);
		}
		else
		{
			pandaAbilityAddAttackText.text = string.Empty;
		}
		if (pandaInfo.pvpAbilityStaminaNext - pandaInfo.pvpAbilityStamina > 0)
		{
			pandaAbilityAddDefenceText.text = "+" + (pandaInfo.pvpAbilityStaminaNext - pandaInfo.pvpAbilityStamina);
		}
		else
		{
			pandaAbilityAddDefenceText.text = string.Empty;
		}
		if (pandaInfo.pvpAbilityFeverNext - pandaInfo.pvpAbilityFever > 0)
		{
			pandaAbilityAddFeverText.text = "+" + (pandaInfo.pvpAbilityFeverNext - pandaInfo.pvpAbilityFever);
		}
		else
		{
			pandaAbilityAddFeverText.text = string.Empty;
		}
		// For a skin id, both badges show the base panda's grade, so no grade change is displayed.
		// Otherwise they show the current and next grade.
		if (!PandaChecker.IsSkinID(int.Parse(pandaInfo.id)))
		{
			signGradeBefore.ChangeGrade(pandaInfo.pvpGrade);
			signGradeAfter.ChangeGrade(pandaInfo.pvpGradeNext);
		}
		else
		{
			signGradeBefore.ChangeGrade(basePandaInfoFromSkinID.pvpGrade);
			signGradeAfter.ChangeGrade(basePandaInfoFromSkinID.pvpGrade);
		}
		upArrowPVPGrade.renderer.enabled = !(pandaInfo.pvpGrade == pandaInfo.pvpGradeNext);
		string empty = string.Empty;
		// Each cost type only hides the other two currency icons. The matching icon is never
		// re-enabled here, so it keeps the state the prefab gave it.
		if (pandaInfo.levelupCostType == COSTTYPE.CASH)
		{
			buttonCoinImage.renderer.enabled = false;
			buttonEnergyImage.renderer.enabled = false;
			empty = PandaUITextMesh.GetText(2098);
		}
		if (pandaInfo.levelupCostType == COSTTYPE.COIN)
		{
			buttonCashImage.renderer.enabled = false;
			buttonEnergyImage.renderer.enabled = false;
			empty = PandaUITextMesh.GetText(3001);
		}
		if (pandaInfo.levelupCostType == COSTTYPE.ENERGY)
		{
			buttonCoinImage.renderer.enabled = false;
			buttonCashImage.renderer.enabled = false;
			empty = PandaUITextMesh.GetText(3002);
		}
		buttonPriceText.text = pandaInfo.levelupCost.ToString();
		// With zero tickets, a text-table entry is shown in place of the number.
		if (LCSocialPlatform.myUserInfo.levelUpTicket == 0)
		{
			TextTicketNum.text = PandaUITextMesh.GetText(10021);
		}
		else
		{
			TextTicketNum.text = LCSocialPlatform.myUserInfo.levelUpTicket.ToString();
		}
		// At zero or fewer tickets, the collider is disabled so taps are ignored, the button is
		// tinted grey and translucent, and its scale animation stops. Nothing here restores the
		// button when tickets are present.
		if (LCSocialPlatform.myUserInfo.levelUpTicket <= 0)
		{
			buttonLevelUpTicket.gameObject.collider.enabled = false;
			buttonLevelUpTicketScaleAnimator.gameObject.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.1665f));
			buttonLevelUpTicketScaleAnimator.enabled = false;
		}
	}
}
