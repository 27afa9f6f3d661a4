/*
 * Inventory screen state; its preload sends one PropsSyncHandler request with Del as the callback,
 * and Del forwards the success flag unchanged to onRequestDone. Start and quit toggle the
 * inventory holder.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GSInventory : GameState
{
    public override void StartState()
    {
        base.StartState();
        GameStateManager.Inst.newStateIniting = false;
        CommonObjects.Inst.inventory.Inst.SetActive(true);
    }

    public override void QuitState()
    {
        base.QuitState();
        CommonObjects.Inst.inventory.DestroyInst();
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
        PropsSyncHandler request = new PropsSyncHandler(Del);
        request.func_Send_hx();
    }
    
    /// <summary>
    /// Only a bool arrives here, so there is no reply to read.
    /// </summary>
    public void Del(bool success)
    {
        if (success)
            onRequestDone(true);
        else
            onRequestDone(false);
    }
}
