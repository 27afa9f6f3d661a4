using System.Collections.Generic;
using M4u;
using UnityEngine;
using XLua;

/// <summary>
/// Merge page of the inventory screen (InventoryVC.merge): one cell per item made from materials,
/// in config order; a cell opens the merge detail of that item.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class Inventory_MergeVC : M4uContextMonoBehaviour
{
	public ItemListVC itemList;

	void Awake()
	{
		itemList.del = OnClick_Item;
	}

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
		List<string> list = new List<string>();
		for (int i = 0; i < ConfigManager.Inst.itemKeys.Count; i++)
		{
			string key = ConfigManager.Inst.itemKeys[i];
			if (ConfigManager.Inst.FindItem(key).merge.Count > 0)
			{
				list.Add(key);
			}
		}
		itemList.SetData(list);
	}

	void OnClick_Item(GameObject go)
	{
		CommonObjects.Inst.inventory.Component.mergeDetail.SetData(go.GetComponent<ItemVC>().Item.itemId);
	}
}
