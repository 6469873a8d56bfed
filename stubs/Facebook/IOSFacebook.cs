// Stand-in for the Facebook Unity SDK's iOS platform component (Facebook.IOSFacebook): a component that does nothing itself.
using UnityEngine;

namespace Facebook
{
	public class IOSFacebook : MonoBehaviour, IFacebook
	{
	}
}
