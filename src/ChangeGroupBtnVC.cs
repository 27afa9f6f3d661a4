/*
 * Drives one group-assignment button for a single member. SetData stores the member uid and target
 * group and caches the Button once, then Refresh fills the bound name, seat count and
 * current-group flag from locally held member records and decides whether the button can be
 * pressed. OnClick checks the member's gxSn against the configured requirement for the group
 * before sending the assignment. On success it refreshes both the member list and the group panel,
 * so every button recomputes its state.
 */
using M4u;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class ChangeGroupBtnVC : M4uContextMonoBehaviour
{
	[HideInInspector]
	public string uid;
	[HideInInspector]
	public UnionGroup group;
	[HideInInspector]
	private Button btn;
	private bool inited;
	private M4uProperty<string> groupName = new M4uProperty<string>();
	private M4uProperty<bool> showNum = new M4uProperty<bool>();
	private M4uProperty<int> curNum = new M4uProperty<int>();
	private M4uProperty<int> maxNum = new M4uProperty<int>();
	private M4uProperty<bool> isCurGroup = new M4uProperty<bool>();

	/// <summary>
	/// Counts the local member detail records whose group equals the given group, so the result is
	/// only as current as unionMemberDetailData.
	/// </summary>
	private int CountCurGroupMember(UnionGroup _group)
	{
		int count = 0;
		List<class_Record_UnionMember_Detail_hx> details = RecordManager.Inst.unionMemberDetailData;
		for (int i = 0; i < details.Count; i++)
		{
			if (details[i].group == (int)_group)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Seat limit per group: master allows 2, elite allows union level plus one (level 3 gives 4),
	/// and any other group gets 1. Refresh hides and ignores the count for plain members.
	/// </summary>
	private int GetMaxGroupMember(UnionGroup _group)
	{
		int num = 1;
		if (_group == UnionGroup.master)
		{
			num = 2;
		}
		else if (_group == UnionGroup.elite)
		{
			num = RecordManager.Inst.unionBaseData.level + 1;
		}
		return num;
	}

	public void OnClick()
	{
		UnionHandler.Extension_Group ext = new UnionHandler.Extension_Group();
		ext.user_id = this.uid;
		ext.auth = (int)this.group;
		// The comparison below reads gxSn straight from this lookup, so the member must be present
		// in the local detail list.
		class_Record_UnionMember_Detail_hx detail = RecordManager.Inst.func_FindUnionMemberDetailData_hx(this.uid);
		int requiredGX = ConfigManager.Inst.GetUnionGroupGXRequired(this.group);
		if (detail.gxSn >= requiredGX)
		{
			new UnionHandler(UnionHandler.Module.group, ext, (bool success, object retBody) => {
				if (success)
				{
					MessageVC.Show(string.Format("{0} 指派成功", this.GroupName));
					CommonObjects.Inst.union.Component.inUnion.memberList.Refresh();
					CommonObjects.Inst.union.Component.inUnion.changeGroup.Refresh();
				}
			}).func_Send_hx();
		}
		else
		{
			MessageVC.Show(string.Format("需要{0}贡献", requiredGX));
		}
	}

	private void Refresh()
	{
		this.GroupName = ConfigManager.Inst.GetUnionGroupName(this.group);
		this.ShowNum = this.group != UnionGroup.member;
		this.CurNum = this.CountCurGroupMember(this.group);
		this.MaxNum = this.GetMaxGroupMember(this.group);
		class_Record_UnionMember_Detail_hx detail = RecordManager.Inst.func_FindUnionMemberDetailData_hx(this.uid);
		this.IsCurGroup = detail.group == (int)this.group;
		// Disabled when the member is already in this group or the group has no free seat; plain
		// members have no seat count, so that group always has room.
		this.btn.interactable = !this.IsCurGroup && (!this.ShowNum || this.CurNum < this.MaxNum);
	}

	public void SetData(string _uid, UnionGroup _group)
	{
		// TryInit has to run before Refresh, because Refresh sets the cached button's interactable
		// state.
		this.TryInit();
		this.uid = _uid;
		this.group = _group;
		this.Refresh();
	}

	private void TryInit()
	{
		if (!this.inited)
		{
			this.inited = true;
			this.btn = base.GetComponent<Button>();
		}
	}

	public string GroupName
	{
		get
		{
			return this.groupName.Value;
		}
		set
		{
			this.groupName.Value = value;
		}
	}

	public bool ShowNum
	{
		get
		{
			return this.showNum.Value;
		}
		set
		{
			this.showNum.Value = value;
		}
	}

	public int CurNum
	{
		get
		{
			return this.curNum.Value;
		}
		set
		{
			this.curNum.Value = value;
		}
	}

	public int MaxNum
	{
		get
		{
			return this.maxNum.Value;
		}
		set
		{
			this.maxNum.Value = value;
		}
	}

	public bool IsCurGroup
	{
		get
		{
			return this.isCurGroup.Value;
		}
		set
		{
			this.isCurGroup.Value = value;
		}
	}
}
