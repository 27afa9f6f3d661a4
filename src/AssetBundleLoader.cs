using System.Collections;
using AssetBundles;
using UnityEngine;
using XLua;

/// <summary>
/// Loads the game's asset bundles in the background when the login screen opens (LoginVC.assetbundle):
/// first the manifest (so each bundle's dependencies come with it), then every bundle named in
/// bundleNames. Later loads of these bundles (e.g. ConfigManager's tables) find them loaded.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class AssetBundleLoader : MonoBehaviour
{
	// bundles loaded at login
	public string[] bundleNames = new string[] { ConfigManager.CONFIG_BUNDLE };

	public void StartLoadABs()
	{
		StartCoroutine(LoadABs());
	}

	IEnumerator LoadABs()
	{
		yield return AssetBundleManager.Initialize();

		// All loads are started first so they run side by side, then each is waited for.
		AssetBundleLoadABOperation[] operations = new AssetBundleLoadABOperation[bundleNames.Length];
		for (int i = 0; i < bundleNames.Length; i++)
		{
			operations[i] = AssetBundleManager.LoadAssetBundleAsync(bundleNames[i]);
		}
		for (int i = 0; i < operations.Length; i++)
		{
			yield return operations[i];
		}
	}
}
