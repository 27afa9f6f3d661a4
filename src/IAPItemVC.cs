using M4u;
using XLua;

/// <summary>
/// One product card of the top-up screen (IAPVC): the gold a product of the IAP table gives and its
/// price in yuan.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class IAPItemVC : M4uContextMonoBehaviour
{
	public string productId;

	M4uProperty<int> gold = new M4uProperty<int>();
	public int Gold { get { return gold.Value; } set { gold.Value = value; } }

	M4uProperty<int> price = new M4uProperty<int>();
	public int Price { get { return price.Value; } set { price.Value = value; } }

	public void SetData(class_Config_IAPTable_hx.class_Entry_hx _entry)
	{
		productId = _entry.id;
		Gold = _entry.normal;
		Price = _entry.pay;
	}
}
