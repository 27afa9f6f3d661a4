/*
 * Charge reward screen state with a two-step ActivityHandler preload: enter, then group with 1 as
 * the fifth argument. This is the same shape as GSActivity but with a different group value.
 * Failure at either step reports false, and true is reported only after group succeeds. Start and
 * quit toggle the chargeReward holder.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GSChargeReward : GameState
{
    public override void StartState()
    {
        base.StartState();
        GameStateManager.Inst.newStateIniting = false;
        CommonObjects.Inst.chargeReward.Inst.SetActive(true);
    }

    public override void QuitState()
    {
        base.QuitState();
        CommonObjects.Inst.chargeReward.DestroyInst();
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
                    SendRequest2();
                else
                    onRequestDone(false);
            }, string.Empty
        );
        request.func_Send_hx();
    }
    
    /// <summary>
    /// Called only after enter succeeds; its success or failure is the final result reported
    /// through onRequestDone.
    /// </summary>
    public void SendRequest2()
    {
        ActivityHandler request = new ActivityHandler(ActivityHandler.Module.group, 0, 0, string.Empty, 1, string.Empty,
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
