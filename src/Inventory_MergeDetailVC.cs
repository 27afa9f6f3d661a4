using M4u;
using XLua;

/// <summary>
/// Merge detail window of the inventory screen (InventoryVC.mergeDetail), hidden when the inventory opens.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class Inventory_MergeDetailVC : M4uContextMonoBehaviour
{
}
