// Server data kept in local files (DiscoPandaGamePlatform.SaveDLC/LoadDLC).
public enum DLCTYPE
{
	MessageDATA,
	ChainScoreDATA,
	perfectBonusDATA,
	FeverPerfectScoreDATA
}
