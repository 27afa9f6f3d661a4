/*
 * Game state that shows the yamen activity view on start and destroys it on quit. Its request step
 * reports success at once without any network call, and the state unlocks only when some hero's
 * level is above 60.
 */
using UnityEngine;
using UnityEngine.Events;

[XLua.Hotfix]
public class GSYamenActivity : GameState
{
	public override void StartState()
	{
		base.StartState();

		GameStateManager.Inst.newStateIniting = false;

		CommonObjects.Inst.yamenActivity.Inst.SetActive(true);
	}

	public override void QuitState()
	{
		base.QuitState();
		CommonObjects.Inst.yamenActivity.DestroyInst();
	}

	public override bool needRequest
	{
		get
		{
			return true;
		}
	}

	public override bool IsUnlocked()
	{
		bool unlocked = false;

        // While no record is loaded the state stays locked.
        if (RecordManager.rec != null)
        {
            // Unlocked by any hero above level 60; an empty heroMap keeps it false.
            foreach (var info in RecordManager.rec.heroMap)
            {
                unlocked = unlocked || info.Value.level > 60;
            }
        }

		return unlocked;
	}

    public override void SendRequest()
	{
		onRequestDone(true);
    }

	public void SendRequest2()
	{

	}
}
