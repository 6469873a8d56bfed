/*
 * Holds a process-wide registry of asset bundles and of the assets loaded from them, created on
 * first use by CheckInit. The loader registers bundles with SetAssetBundle and then calls
 * LoadAllAssetFromAssetBundle, after which GetAsset and its variants search the flat asset list by
 * exact type and by exact or substring name. The clearing methods differ in whether they unload
 * bundle contents, only bundle data, or just empty the lists.
 */
using System.Collections.Generic;
using UnityEngine;
using WELROFEN;

public class AssetBundleManager {
	AssetBundleManager() {}
	public static AssetBundleManager instance = null;
	List<Object> assetList = new List<Object>();
    List<AssetBundle> assetBundleList = new List<AssetBundle>();

	/// <summary>
	/// Unload(true) also destroys assets loaded from each bundle, so references obtained through
	/// GetAsset become invalid; the GC and UnloadUnusedAssets calls then release the freed memory.
	/// </summary>
	public static void ClearAllAssetBundle () {
		CheckInit();
		instance.assetList.Clear();
		foreach (AssetBundle assetBundle in instance.assetBundleList) {
			assetBundle.Unload(true);
		}
		instance.assetBundleList.Clear();
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
	}

    /// <summary>
    /// Unload(false) keeps loaded assets usable but leaves the bundles in the list, so
    /// GetAssetBundle still returns them afterwards.
    /// </summary>
    public static void CleanAssetBundle() {
        CheckInit();
        foreach (AssetBundle assetBundle in instance.assetBundleList) {
            assetBundle.Unload(false);
        }
    }

	/// <summary>
	/// Empties both lists without unloading anything.
	/// </summary>
	public static void ClearAssetList () {
        CheckInit();
        instance.assetBundleList.Clear();
		instance.assetList.Clear();
	}

	/// <summary>
	/// Rebuilds the asset list from scratch, so calling it twice does not duplicate assets.
	/// </summary>
	public static void LoadAllAssetFromAssetBundle() {
		CheckInit();
		instance.assetList.Clear();
		foreach (AssetBundle assetBundle in instance.assetBundleList) {
			LoadAssetFromAssetBundle(assetBundle);
		}
	}
	
	static void LoadAssetFromAssetBundle (AssetBundle assetBundle) {
		CheckInit();

		Object[] loadedAssetList = assetBundle.LoadAll();
		LCDebug.CoreLog ("AssetBundleManager.LoadAssetFromAssetBundle : Load " + loadedAssetList.Length + " assets");
		foreach (Object asset in loadedAssetList) {
			instance.assetList.Add(asset);
		}
	}
	
	public static bool IsExistAssetBundle (string assetBundleName) {
		CheckInit();
		return IsExistAssetBundle(assetBundleName, false);
	}

	public static bool IsExistAssetBundle (string assetBundleName, bool isWordSearch) {
		CheckInit();
		return GetAssetBundle(assetBundleName, isWordSearch) != null;
	}

	public static AssetBundle GetAssetBundle (string assetBundleName) {
		CheckInit();
		return GetAssetBundle(assetBundleName, false);
	}
	
	/// <summary>
	/// Returns the first match in registration order; with isWordSearch the name only has to
	/// contain the given text, otherwise it must be equal.
	/// </summary>
	public static AssetBundle GetAssetBundle (string assetBundleName, bool isWordSearch) {
		CheckInit();
		foreach (AssetBundle loadedAssetBundle in instance.assetBundleList) {
			if (isWordSearch) {
				if (loadedAssetBundle.name.Contains(assetBundleName)) {
					return loadedAssetBundle;
				}
			}
			else {
				if (loadedAssetBundle.name == assetBundleName) {
					return loadedAssetBundle;
				}
			}
		}
		return null;
	}

	public static List<AssetBundle> GetAssetBundleList (string assetNameWord) {
		CheckInit();
		List<AssetBundle> result = new List<AssetBundle>();
		foreach (AssetBundle loadedAssetBundle in instance.assetBundleList) {
			if (loadedAssetBundle.name.Contains(assetNameWord)) {
				result.Add(loadedAssetBundle);
			}
		}
		return result;
	}

    public static void SetAssetBundle(AssetBundle assetBundle) {
        CheckInit();
        SetAssetBundle(assetBundle, false);
    }

	public static void SetAssetBundle (AssetBundle assetBundle, bool isLoadImmediately) {
		CheckInit();
		// Duplicates are not checked, so registering the same bundle twice lists it twice.
		instance.assetBundleList.Add(assetBundle);
		if (isLoadImmediately) {
			LoadAssetFromAssetBundle(assetBundle);
		}
	}

	public static bool IsExistAsset <Type> (string assetName) where Type : Object {
		CheckInit();
		return IsExistAsset<Type>(assetName, false);
	}

	public static bool IsExistAsset <Type> (string assetName, bool isWordSearch) where Type : Object {
		CheckInit();
		return GetAsset<Type>(assetName, isWordSearch) != null;
	}

	public static Type GetAsset <Type> (string assetName) where Type : Object {
		CheckInit();
		return GetAsset<Type>(assetName, false);
	}
	
	public static Type GetAsset <Type> (string assetName, bool isWordSearch) where Type : Object {
		CheckInit();
		foreach (Object asset in instance.assetList) {
			// The type must match exactly: an asset of a derived type is not returned when asking
			// for its base type.
			if (asset.GetType() == typeof(Type)) {
				if ((isWordSearch && asset.name.Contains(assetName)) || (!isWordSearch && asset.name == assetName)) {
					return asset as Type;
				}
			}
		}
		return null;
	}
	
	public static List<Type> GetAssetList <Type> (string assetNameWord) where Type : Object {
		CheckInit();
		List<Type> result = new List<Type>();
		foreach (Object asset in instance.assetList) {
			if (asset.GetType() == typeof(Type)) {
				if (asset.name.Contains(assetNameWord)) {
					result.Add(asset as Type);
				}
			}
		}
		return result;
	}

	private static void CheckInit () {
		if (instance == null) {
			instance = new AssetBundleManager();
		}
	}
}
