// A marketing (LoadFresca) banner event: when it shows, and where its scheme leads.
public class LOADFRESCAEVENTINFO
{
	public int eventID;
	public string imageURL;
	public string scheme;
	public string page;
	public int prob;
	public int frequency;
	public int rewardFrequency;
	public string condition1;
	public string condition1Value;
	public string condition2;
	public string condition2Value;
	public string condition3;
	public string condition3Value;
	public string condition4;
	public string condition4Value;
	public string condition5;
	public string condition5Value;
}
