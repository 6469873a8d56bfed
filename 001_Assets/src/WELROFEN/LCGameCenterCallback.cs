/*
 * Delegate type for Game Center callbacks, carrying only a success flag.
 */
namespace WELROFEN
{
	public delegate void LCGameCenterCallback(bool isSuccess);
}
