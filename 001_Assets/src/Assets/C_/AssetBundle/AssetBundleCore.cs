using System.Collections.Generic;

/// <summary>
/// The main asset of the core asset bundle: the list of the other bundles and the version of each.
/// </summary>
public class AssetBundleCore : UnityEngine.Object
{
	public List<string> BundleNames = new List<string>();
	public List<string> BundleVersions = new List<string>();
}
