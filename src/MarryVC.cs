using System.Collections.Generic;
using M4u;
using XLua;

/// <summary>
/// Marriage screen (prefab Marry), shown by GSMarry. GSMarry empties the celebration list after the
/// marry map arrives and adds one entry per marriage it settles.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class MarryVC : M4uContextMonoBehaviour
{
	// settled marriages still to celebrate
	public List<MarryCelebrateVC.CelebrateInfo> needCelebrateChildren = new List<MarryCelebrateVC.CelebrateInfo>();
}
