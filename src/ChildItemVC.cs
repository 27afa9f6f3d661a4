using M4u;
using XLua;

/// <summary>
/// One child of the children screen (ChildVC): its name and stage; its buttons send the screen's
/// actions for this child.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class ChildItemVC : M4uContextMonoBehaviour
{
	public string childId;

	M4uProperty<string> childName = new M4uProperty<string>();
	public string ChildName { get { return childName.Value; } set { childName.Value = value; } }

	M4uProperty<ChildMode> mode = new M4uProperty<ChildMode>();
	public ChildMode Mode { get { return mode.Value; } set { mode.Value = value; } }

	public void SetData(string _childId, class_Record_Child_hx _child)
	{
		childId = _childId;
		ChildName = _child.name;
		Mode = _child.childMode;
	}

	public void OnClick_Rename()
	{
		CommonObjects.Inst.child.Component.OnClick_Rename(childId);
	}

	public void OnClick_BringUp()
	{
		CommonObjects.Inst.child.Component.OnClick_BringUp(childId);
	}

	public void OnClick_Restore()
	{
		CommonObjects.Inst.child.Component.OnClick_Restore(childId);
	}

	public void OnClick_Exam()
	{
		CommonObjects.Inst.child.Component.OnClick_Exam(childId);
	}
}
