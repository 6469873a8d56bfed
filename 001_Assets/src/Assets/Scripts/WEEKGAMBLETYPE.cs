// The two roulette kinds of the weekly ranking reward.
public class WEEKGAMBLETYPE
{
	/// <summary>
	/// One int for each roulette kind. No range is checked here.
	/// </summary>
	public int type1;
	public int type2;
}
