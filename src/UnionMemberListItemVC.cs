/*
 * One row of the member list. It lazily creates a UnionMemberDetailVM that shares this row's bust,
 * fills it from the record, and decides whether the change-group button shows. Its buttons open
 * the change-group panel or the other-player panel for the row's uid, so SetData must run before
 * either click.
 */
using UnityEngine;
using UnityEngine.UI;
using XLua;
using M4u;

[Hotfix]
public class UnionMemberListItemVC : M4uContextMonoBehaviour
{
	public BustVC bust;
	public UnionMemberDetailVM UnionMember { set; get; }
	private class_Record_UnionMember_Detail_hx data;
	private bool inited;

	private M4uProperty<bool> showChangeGroup = new M4uProperty<bool>();
	public bool ShowChangeGroup
	{
		set { showChangeGroup.Value = value; }
		get { return showChangeGroup.Value; }
	}

	private void TryInit()
	{
		if(!inited)
		{
			// Runs once per item, so repeated SetData calls on a reused row keep the same view
			// model.
			inited = true;
			UnionMember = new UnionMemberDetailVM();
			UnionMember.bust = bust;
		}
	}

	public void SetData(class_Record_UnionMember_Detail_hx _data, bool _changeGroup)
	{
		TryInit();
		data = _data;
		UnionMember.SetData(data);
		bust.SetData(data.iconId, data.guanzhiLevel, string.Empty);
		ShowChangeGroup = CanChangeGroup(data, _changeGroup);
	}

	/// <summary>
	/// True only when the list allows it, the local player's group is admin, and the row is not the
	/// local player.
	/// </summary>
	private bool CanChangeGroup(class_Record_UnionMember_Detail_hx _data, bool _changeGroup)
	{
		if(_changeGroup)
		{
			if(RecordManager.rec.LMMap.group == (int)UnionGroup.admin)
			{
				if(_data.uid != RecordManager.rec.uid)
				{
					return true;
				}
			}
		}
		return false;
	}

	public void OnClick_ChangeGroup()
	{
		ChangeGroupVC vc = CommonObjects.Inst.union.Component.inUnion.changeGroup;
		vc.gameObject.SetActive(true);
		vc.SetData(data.uid);
	}

	public void OnClick_Head()
	{
		CommonObjects.Inst.otherPlayer.Component.SetData(data.uid, null);
		CommonObjects.Inst.otherPlayer.Inst.SetActive(true);
	}
}
