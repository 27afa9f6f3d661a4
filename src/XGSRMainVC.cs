/*
 * Main page of the event. On enable it formats the event's start and close timestamps, reads
 * whether the event is open, and subscribes Refresh to record changes until the page is disabled.
 * Its click handlers open the weapon, battle, store and rank panels found on the helper's current
 * UI root. Opening the battle panel is refused with a message while the event is closed.
 */
using UnityEngine;
using M4u;
using XLua;


[Hotfix(HotfixFlag.Stateless)]
public class XGSRMainVC : M4uContextMonoBehaviour
{
	M4uProperty<string> startDate = new M4uProperty<string>();
	public string StartDate
    {
    	get
    	{
    		return startDate.Value;
    	}
    	set
    	{
    		startDate.Value = value;
    	}
    }

	M4uProperty<string> closeDate = new M4uProperty<string>();
	public string CloseDate
    {
    	get
    	{
    		return closeDate.Value;
    	}
    	set
    	{
    		closeDate.Value = value;
    	}
    }

	M4uProperty<bool> isOpen = new M4uProperty<bool>();
	public bool IsOpen
    {
    	get
    	{
    		return isOpen.Value;
    	}
    	set
    	{
    		isOpen.Value = value;
    	}
    }


	void OnEnable()
	{
		StartDate = CommonFunctions.MakeDateString( RecordManager.Inst.currentXGSREvent.xgsrEventTime.start_ts );
		CloseDate = CommonFunctions.MakeDateString( RecordManager.Inst.currentXGSREvent.xgsrEventTime.close_ts );

		// Refresh runs once before subscribing, so IsOpen is correct even if no record change
		// arrives.
		Refresh();

		RecordManager.Inst.onRecordChange += Refresh;
	}

	void OnDisable()
	{
		RecordManager.Inst.onRecordChange -= Refresh;
	}

	public void Refresh()
	{
		if( RecordManager.Inst.currentXGSREvent != null )
		{
			IsOpen = RecordManager.Inst.currentXGSREvent.is_open;
		}
	}


	public void OnClick_Weapon()
	{
		CommonFunctions.Show( MonoSingleton<XGSRHelper>.instance.currentXgsrUIRoot.weapon );
	}

	public void OnClick_Battle()
	{
		// Uses IsOpen as set by the last Refresh, not a fresh read of the event.
		if( IsOpen == false )
		{
			MessageVC.Show( "活动已经结束了" );
			return;
		}

		CommonFunctions.Show( MonoSingleton<XGSRHelper>.instance.currentXgsrUIRoot.battle );
	}

	public void OnClick_Exchange()
	{
		CommonFunctions.Show( MonoSingleton<XGSRHelper>.instance.currentXgsrUIRoot.store );
	}

	public void OnClick_Rank()
	{
		CommonFunctions.Show( MonoSingleton<XGSRHelper>.instance.currentXgsrUIRoot.rank );
	}

}
