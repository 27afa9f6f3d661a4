/*
 * Full ranking list for either persons or unions. SetData picks the matching array from the cached
 * rank data and rebuilds one row per entry. It then fills the player's own row from elements 0 and
 * 1 of the matching my-rank array. The row uses the record's name and uid for persons, or the
 * union's name and id for unions.
 */
using System;
using UnityEngine;
using M4u;
using XLua;


[Hotfix(HotfixFlag.Stateless)]
public class XGSRRankDetailVC : M4uContextMonoBehaviour
{
	public UIItemAlloter alloter;
	public RankEntryVC myInfo;


	M4uProperty<XGSRRankRewardViewVC.EType> type = new M4uProperty<XGSRRankRewardViewVC.EType>();
	public XGSRRankRewardViewVC.EType Type
    {
    	get
    	{
    		return type.Value;
    	}
    	set
    	{
    		type.Value = value;
    	}
    }

	public void SetData( XGSRRankRewardViewVC.EType _type )
	{
		Type = _type;

		RankHandler.RetBody_Get.RankEntry[] data = Type == XGSRRankRewardViewVC.EType.Person ? RecordManager.Inst.currentXGSRRankData.pranking : RecordManager.Inst.currentXGSRRankData.uranking;

		alloter.ResetAllItems();
		for( int i = 0; i < data.Length; ++i )
		{
			GameObject newItem = alloter.MakeNewItem();
			RankEntryVC entryVC = newItem.GetComponent<RankEntryVC>();
			// Rows whose prefab lacks the component are still made but stay unfilled.
			if( entryVC != null )
			{
				entryVC.SetData( data[i] );
			}
		}

		if( Type == XGSRRankRewardViewVC.EType.Person )
		{
			myInfo.SetData( RecordManager.Inst.currentXGSRRankData.my_prank[0], RecordManager.rec.recordName, RecordManager.rec.uid, RecordManager.Inst.currentXGSRRankData.my_prank[1] );
		}
		else
		{
			myInfo.SetData( RecordManager.Inst.currentXGSRRankData.my_urank[0], RecordManager.Inst.currentXGSRRankData.union_name, RecordManager.rec.LMMap.id.ToString(), RecordManager.Inst.currentXGSRRankData.my_urank[1] );
		}
	}
}
