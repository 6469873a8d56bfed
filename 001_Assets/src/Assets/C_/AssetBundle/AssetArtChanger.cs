using UnityEngine;

/// <summary>
/// Scene object present while the art loaded from the asset bundles is in use.
/// </summary>
public class AssetArtChanger : MonoBehaviour
{
	public static AssetArtChanger instance = null;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}
}
