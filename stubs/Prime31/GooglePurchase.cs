// Stand-in for the Prime31 Google IAB plugin's purchase record (GooglePurchase): one bought product, with the store's purchase JSON and signature.
public class GooglePurchase
{
	public string orderId;
	public string productId;
	public long purchaseTime;
	public int purchaseState;
	public string developerPayload;
	public string purchaseToken;
	public string originalJson;
	public string signature;

	public override string ToString()
	{
		return "GooglePurchase(" + productId + ", " + orderId + ")";
	}
}
