// Stand-in for the Facebook Unity SDK's component lookup option (Facebook.IfNotExist).
namespace Facebook
{
	public enum IfNotExist
	{
		AddNew,
		ReturnNull,
	}
}
