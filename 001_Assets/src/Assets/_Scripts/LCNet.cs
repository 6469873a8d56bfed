/// <summary>
/// Network protocol names; each takes the value of the RestAPIProtocol call it stands for,
/// so that it compares with returnData["protocol"].
/// </summary>
public class LCNet
{
	public enum Prot
	{
		G_END2_I = (int)RestAPIProtocol.SENDGAMERESULT,	// game end (single play result)
	}
}
