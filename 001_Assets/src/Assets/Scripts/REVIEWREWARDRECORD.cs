using System;

// A review reward that the player already received.
public class REVIEWREWARDRECORD
{
	public string type;
	public int amount;
	public string osType;
	public float clientVersion;
	public DateTime time;
}
