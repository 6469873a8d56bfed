/*
 * Shows the count for one of two weekly gamble counters in DiscoPandaGamePlatform.weekGambleType,
 * picked by the serialized gambleType. Start applies the count once. Update then polls every frame
 * and redraws only when the count differs from lastChanceNumber. ChangeChanceCount shows both
 * renderers with the number as text for a positive count and hides both otherwise.
 */
using UnityEngine;

public class RouletteChanceNumber : MonoBehaviour
{
	[SerializeField]
	private GameObject chanceNotify;
	[SerializeField]
	private TextMesh chanceNumber;
	
	public enum GambleTypeEnum {
		type1,
		type2
	}
	
	[SerializeField]
	private GambleTypeEnum gambleType;
	
	/// <summary>
	/// Starts at 0 and is not set in Start, so a nonzero count is reapplied on the first Update,
	/// while a zero count is never reapplied until it changes.
	/// </summary>
	private int lastChanceNumber;
	
	private void Start() {
		if (this.gambleType == GambleTypeEnum.type1) {
			this.ChangeChanceCount(DiscoPandaGamePlatform.weekGambleType.type1);
		} else if (this.gambleType == GambleTypeEnum.type2) {
			this.ChangeChanceCount(DiscoPandaGamePlatform.weekGambleType.type2);
		}
	}
	
	private void Update () {
		if (this.gambleType == GambleTypeEnum.type1) {
			if (this.lastChanceNumber != DiscoPandaGamePlatform.weekGambleType.type1) {
				this.lastChanceNumber = DiscoPandaGamePlatform.weekGambleType.type1;
				this.ChangeChanceCount(DiscoPandaGamePlatform.weekGambleType.type1);
			}
		} else if (this.gambleType == GambleTypeEnum.type2) {
			if (this.lastChanceNumber != DiscoPandaGamePlatform.weekGambleType.type2) {
				this.lastChanceNumber = DiscoPandaGamePlatform.weekGambleType.type2;
				this.ChangeChanceCount(DiscoPandaGamePlatform.weekGambleType.type2);
			}
		}
	}
	
	private void ChangeChanceCount(int chanceCount) {
		if (chanceCount > 0) {
			this.chanceNotify.renderer.enabled = true;
			this.chanceNumber.renderer.enabled = true;
			this.chanceNumber.text = chanceCount.ToString();
		} else {
			this.chanceNotify.renderer.enabled = false;
			this.chanceNumber.renderer.enabled = false;
		}
	}
}
