// Stand-in for the Facebook Unity SDK's platform interface (Facebook.IFacebook): what a platform component is.
namespace Facebook
{
	public interface IFacebook
	{
	}
}
