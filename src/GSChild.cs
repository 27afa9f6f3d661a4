/*
 * Child screen state; its preload is one ChildHandler refresh request, with two empty strings
 * after the callback, whose success flag goes straight to onRequestDone. Starting clears the
 * manager's init flag and shows the child holder, and quitting hands it to DestroyInst.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GSChild : GameState
{
    public override void StartState()
    {
        base.StartState();
        GameStateManager.Inst.newStateIniting = false;
        CommonObjects.Inst.child.Inst.SetActive(true);
    }

    public override void QuitState()
    {
        base.QuitState();
        CommonObjects.Inst.child.DestroyInst();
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
        // The reply object is ignored; only the success flag is used.
        ChildHandler request = new ChildHandler(ChildHandler.Module.refresh,
            (bool success, object retObj) =>
            {
                if (success)
                {
                    onRequestDone(true);
                }
                else
                {
                    onRequestDone(false);
                }
            }, string.Empty, string.Empty
        );
        request.func_Send_hx();
    }
}
