/*
 * Handlers for the union management buttons. Three of them open sub-panels on the union root.
 * Dissolve runs a confirm window, then the password prompt, then a delete request. The local union
 * id is cleared and the union root refreshed only after the server reports success.
 */
using UnityEngine;
using XLua;

[Hotfix]
public class UnionManageVC : MonoBehaviour
{
	public void OnClick_Info()
	{
		CommonObjects.Inst.union.Component.inUnion.modUnionInfo.gameObject.SetActive(true);
	}

	public void OnClick_Apply()
	{
		CommonObjects.Inst.union.Component.inUnion.apply.gameObject.SetActive(true);
	}

	public void OnClick_ChangeAdmin()
	{
		CommonObjects.Inst.union.Component.inUnion.changeAdmin.gameObject.SetActive(true);
		// The panel is activated before its request is sent.
		CommonObjects.Inst.union.Component.inUnion.changeAdmin.SendRequest();
	}

	public void OnClick_Dissolve()
	{
		ConfirmWindowVC.Show("是否解散联盟\n解散联盟将会扣除50%个人贡献", (bool yes) =>
		{
			if(yes)
			{
				CheckDissolvePassword();
			}
		}, ConfirmWindowVC.Style.YesAndNo);
	}

	private void CheckDissolvePassword()
	{
		VerifyUnionPWVC.Inst.Show((bool yes, string pw) =>
		{
			if(yes)
			{
				DoDissolve(pw);
			}
		});
	}

	private void DoDissolve(string _pw)
	{
		UnionHandler.Extension_PW extension = new UnionHandler.Extension_PW();
		extension.pw = _pw;

		UnionHandler handler = new UnionHandler(UnionHandler.Module.delete, extension, (bool success, object retBody) =>
		{
			if(success)
			{
				MessageVC.Show("联盟已经解散");
				// RefreshView picks the in-union view only when LMMap.id is nonzero, so it is
				// cleared before the root refresh.
				RecordManager.rec.LMMap.id = 0;
				CommonObjects.Inst.union.Component.Refresh();
			}
		});
		handler.func_Send_hx();
	}
}
