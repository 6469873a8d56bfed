// A message text kept as downloaded data (DLCTYPE.MessageDATA).
public class MESSAGEDATA
{
	public int id;
	public string title;
	public string text1;
	public string text2;
	public string text3;
}
