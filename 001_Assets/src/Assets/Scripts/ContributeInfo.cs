// A clan member in the clan-point contribution ranking.
public class ContributeInfo
{
	public string id;
	public string nickname;
	public string imageUrl;
	public int score;
	public int point;
	public string BadgeName;
	public string BadgeAssetName;
	public string BestItemLog;
	public string BestPandaLog;
	public bool CanGift;
	public bool Push;
	public string RemainTime;
}
