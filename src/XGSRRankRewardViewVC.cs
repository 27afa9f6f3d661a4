/*
 * Rank reward page for one ranking type, person or union, chosen by the type field. On enable it
 * hides the detail panel and runs SetData. SetData reads the event config, finds how many ranks
 * get rewards, rebuilds the reward cards, updates the countdown, and then computes the player's
 * rank and reward status. Refresh also reruns on every record change while the page is enabled,
 * and Update recomputes the countdown every frame. The ranking button fetches the full ranking and
 * opens the detail panel on success. The reward button claims this type's reward and plays the
 * returned items.
 */
using System.Collections.Generic;
using UnityEngine;
using M4u;
using XLua;


[Hotfix(HotfixFlag.Stateless)]
public class XGSRRankRewardViewVC : M4uContextMonoBehaviour
{
	public UIItemAlloter alloter;
	public XGSRRankDetailVC rankDetail;
	public RewardRiser rewardRiser;


	M4uProperty<string> countDown = new M4uProperty<string>();
	public string CountDown
    {
    	get
    	{
    		return countDown.Value;
    	}
    	set
    	{
    		countDown.Value = value;
    	}
    }

    M4uProperty<int> rewardRankNumber = new M4uProperty<int>();
    public int RewardRankNumber
    {
    	get
    	{
    		return rewardRankNumber.Value;
    	}
    	set
    	{
    		rewardRankNumber.Value = value;
    	}
    }

    M4uProperty<XGSRRankRewardStatus> rewardStatus = new M4uProperty<XGSRRankRewardStatus>();
    public XGSRRankRewardStatus RewardStatus
    {
    	get
    	{
    		return rewardStatus.Value;
    	}
    	set
    	{
    		rewardStatus.Value = value;
    	}
    }


    M4uProperty<string> myRank = new M4uProperty<string>();
    public string MyRank
    {
    	get
    	{
    		return myRank.Value;
    	}
    	set
    	{
    		myRank.Value = value;
    	}
    }

	class_Config_XGSR_Main_hx.class_Entry_hx cfg;

	public enum EType
	{
		Person,
		Union
	}
	/// <summary>
	/// Selects which config key, rank array, received flag and request module the page uses.
	/// </summary>
	public EType type;

	public void SetData()
	{
		cfg = RecordManager.Inst.currentXGSREvent.GetEventTemplateConfig();

		if( type == EType.Person )
		{
			RewardRankNumber = ConfigManager.Inst.config_xgsr_rank_reward.GetMaxRewardRank( cfg.personal_rank_reward );
		}
		else if( type == EType.Union )
		{
			RewardRankNumber = ConfigManager.Inst.config_xgsr_rank_reward.GetMaxRewardRank( cfg.union_rank_reward );
		}


		RefreshRewardList();
		// UpdateCountDown must run before Refresh, because Refresh reads the remaining time it
		// stores.
		UpdateCountDown();
		Refresh();
	}

	void OnEnable()
	{
		CommonFunctions.Hide( rankDetail );
		SetData();

		RecordManager.Inst.onRecordChange += Refresh;
	}

	void OnDisable()
	{
		RecordManager.Inst.onRecordChange -= Refresh;
	}

	void Update()
	{
		UpdateCountDown();
	}

	/// <summary>
	/// Time left until close, set by UpdateCountDown and read by Refresh. It goes negative once the
	/// close time has passed.
	/// </summary>
	long time;
	void UpdateCountDown()
	{
		time = RecordManager.Inst.currentXGSREvent.xgsrEventTime.close_ts - NetConfigManager.Inst.SimServerTime;
		CountDown = CommonFunctions.MakeCountDownString( time );
	}

	void RefreshRewardList()
	{
		// If the config has no rewards under this key, the old cards are left as they were.
		string typeName = type == EType.Person ? cfg.personal_rank_reward : cfg.union_rank_reward;

		if( ConfigManager.Inst.config_xgsr_rank_reward.typeDict.ContainsKey( typeName ) == false )
		{
			return;
		}

		Dictionary<int, List<class_Config_RankList_hx.class_Entry_hx>> dict = ConfigManager.Inst.config_xgsr_rank_reward.typeDict[typeName];

		alloter.ResetAllItems();

		// Makes one card per key of the dictionary, each given that key's list of entries.
		foreach( var pair in dict )
		{
			ActivityDetailRewardCardVC item = alloter.MakeNewItemAndGetComponent<ActivityDetailRewardCardVC>();
			item.SetData( pair.Value );
		}
	}

	public void OnClick_Ranking()
	{
		GetFullRanking();
	}

	void GetFullRanking()
	{
		XGSRHandler.PostBody.Extension extension = new XGSRHandler.PostBody.Extension();
		extension.key = RecordManager.Inst.currentEventId;

		// Only success opens the detail panel; a failed request shows nothing.
		XGSRHandler handler = new XGSRHandler( XGSRHandler.Module.get_rank, extension, delegate ( bool success, object retBody )
		{
			if( success == true )
			{
				ShowRanking();
			}
		} );
		handler.func_Send_hx();
	}


	void Refresh()
	{
		int myRankIdx = -1;
		if( type == EType.Person )
		{
			myRankIdx = RecordManager.Inst.currentXGSRRankData.my_prank[0];
		}
		else if( type == EType.Union )
		{
			myRankIdx = RecordManager.Inst.currentXGSRRankData.my_urank[0];
		}
		// Rank indices are zero based: index 0 shows 1 and index 999 shows 1000. An index of 1000
		// or more, or a negative one, shows 1000+.
		if( myRankIdx >= 0 && myRankIdx < 1000 )
		{
			MyRank = ( myRankIdx + 1 ).ToString();
		}
		else
		{
			MyRank = "1000+";
		}

		// Order matters here. An open event with time left is TooEarly whatever the rank. Next, a
		// missing rank, or one at or past RewardRankNumber, is RankTooLow. Then come the received
		// flags, and otherwise the status is Enable. With RewardRankNumber 10, index 9 qualifies
		// and index 10 does not.
		if( RecordManager.Inst.currentXGSREvent.is_open == true && time > 0 )
		{
			RewardStatus = XGSRRankRewardStatus.TooEarly;
		}
		else if( myRankIdx >= RewardRankNumber || myRankIdx < 0 )
		{
			RewardStatus = XGSRRankRewardStatus.RankTooLow;
		}
		else if( type == EType.Person && RecordManager.Inst.currentXGSRPersonalData.got_prank_reward != 0 )
		{
			RewardStatus = XGSRRankRewardStatus.RewardReceived;
		}
		else if( type == EType.Union && RecordManager.Inst.currentXGSRPersonalData.got_urank_reward != 0 )
		{
			RewardStatus = XGSRRankRewardStatus.RewardReceived;
		}
		else
		{
			RewardStatus = XGSRRankRewardStatus.Enable;
		}
	}


	void ShowRanking()
	{
		rankDetail.SetData( type );
		CommonFunctions.Show( rankDetail );
	}


	public void OnClick_GetReward()
	{
		XGSRHandler.PostBody.Extension extension = new XGSRHandler.PostBody.Extension();
		extension.key = RecordManager.Inst.currentEventId;

		// Picks the personal or union reward request by type. Only a successful reply shows the
		// returned items and a message.
		XGSRHandler handler = new XGSRHandler( type == EType.Person ? XGSRHandler.Module.get_prank_reward : XGSRHandler.Module.get_urank_reward, extension, delegate ( bool success, object retBody )
		{
			if( success == true )
			{
				XGSRHandler.RetBody_GetRankReward result = retBody as XGSRHandler.RetBody_GetRankReward;
				rewardRiser.ClearItems();
				rewardRiser.AddThings( result.add );
				rewardRiser.Rise();
				MessageVC.Show( "领取成功" );
			}
		} );
		handler.func_Send_hx();
	}

}
