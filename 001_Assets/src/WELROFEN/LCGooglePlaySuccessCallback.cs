/*
 * Delegate type for Google Play callbacks, carrying only a success flag.
 */
namespace WELROFEN
{
	public delegate void LCGooglePlaySuccessCallback(bool isSuccess);
}
