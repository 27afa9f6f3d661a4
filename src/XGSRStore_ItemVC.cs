/*
 * One row of the token store. SetData keeps the exchange entry, shows its item and price, and
 * computes remaining purchases as the limit minus the times already bought, read from the personal
 * data. Refresh reruns on enable so the count stays current. OnClick_Buy checks the remaining
 * times and the token balance before DoBuy sends the redeem request. On success, DoBuy shows the
 * bought item rising.
 */
using UnityEngine;
using M4u;
using XLua;


[Hotfix(HotfixFlag.Stateless)]
public class XGSRStore_ItemVC : ItemVC
{
	M4uProperty<int> cost = new M4uProperty<int>();
	public int Cost
    {
    	get
    	{
    		return cost.Value;
    	}
    	set
    	{
    		cost.Value = value;
    	}
    }

	M4uProperty<int> times = new M4uProperty<int>();
	public int Times
    {
    	get
    	{
    		return times.Value;
    	}
    	set
    	{
    		times.Value = value;
    	}
    }


    public void SetData( class_Config_XGSR_TokenExchange_hx.class_Entry_hx _cfg )
    {
    	cfg = _cfg;
    	// A null entry stops here and leaves cfg null, so Refresh returns early from then on.
    	if( cfg == null )
    	{
    		return;
    	}

    	base.SetData( cfg.item_id, 1 );
    	Cost = cfg.price;

    	Refresh();
    }

    class_Config_XGSR_TokenExchange_hx.class_Entry_hx cfg;

    protected void OnEnable()
    {
    	base.OnEnable();
    	Refresh();
    }

    void Refresh()
    {
    	int used = 0;
    	if( cfg == null )
    	{
    		return;
    	}

    	// TryGetValue leaves used at 0 when the item was never bought, so Times starts at the full
    	// limit. A limit of 5 with 2 bought gives 3.
    	RecordManager.Inst.currentXGSRPersonalData.token_buy_times.TryGetValue( cfg.item_id, out used );

    	Times = cfg.limit - used;
    }

    public RewardRiser rewardRiser;

    public void OnClick_Buy()
    {
    	if( Times <= 0 )
    	{
    		MessageVC.Show( "兑换次数已经用完" );
    		return;
    	}
    	if( RecordManager.Inst.currentXGSRPersonalData.token < Cost )
    	{
    		MessageVC.Show( "积分不足" );
    		return;
    	}

    	DoBuy();
    }

    void DoBuy()
    {
    	XGSRHandler.PostBody.Extension extension = new XGSRHandler.PostBody.Extension();
    	extension.key = RecordManager.Inst.currentEventId;
    	extension.props_id = cfg.item_id;

    	XGSRHandler handler = new XGSRHandler( XGSRHandler.Module.redeem_token, extension, delegate ( bool success, object retBody )
	    {
	    	if( success == true )
	    	{
	    		MessageVC.Show( "购买成功" );
	    		rewardRiser.ClearItems();
	    		rewardRiser.AddThing( new ThingGroup( cfg.item_id, 1L ) );
	    		rewardRiser.Rise();
	    	}
	    } );
	    handler.func_Send_hx();
    }


}
