// Pet effects used in a minigame; the number is sent to the server as the used item (same as CashItemID).
public enum CashItem
{
	SimpleColor = (int)CashItemID.SimpleColor,
	EasyFever = (int)CashItemID.EasyFever,
	SpecialBlock = (int)CashItemID.SpecialBlock,
	EasyPerfect = (int)CashItemID.EasyPerfect,
	LongerPlay = (int)CashItemID.LongerPlay,
	LongerFever = (int)CashItemID.LongerFever
}
