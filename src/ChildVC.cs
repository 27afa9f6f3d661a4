using M4u;
using XLua;

/// <summary>
/// Children screen (prefab Child), shown by GSChild: one item per child of the record, whose buttons
/// send the child actions for that child; the screen's own buttons act on all of them. The replies
/// change the record, which the list follows.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class ChildVC : M4uContextMonoBehaviour
{
	// one ChildItemVC per child of the record
	public UIItemAlloter alloter;

	void OnEnable()
	{
		Refresh();
		RecordManager.Inst.onRecordChange += Refresh;
	}

	void OnDisable()
	{
		RecordManager.Inst.onRecordChange -= Refresh;
	}

	void Refresh()
	{
		alloter.ResetAllItems();
		foreach (System.Collections.Generic.KeyValuePair<string, class_Record_Child_hx> pair in RecordManager.rec.chidrenMap)
		{
			alloter.MakeNewItemAndGetComponent<ChildItemVC>().SetData(pair.Key, pair.Value);
		}
	}

	public void OnClick_Rename(string childId)
	{
		NameWindowVC.Show((yes, name) =>
		{
			if (yes)
			{
				Send(ChildHandler.Module.renamed, childId, name);
			}
		});
	}

	public void OnClick_BringUp(string childId)
	{
		Send(ChildHandler.Module.bringup, childId, string.Empty);
	}

	public void OnClick_Restore(string childId)
	{
		Send(ChildHandler.Module.restore, childId, string.Empty);
	}

	public void OnClick_RestoreAll()
	{
		Send(ChildHandler.Module.restoreAll, string.Empty, string.Empty);
	}

	public void OnClick_Exam(string childId)
	{
		Send(ChildHandler.Module.exam, childId, string.Empty);
	}

	public void OnClick_OneKey()
	{
		Send(ChildHandler.Module.onekey, string.Empty, string.Empty);
	}

	public void OnClick_NewSeat()
	{
		Send(ChildHandler.Module.create, string.Empty, string.Empty);
	}

	/// <summary>
	/// A refused request changes nothing.
	/// </summary>
	void Send(ChildHandler.Module module, string childId, string name)
	{
		ChildHandler request = new ChildHandler(module, (bool success, object retBody) => { }, childId, name);
		request.func_Send_hx();
	}
}
