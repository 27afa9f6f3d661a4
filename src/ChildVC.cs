using M4u;
using XLua;

/// <summary>
/// Children screen (prefab Child), shown by GSChild. Its buttons send the child actions for one
/// child or for all of them; the replies change the record, which the views follow.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class ChildVC : M4uContextMonoBehaviour
{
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
	/// A refused request changes nothing; the handler calls back on every status, so a callback is given.
	/// </summary>
	void Send(ChildHandler.Module module, string childId, string name)
	{
		ChildHandler request = new ChildHandler(module, (bool success, object retBody) => { }, childId, name);
		request.func_Send_hx();
	}
}
