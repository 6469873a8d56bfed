// Stand-in for the uLink networking library: uLink.MonoBehaviour, a game script with its object's NetworkView at hand.
namespace uLink
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public NetworkView networkView
		{
			get { return GetComponent<NetworkView>(); }
		}
	}
}
