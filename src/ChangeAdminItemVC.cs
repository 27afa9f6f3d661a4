using M4u;
using UnityEngine;
using XLua;

/// <summary>
/// One candidate in the change-admin (转让盟主) list; clicking it hands the admin seat to that member.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class ChangeAdminItemVC : M4uContextMonoBehaviour
{
	public BustVC bust;
	public UnionMemberDetailVM UnionMember { set; get; }
	private class_Record_UnionMember_Detail_hx data;
	private bool inited;

	private void TryInit()
	{
		if (!this.inited)
		{
			this.inited = true;
			this.UnionMember = new UnionMemberDetailVM();
			this.UnionMember.bust = this.bust;
		}
	}

	public void SetData(class_Record_UnionMember_Detail_hx _data)
	{
		this.TryInit();
		this.data = _data;
		this.UnionMember.SetData(this.data);
	}

	public void OnClick()
	{
		ConfirmWindowVC.Show(string.Format("是否将盟主转让给{0}", this.data.recordName), (bool yes) =>
		{
			if (yes)
			{
				this.DoChangeAdmin();
			}
		}, ConfirmWindowVC.Style.YesAndNo);
	}

	/// <summary>
	/// The admin seat is a union group (UnionGroup.admin), assigned with the group request. On success
	/// the panel closes and the root refreshes, since the player is no longer the admin.
	/// </summary>
	private void DoChangeAdmin()
	{
		UnionHandler.Extension_Group ext = new UnionHandler.Extension_Group();
		ext.user_id = this.data.uid;
		ext.auth = (int)UnionGroup.admin;
		new UnionHandler(UnionHandler.Module.group, ext, (bool success, object retBody) => {
			if (success)
			{
				MessageVC.Show(string.Format("{0} 成为了盟主", this.data.recordName));
				CommonObjects.Inst.union.Component.inUnion.changeAdmin.gameObject.SetActive(false);
				CommonObjects.Inst.union.Component.Refresh();
			}
		}).func_Send_hx();
	}
}
