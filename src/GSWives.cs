/*
 * Game state for the wives screen, shown on start and destroyed on quit. Entry sends a wife
 * "refresh" request with the player name, level and prestige fields left empty, and forwards its
 * success flag to onRequestDone.
 */
using UnityEngine;
using UnityEngine.Events;

[XLua.Hotfix]
public class GSWives : GameState
{
	public override void StartState()
	{
		base.StartState();

		GameStateManager.Inst.newStateIniting = false;

		CommonObjects.Inst.wives.Inst.SetActive(true);
	}

	public override void QuitState()
	{
		base.QuitState();
		CommonObjects.Inst.wives.DestroyInst();
	}

	public override bool needRequest
	{
		get
		{
			return true;
		}
	}

	public override void SendRequest()
	{
		class_WifeHandler_hx request = new class_WifeHandler_hx(
			class_WifeHandler_hx.Module.refresh,	//模块
			delegate (bool success, object retObj)  //委托方法
			{
				if (success)
				{
					onRequestDone(true);
				}
				else
				{
					onRequestDone(false);
				}
			},
		string.Empty,   //玩家名称
		string.Empty,   //玩家等级
		string.Empty    //玩家声望
		);

		request.func_Send_hx();
	}
}
