/*
 * Shows one item icon by matching a material name, either preset in itemName or rolled at random,
 * then sizes the sprite from a per-name pixel table. Start rolls only when no name is set. While
 * itemRandom is on, Update rerolls on a timer and reapplies through ChangeItem.
 */
using UnityEngine;

public class RouletteSlotItem : MonoBehaviour
{
	[SerializeField]
	private GameObject itemSprite;
	[SerializeField]
	private Material[] itemMaterials;
	[SerializeField]
	private Material[] wantedItemMaterials;

	/// <summary>
	/// Turns the table's pixel sizes into local scale so that 54 maps to 1; for example, UI_Cash
	/// 75×53 becomes about 1.39×0.98.
	/// </summary>
	private float stdScaleX = 1f / 54f;
	private float stdScaleY = 1f / 54f;

	public bool itemRandom = true;
	public bool itemRandomFast;
	public string itemName = null;

	private void Awake() {
	}
	
	private void Start () {
		if (string.IsNullOrEmpty(this.itemName)) {
			this.SetRandomItem();
		}
		this.ChangeItem();
	}

	private void Update () {
		if (this.itemRandom == true) {
			if ((this.itemRandomFast == false) &&
				(int)(Time.time / 1f) != (int)(Time.time - Time.smoothDeltaTime / 1f)) {
				this.ChangeRandomItem();
			} else if ((this.itemRandomFast == true) &&
			           (int)(Time.time / .5f) != (int)(Time.time - Time.smoothDeltaTime / .5f)) {
				this.ChangeRandomItem();
			}
		}
	}

	public void ChangeRandomItem() {
		this.SetRandomItem();
		this.ChangeItem(null);
	}
	
	/// <summary>
	/// 특정 아이템이 있으면 활성화하는 함수
	/// </summary>
	public void ChangeItem(string itemName = null) {
		if (string.IsNullOrEmpty(itemName) == false) {
			this.itemName = itemName;
		}
		
		// No break, so if several materials share the name, the last one wins; with no match, the
		// current material stays.
		for (int i = 0; i < this.itemMaterials.Length; ++i) {
			if (this.itemMaterials[i].name == this.itemName) {
				this.itemSprite.renderer.material = this.itemMaterials[i];
			}
		}

		// Reset on every call because only the default case offsets the sprite, and a later listed
		// item must not keep that offset.
		this.itemSprite.transform.localPosition = Vector3.zero;
		
		Vector2 scale;
		switch (this.itemName) {
		case "UI_Cash":
			scale = new Vector2(75f,53f);
			break;
		case "UI_Cash_Small":
			scale = new Vector2(54f,40f);
			break;
		case "UI_Coin":
			scale = new Vector2(65f,68f);
			break;
		case "UI_Coin_Small":
			scale = new Vector2(53f,55f);
			break;
		case "UI_Cookie_Icon3":
			scale = new Vector2(79f,71f);
			break;
		case "UI_Cookie_Icon4":
			scale = new Vector2(74f,93f);
			break;
		case "UI_Cookie_Icon5":
			scale = new Vector2(94f,92f);
			break;
		case "UI_Energy_Icon3":
			scale = new Vector2(92f,70f);
			break;
		case "UI_Energy_Icon4":
			scale = new Vector2(109f,71f);
			break;
		case "UI_Energy_On":
			scale = new Vector2(63f,60f);
			break;
		// Any unlisted name gets 94×148 and is raised by 30 table units, about 0.56 local units.
		default:
			scale = new Vector2(94f,148f);
			this.itemSprite.transform.localPosition = new Vector3(0, 30f * this.stdScaleY, 0);
			break;
		}
		
		this.itemSprite.transform.localScale = new Vector3(scale.x * this.stdScaleX, scale.y * this.stdScaleY, 1);
	}
	
	/// <summary>
	/// 랜덤으로 아이템 선택하는 부분
	/// </summary>
	private void SetRandomItem() {
		// About 60% of rolls come from the wanted list and the rest from the full list, which can
		// repeat a wanted item.
		if (UnityEngine.Random.value < 0.6f) {
			this.itemName = this.wantedItemMaterials[UnityEngine.Random.Range(0,this.wantedItemMaterials.Length)].name;
		} else {
			this.itemName = this.itemMaterials[UnityEngine.Random.Range(0,this.itemMaterials.Length)].name;
		}
	}
}
