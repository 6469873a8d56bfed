// Start of a frame in the back dancers' texture atlas (BackDanceSprite).
public class AtlasData
{
	public float uvXStart;
	public float uvYStart;
}
