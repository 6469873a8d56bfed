// The in-game effect of a pet (and the index of its picture in PetImageShower/PetImageIncoming).
// None is the first picture, the same as SimpleColor.
public enum CashItemID
{
	SimpleColor = 0,
	None = SimpleColor,
	EasyFever = 1,
	SpecialBlock = 2,
	EasyPerfect = 3,
	LongerPlay = 4,
	LongerFever = 5,
	HiddenPet = 6
}
