// Which game server the client talks to. The number is what PlayerPrefs "serverType" keeps (GameStart restores it).
public enum SERVERTYPE
{
	DEV = 0,
	PRODUCT = 1,
	PRODUCT_TEST = 2,
	BETA = 3
}
