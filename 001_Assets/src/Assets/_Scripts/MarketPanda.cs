/// <summary>
/// The shop's items for one game, by the item id the server knows.
/// </summary>
public class MarketPanda
{
	public enum Type
	{
		ITEM_SIMPLE_BLOCK	= 101,
		ITEM_EASY_FEVER		= 201,
		ITEM_SPECIAL_TILE	= 301,
		ITEM_EASY_PERFECT	= 401,
		ITEM_LONGER_TIME	= 501,
		ITEM_LONGER_FEVER	= 601,
	}
}
