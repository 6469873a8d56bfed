/*
 * Callback delegate types: no argument, a bool, a value of T, a predicate on T, and finish
 * callbacks reporting success.
 */
namespace WELROFEN
{
	public delegate void LCCallbackVoidFromVoid();

	public delegate void LCCallbackVoidFromBool(bool value);

	public delegate void LCCallbackVoidFromT<T>(T value);

	public delegate bool LCCallbackBoolFromT<T>(T value);

	public delegate void LCCallbackOnFinish(bool isSuccess);

	public delegate void LCCallbackVoidFromFinish(LCCallbackOnFinish onFinish);
}
