// A PvP item.
public class MULTIITEMINFO
{
	public string id;
	public string name;
	public string description;
	public string assetFilename;
	public string effectType;
	public float effectParam;
	/// <summary>
	/// COSTTYPE tells which currency the price below is charged in.
	/// </summary>
	public COSTTYPE purchaseType;
	public int price;
	public bool buyable;
	public int orderNum;
}
