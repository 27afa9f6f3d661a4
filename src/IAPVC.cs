using M4u;
using XLua;

/// <summary>
/// Top-up screen (prefab IAP), shown by GSIAP: one card per product of the IAP table; a card buys
/// its product.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class IAPVC : M4uContextMonoBehaviour
{
	// one IAPItemVC per product
	public UIItemAlloter alloter;

	// the VIP privileges panel, shown by OnClick_VIPInfo; its close button hides it
	public IAP_VIPInfoVC vipInfo;

	void OnEnable()
	{
		alloter.ResetAllItems();
		class_Config_IAPTable_hx.class_Entry_hx[] list = ConfigManager.Inst.config_IAPTable.array;
		for (int i = 0; i < list.Length; i++)
		{
			alloter.MakeNewItemAndGetComponent<IAPItemVC>().SetData(list[i]);
		}
	}

	public void OnClick_Buy(IAPItemVC _card)
	{
		IAPManager.Inst.func_BuyProduct_hx(_card.productId);
	}

	public void OnClick_VIPInfo()
	{
		vipInfo.gameObject.SetActive(true);
	}
}
