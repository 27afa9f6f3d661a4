/*
 * Manage screen state; its preload is one EnterProduceHandler request whose integer status code
 * Del compares with SERVER_RET.RET_OK. Starting clears the manager's init flag and shows manageVC,
 * and quitting hands it to DestroyInst.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GSManage : GameState
{
    public override void StartState()
    {
        base.StartState();
        GameStateManager.Inst.newStateIniting = false;
        CommonObjects.Inst.manageVC.Inst.SetActive(true);
    }

    public override void QuitState()
    {
        base.QuitState();
        CommonObjects.Inst.manageVC.DestroyInst();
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
        EnterProduceHandler request = new EnterProduceHandler(Del);
        request.func_Send_hx();
    }
    
    /// <summary>
    /// Any status other than RET_OK reports false.
    /// </summary>
    public void Del(int statusCode)
    {
        if (statusCode == (int)SERVER_RET.RET_OK)
            onRequestDone(true);
        else
            onRequestDone(false);
    }
}
