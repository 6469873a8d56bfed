/*
 * Exposes DeviceInfoAndroid's members under the DeviceInfo name, adding nothing else.
 */
namespace ZalreLia.Utilities
{
	public class DeviceInfo : DeviceInfoAndroid
	{}
}
