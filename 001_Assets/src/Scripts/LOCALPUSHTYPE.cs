// Local notifications that LCNotification sets up and cancels.
public enum LOCALPUSHTYPE
{
	/// <summary>
	/// Numbered from 0 in declaration order, so a new type should go at the end.
	/// </summary>
	EnergyFull,
	MondayWeekResult,
	BeforeMondayWeekResult,
	ThursdayWeekResult,
	BeforeThursdayWeekResult,
	FinishCookieOven,
	FeedBackCookieOven
}
