public partial class DiscoPandaGamePlatformOtp {
}
