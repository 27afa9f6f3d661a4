/*
 * Daily task screen state: shows dailyTaskVC on start, hands it to DestroyInst on quit, and
 * overrides needRequest to return false, while SendRequest keeps the empty base method.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GSDailyTask : GameState
{
    public override void StartState()
    {
        base.StartState();
        GameStateManager.Inst.newStateIniting = false;
        CommonObjects.Inst.dailyTaskVC.Inst.SetActive(true);
    }

    public override void QuitState()
    {
        base.QuitState();
        CommonObjects.Inst.dailyTaskVC.DestroyInst();
    }

    public override bool needRequest
    {
        get
        {
            return false;
        }
    }
}
