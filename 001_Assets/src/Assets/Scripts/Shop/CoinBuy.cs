/*
 * Scene references for one coin pack slot, filled in by CoinStore.
 */
using UnityEngine;

public class CoinBuy : MonoBehaviour 
{
	public string id;
	public TextMesh price;
	public TextMesh coins;
	public PandaUIButtonBuyCoin button;
	public TextMesh bonusRate;
	public GameObject bonusRateBG;
}
