// Bonus score for a number of perfect chains.
public class PERFECTBONUSINFO
{
	public int numOfPerfect;
	public int bonusScore;
}
