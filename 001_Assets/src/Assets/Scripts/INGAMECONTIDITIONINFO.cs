// An in-game condition from the server's init data: when the special item itemId ("pattern", "x2",
// "x4", "color", ...) appears, and what it scores at the last dance (RestAPI.ParsingInit, GameScoreDataIO).
public class INGAMECONTIDITIONINFO
{
	public int id;
	public string itemId;
	public string conditionType;
	public OPERATOR conditionOperator;
	public int conditionValue;
	public int count;
	public int lastDanceScore;
}
