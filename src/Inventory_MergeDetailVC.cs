using M4u;
using XLua;

/// <summary>
/// Merge detail window of the inventory screen (InventoryVC.mergeDetail), hidden when the inventory
/// opens: the item to make, one cell per material (needed and held), and the merge of one.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class Inventory_MergeDetailVC : M4uContextMonoBehaviour
{
	// one ItemVC per material
	public UIItemAlloter materialAlloter;

	ItemVM item = new ItemVM();

	public ItemVM Item
	{
		get { return item; }
	}

	public void SetData(string _itemId)
	{
		gameObject.SetActive(true);
		Item.SetData(_itemId);

		materialAlloter.ResetAllItems();
		for (int i = 0; i < Item.itemConfig.merge.Count; i++)
		{
			materialAlloter.MakeNewItemAndGetComponent<ItemVC>().SetData(Item.itemConfig.merge[i]);
		}
	}

	public void OnClick_Merge()
	{
		PropsUseHandler handler = new PropsUseHandler(Item.itemId, 1, OnMerge, string.Empty);
		handler.SetIsMaterial();
		handler.func_Send_hx();
	}

	void OnMerge(bool success, object ret)
	{
		if (success)
		{
			SetData(Item.itemId);
		}
	}
}
