/// <summary>
/// Named ids of texts in the LocalText sheet.
/// </summary>
public class DBPandaLibrary
{
	public class String
	{
		public const int shop_cash_name = 3000;
		public const int shop_coin_name = 3001;
		public const int ui_weekend_energyname = 3002;
	}
}
