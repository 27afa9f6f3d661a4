/*
 * View model for one union member. SetData copies a member record into bindable properties and
 * resolves the level name, group name and build name through ConfigManager. It also turns the
 * login time into an interval text. If a bust is assigned, it is updated with the same record.
 */
using UnityEngine;
using XLua;
using M4u;

[Hotfix]
public class UnionMemberDetailVM : M4uContext
{
	public BustVC bust;
	/// <summary>
	/// Keeps the last record passed to SetData.
	/// </summary>
	private class_Record_UnionMember_Detail_hx data;
	private M4uProperty<string> name = new M4uProperty<string>();
	public string Name
	{
		set { name.Value = value; }
		get { return name.Value; }
	}

	private M4uProperty<long> power = new M4uProperty<long>();
	public long Power
	{
		set { power.Value = value; }
		get { return power.Value; }
	}

	private M4uProperty<string> level = new M4uProperty<string>();
	public string Level
	{
		set { level.Value = value; }
		get { return level.Value; }
	}

	private M4uProperty<int> gxNow = new M4uProperty<int>();
	public int GxNow
	{
		set { gxNow.Value = value; }
		get { return gxNow.Value; }
	}

	private M4uProperty<int> gxTotal = new M4uProperty<int>();
	public int GxTotal
	{
		set { gxTotal.Value = value; }
		get { return gxTotal.Value; }
	}

	private M4uProperty<string> time = new M4uProperty<string>();
	public string Time
	{
		set { time.Value = value; }
		get { return time.Value; }
	}

	private M4uProperty<string> groupName = new M4uProperty<string>();
	public string GroupName
	{
		set { groupName.Value = value; }
		get { return groupName.Value; }
	}

	private M4uProperty<string> buildName = new M4uProperty<string>();
	public string BuildName
	{
		set { buildName.Value = value; }
		get { return buildName.Value; }
	}

	public void SetData(class_Record_UnionMember_Detail_hx _data)
	{
		data = _data;
		Name = data.recordName;
		Power = data.power;
		// guanzhiLevel is used both for the level-name lookup and for the bust.
		Config_PlayerLevelEntry levelEntry = ConfigManager.Inst.FindPlayerLevel(data.guanzhiLevel);
		Level = levelEntry.level_name;
		// GxNow takes gxLast and GxTotal takes gxSn.
		GxNow = data.gxLast;
		GxTotal = data.gxSn;
		GroupName = ConfigManager.Inst.GetUnionGroupName((UnionGroup)data.group);
		// A null build shows a placeholder text; otherwise the build id is looked up in the build
		// table.
		if(data.build == null)
		{
			BuildName = "无";
		}
		else
		{
			class_Config_UnionBuildTable_hx.class_Entry_hx buildEntry = ConfigManager.Inst.config_UnionBuildTable.Find(data.build);
			BuildName = buildEntry.name;
		}
		Time = CommonFunctions.MakeTimeIntervalText(_data.loginTime);
		// bust is optional here; UnionMemberListItemVC assigns it when it creates this view model.
		if(bust != null)
		{
			bust.SetData(data.iconId, data.guanzhiLevel, string.Empty);
		}
	}
}
