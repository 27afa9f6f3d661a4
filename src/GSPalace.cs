/*
 * Palace screen state; its preload sends a PalaceHandler list request and, on success, copies the
 * reply's record and salaryAvailable onto the palace component before reporting true. Start and
 * quit toggle the palace holder.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GSPalace : GameState
{
    public override void StartState()
    {
        base.StartState();
        GameStateManager.Inst.newStateIniting = false;
        CommonObjects.Inst.palace.Inst.SetActive(true);
    }

    public override void QuitState()
    {
        base.QuitState();
        CommonObjects.Inst.palace.DestroyInst();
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
        // The base SendRequest in GameState has an empty body.
        base.SendRequest();
        PalaceHandler request = new PalaceHandler(PalaceHandler.Module.list,
            (bool success, object retBody) =>
            {
                if (success)
                {
                    // A successful list reply must be RetBody_List; the cast throws
                    // InvalidCastException otherwise.
                    PalaceHandler.RetBody_List reply = (PalaceHandler.RetBody_List)retBody;
                    CommonObjects.Inst.palace.Component.kingList = reply.record;
                    CommonObjects.Inst.palace.Component.SalaryAvailable = reply.salaryAvailable;
                    onRequestDone(true);
                }
                else
                {
                    onRequestDone(false);
                }
            }
        );
        request.func_Send_hx();
    }
}
