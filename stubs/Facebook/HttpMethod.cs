// Stand-in for the Facebook Unity SDK's Graph API request method (Facebook.HttpMethod).
namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE,
	}
}
