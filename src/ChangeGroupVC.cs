/*
 * Shows the group choices for one member and lets the viewer kick that member. SetData stores the
 * uid and rebuilds one ChangeGroupBtnVC per group, in the order master, elite, member. A
 * successful kick refreshes the member list and hides this panel.
 */
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class ChangeGroupVC : MonoBehaviour
{
	public UIItemAlloter alloter;
	private string uid;

	public void OnClick_Kick()
	{
		UnionHandler.Extension_UserId ext = new UnionHandler.Extension_UserId();
		ext.user_id = this.uid;
		new UnionHandler(UnionHandler.Module.kicked, ext, delegate (bool success, object retBody) {
			if (success)
			{
				MessageVC.Show("已经逐出");
				CommonObjects.Inst.union.Component.inUnion.memberList.Refresh();
				base.gameObject.SetActive(false);
			}
		}).func_Send_hx();
	}

	public void Refresh()
	{
		UnionGroup[] groups = new UnionGroup[] { UnionGroup.master, UnionGroup.elite, UnionGroup.member };
		this.alloter.ResetAllItems();
		for (int i = 0; i < groups.Length; i++)
		{
			GameObject obj = this.alloter.MakeNewItem();
			ChangeGroupBtnVC vc = obj.GetComponent<ChangeGroupBtnVC>();
			vc.SetData(this.uid, groups[i]);
		}
	}

	public void SetData(string _uid)
	{
		this.uid = _uid;
		this.Refresh();
	}
}
