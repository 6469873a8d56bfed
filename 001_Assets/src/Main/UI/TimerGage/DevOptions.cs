/// <summary>
/// Game options that the development build could change; the shipped values are set here.
/// </summary>
public class DevOptions
{
	private static DevOptions instance = null;

	public static DevOptions GetInstance()
	{
		if (instance == null) instance = new DevOptions();
		return instance;
	}

	private DevOptions() { }

	public int playTime = 60;	// seconds of one round, before pandas' play-time bonus
}
