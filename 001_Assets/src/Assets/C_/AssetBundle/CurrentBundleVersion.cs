/// <summary>
/// The version of the asset bundles in use.
/// </summary>
public class CurrentBundleVersion
{
	public static string version
	{
		get { return AssetBundleLoader.assetBundleVersion; }
	}
}
