using System.Collections.Generic;
using M4u;
using XLua;

/// <summary>
/// Celebration of a settled marriage. GSMarry makes one CelebrateInfo per settled child.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class MarryCelebrateVC : M4uContextMonoBehaviour
{
	/// <summary>
	/// One settled marriage: the child (key of marryMap.marrySuc) and the props it brought.
	/// </summary>
	[Hotfix(HotfixFlag.Stateless)]
	public class CelebrateInfo
	{
		public string childKey;
		public Dictionary<string, int> props;

		public CelebrateInfo(string _childKey, Dictionary<string, int> _props)
		{
			childKey = _childKey;
			props = _props;
		}
	}
}
