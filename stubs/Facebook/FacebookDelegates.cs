// Stand-in for the Facebook Unity SDK's callback types (Facebook.FacebookDelegate, InitDelegate, HideUnityDelegate).
namespace Facebook
{
	public delegate void FacebookDelegate(FBResult result);

	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);
}
