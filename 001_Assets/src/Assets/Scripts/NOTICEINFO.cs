// A notice from the server's init data.
public class NOTICEINFO
{
	public string id;
	public string title;
	public string description;
	public string imageUrl;
	public bool isCheckBox;
}
