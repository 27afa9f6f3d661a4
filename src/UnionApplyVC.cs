using System.Collections.Generic;
using UnityEngine;
using XLua;

/// <summary>
/// Join requests (入盟申请) of the player's alliance, one UnionApplyItemVC per asking player.
/// </summary>
[Hotfix]
public class UnionApplyVC : MonoBehaviour
{
	public UIItemAlloter alloter;

	private void OnEnable()
	{
		this.Refresh();
	}

	/// <summary>
	/// Fetches the alliance's base data again, since the list changes whenever a request is dealt
	/// with, and redraws the rows from its apply list.
	/// </summary>
	public void Refresh()
	{
		if (RecordManager.rec == null)
		{
			return;
		}
		UnionHandler.Extension_UnionId ext = new UnionHandler.Extension_UnionId();
		ext.unionId = RecordManager.rec.LMMap.id;
		new UnionHandler(UnionHandler.Module._base, ext, delegate (bool success, object retBody) {
			if (success)
			{
				RecordManager.Inst.unionBaseData = (class_Record_UnionBase_hx)retBody;
				RecordManager.Inst.func_UpdateUnionRecord_hx();
				this.ShowList(RecordManager.Inst.unionBaseData.apply);
			}
		}).func_Send_hx();
	}

	private void ShowList(Dictionary<string, class_Record_UnionBase_hx.class_ApplyEntry_hx> applies)
	{
		this.alloter.ResetAllItems();
		if (applies == null)
		{
			return;
		}
		foreach (KeyValuePair<string, class_Record_UnionBase_hx.class_ApplyEntry_hx> pair in applies)
		{
			UnionApplyItemVC item = this.alloter.MakeNewItemAndGetComponent<UnionApplyItemVC>();
			item.SetData(pair.Value, pair.Key);
		}
	}
}
