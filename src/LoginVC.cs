using UnityEngine;
using XLua;

/// <summary>
/// Login screen (prefab Login), shown by GSLogin, which starts the asset bundle loading through it.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class LoginVC : MonoBehaviour
{
	// loads the game's asset bundles in the background
	public AssetBundleLoader assetbundle;
}
