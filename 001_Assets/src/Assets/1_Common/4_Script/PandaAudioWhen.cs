// Moments at which a panda may speak (PandaChecker.GetCommandScript gives each its script command).
public enum PandaAudioWhen
{
	StartSubtitle,
	GameReady,
	InGameFever1Disco,
	InGameFever2Panda,
	InGameFever3Panda,
	InGameFever7Wongiok,
	InGameFever8Wongiok,
	InGameFeverDisco1,
	InGameFeverDisco2,
	InGameFeverDisco3,
	InGameFeverDisco4,
	InGameFeverDisco5,
	InGameResult,
	InGame10secLeft,
	InGameTimeover,
	PandaStorePurchase,
	PandaStoreUpgrade,
	PandaStoreTouch,
	PandaTouch,
	DailyBonus,
	DailyChocolate,
	CashStoreEnter,
	CookieOvenResult
}
