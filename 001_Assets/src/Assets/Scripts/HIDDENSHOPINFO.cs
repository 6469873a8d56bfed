// Prices of the extra seconds sold at time-up (the "black market"), from the start-game answer.
public class HIDDENSHOPINFO
{
	public int coin1;
	public int cash1;
	public int time1;
	public int coin2;
	public int cash2;
	public int time2;
	public int variableX;
	public int variableY;
	public int variableZ;
}
