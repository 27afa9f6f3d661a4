/*
 * Shows the createPlayer holder on start and logs a CreateRole_Start event with no parameters;
 * quitting hands the holder to DestroyInst, and needRequest stays false.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GSCreatePlayer : GameState
{
    public override void StartState()
    {
        base.StartState();
        GameStateManager.Inst.newStateIniting = false;
        CommonObjects.Inst.createPlayer.Inst.SetActive(true);
        TalkingDataGA.OnEvent("CreateRole_Start", null);
    }

    public override void QuitState()
    {
        base.QuitState();
        CommonObjects.Inst.createPlayer.DestroyInst();
    }
}
