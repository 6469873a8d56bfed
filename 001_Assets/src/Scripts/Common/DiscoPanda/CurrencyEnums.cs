// Kind of a reward that the server gives.
public enum REWARDTYPE
{
	NONE,
	COIN,
	CASH,
	ENERGY
}

// Kind of what a price is paid with.
public enum COSTTYPE
{
	UNDEFINED,
	COIN,
	CASH,
	ENERGY,
	MONEY
}

// Kind of an item carried by a message.
public enum ITEMTYPE
{
	COIN,
	CASH,
	ENERGY,
	EXP
}

public enum PAYMENTMETHOD
{
	GooglePlayStore,
	TapToPay
}
