/*
 * Bundles the scene references one cash-purchase entry needs: its id, price and cash text, buy
 * button, and the bonus text and background objects.
 */
using UnityEngine;

public class CashBuy : MonoBehaviour
{
    public string id;

    public TextMesh price;
    public TextMesh cashs;

    public PandaUIButtonBuyCash button;

    public TextMesh chocoBonus;
    public TextMesh bonusRate;
    public GameObject bonusRateBG;
}
