// Price of a gacha (pet or panda).
public class GAMBLEINFO
{
	public COSTTYPE costType;
	public int cost;
	public int cost_discount;
	public bool isDiscount;
}
