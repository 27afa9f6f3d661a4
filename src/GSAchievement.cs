/*
 * Shows the shared achievement holder when the state starts and hands it to DestroyInst when it
 * quits, overriding needRequest to report false.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GSAchievement : GameState
{
    public override void StartState()
    {
        base.StartState();
        GameStateManager.Inst.newStateIniting = false;
        CommonObjects.Inst.achievement.Inst.SetActive(true);
    }

    public override void QuitState()
    {
        base.QuitState();
        CommonObjects.Inst.achievement.DestroyInst();
    }
    
    public override bool needRequest
    {
        get
        {
            return false;
        }
    }
}
