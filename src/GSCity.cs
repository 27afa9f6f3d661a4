/*
 * City screen state that shows cityVC and GoHomeButton together with the topPlayerInfoVC and
 * bottomNavBarVC holders that GSHome also uses, and hands all four to DestroyInst on quit. Its
 * preload is a chain: a MailHandler refresh, then, only on success, a HomeInfoHandler request
 * whose boolean result is reported through onRequestDone. A separate chain of TaskHandler enter
 * requests, with 2 and then 3, follows the same rule of reporting false on the first failure.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GSCity : GameState
{
    public override void StartState()
    {
        base.StartState();
        GameStateManager.Inst.newStateIniting = false;
        CommonObjects.Inst.cityVC.Inst.SetActive(true);
        CommonObjects.Inst.topPlayerInfoVC.Inst.SetActive(true);
        CommonObjects.Inst.bottomNavBarVC.Inst.SetActive(true);
        CommonObjects.Inst.GoHomeButton.Inst.SetActive(true);
    }

    public override void QuitState()
    {
        base.QuitState();
        CommonObjects.Inst.cityVC.DestroyInst();
        CommonObjects.Inst.topPlayerInfoVC.DestroyInst();
        CommonObjects.Inst.bottomNavBarVC.DestroyInst();
        CommonObjects.Inst.GoHomeButton.DestroyInst();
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
        #region MailHandler
        // A failed mail refresh ends the chain here, so home info is never requested.
        MailHandler request = new MailHandler(MailHandler.Module.refresh, string.Empty,
            (bool success, object ret) =>
            {
                if (success)
                {
                    SendRequest2();
                }
                else
                {
                    onRequestDone(false);
                }
            }
        );
        request.func_Send_hx();
        #endregion
    }
    
    private void SendRequest2()
    {
        // HomeInfoHandler hands back a single bool, so it maps directly onto onRequestDone.
        HomeInfoHandler request = new HomeInfoHandler(obj => {
            if (obj)
                onRequestDone(true);
            else
                onRequestDone(false);
        });
        request.func_Send_hx();
    }
    
    private void SendRequest2_Old()
    {
        // On success this continues to SendRequest3; on failure it reports false without sending
        // the second task request.
        TaskHandler request = new TaskHandler(TaskHandler.Module.enter, 2, 0, string.Empty,
            (bool success, object ret) =>
            {
                if (success)
                {
                    SendRequest3();
                }
                else
                {
                    onRequestDone(false);
                }
            }
        );
        request.func_Send_hx();
    }
    private void SendRequest3()
    {
        // This is the last link: true is reported only when this enter request with 3 succeeds.
        TaskHandler request = new TaskHandler(TaskHandler.Module.enter, 3, 0, string.Empty,
            (bool success, object ret) =>
            {
                if (success)
                    onRequestDone(true);
                else
                    onRequestDone(false);
            }
        );
        request.func_Send_hx();
    }
}
