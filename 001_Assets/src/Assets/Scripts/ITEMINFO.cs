// A store item (cash, coin or energy) from the server or the store data (MainStoreDataIO).
public class ITEMINFO
{
	public string itemId;
	public float cost;
	public float discountCost;
	public float bonusRate;
	public bool isConsumable;
	public int num_cash;
	public int num_cash_discount;
	public int num_coin;
	public int num_energy;
	public int num_choco;
}
