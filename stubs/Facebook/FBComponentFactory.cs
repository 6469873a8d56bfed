// Stand-in for the Facebook Unity SDK's component factory (Facebook.FBComponentFactory): components on one kept SDK object.
using UnityEngine;

namespace Facebook
{
	public class FBComponentFactory
	{
		public const string gameObjectName = "UnityFacebookSDKPlugin";

		static GameObject facebookGameObject;

		static GameObject FacebookGameObject
		{
			get
			{
				if (facebookGameObject == null)
				{
					facebookGameObject = new GameObject(gameObjectName);
					Object.DontDestroyOnLoad(facebookGameObject);
				}
				return facebookGameObject;
			}
		}

		public static T GetComponent<T>(IfNotExist ifNotExist = IfNotExist.AddNew) where T : MonoBehaviour
		{
			GameObject go = FacebookGameObject;
			T component = go.GetComponent<T>();
			if (component == null && ifNotExist == IfNotExist.AddNew)
				component = go.AddComponent<T>();
			return component;
		}
	}
}
