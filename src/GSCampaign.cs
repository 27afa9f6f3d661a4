/*
 * Campaign state that manages three holders at once: starting activates campaignVC and fightStage
 * while switching fightVC off, and quitting hands all three to DestroyInst. Its preload is one
 * EnterCampaignHandler request whose integer status code is checked in RequestDel.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GSCampaign : GameState
{
    public override void StartState()
    {
        base.StartState();
        GameStateManager.Inst.newStateIniting = false;
        CommonObjects.Inst.campaignVC.Inst.SetActive(true);
        CommonObjects.Inst.fightVC.Inst.SetActive(false);
        CommonObjects.Inst.fightStage.Inst.SetActive(true);
    }

    public override void QuitState()
    {
        base.QuitState();
        CommonObjects.Inst.campaignVC.DestroyInst();
        CommonObjects.Inst.fightVC.DestroyInst();
        CommonObjects.Inst.fightStage.DestroyInst();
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
        EnterCampaignHandler request = new EnterCampaignHandler(RequestDel);
        request.func_Send_hx();
    }
    
    private void RequestDel(int statusCode)
    {
        // Only SERVER_RET.RET_OK counts as success; every other status code reports false.
        if(statusCode == (int)SERVER_RET.RET_OK)
            onRequestDone(true);
        else
            onRequestDone(false);
    }
}
