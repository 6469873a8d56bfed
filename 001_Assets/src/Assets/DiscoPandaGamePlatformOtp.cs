public partial class DiscoPandaGamePlatformOtp {
	/// <summary>
	/// No setter; each read returns whatever LCRestAPISecurity.otps yields, with no copy made here.
	/// </summary>
	public static string[] otps { get { return WELROFEN.LCRestAPISecurity.otps; } }
}
