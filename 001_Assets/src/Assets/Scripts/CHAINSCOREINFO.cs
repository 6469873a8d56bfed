// Base score of a chain of numOfChain tiles.
public class CHAINSCOREINFO
{
	public int numOfChain;
	public int basicScore;
}
