/*
 * Affair screen state; its preload sends one EnterMasterHandler request with Del as the callback,
 * and Del forwards the success flag unchanged to onRequestDone. Start and quit toggle the shared
 * affair holder.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GSAffair : GameState
{
    public override void StartState()
    {
        base.StartState();
        GameStateManager.Inst.newStateIniting = false;
        CommonObjects.Inst.affair.Inst.SetActive(true);
    }

    public override void QuitState()
    {
        base.QuitState();
        CommonObjects.Inst.affair.DestroyInst();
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
        EnterMasterHandler request = new EnterMasterHandler(Del);
        request.func_Send_hx();
    }
    
    /// <summary>
    /// The callback takes only a bool, so there is no reply body to read here.
    /// </summary>
    public void Del(bool success)
    {
        if (success)
            onRequestDone(true);
        else
            onRequestDone(false);
    }
}
