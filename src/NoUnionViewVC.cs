/*
 * View for a player without a union: it opens the create and search panels and can join a random
 * union. A countdown is recomputed every frame from the player's LMMap.time plus UNION_CD,
 * measured against the simulated server time. While the countdown runs, random join is refused.
 */
using M4u;
using System;
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class NoUnionViewVC : M4u.M4uContextMonoBehaviour
{
	public CreateUnionVC createUnion;
	public SearchUnionVC searchUnion;
	private M4uProperty<bool> showCountdown = new M4uProperty<bool>();
	private M4uProperty<string> countdown = new M4uProperty<string>();

	private void DoRandomJoin()
	{
		// The random module is sent with no extension data.
		new UnionHandler(UnionHandler.Module.random, null, delegate (bool success, object retBody) {
			if (success)
			{
				MessageVC.Show("联盟聊天已开启！");
				CommonObjects.Inst.union.Component.Refresh();
			}
		}).func_Send_hx();
	}

	private void OnEnable()
	{
		this.createUnion.gameObject.SetActive(false);
		this.searchUnion.gameObject.SetActive(false);
		this.UpdateCountDown();
	}

	public void OnClick_CreateUnion()
	{
		this.createUnion.gameObject.SetActive(true);
	}

	public void OnClick_RandomJoin()
	{
		if (this.ShowCountdown)
		{
			MessageVC.Show("暂时无法加入新的联盟");
		}
		else
		{
			this.DoRandomJoin();
		}
	}

	public void OnClick_Search()
	{
		this.searchUnion.gameObject.SetActive(true);
	}

	public void OnClick_Rank()
	{
		CommonObjects.Inst.union.Component.rank.gameObject.SetActive(true);
	}

	public void Refresh()
	{
	}

	private void Update()
	{
		this.UpdateCountDown();
	}

	private void UpdateCountDown()
	{
		// Example: with time 1000 and UNION_CD 600, server time 1400 gives an end of 1600 and 200
		// left, so the countdown shows. At 1600 or later it clears.
		long cooldownEnd = RecordManager.rec.LMMap.time + class_Record_Union_hx.UNION_CD;
		long timeLeft = cooldownEnd - NetConfigManager.Inst.SimServerTime;
		if (timeLeft > 0L)
		{
			this.ShowCountdown = true;
			this.Countdown = CommonFunctions.MakeCountDownString(timeLeft);
		}
		else
		{
			this.ShowCountdown = false;
			this.Countdown = string.Empty;
		}
	}

	public bool ShowCountdown
	{
		get
		{
			return this.showCountdown.Value;
		}
		set
		{
			this.showCountdown.Value = value;
		}
	}

	public string Countdown
	{
		get
		{
			return this.countdown.Value;
		}
		set
		{
			this.countdown.Value = value;
		}
	}
}
