/*
 * Destroys its game object on wake whenever react is set to UnregisterdPlayerOnly.
 */
using UnityEngine;

public class UnregisteredUserReact : MonoBehaviour
{
	public UnregisterReact react;

	private void Awake()
	{
		if (react == UnregisterReact.UnregisterdPlayerOnly && (bool)base.gameObject)
		{
			Object.Destroy(base.gameObject);
		}
	}
}
