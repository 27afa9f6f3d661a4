using System.Collections.Generic;
using M4u;
using UnityEngine;
using XLua;

/// <summary>
/// Alliance log (联盟日志) on the alliance main panel: one row per entry of the enter reply's log,
/// each row bound to a UnionLogEntryVM.
/// </summary>
[Hotfix]
public class UnionLogBarVC : MonoBehaviour
{
	public UIItemAlloter alloter;

	public void SetData(List<class_Record_UnionLogEntry_hx> _log)
	{
		this.alloter.ResetAllItems();
		if (_log == null)
		{
			return;
		}
		for (int i = 0; i < _log.Count; i++)
		{
			GameObject item = this.alloter.MakeNewItem();
			M4uContextRoot mcr = item.GetComponent<M4uContextRoot>();
			if (mcr != null)
			{
				// Pooled rows keep their view model, which is only created the first time.
				if (mcr.Context == null)
				{
					mcr.Context = new UnionLogEntryVM();
				}
				UnionLogEntryVM vm = (UnionLogEntryVM)mcr.Context;
				vm.SetData(i + 1, _log[i]);
			}
		}
	}
}
