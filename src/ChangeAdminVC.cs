/*
 * Fetches the current union's details and then its CAdminList data, and fills the alloter with one
 * row per returned entry. SendRequest sends the first request, and only a successful reply makes
 * SendRequest2 send the second, so the two always go out in that order.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class ChangeAdminVC : M4u.M4uContextMonoBehaviour
{
	public UIItemAlloter alloter;

	public void SendRequest()
	{
		UnionHandler.Extension_UnionId ext = new UnionHandler.Extension_UnionId();
		ext.unionId = RecordManager.rec.LMMap.id;
		// The details reply body is not read here; success only gates the follow-up list request.
		new UnionHandler(UnionHandler.Module.detailed, ext, (bool success, object retBody) => {
			if (success)
			{
				this.SendRequest2();
			}
		}).func_Send_hx();
	}

	private void SendRequest2()
	{
		UnionHandler.Extension_UnionId ext = new UnionHandler.Extension_UnionId();
		ext.unionId = RecordManager.rec.LMMap.id;
		new UnionHandler(UnionHandler.Module.CAdminList, ext, delegate (bool success, object retBody) {
			if (success)
			{
				this.SetData((Dictionary<string, UnionHandler.RetBody_CAdminListEntry>)retBody);
			}
		}).func_Send_hx();
	}

	private void SetData(Dictionary<string, UnionHandler.RetBody_CAdminListEntry> datas)
	{
		// Old rows are cleared first so repeated refreshes don't stack items. Each row is filled
		// from the local member detail record found by the dictionary key, not from the entry's
		// value.
		this.alloter.ResetAllItems();
		foreach (KeyValuePair<string, UnionHandler.RetBody_CAdminListEntry> entry in datas)
		{
			GameObject obj = this.alloter.MakeNewItem();
			ChangeAdminItemVC vc = obj.GetComponent<ChangeAdminItemVC>();
			if (vc != null)
			{
				class_Record_UnionMember_Detail_hx detail = RecordManager.Inst.func_FindUnionMemberDetailData_hx(entry.Key);
				vc.SetData(detail);
			}
		}
	}
}
