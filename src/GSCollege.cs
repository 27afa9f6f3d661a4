/*
 * College screen state; its preload is one CollegeHandler refresh request with 0 and an empty
 * string, answered through Del. Starting clears the manager's init flag and shows the college
 * holder, and quitting hands it to DestroyInst.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GSCollege : GameState
{
    public override void StartState()
    {
        base.StartState();
        GameStateManager.Inst.newStateIniting = false;
        CommonObjects.Inst.college.Inst.SetActive(true);
    }

    public override void QuitState()
    {
        base.QuitState();
        CommonObjects.Inst.college.DestroyInst();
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
        CollegeHandler request = new CollegeHandler(CollegeHandler.Module.refresh, 0, string.Empty, Del);
        request.func_Send_hx();
    }
    
    /// <summary>
    /// The reply body is ignored; only the success flag reaches onRequestDone.
    /// </summary>
    public void Del(bool success, CollegeHandler.RetBody ret)
    {
        if (success)
            onRequestDone(true);
        else
            onRequestDone(false);
    }
}
