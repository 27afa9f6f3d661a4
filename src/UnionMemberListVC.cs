/*
 * Member list of the current union. SendRequest asks the server for member details of the local
 * union id, and on success Refresh rebuilds the rows from
 * RecordManager.Inst.unionMemberDetailData. Quit shows the shared confirm window and, on yes,
 * sends an exit request. A successful exit clears the local union id and refreshes the union root.
 */
using UnityEngine;
using System.Collections.Generic;
using M4u;
using XLua;

[Hotfix]
public class UnionMemberListVC : M4uContextMonoBehaviour
{
	public UIItemAlloter alloter;

	private void OnEnable()
	{
	}
	
	public void SendRequest()
	{
		UnionHandler.Extension_UnionId extension = new UnionHandler.Extension_UnionId();
		extension.unionId = RecordManager.rec.LMMap.id;

		UnionHandler handler = new UnionHandler(UnionHandler.Module.detailed, extension, (bool success, object retBody) =>
		{
			if(success)
			{
				Refresh();
			}
		});

		handler.func_Send_hx();
	}

	public void Refresh()
	{
		// Reads the cached list rather than the response body, so it can redraw without a new
		// request.
		SetData(RecordManager.Inst.unionMemberDetailData);
	}

	private void SetData(List<class_Record_UnionMember_Detail_hx> data)
	{
		// Clears previously allotted rows before making one per record; rows without
		// UnionMemberListItemVC are left unfilled.
		alloter.ResetAllItems();
		for(int i = 0;i < data.Count;i++)
		{
			GameObject go = alloter.MakeNewItem();
			UnionMemberListItemVC item = go.GetComponent<UnionMemberListItemVC>();
			if(item != null)
			{
				// Passing true lets each row decide whether its change-group button may show.
				item.SetData(data[i], true);
			}
		}
	}

	public void OnClick_Quit()
	{
		// SetData fills the confirm window before it is activated below.
		CommonObjects.Inst.confirm.Component.SetData("是否退出联盟\n退出联盟将会扣除50%个人贡献", (bool yes) =>
		{
			if(yes)
			{
				DoQuit();
			}
		}, ConfirmWindowVC.Style.YesAndNo);
		CommonObjects.Inst.confirm.Inst.SetActive(true);
	}

	private void DoQuit()
	{
		UnionHandler handler = new UnionHandler(UnionHandler.Module.exit, null, (bool success, object retBody) =>
		{
			if(success)
			{
				MessageVC.Show("已经退出联盟");
				RecordManager.rec.LMMap.id = 0;
				CommonObjects.Inst.union.Component.Refresh();
			}
		});
		handler.func_Send_hx();
	}
}
