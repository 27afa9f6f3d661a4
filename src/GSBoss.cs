/*
 * Shows the boss holder on start and hands it to DestroyInst on quit; needRequest keeps the base
 * value of false.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GSBoss : GameState
{
    public override void StartState()
    {
        base.StartState();
        GameStateManager.Inst.newStateIniting = false;
        CommonObjects.Inst.boss.Inst.SetActive(true);
    }

    public override void QuitState()
    {
        base.QuitState();
        CommonObjects.Inst.boss.DestroyInst();
    }
}
