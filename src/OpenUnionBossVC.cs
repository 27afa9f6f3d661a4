/*
 * Lets the player start a union boss, paid with personal gold or union wealth. SetData loads the
 * boss config entry and captures both balances. Each open button compares the captured balance
 * against the cost before sending the open request. On success the request closes this panel and
 * refreshes the boss panel.
 */
using M4u;
using System;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class OpenUnionBossVC : M4u.M4uContextMonoBehaviour
{
	private string bossId;
	private M4uProperty<string> bossName = new M4uProperty<string>();
	private M4uProperty<int> needMoney = new M4uProperty<int>();
	private M4uProperty<int> haveMoney = new M4uProperty<int>();
	private M4uProperty<int> needGold = new M4uProperty<int>();
	private M4uProperty<long> haveGold = new M4uProperty<long>();

	public void OpenWithGold()
	{
		if (this.HaveGold >= this.NeedGold)
		{
			this.SendRequest(true);
		}
		else
		{
			// Short gold offers a jump to the IAP state; short wealth only shows a message.
			ConfirmWindowVC.Show(string.Format("{0}不足，是否前往充值", CommonFunctions.GetResName(ResourceType.gold)), delegate (bool yes) {
				if (yes)
				{
					GameStateManager.Inst.ToState(GameStateEnum.IAP);
				}
			}, ConfirmWindowVC.Style.Yes);
		}
	}

	public void OpenWithMoney()
	{
		if (this.HaveMoney >= this.NeedMoney)
		{
			this.SendRequest(false);
		}
		else
		{
			MessageVC.Show("联盟财富不足");
		}
	}

	private void SendRequest(bool useGold)
	{
		UnionHandler.Extension_OpenBoss ext = new UnionHandler.Extension_OpenBoss();
		ext.bossId = this.bossId;
		// The payment kind is sent as the string gold or exp; paying with union wealth sends exp.
		ext.exc = !useGold ? "exp" : "gold";
		new UnionHandler(UnionHandler.Module.open, ext, delegate (bool success, object retBody) {
			if (success)
			{
				base.gameObject.SetActive(false);
				CommonObjects.Inst.union.Component.inUnion.boss.Refresh();
			}
		}).func_Send_hx();
	}

	public void SetData(string _bossId)
	{
		this.bossId = _bossId;
		class_Config_UnionBossTable_hx.class_Entry_hx cfg = ConfigManager.Inst.config_UnionBossTable.Find(this.bossId);
		this.BossName = cfg.name;
		this.NeedMoney = cfg.cost;
		// Both balances are read only here, so the open buttons compare against these values until
		// SetData runs again.
		this.HaveMoney = (int)RecordManager.Inst.unionBaseData.wealth;
		this.NeedGold = cfg.gold;
		this.HaveGold = RecordManager.rec.gold;
	}

	public string BossName
	{
		get
		{
			return this.bossName.Value;
		}
		set
		{
			this.bossName.Value = value;
		}
	}

	public int NeedMoney
	{
		get
		{
			return this.needMoney.Value;
		}
		set
		{
			this.needMoney.Value = value;
		}
	}

	public int HaveMoney
	{
		get
		{
			return this.haveMoney.Value;
		}
		set
		{
			this.haveMoney.Value = value;
		}
	}

	public int NeedGold
	{
		get
		{
			return this.needGold.Value;
		}
		set
		{
			this.needGold.Value = value;
		}
	}

	public long HaveGold
	{
		get
		{
			return this.haveGold.Value;
		}
		set
		{
			this.haveGold.Value = value;
		}
	}
}
