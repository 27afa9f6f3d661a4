using M4u;
using XLua;

/// <summary>
/// Merge page of the inventory screen (InventoryVC.merge).
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class Inventory_MergeVC : M4uContextMonoBehaviour
{
}
