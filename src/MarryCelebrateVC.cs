using System.Collections.Generic;
using M4u;
using XLua;

/// <summary>
/// Celebration of a settled marriage: the child's name and the wedding gifts. GSMarry makes one
/// CelebrateInfo per settled child; closing shows the next one (MarryVC.ShowCelebrate).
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

	// one ItemVC per gift
	public UIItemAlloter alloter;

	M4uProperty<string> childName = new M4uProperty<string>();
	public string ChildName
	{
		get { return childName.Value; }
		set { childName.Value = value; }
	}

	public void SetData(CelebrateInfo _info)
	{
		ChildName = RecordManager.Inst.func_FindChild_hx(_info.childKey).name;
		alloter.ResetAllItems();
		foreach (KeyValuePair<string, int> prop in _info.props)
		{
			alloter.MakeNewItem().GetComponent<ItemVC>().SetData(prop.Key, prop.Value);
		}
	}

	public void OnClick_Close()
	{
		CommonObjects.Inst.marry.Component.ShowCelebrate();
	}
}
