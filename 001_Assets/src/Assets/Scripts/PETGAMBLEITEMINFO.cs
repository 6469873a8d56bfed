// A piece of the pet collection and how many of it the player holds.
public class PETGAMBLEITEMINFO
{
	public int itemId;
	public int levelId;
	public string setType;
	public string name;
	public string description;
	public string assetName;
	public int count;
}
