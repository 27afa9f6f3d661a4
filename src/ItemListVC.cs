using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XLua;

/// <summary>
/// Grid of item cells of the inventory screen: one ItemVC per id, showing the count the player
/// holds. Tapping a cell hands the cell's GameObject to del.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class ItemListVC : MonoBehaviour
{
	public delegate void Delegate(GameObject go);

	// called with the tapped cell
	public Delegate del;

	// one ItemVC cell per item
	public UIItemAlloter alloter;

	// cells whose button already calls OnClick_Cell (cells are pooled and reused)
	List<GameObject> hookedCells = new List<GameObject>();

	/// <summary>
	/// Rebuilds the cells in the order of the list.
	/// </summary>
	public void SetData(List<string> _itemIds)
	{
		alloter.ResetAllItems();
		for (int i = 0; i < _itemIds.Count; i++)
		{
			GameObject cell = alloter.MakeNewItem();
			ItemVC vc = cell.GetComponent<ItemVC>();
			vc.SetData(_itemIds[i], RecordManager.Inst.func_GetPropsNumber_hx(_itemIds[i]));
			HookCell(cell);
		}
	}

	void HookCell(GameObject _cell)
	{
		if (hookedCells.Contains(_cell))
		{
			return;
		}
		Button button = _cell.GetComponent<Button>();
		if (button != null)
		{
			button.onClick.AddListener(() => OnClick_Cell(_cell));
			hookedCells.Add(_cell);
		}
	}

	void OnClick_Cell(GameObject _cell)
	{
		if (del != null)
		{
			del(_cell);
		}
	}
}
