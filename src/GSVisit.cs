/*
 * Game state for the visit screen, shown on start and destroyed on quit. Entry sends a
 * VisitHandler "refresh" request with Del as its callback, and Del passes the success flag to
 * onRequestDone. The state unlocks at guanzhiLevel 3 or higher and stays locked while no record is
 * loaded.
 */
using UnityEngine;
using UnityEngine.Events;

[XLua.Hotfix]
public class GSVisit : GameState
{
	public override void StartState()
	{
		base.StartState();

		GameStateManager.Inst.newStateIniting = false;

		CommonObjects.Inst.visit.Inst.SetActive(true);
	}

	public override void QuitState()
	{
		base.QuitState();
		CommonObjects.Inst.visit.DestroyInst();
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
		VisitHandler visitHandler = new VisitHandler(
			VisitHandler.Module.refresh,
			Del, null
		);

		visitHandler.func_Send_hx();
	}

	public void Del(bool success, object ret)
	{
		if (success)
		{
			this.onRequestDone(true);
		}
		else
		{
			this.onRequestDone(false);
		}
	}

	public override bool IsUnlocked()
	{
		bool unlocked = false;

		if (RecordManager.rec != null)
		{
			unlocked = RecordManager.rec.guanzhiLevel >= 3;
		}

		return unlocked;
	}
}
