/*
 * One row in the union's join-request list. SetData stores the applicant's uid and shows the name,
 * the rank name from level config and the power. The yes and no buttons send the decision as
 * exc_mode 1 or 0. On success the apply list is refreshed, and the union base record is fetched
 * again and saved locally.
 */
using M4u;
using System;
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class UnionApplyItemVC : M4u.M4uContextMonoBehaviour
{
	private string uid;
	private M4uProperty<string> name = new M4uProperty<string>();
	private M4uProperty<string> level = new M4uProperty<string>();
	private M4uProperty<long> power = new M4uProperty<long>();

	public void DoApply(bool yes)
	{
		UnionHandler.Extension_DealApply ext = new UnionHandler.Extension_DealApply();
		ext.user_id = this.uid;
		ext.exc_mode = !yes ? 0 : 1;
		new UnionHandler(UnionHandler.Module.dealApply, ext, delegate (bool success, object retBody) {
			if (success)
			{
				CommonObjects.Inst.union.Component.inUnion.apply.Refresh();
				this.UpdateBaseInfo();
			}
		}).func_Send_hx();
	}

	public void OnClick_Yes()
	{
		this.DoApply(true);
	}

	public void Onclick_No()
	{
		this.DoApply(false);
	}

	public void SetData(class_Record_UnionBase_hx.class_ApplyEntry_hx data, string _uid)
	{
		this.uid = _uid;
		this.Name = data.recordName;
		// If no level config entry matches, Level keeps whatever text the row showed before.
		Config_PlayerLevelEntry cfg = ConfigManager.Inst.FindPlayerLevel(data.guanzhiLevel);
		if (cfg != null)
		{
			this.Level = cfg.level_name;
		}
		this.Power = data.power;
	}

	private void UpdateBaseInfo()
	{
		UnionHandler.Extension_UnionId ext = new UnionHandler.Extension_UnionId();
		ext.unionId = RecordManager.rec.LMMap.id;
		new UnionHandler(UnionHandler.Module._base, ext, delegate (bool success, object retBody) {
			if (success)
			{
				RecordManager.Inst.unionBaseData = (class_Record_UnionBase_hx)retBody;
				RecordManager.Inst.func_UpdateUnionRecord_hx();
			}
		}).func_Send_hx();
	}

	public string Name
	{
		get
		{
			return this.name.Value;
		}
		set
		{
			this.name.Value = value;
		}
	}

	public string Level
	{
		get
		{
			return this.level.Value;
		}
		set
		{
			this.level.Value = value;
		}
	}

	public long Power
	{
		get
		{
			return this.power.Value;
		}
		set
		{
			this.power.Value = value;
		}
	}
}
