/*
 * Marry screen state whose preload is a strict chain: child refresh, marry enter, then dealsuc
 * requests one at a time for pending marrySuc entries. Each dealsuc success queues a celebration
 * info on the marry holder's component. Start and quit toggle the marry holder.
 */
using System.Collections.Generic;
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GSMarry : GameState
{
    public override void StartState()
    {
        base.StartState();
        GameStateManager.Inst.newStateIniting = false;
        CommonObjects.Inst.marry.Inst.SetActive(true);
    }

    public override void QuitState()
    {
        base.QuitState();
        CommonObjects.Inst.marry.DestroyInst();
    }

    public override bool needRequest
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// The child refresh runs first, and the marry map is requested only after it succeeds; a failed
    /// refresh reports false.
    /// </summary>
    public override void SendRequest()
    {
        ChildHandler request = new ChildHandler(ChildHandler.Module.refresh,
            (bool success, object retObj) => {
                if (success)
                {
                    RequestMarryMap();
                }
                else
                {
                    onRequestDone(false);
                }
            }, string.Empty, string.Empty
        );
        request.func_Send_hx();
    }
    public void RequestMarryMap()
    {
        MarryHandler request = new MarryHandler(MarryHandler.Module.enter, string.Empty, string.Empty, 0, string.Empty, string.Empty, 
            (bool success, object retObj) =>
            {
                if (success)
                {
                    // The list is emptied once per successful enter, before CheckMarrySuc adds
                    // anything, so it holds only entries from this preload.
                    CommonObjects.Inst.marry.Component.needCelebrateChildren.Clear();
                    CheckMarrySuc();
                }
                else
                {
                    onRequestDone(false);
                }
            }
        );
        request.func_Send_hx();
    }
    
    /// <summary>
    /// Sends one dealsuc request, for the first key in marrySuc. Each success adds a celebration
    /// entry for that key and checks again; a failure reports false. True is reported only when
    /// marrySuc is empty.
    /// </summary>
    void CheckMarrySuc()
    {
        // This reads RecordManager.rec directly with no null check, so a record must be loaded by
        // the time enter succeeds.
        if (RecordManager.rec.marryMap.marrySuc.Count > 0)
        {
            foreach (KeyValuePair<string, Record_OthersChild> iter in RecordManager.rec.marryMap.marrySuc)
            {
                // The same key is passed as both the second and the fifth argument; the other
                // arguments stay empty or zero.
                MarryHandler request = new MarryHandler(MarryHandler.Module.dealsuc, iter.Key, string.Empty, 0, iter.Key, string.Empty,
                    (bool success, object retBody) =>
                    {
                        if (success)
                        {
                            MarryHandler.RetBody_dealsuc reply = (MarryHandler.RetBody_dealsuc)retBody;
                            if (success)
                            {
                                // The celebration entry pairs the key with the props from the add
                                // field of the reply.
                                CommonObjects.Inst.marry.Component.needCelebrateChildren.Add(new MarryCelebrateVC.CelebrateInfo(iter.Key, reply.add.props));
                                // Each pass reads the current marrySuc from the record; nothing is
                                // removed from it in this method.
                                CheckMarrySuc();
                            }
                        }
                        else
                        {
                            onRequestDone(false);
                        }
                    }
                );
                request.func_Send_hx();
                // Leaving after the first send keeps only one dealsuc in flight; the next key is
                // picked up from the reply callback.
                break;
            }
        }
        else
        {
            onRequestDone(true);
        }
    }
}
