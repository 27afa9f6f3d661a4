/*
 * Activity task screen state with a single-request preload: one ActivityHandler enter, with its
 * success flag passed unchanged to onRequestDone. Starting shows the activityTask holder after
 * clearing the manager's init flag, and quitting hands it to DestroyInst.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GSActivityTask : GameState
{
    public override void StartState()
    {
        base.StartState();
        GameStateManager.Inst.newStateIniting = false;
        CommonObjects.Inst.activityTask.Inst.SetActive(true);
    }

    public override void QuitState()
    {
        base.QuitState();
        CommonObjects.Inst.activityTask.DestroyInst();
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
        ActivityHandler request = new ActivityHandler(ActivityHandler.Module.enter, 0, 0, string.Empty, 0, string.Empty,
            (bool success, object ret) => {
                if (success)
                    onRequestDone(true);
                else
                    onRequestDone(false);
            }, string.Empty
        );
        request.func_Send_hx();
    }
}
