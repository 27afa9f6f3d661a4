using UnityEngine;
using M4u;
using XLua;


/// <summary>
/// Token exchange (积分兑换) view of the XGSR event UI: one XGSRStore_ItemVC per row of the
/// token-exchange table, redrawn when the record changes so the remaining times follow the buys.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class XGSRStoreVC : M4uContextMonoBehaviour
{
	public UIItemAlloter alloter;

	M4uProperty<long> token = new M4uProperty<long>();
	public long Token
    {
    	get
    	{
    		return token.Value;
    	}
    	set
    	{
    		token.Value = value;
    	}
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
		// Without the player's data for the current event there is nothing to count against.
		if( RecordManager.Inst.currentXGSRPersonalData == null )
		{
			return;
		}

		Token = RecordManager.Inst.currentXGSRPersonalData.token;

		alloter.ResetAllItems();
		foreach( var cfg in ConfigManager.Inst.config_xgsr_token_exchange.array )
		{
			XGSRStore_ItemVC item = alloter.MakeNewItemAndGetComponent<XGSRStore_ItemVC>();
			item.SetData( cfg );
		}
	}
}
