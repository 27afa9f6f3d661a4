/*
 * Home screen state that shows homeUI, leaveHomeButton and the shared top player info and bottom
 * navigation holders, and hands all four to DestroyInst on quit. Its active preload is one
 * HomeInfoHandler request; on success it initialises the IAP manager before reporting true.
 * SendRequest_Old starts a longer chain: a wife unlock check, three task enters, an activity group
 * and enter, and, when an activity is ending, its rank info. A failure at any step reports false
 * and stops the chain.
 */
using System.Collections.Generic;
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GSHome : GameState
{
    public override void StartState()
    {
        base.StartState();
        GameStateManager.Inst.newStateIniting = false;
        CommonObjects.Inst.homeUI.Inst.SetActive(true);
        CommonObjects.Inst.topPlayerInfoVC.Inst.SetActive(true);
        CommonObjects.Inst.bottomNavBarVC.Inst.SetActive(true);
        CommonObjects.Inst.leaveHomeButton.Inst.SetActive(true);
    }
   
    public override void QuitState()
    {
        base.QuitState();
        CommonObjects.Inst.homeUI.DestroyInst();
        CommonObjects.Inst.topPlayerInfoVC.DestroyInst();
        CommonObjects.Inst.bottomNavBarVC.DestroyInst();
        CommonObjects.Inst.leaveHomeButton.DestroyInst();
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
        HomeInfoHandler request = new HomeInfoHandler(obj => {
            // IAPManager.Inst.Init runs only on success, and before true is reported.
            if (obj)
            {
                IAPManager.Inst.Init();
                onRequestDone(true);
            }
            else
                onRequestDone(false);
        });
        request.func_Send_hx();
    }
    
    public void SendRequest_Old()
    {
        #region WifeHandler
        class_WifeHandler_hx request = new class_WifeHandler_hx(class_WifeHandler_hx.Module.islock, (bool success, object retObj) => {
            if (success)
            {
                // The success payload of islock is cast to class_RetBody_islock_hx; any other type
                // would throw InvalidCastException here.
                class_WifeHandler_hx.class_RetBody_islock_hx retBody = (class_WifeHandler_hx.class_RetBody_islock_hx)retObj;
                if(retBody.unlock_wife.Count > 0)
                {
                    // Only the first pair the collection enumerates is stored, because the loop
                    // breaks after one assignment; with several unlocked entries, which one is
                    // kept depends on enumeration order.
                    foreach (KeyValuePair<string, class_Record_Wife_hx> iter in retBody.unlock_wife)
                    {
                        LocalSaveManager.Inst.unlockWife = iter.Key;
                        break;
                    }
                }
                // The chain continues even when nothing was unlocked.
                SendRequest2();
            }
            else
                onRequestDone(false);
        }, string.Empty, string.Empty, string.Empty);
        request.func_Send_hx();
        #endregion
    }

    private void SendRequest2()
    {
        // Three TaskHandler enter requests run in sequence with 1, 2 and then 3; each starts only
        // after the previous one succeeds.
        TaskHandler request = new TaskHandler(TaskHandler.Module.enter, 1, 0, string.Empty,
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
        TaskHandler request = new TaskHandler(TaskHandler.Module.enter, 2, 0, string.Empty,
            (bool success, object ret) =>
            {
                if (success)
                {
                    SendRequest4();
                }
                else
                {
                    onRequestDone(false);
                }
            }
        );
        request.func_Send_hx();
    }
    private void SendRequest4()
    {
        TaskHandler request = new TaskHandler(TaskHandler.Module.enter, 3, 0, string.Empty,
            (bool success, object ret) =>
            {
                if (success)
                {
                    SendRequest5();
                }
                else
                {
                    onRequestDone(false);
                }
            }
        );
        request.func_Send_hx();
    }
    public void SendRequest5()
    {
        // This group request uses 1 as the fifth argument, the same value GSChargeReward uses.
        ActivityHandler request = new ActivityHandler(ActivityHandler.Module.group, 0, 0, string.Empty, 1, string.Empty,
            (bool success, object ret) => {
                if (success)
                {
                    SendRequest6();
                }
                else
                    onRequestDone(false);
            }, string.Empty
        );
        request.func_Send_hx();
    }
    private void SendRequest6()
    {
        ActivityHandler request = new ActivityHandler(ActivityHandler.Module.enter, 0, 0, string.Empty, 0, string.Empty,
                (bool success, object ret) => {
                    if (success)
                    {
                        // The success payload of enter must be RetBody_Enter; the cast throws
                        // InvalidCastException otherwise.
                        ActivityHandler.RetBody_Enter retBody = (ActivityHandler.RetBody_Enter)ret;
                        // IAP init happens on every successful enter, whether or not rank info is
                        // fetched afterwards.
                        IAPManager.Inst.Init();
                        string cb_id = retBody.GetEndingActivityId();
                        // A null or empty id means no ending activity, so true is reported at
                        // once; otherwise the rank info request for that id decides the result.
                        if (!string.IsNullOrEmpty(cb_id))
                        {
                            SendRequest7(cb_id);
                        }
                        else
                        {
                            onRequestDone(true);
                        }

                    }
                    else
                        onRequestDone(false);
                }, string.Empty);
        request.func_Send_hx();
    }
    private void SendRequest7(string _cb_id)
    {
        // The activity id goes in as the sixth argument; the other numeric and string arguments
        // stay zero or empty.
        ActivityHandler request = new ActivityHandler(ActivityHandler.Module.rankinfo, 0, 0, string.Empty, 0, _cb_id,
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
