// Stand-in for the Facebook Unity SDK's platform loader base (Facebook.CompiledFacebookLoader): a component that names its platform component.
using UnityEngine;

namespace Facebook
{
	public abstract class CompiledFacebookLoader : MonoBehaviour
	{
		protected abstract IFacebook fb { get; }
	}
}
