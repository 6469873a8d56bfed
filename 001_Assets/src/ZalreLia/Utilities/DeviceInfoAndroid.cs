namespace ZalreLia.Utilities
{
	/// <summary>
	/// Base of DeviceInfo on Android, the game's build. DeviceInfo adds nothing and nothing reads it.
	/// </summary>
	public class DeviceInfoAndroid
	{}
}
