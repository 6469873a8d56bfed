/// <summary>
/// Ids of the UI texts (LocalText sheet) named in the code.
/// </summary>
public class StringTable
{
	public class ID
	{
		public const int STRID_UI_STRING_2108 = 2108;
		public const int STRID_UI_STRING_2122 = 2122;
		public const int STRID_UI_STRING_2187 = 2187;
		public const int STRID_UI_STRING_2206 = 2206;
	}
}
