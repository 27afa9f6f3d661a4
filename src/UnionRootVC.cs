/*
 * Root of the union screen. On enable it hides the union info panel and sends an enter request. On
 * success it shows the in-union or no-union view based on the local union id, starts the in-union
 * request, hides the rank and password panels, and passes any log extension to the log bar. On
 * failure the response code is parsed as SERVER_RET to ask for a password reset or report
 * disbanding.
 */
using UnityEngine;
using XLua;

[Hotfix]
public class UnionRootVC : MonoBehaviour 
{
	public NoUnionViewVC noUnion;
	public InUnionMainVC inUnion;
	public UnionRankVC rank;
	public VerifyUnionPWVC verifyPW;
	public ChangeUnionPWVC changePW;
	public UnionInfoVC unionInfo;

	public void Refresh()
	{
		if(RecordManager.rec == null)
		{
			return;
		}

		UnionHandler handler = new UnionHandler(UnionHandler.Module.enter, null, (bool success, object retBody) =>
		{
			if(success)
			{
				UnionHandler.RetBody_Enter body = (UnionHandler.RetBody_Enter)retBody;

				// The view is chosen before the log bar gets data, so inUnion is already active
				// when it is filled.
				RefreshView();
				if(body.extension !=null)
				{
					inUnion.logBar.SetData(body.extension.Log);
				}
			}
			else
			{
				// Failure bodies are cast to RetBody_UnionMsg, whose code is parsed as a
				// SERVER_RET name.
				UnionHandler.RetBody_UnionMsg body = (UnionHandler.RetBody_UnionMsg)retBody;
				HandleCode(body.code);
			}
		});

		handler.func_Send_hx();
	}

	private void RefreshView()
	{
		if(RecordManager.rec == null)
		{
			return;
		}

		// A null LMMap is treated the same as not being in a union.
		if(RecordManager.rec.LMMap != null && RecordManager.rec.LMMap.id != 0)
		{
			inUnion.gameObject.SetActive(true);
			noUnion.gameObject.SetActive(false);
			inUnion.SendRequest();
		}
		else
		{
			noUnion.gameObject.SetActive(true);
			inUnion.gameObject.SetActive(false);
		}

		rank.gameObject.SetActive(false);
		verifyPW.gameObject.SetActive(false);
		changePW.gameObject.SetActive(false);
	}

	private void HandleCode(string _code)
	{
		// Codes other than the two handled below produce no message.
		SERVER_RET code = (SERVER_RET)System.Enum.Parse(typeof(SERVER_RET), _code);
		if(code == SERVER_RET.RET_UNION_CODE_ADMIN)
		{
			MessageVC.Show("你成为了盟主，请重设联盟密码");
			changePW.Show(true);
		}
		else if(code == SERVER_RET.RET_UNION_CODE_DISBAND)
		{
			MessageVC.Show("你的联盟已经解散");
		}
	}

	private void OnEnable()
	{
		if(GameStateManager.Inst.curGameStateType == GameStateEnum.GSInvalid)
		{
			return;
		}

		unionInfo.gameObject.SetActive(false);
		Refresh();
	}
}
