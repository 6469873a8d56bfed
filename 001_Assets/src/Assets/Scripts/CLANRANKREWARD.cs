// Reward of the weekly clan ranking.
public class CLANRANKREWARD
{
	public int cash;
	public int coin;
	public int energy;
}
