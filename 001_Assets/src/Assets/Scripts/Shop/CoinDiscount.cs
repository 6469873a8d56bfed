/*
 * Scene references for one discounted coin pack slot, filled in by CoinStoreDiscount.
 */
using UnityEngine;

public class CoinDiscount : MonoBehaviour
{
	public string id;
	public TextMesh price;
	public TextMesh originalPrice;
	public TextMesh coins;
	public PandaUIButtonBuyCoin button;
	public TextMesh bonusRate;
	public GameObject bonusRateBG;
}
