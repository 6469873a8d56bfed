// Stand-in for the Prime31 Google IAB plugin's product description (GoogleSkuInfo).
public class GoogleSkuInfo
{
	public string productId;
	public string title;
	public string price;
	public string type;
	public string description;
}
