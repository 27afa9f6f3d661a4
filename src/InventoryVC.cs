/*
 * Shell for the inventory screen that keeps the red-dot flag ShowNotice true whenever any
 * configured item reports that it can be merged. It recomputes the flag on enable and on every
 * record change while active. On enable it also hides the merge detail panel and selects the first
 * toggle.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[XLua.Hotfix]
public class InventoryVC : M4u.M4uContextMonoBehaviour
{
	public Inventory_MergeVC merge;

	public Inventory_MergeDetailVC mergeDetail;

	public ToggleGroupEx toggleGroupEx;
	/// <summary>
	/// 是否显示提示（用来小红点）
	/// </summary>

	M4u.M4uProperty<bool> showNotice = new M4u.M4uProperty<bool>();

	public bool ShowNotice
	{
		get { return showNotice.Value; }
		set { showNotice.Value = value; }
	}

	private void Refresh()
	{
		// Skipped until a record exists.
		if (RecordManager.rec == null) return;
		ShowNotice = CheckShowNotice();
	}

	private bool CheckShowNotice()
	{
		bool result = false;
		if (ConfigManager.Inst.config_ItemDict != null)
		{
			foreach (var kv in ConfigManager.Inst.config_ItemDict)
			{
				if (kv.Value.IsMergeEnable())
				{
					result = true;
					break;
				}
			}
		}
		return result;
	}
	void OnEnable()
	{
		mergeDetail.gameObject.SetActive(false);
		Refresh();
		RecordManager.Inst.onRecordChange += Refresh;
		toggleGroupEx.activateFirstToggle();
	}

	void OnDisable()
	{
		RecordManager.Inst.onRecordChange -= Refresh;
	}

}
